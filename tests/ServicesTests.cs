/*
 * Runs the game from scene 0 through Shell, which starts the scenes and executes text commands
 * such as click, type and wait against object paths. It then checks what the cloud log-in, billing
 * and rewarded ads leave in the save and in the preferences. The constructor gives each test a new
 * data folder and calls StartTests.TakeAccount before any shell starts. Start builds and starts a
 * shell, sets the ads switch, and advances the loop one second. The tests read their results from
 * the singletons CloudServerManager, UiConfig, PlayerPrefsManager and CurrencyManager after each
 * step.
 */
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
		StartTests.TakeAccount();
	}

	// The game started through the host (scene 0 makes the cloud manager and loads the save), run for a second.
	static Shell Start(bool adsOn)
	{
		Shell shell = new Shell(TextWriter.Null);
		shell.Start();
		// The ads switch is set before RunSeconds advances the loop.
		StandIn.Ads.On = adsOn;
		EngineLoop.RunSeconds(1);
		return shell;
	}

	[Fact]
	public void GuestLogsInWithAGeneratedIdAndKeepsIt()
	{
		Start(false);
		// "Done" in ErrorStr marks a finished log-in, and the generated guest ID is also stored
		// under Username.
		string id = CloudServerManager.Instance.GuestIDStr;
		Assert.Equal("Done", CloudServerManager.Instance.ErrorStr);
		Assert.Equal(id, PlayerPrefsManager.Instance.GetString(PlayerPrefsManager.PlayerPrefsEnum.Username));

		// a later start, asking for Google: refused, the box says so, and the ID box goes on with the same guest account
		PlayerPrefsManager.Instance.SetInt(PlayerPrefsManager.PlayerPrefsEnum.SocialNetworkProvider, (int)Provider.GOOGLE);
		// This second start uses the same data folder, so it finds the stored ID and the Google
		// provider setting. ErrorStr is not "Done" until both boxes are clicked through.
		Shell shell = Start(false);
		Assert.NotEqual("Done", CloudServerManager.Instance.ErrorStr);
		shell.Execute("click UI Root/MessageBox/NetworkGroup/SocialAccountLinkErrorGroup/ButtonGroup/OKButton");
		shell.Execute("click UI Root/MessageBox/NetworkGroup/IDAccessGroup/ButtonGroup/ContinueButton");
		Assert.Equal(("Done", id), (CloudServerManager.Instance.ErrorStr, CloudServerManager.Instance.GuestIDStr));
	}

	// Another device: a data folder holding only the cloud's KiiStore.json; the ID box's recovery with the typed ID and code.
	[Fact]
	public void AnotherDeviceRecoversTheAccountByItsIdAndCode()
	{
		Start(false);
		UiConfig.Instance.GameSaveData.FreeGem = 321;
		// FreeGem and the fourth member's team are changed before CloudServerSaveData so that the
		// recovered save can only show them if they were uploaded.
		UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[3].Team = ConstParameter.BattleFieldPosition.EndCharacterData;
		CloudServerManager.Instance.CloudServerSaveData();
		string id = CloudServerManager.Instance.GuestIDStr, code = PlayerPrefsManager.Instance.GetString(PlayerPrefsManager.PlayerPrefsEnum.UserRecoveryCode);
		// The cloud file is read from the first folder and rewritten after GAME_DATA_DIR switches.
		// Recovery can then reach the uploaded account while the local save is gone.
		string cloud = File.ReadAllText(Path.Combine(Application.persistentDataPath, "KiiStore.json"));
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Directory.CreateTempSubdirectory("game").FullName);
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "KiiStore.json"), cloud);
		// Without nulling the held save, the new start could keep the first device's data and the
		// check would prove nothing.
		UiConfig.Instance.GameSaveData = null;
		Shell shell = new Shell(TextWriter.Null);
		shell.Start();
		const string box = "UI Root/MessageBox/", input = box + "NetworkGroup/DataRecoveryInputGroup/";
		// A short wait, then the first language, acceptance of the terms, the recovery button, the
		// ID and code typed into the two labels, and Continue.
		foreach (string line in new[] { "wait 0.1", "click " + box + "TermGroup/LanguageSelectGroup/ButtonGroup/Button0", "click " + box + "TermGroup/TermOfServiceGroup/ButtonGroup/ButtonYes",
			"click " + box + "NetworkGroup/IDAccessGroup/ButtonGroup/RecoveryButton", "type " + input + "LabelGroup/DataRecoveryInput1/Label-DataRecoveryInput1=" + id,
			"type " + input + "LabelGroup/DataRecoveryInput2/Label-DataRecoveryInput2=" + code, "click " + input + "ButtonGroup/ContinueButton" }) shell.Execute(line);
		Assert.NotNull(Shell.Find(box + "NetworkGroup/DataRecoverySuccessGroup"));
		shell.Execute("click " + box + "NetworkGroup/DataRecoverySuccessGroup/ButtonGroup/OKButton");
		shell.Execute("wait 1");
		// After OK and a second's run, the guest ID, the 321 free gems and the changed team all
		// come from the recovered upload.
		Assert.Equal((id, 321, ConstParameter.BattleFieldPosition.EndCharacterData),
			(CloudServerManager.Instance.GuestIDStr, UiConfig.Instance.GameSaveData.FreeGem, UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[3].Team));
	}

	[Fact]
	public void GemPurchaseIsUnpaidUntilTheStoreCompletesIt()
	{
		UiConfig.Instance.GameSaveData = null;
		// With Introduction set to 1, the prologue is skipped so that the script's clicks reach
		// the top bar.
		PlayerPrefsManager.Instance.SetInt(PlayerPrefsManager.PlayerPrefsEnum.Introduction, 1);
		Shell shell = new Shell(TextWriter.Null);
		shell.Start();
		foreach (string line in new[] { "wait 2", "click UI Root/TopBar/GemButton", "wait 2", "click UI Root/ShopPanel/NextButton", "wait 1",
			"click UI Root/ShopCoinDraggablePanel/Group/ShopCoinDraggablePanel2" }) shell.Execute(line);
		// The total is taken after the card opens its message and before Yes, so the next check
		// compares against the balance just before the purchase.
		int gems = CurrencyManager.Instance.GetTotalGem();
		shell.Execute("click UI Root/ShopWindowMessage/ButtonGroup/YesButton");
		Assert.Equal(gems, CurrencyManager.Instance.GetTotalGem());
		// No OK button means no completion message while the purchase is unpaid.
		Assert.Null(Shell.Find("UI Root/ShopWindowMessage/ButtonGroup/OKButton"));

		// Completing "gem_550" is what adds the 550 gems and brings up the OK button.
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
		MessageBoxManager box = MessageBoxManager.Instance;	// scene 0's
		// SendMessage calls DisplayNotEnoughGemAds by name on the cloud manager's object.
		// AdsGemGroup is active afterwards only when ads are on.
		CloudServerManager.Instance.gameObject.SendMessage("DisplayNotEnoughGemAds");
		GameObject reward = box.NetworkGroup.transform.FindChild("AdsGemGroup").gameObject;
		Assert.Equal(adsOn, reward.activeSelf);
		// Closing the reward box through AdsGemMessageOff grants the 5 free gems. With ads off the
		// box never opens and FreeGem stays as it was.
		if (reward.activeSelf) box.SendMessage("AdsGemMessageOff");
		Assert.Equal(gems + (adsOn ? 5 : 0), UiConfig.Instance.GameSaveData.FreeGem);
	}
}
