// PlayerPrefs under the game's own keys: a PlayerPrefsEnum key is stored under its name.
using System;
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

	public class GameProgressDataModel
	{
		// Every stored progress key (e.g. "3Point2Star1Rank").
		public List<PlayerPrefData> KeyInfoList {
			get { throw new NotImplementedException(); }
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

	public void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
	public void SetInt(PlayerPrefsEnum key, int value) { SetInt(key.ToString(), value); }

	public void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
	public void SetString(PlayerPrefsEnum key, string value) { SetString(key.ToString(), value); }
}
