// PlayerPrefs under the game's own keys: a PlayerPrefsEnum key is stored under its name.
using System.Collections.Generic;
using UnityEngine;

public class PlayerPrefsManager
{
	public enum PlayerPrefsEnum
	{
		Introduction,
		Language,
		BGM,
		SE,
		Username,
		UserRecoveryCode,
		SocialNetworkProvider,
		AP_Now,
		AP_Max,
		APCountTime,
		BoostTime,
		DailyGiftTime,
		TutorialScene1,
		TutorialScene2,
		TutorialCheckPoint2,
		TutorialCheckPoint3,
		LoadingSceneName,
		LoadingStageInfo,
		WavePath,
		WaveTimelimited,
		EnemyWave,
		BattleBonusCoins,
		BattleBonusSkillPoint,
	}

	// The names are scene names (Application.LoadLevel).
	public enum ScenePathEnum
	{
		LoadingScene,
		NewMenu,
		TutorialScene1,
		TutorialScene2,
	}

	public class PlayerPrefData
	{
		public string Key;
	}

	// PlayerPrefs cannot list its keys: every key set through this class is kept, one a line, under this key.
	const string KEY_LIST = "PlayerPrefsManagerKeys";

	public class GameProgressDataModel
	{
		// Every stored key (e.g. the star records "3Point2Star1Rank").
		public List<PlayerPrefData> KeyInfoList {
			get {
				List<PlayerPrefData> list = new List<PlayerPrefData>();
				foreach (string key in PlayerPrefs.GetString(KEY_LIST).Split('\n')) {
					if (key.Length > 0 && PlayerPrefs.HasKey(key)) {
						list.Add(new PlayerPrefData { Key = key });
					}
				}
				return list;
			}
		}
	}

	static PlayerPrefsManager _Instance;
	public static PlayerPrefsManager Instance {
		get {
			if (_Instance == null) {
				_Instance = new PlayerPrefsManager();
			}
			return _Instance;
		}
	}

	public GameProgressDataModel GameProgressData = new GameProgressDataModel();

	public bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
	public bool HasKey(PlayerPrefsEnum key) { return HasKey(key.ToString()); }

	public int GetInt(string key) { return PlayerPrefs.GetInt(key); }
	public int GetInt(PlayerPrefsEnum key) { return GetInt(key.ToString()); }

	// null for a key never set: callers hand unset dates to Convert.ToDateTime, which takes null but not "".
	public string GetString(string key) { return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : null; }
	public string GetString(PlayerPrefsEnum key) { return GetString(key.ToString()); }

	public void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); RecordKey(key); }
	public void SetInt(PlayerPrefsEnum key, int value) { SetInt(key.ToString(), value); }

	public void SetString(string key, string value) { PlayerPrefs.SetString(key, value); RecordKey(key); }
	public void SetString(PlayerPrefsEnum key, string value) { SetString(key.ToString(), value); }

	void RecordKey(string key)
	{
		string keys = PlayerPrefs.GetString(KEY_LIST);
		if (!("\n" + keys + "\n").Contains("\n" + key + "\n")) {
			PlayerPrefs.SetString(KEY_LIST, keys.Length == 0 ? key : keys + "\n" + key);
		}
	}
}
