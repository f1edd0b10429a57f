using System;
using System.IO;
using Prime31;
using UnityEngine;
using Xunit;

// The services on Prefabs/CloudServerManager: the cloud's guest log-in, billing (unpaid unless completed), rewarded ads.
public class ServicesTests
{
	public ServicesTests()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Directory.CreateTempSubdirectory("game").FullName);
	}

	// The game started through the host (scene 0 makes the cloud manager and loads the save), run for a second.
	static void Start(bool adsOn)
	{
		new Shell(TextWriter.Null).Start();
		StandIn.Ads.On = adsOn;
		EngineLoop.RunSeconds(1);
	}

	[Fact]
	public void GuestLogsInWithAGeneratedIdAndKeepsIt()
	{
		Start(false);
		string id = CloudServerManager.Instance.GuestIDStr;
		Assert.Equal("Done", CloudServerManager.Instance.ErrorStr);
		Assert.Equal(id, PlayerPrefsManager.Instance.GetString(PlayerPrefsManager.PlayerPrefsEnum.Username));

		// a later start, asking for Google (refused), goes on with the same guest account
		PlayerPrefsManager.Instance.SetInt(PlayerPrefsManager.PlayerPrefsEnum.SocialNetworkProvider, (int)Provider.GOOGLE);
		Start(false);
		Assert.Equal("Done", CloudServerManager.Instance.ErrorStr);
		Assert.Equal(id, CloudServerManager.Instance.GuestIDStr);
	}

	[Fact]
	public void GemPurchaseIsUnpaidUntilTheStoreCompletesIt()
	{
		UiConfig.Instance.GameSaveData = null;
		PlayerPrefsManager.Instance.SetInt(PlayerPrefsManager.PlayerPrefsEnum.Introduction, 1);
		Shell shell = new Shell(TextWriter.Null);
		shell.Start();
		foreach (string line in new[] { "wait 2", "click UI Root/TopBar/GemButton", "wait 2", "click UI Root/ShopPanel/NextButton", "wait 1",
			"click UI Root/ShopCoinDraggablePanel/Group/ShopCoinDraggablePanel2" }) shell.Execute(line);
		int gems = CurrencyManager.Instance.GetTotalGem();
		shell.Execute("click UI Root/ShopWindowMessage/ButtonGroup/YesButton");
		Assert.Equal(gems, CurrencyManager.Instance.GetTotalGem());
		Assert.Null(Shell.Find("UI Root/ShopWindowMessage/ButtonGroup/OKButton"));

		GoogleIABManager.CompletePurchaseForTest("gem_550");
		Assert.Equal(gems + 550, CurrencyManager.Instance.GetTotalGem());
		Assert.NotNull(Shell.Find("UI Root/ShopWindowMessage/ButtonGroup/OKButton"));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void RewardedAdGrantsItsGemsOnlyWithAdsOn(bool adsOn)
	{
		Start(adsOn);
		int gems = UiConfig.Instance.GameSaveData.FreeGem;
		MessageBoxManager box = MessageBox();
		CloudServerManager.Instance.gameObject.SendMessage("DisplayNotEnoughGemAds");
		GameObject reward = box.NetworkGroup.transform.FindChild("AdsGemGroup").gameObject;
		Assert.Equal(adsOn, reward.activeSelf);
		if (reward.activeSelf) box.SendMessage("AdsGemMessageOff");
		Assert.Equal(gems + (adsOn ? 5 : 0), UiConfig.Instance.GameSaveData.FreeGem);
	}

	// The message box's network group (sub-groups hidden), as NewMenu holds it.
	static MessageBoxManager MessageBox()
	{
		GameObject go = Scenes.Obj("MessageBox", null);
		go.AddComponent<UIPanel>();
		go.AddComponent<TweenAlpha>();
		MessageBoxManager box = go.AddComponent<MessageBoxManager>();
		box.WarningMessageGroup = Scenes.Obj("WarningMessageGroup", go.transform);
		box.UpgradeGroup = Scenes.Obj("UpgradeGroup", go.transform);
		box.ChestGroup = Scenes.Obj("ChestGroup", go.transform);
		box.TermGroup = Scenes.Obj("TermGroup", go.transform);
		box.NetworkGroup = Scenes.Obj("NetworkGroup", go.transform);
		foreach (string name in "Connecting TimeOut IDAccess IDExisted DataRecoveryInput DataRecoveryCheck DataRecoveryFail DataRecoverySuccess DailyGift AdsBoostTime AdsAP AdsGem SocialAccountLinkError".Split(' '))
			Scenes.Obj(name + "Group", box.NetworkGroup.transform).SetActive(false);
		GameObject labels = Scenes.Obj("LabelGroup", box.NetworkGroup.transform);
		Scenes.Label("Label-NetworkMsgTitle", labels.transform, "");
		Scenes.Label("Label-NetworkMsgContent", labels.transform, "");
		return box;
	}
}
