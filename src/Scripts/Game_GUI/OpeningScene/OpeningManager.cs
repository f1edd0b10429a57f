// The game's start in scene 0 "Opening": the cloud manager and the save are made ready, then the first play
// shows the prologue (IntroductionScript leads on to the tutorial) and a later start goes through LoadingScene to NewMenu.
using UnityEngine;

public class OpeningManager : MonoBehaviour
{
	public static bool OpeningFlag;			// the start has run; cleared to run it again (network time-out)
	public GameObject Introduction;			// the prologue, shown on first play

	void Start()
	{
		OpeningFlag = true;
		if (GameObject.Find("CloudServerManager") == null) {
			Instantiate(Resources.Load("Prefabs/CloudServerManager") as GameObject);
		}
		UiConfig.Instance.LoadData();

		if (PlayerPrefsManager.Instance.GetInt(PlayerPrefsManager.PlayerPrefsEnum.Introduction) == 1) {
			UISceneAction.Instance.isIn = false;
			Application.LoadLevel(PlayerPrefsManager.ScenePathEnum.LoadingScene.ToString());
		} else {
			Introduction.SetActive(true);
		}
	}
}
