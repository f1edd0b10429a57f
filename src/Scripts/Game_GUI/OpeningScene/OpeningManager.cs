// The opening scene (scene 0) beside IntroductionScript.
using UnityEngine;

public class OpeningManager : MonoBehaviour
{
	public static bool OpeningFlag;
}
