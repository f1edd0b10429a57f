// The battle camera's follow script (a C# port of Standard Assets SmoothFollow); the game only tilts it by height.
using UnityEngine;

public class SmoothFollowCSharp : MonoBehaviour
{
	public float height;
}
