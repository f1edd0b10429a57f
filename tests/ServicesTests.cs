using System;
using System.IO;
using System.Linq;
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
		Start(false);
		int gems = CurrencyManager.Instance.GetTotalGem();
		ShopMessageWindowManager window = ShopWindow();
		GameObject ok = window.transform.FindChild("ButtonGroup/OKButton").gameObject;
		window.CoinMessage("gem_100", "Gem", "100 gems", 100, 100, 10);
		window.SendMessage("YesButtonDown");
		Assert.Equal(gems, CurrencyManager.Instance.GetTotalGem());
		Assert.False(ok.activeSelf);

		GoogleIABManager.CompletePurchaseForTest("gem_100");
		Assert.Equal(gems + 110, CurrencyManager.Instance.GetTotalGem());
		Assert.True(ok.activeSelf);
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

	// The shop's confirmation window and the menu labels it writes, as NewMenu holds them.
	static ShopMessageWindowManager ShopWindow()
	{
		MainMenuManage menu = Scenes.Obj("MainMenuManage", null).AddComponent<MainMenuManage>();
		foreach (string name in new[] { "Label-ShopMessageTitle", "Label-ShopMessageItem", "Label-ShopMessagePlus", "Label-ShopMessageResult" })
			menu.AllLabel[name] = Scenes.Label(name, null, "");
		OptionManage.UITabel = new TableLoading("none") { entries = Enumerable.Repeat("text", 64).ToArray() };
		GameObject window = Scenes.Obj("ShopWindowMessage", null);
		window.AddComponent<TweenAlpha>();
		Scenes.Obj("ItemSprite", window.transform).AddComponent<UISprite>();
		GameObject buttons = Scenes.Obj("ButtonGroup", window.transform);
		foreach (string name in new[] { "YesButton", "NoButton", "OKButton" }) Scenes.Obj(name, buttons.transform);
		window.AddComponent<ShopMessageWindowManager>().SendMessage("Start");
		return window.GetComponent<ShopMessageWindowManager>();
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
