// The game's start in scene 0 "Opening": the cloud manager and the save are made ready; once logged in (a stored ID, or the
// new account that the player takes in the message box) the first play shows the prologue (IntroductionScript leads on to the
// tutorial) and a later start goes through LoadingScene to NewMenu.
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
		if (PlayerPrefsManager.Instance.HasKey(PlayerPrefsManager.PlayerPrefsEnum.Language)) {	// the prologue and the tutorial in the chosen language
			LanguageChange.languageType = (LanguageChange.Language)System.Enum.Parse(typeof(LanguageChange.Language), PlayerPrefsManager.Instance.GetString(PlayerPrefsManager.PlayerPrefsEnum.Language));
			LanguageChange.LanguageType = LanguageChange.languageType + "/";
		}
	}

	// Goes on once the account is logged in and no box waits for the player (a first start's language, terms and ID boxes).
	void Update()
	{
		MessageBoxManager box = MessageBoxManager.Instance;
		if (CloudServerManager.Instance.ErrorStr != "Done" || box.GroupState != MessageBoxManager.GroupStateType.GroupStateOff && box.PanelNetworkType != MessageBoxManager.NetworkType.NetworkOff) return;
		enabled = false;
		if (PlayerPrefsManager.Instance.GetInt(PlayerPrefsManager.PlayerPrefsEnum.Introduction) == 1) {
			UISceneAction.Instance.isIn = false;
			Application.LoadLevel(PlayerPrefsManager.ScenePathEnum.LoadingScene.ToString());
		} else {
			Introduction.SetActive(true);
		}
	}
}
