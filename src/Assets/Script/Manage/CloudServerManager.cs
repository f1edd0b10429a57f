// The cloud (Kii) link: login, save upload, deal / stage logs and achievements. Lives on the prefab
// "Prefabs/CloudServerManager" together with AdsManager (ad buttons send their messages to this object).
// An account is a Kii guest: its id is the player's ID, its password the recovery code (both in PlayerPrefs).
// Buckets: the account's SaveData, DealData, LogInData, Achievement; the app's InfoColumn, EventLimit, StageAnalytics.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;
using KiiCorp.Cloud.Storage;
using KiiCorp.Cloud.Storage.Connector;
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
	public string ErrorStr;					// "Done" once logged in, else the last error
	public bool DailyUpdateCheckFlag;		// set by each menu start: offer the day's gift once
	public string ConditionLayer1;			// debug text
	public string ConditionLayer2;

	KiiUser user;							// null until logged in
	Exception logInError;					// why the last LogIn failed
	static readonly JsonSerializerOptions saveJson = new JsonSerializerOptions { IncludeFields = true };	// as UiConfig writes it

	// Found by name (GameObject.Find("CloudServerManager")) and kept across scenes.
	void Awake()
	{
		name = "CloudServerManager";
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
		// Cleared by the time-out box before it reloads scene 0.
		isLogInStarted = true;
		myProvider = (Provider)PlayerPrefsManager.Instance.GetInt(PlayerPrefsManager.PlayerPrefsEnum.SocialNetworkProvider);
		GuestIDStr = PlayerPrefsManager.Instance.GetString(PlayerPrefsManager.PlayerPrefsEnum.Username);
		if (myProvider == Provider.GOOGLE) AccessToGoogle(GoogleAccountProcess.RegisterGoogleAccount);
		else GuestLogIn();
	}

	// After a menu start: the day's gift box, once a day, for a logged-in player past the tutorial.
	void Update()
	{
		// The flag is kept until a login and a message box exist, so a menu start before login
		// still offers the gift once login completes.
		if (!DailyUpdateCheckFlag || user == null || MessageBoxManager.Instance == null) return;
		DailyUpdateCheckFlag = false;
		string last = PlayerPrefsManager.Instance.GetString(PlayerPrefsManager.PlayerPrefsEnum.DailyGiftTime);
		// Convert.ToDateTime reads the DateTime.Now.ToString text written by the gift box, both in
		// the current culture. Days compare by local calendar date: a gift taken at 23:50 is
		// offered again at 00:10.
		if (PlayerPrefsManager.Instance.HasKey(PlayerPrefsManager.PlayerPrefsEnum.TutorialCheckPoint3) && (last == null || Convert.ToDateTime(last).Date < DateTime.Now.Date)) {
			MessageBoxManager.Instance.LoadMessageBox(MessageBoxManager.NetworkType.DailyGift);
		}
	}

	// No stored ID: the language and terms boxes first where there is a message box (the terms' Yes registers).
	void GuestLogIn()
	{
		if (!string.IsNullOrEmpty(GuestIDStr)) isAccountExist(Provider.KII_GUEST);
		else if (MessageBoxManager.Instance != null) MessageBoxManager.Instance.LoadMessageBox(MessageBoxManager.TermType.LanguageSelect);
		else LoadKiiGuestIDData();
	}

	bool LogIn(string id, string code)
	{
		try {
			// LogInDone runs only when KiiUser.LogIn returns without throwing.
			LogInDone(KiiUser.LogIn(id, code), code);
			return true;
		} catch (Exception e) {
			logInError = e;
			if (user == null) {		// a logged-in guest (a wrong ID or code in the recovery box) stays "Done"
				ConnectionState = ConnectionStateEnum.Offline;
				ErrorStr = e.Message;
			}
			return false;
		}
	}

	void LogInDone(KiiUser kiiUser, string code)
	{
		user = kiiUser;
		// The stored ID becomes the cloud account's username, replacing whatever was typed.
		GuestIDStr = user.Username;
		PlayerPrefsManager.Instance.SetString(PlayerPrefsManager.PlayerPrefsEnum.Username, GuestIDStr);
		// A null code, as from Google sign-in, leaves the stored recovery code as it was.
		if (code != null) PlayerPrefsManager.Instance.SetString(PlayerPrefsManager.PlayerPrefsEnum.UserRecoveryCode, code);
		ConnectionState = ConnectionStateEnum.Online;
		ErrorStr = "Done";
	}

	// The stored guest account; one that the cloud does not know ends in a new ID (through the IDExisted box if shown).
	// A cloud not reached (a time-out, a server error) keeps the stored account, offline.
	public void isAccountExist(Provider provider)
	{
		// A successful login ends here.
		if (LogIn(GuestIDStr, PlayerPrefsManager.Instance.GetString(PlayerPrefsManager.PlayerPrefsEnum.UserRecoveryCode))) return;
		if (!(logInError is InvalidOperationException)) return;		// the cloud's refusal of an unknown ID or code
		if (MessageBoxManager.Instance != null) MessageBoxManager.Instance.LoadMessageBox(MessageBoxManager.NetworkType.IDExisted);
		else LoadKiiGuestIDData();
	}

	// A new guest account with a generated ID and recovery code; the ID box shows it where there is one.
	public void LoadKiiGuestIDData()
	{
		// The "N" format gives 32 hex digits with no dashes, so the code is its first 8 hex
		// characters.
		string code = Guid.NewGuid().ToString("N").Substring(0, 8);
		myProvider = Provider.KII_GUEST;
		PlayerPrefsManager.Instance.SetInt(PlayerPrefsManager.PlayerPrefsEnum.SocialNetworkProvider, (int)myProvider);
		LogInDone(KiiUser.RegisterAsGuest(code), code);
		if (MessageBoxManager.Instance != null) MessageBoxManager.Instance.LoadMessageBox(MessageBoxManager.NetworkType.IDAccess);
	}

	// Google sign-in through Kii's social connector; refused here, so the player goes on as a guest.
	public void AccessToGoogle(GoogleAccountProcess process)
	{
		// The result arrives only through this callback; nothing after the call waits for it.
		KiiSocialNetworkConnector.LogIn("google", (KiiUser googleUser, Exception error) => {
			if (error == null) {
				LogInDone(googleUser, null);
				return;
			}
			if (user == null) {		// nobody logged in (a logged-in guest stays "Done"): the ID box's Continue logs the guest in
				ErrorStr = error.Message;
				ConnectionState = ConnectionStateEnum.Offline;
			}
			// After a failed Google sign-in the guest provider is stored, so the next start takes
			// the guest path.
			myProvider = Provider.KII_GUEST;
			PlayerPrefsManager.Instance.SetInt(PlayerPrefsManager.PlayerPrefsEnum.SocialNetworkProvider, (int)myProvider);
			if (MessageBoxManager.Instance != null) MessageBoxManager.Instance.LoadMessageBox(MessageBoxManager.NetworkType.SocialAccountLinkError);
			else GuestLogIn();
		});
	}

	// The ID and recovery code typed in the recovery box: that account, then the success or fail box.
	public void DataRecoveryLogIn()
	{
		Transform box = MessageBoxManager.Instance.NetworkGroup.transform.FindChild("DataRecoveryInputGroup/LabelGroup");
		// Trimmed so spaces around a pasted ID or code do not fail the login.
		string id = box.FindChild("DataRecoveryInput1/Label-DataRecoveryInput1").GetComponent<UILabel>().text.Trim();
		string code = box.FindChild("DataRecoveryInput2/Label-DataRecoveryInput2").GetComponent<UILabel>().text.Trim();
		MessageBoxManager.Instance.LoadMessageBox(LogIn(id, code) ? MessageBoxManager.NetworkType.DataRecoverySuccess : MessageBoxManager.NetworkType.DataRecoveryFail);
	}

	// The recovered account's cloud save replaces the local one; the game starts again at scene 0.
	public void RecoveryDone()
	{
		KiiObject save = AccountObject("SaveData");
		// Without a cloud save nothing is replaced and the scene is not reloaded.
		if (save == null || !save.Has("GameSaveData")) return;
		UiConfig.Instance.GameSaveData = JsonSerializer.Deserialize<GameSaveDataModel>(save.GetString("GameSaveData"), saveJson);
		UiConfig.Instance.SaveData();
		// Cleared before reloading scene 0.
		OpeningManager.OpeningFlag = false;
		Application.LoadLevel(0);
	}

	public void CloudServerSaveData()
	{
		KiiObject save = AccountObject("SaveData");
		// Logged out, or no local save yet: nothing is uploaded.
		if (save == null || UiConfig.Instance.GameSaveData == null) return;
		save["GameSaveData"] = JsonSerializer.Serialize(UiConfig.Instance.GameSaveData, saveJson);
		save["Time"] = DateTime.Now.ToString();
		save.Save();
	}

	public void LoadKiiInfoColumnData()
	{
		MainPageManager.Instance.InfoColumnInit(Kii.Bucket("InfoColumn").Query(new KiiQuery()));
	}

	public void LoadKiiEventLimitData()
	{
		StageMainManager.EventLimitList = Kii.Bucket("EventLimit").Query(new KiiQuery());
	}

	public void UpdateKiiLogInData(int value)
	{
		// Logged out: the record is dropped.
		if (user != null) Log(user.Bucket("LogInData"), new Dictionary<string, object> { { "Gift", value }, { "Time", DateTime.Now.ToString() } });
	}

	public void UpdateKiiDealData(string dealType, string price, string gem, string freeGem, string time, GooglePurchase purchase = null)
	{
		Dictionary<string, object> fields = new Dictionary<string, object> { { "DealType", dealType }, { "Price", price }, { "Gem", gem }, { "FreeGem", freeGem }, { "Time", time } };
		if (purchase != null) {
			fields["ProductID"] = purchase.productId;
			fields["OrderID"] = purchase.orderId;
		}
		if (user != null) Log(user.Bucket("DealData"), fields);
	}

	public void UpdateKiiStageAnalyticsData(string stageName, string stageRank, bool victoryFlag, int continueCounter, DateTime startTime, DateTime endTime, float clearTimeIntervalSeconds, int tpExpense)
	{
		// App bucket, written even while logged out; UserID is whatever ID is currently stored.
		Log(Kii.Bucket("StageAnalytics"), new Dictionary<string, object> {
			{ "UserID", GuestIDStr }, { "StageName", stageName }, { "StageRank", stageRank }, { "VictoryFlag", victoryFlag }, { "ContinueCounter", continueCounter },
			{ "StartTime", startTime.ToString() }, { "EndTime", endTime.ToString() }, { "ClearTimeIntervalSeconds", clearTimeIntervalSeconds }, { "TPExpense", tpExpense } });
	}

	// Achievements: the callers check; each is recorded once in the account's Achievement bucket.
	public void CheckTutorialAchievement() { Achieve("Tutorial"); }
	public void CheckChapterAchievement(int chapter) { Achieve("Chapter" + chapter); }
	public void CheckFourTeamAchievement() { Achieve("FourTeam"); }
	public void CheckBoughtItemAchievement() { Achieve("BoughtItem"); }
	public void FacebookAchievement() { Achieve("Facebook"); }

	void Achieve(string achievement)
	{
		// Already recorded, or logged out: nothing is written.
		if (user == null || user.Bucket("Achievement").Query(new KiiQuery(KiiClause.Equals("Name", achievement))).Count > 0) return;
		Log(user.Bucket("Achievement"), new Dictionary<string, object> { { "Name", achievement }, { "Time", DateTime.Now.ToString() } });
	}

	void Log(KiiBucket bucket, Dictionary<string, object> fields)
	{
		KiiObject obj = bucket.NewKiiObject();
		foreach (KeyValuePair<string, object> f in fields) obj[f.Key] = f.Value;
		obj.Save();
	}

	// The account's one object in a bucket (new if none yet); null while logged out.
	KiiObject AccountObject(string bucket)
	{
		if (user == null) return null;
		KiiQueryResult<KiiObject> found = user.Bucket(bucket).Query(new KiiQuery());
		// The first object found is used. A new object is only saved when the caller calls Save.
		return found.Count > 0 ? found[0] : user.Bucket(bucket).NewKiiObject();
	}
}
