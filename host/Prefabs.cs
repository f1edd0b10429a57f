// What Unity's prefab files would hold: for each Resources path that must carry the game's components, a builder.
// Any other path loads as a blank placeholder (the engine stand-in does that).
using UnityEngine;

public static partial class Prefabs
{
	public static GameObject Build(string path)
	{
		if (path == "Prefabs/CloudServerManager") return CloudServerManager();
		GameObject prefab = null;
		TownPrefab(path, ref prefab);
		BattlePrefab(path, ref prefab);
		if (prefab == null) prefab = TownCore(path);
		return prefab;
	}

	// The town's prefabs (host/NewMenu*.cs): CharacterArray, InfoEquipChangePanelItem, LanguageButton, Job/<name> models...
	static partial void TownPrefab(string path, ref GameObject prefab);
	// The battle's prefabs (host/Battle*.cs): Job/<name> characters, HUD, particles with their scripts...
	static partial void BattlePrefab(string path, ref GameObject prefab);
}
