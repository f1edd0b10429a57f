// The cloud (Kii) link: login, save upload, deal / stage logs and achievements. Lives on the prefab
// "Prefabs/CloudServerManager" together with AdsManager (ad buttons send their messages to this object).
using System;
using UnityEngine;
using Prime31;

public class CloudServerManager : MonoBehaviour
{
	public enum ConnectionStateEnum
	{
		Online,
		Offline,
	}

	public enum GoogleAccountProcess
	{
		RegisterGoogleAccount,
	}

	private static CloudServerManager instance;
	public static CloudServerManager Instance {
		get {
			if (!instance) {
				instance = FindObjectOfType(typeof(CloudServerManager)) as CloudServerManager;
			}
			return instance;
		}
	}

	public static bool isLogInStarted;
	public ConnectionStateEnum ConnectionState;
	public Provider myProvider;
	public string GuestIDStr;
	public string ErrorStr;					// "Done" once logged in and the data is loaded
	public bool DailyUpdateCheckFlag;
	public string ConditionLayer1;			// debug text
	public string ConditionLayer2;

	public void isAccountExist(Provider provider) { throw new NotImplementedException(); }
	public void AccessToGoogle(GoogleAccountProcess process) { throw new NotImplementedException(); }
	public void LoadKiiGuestIDData() { throw new NotImplementedException(); }
	public void DataRecoveryLogIn() { throw new NotImplementedException(); }
	public void RecoveryDone() { throw new NotImplementedException(); }
	public void CloudServerSaveData() { throw new NotImplementedException(); }
	public void LoadKiiInfoColumnData() { throw new NotImplementedException(); }
	public void LoadKiiEventLimitData() { throw new NotImplementedException(); }
	public void UpdateKiiLogInData(int value) { throw new NotImplementedException(); }
	public void UpdateKiiDealData(string dealType, string price, string gem, string freeGem, string time, GooglePurchase purchase = null) { throw new NotImplementedException(); }
	public void UpdateKiiStageAnalyticsData(string stageName, string stageRank, bool victoryFlag, int continueCounter, DateTime startTime, DateTime endTime, float clearTimeIntervalSeconds, int tpExpense) { throw new NotImplementedException(); }
	public void CheckTutorialAchievement() { throw new NotImplementedException(); }
	public void CheckChapterAchievement(int chapter) { throw new NotImplementedException(); }
	public void CheckFourTeamAchievement() { throw new NotImplementedException(); }
	public void CheckBoughtItemAchievement() { throw new NotImplementedException(); }
	public void FacebookAchievement() { throw new NotImplementedException(); }
}
