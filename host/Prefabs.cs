// What Unity's prefab files would hold: for each Resources path that must carry the game's components, a builder.
// Any other path loads as a blank placeholder (the engine stand-in does that).
using UnityEngine;

public static partial class Prefabs
{
	public static GameObject Build(string path)
	{
		switch (path) {
		case "Prefabs/CloudServerManager": return CloudServerManager();
		default: return null;
		}
	}
}
