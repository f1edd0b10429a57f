/*
 * Plays the town shop through a Shell built for each test instance. The constructor gives it a new
 * data folder and an account, clears the held save, marks the prologue seen, starts it and waits
 * two seconds to reach the menu. Play runs a newline-separated script line by line, so one string
 * holds a whole click-and-wait sequence. Text reads labels from MainMenuManage's AllLabel, Gems
 * sums the balance through CurrencyManager, and Active asks whether Shell.Find gets an object.
 * From a balance of 100, tests check prices, labels and saved data after gem purchases and after
 * cash purchases.
 */
using System;
using System.IO;
using Xunit;

// The town shop (NewMenu): pages of gems, SP, AP and boost; gem purchases pay from the balance; cash purchases end unpaid.
public class ShopTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so each test gets its own shell and game.
	/// </summary>
	readonly Shell shell = new Shell(TextWriter.Null);

	// A later start (prologue seen, 100 free gems): scene 0 leads to the menu.
	public ShopTests()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Directory.CreateTempSubdirectory("game").FullName);
		StartTests.TakeAccount();
		UiConfig.Instance.GameSaveData = null;
		PlayerPrefsManager.Instance.SetInt(PlayerPrefsManager.PlayerPrefsEnum.Introduction, 1);
		shell.Start();
		Play("wait 2");
	}

	/// <summary>
	/// Splitting on '\n' alone means a script must not carry '\r' line endings.
	/// </summary>
	void Play(string commands) { foreach (string line in commands.Split('\n')) shell.Execute(line); }
	static string Text(string label) { return MainMenuManage.Instance.AllLabel[label].text; }
	static int Gems { get { return CurrencyManager.Instance.GetTotalGem(); } }
	/// <summary>
	/// A null from Shell.Find counts as not active.
	/// </summary>
	static bool Active(string path) { return Shell.Find(path) != null; }

	[Fact]
	public void PlayerPagesThroughTheShopAndBuysSPForACharacter()
	{
		// The SP button opens the shop, and one Next press lands on the SP 500 card.
		Play("click UI Root/TopBar/SPButton\nwait 2\nclick UI Root/ShopPanel/NextButton\nwait 1");
		Assert.Equal("SP 500", Text("Label-ShopItemName"));
		// each tab shows its page, which keeps its place
		foreach ((string tab, string item) in new[] { ("Coin", "ジェム 100個"), ("AP", "AP 10"), ("SPBoost", "SPブースト 1時間"), ("SP", "SP 500") }) {
			Play("click UI Root/ShopPanel/" + tab + "Tab\nwait 1");
			Assert.Equal(item, Text("Label-ShopItemName"));
		}
		int sp = UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[1].SP;
		Play("click UI Root/ShopSPDraggablePanel/Group/ShopSPDraggablePanel2\nwait 1\nclick UI Root/ShopCharacterDraggablePanel/ItemGroup/Character1\n" +
			"click UI Root/ShopCharacterPanel/LabelGroup/BuyButton\nclick UI Root/ShopWindowMessage/ButtonGroup/YesButton");
		// The message shows the balance before, 100, and the price in red, 45, leaving the 55
		// checked next.
		Assert.Equal("100-[FF0000]45", Text("Label-ShopMessagePlus"));
		Assert.Equal(55, Gems);
		Assert.Equal((sp + 500).ToString(), Text("Label-ShopCharacterSP"));
		// LoadData reads the save again, so the SP check shows the purchase was saved, not just
		// displayed.
		UiConfig.Instance.LoadData();	// saved
		Assert.Equal(sp + 500, UiConfig.Instance.GameSaveData.CharacterListData.CharacterList[1].SP);
	}

	[Theory]
	[InlineData("APButton", "ShopAPDraggablePanel", 95, "MainPageAP_Label", "30/20")]
	[InlineData("SPBoostButton", "ShopSPBoostDraggablePanel", 90, "Label-MainPageSPBoostTime", "0h 59m")]
	public void GemPurchaseTakesThePriceFromTheBalance(string button, string page, int gems, string label, string text)
	{
		// The AP card costs 5 (100 to 95) and lifts the AP label from 20/20 to 30/20. The boost
		// card costs 10 (100 to 90) and starts its timer just under an hour.
		Play("click UI Root/TopBar/" + button + "\nwait 2\nclick UI Root/" + page + "/Group/" + page + "1\nclick UI Root/ShopWindowMessage/ButtonGroup/YesButton\nclick UI Root/ShopWindowMessage/ButtonGroup/OKButton");
		Assert.Equal(gems, Gems);
		Assert.Equal(gems.ToString(), Text("MainPageCoin_Label"));
		Assert.Equal(text, Text(label));
		// After OK the shop page stays open rather than returning to the menu.
		Assert.True(Active("UI Root/" + page));
	}

	[Fact]
	public void TooFewGemsOpensTheWarningAndTakesNothing()
	{
		// Four gems is below the AP card's price of 5, as the 95 left in the purchase theory
		// shows.
		UiConfig.Instance.GameSaveData.FreeGem = 4;
		Play("click UI Root/TopBar/APButton\nwait 2\nclick UI Root/ShopAPDraggablePanel/Group/ShopAPDraggablePanel1\nwait 1");
		TableLoading errors = new TableLoading("JP/GUI/ErrorMsg");
		// The warning title is the ErrorMsg entry at twice the warning type's number, trimmed.
		Assert.Equal(errors.entries[(int)MessageBoxManager.WarningMessageType.NotEnoughGem * 2].Trim(), Text("Label-MessageBoxTitle"));
		// Alpha 1 means the message box is showing.
		Assert.Equal(1f, MessageBoxManager.Instance.GetComponent<UIPanel>().alpha);
		Assert.Equal(4, Gems);
		Assert.Equal("20/20", Text("MainPageAP_Label"));
		Assert.False(Active("UI Root/ShopWindowMessage"));
	}

	// Gems (card 2) or login-bonus days (card 3) for money: the store answers unpaid; nothing is granted, No goes back.
	[Theory]
	[InlineData(2)]
	[InlineData(3)]
	public void CashPurchaseEndsUnpaid(int card)
	{
		// The bonus limit is captured first so that a granted login bonus would show as a change.
		DateTime bonus = UiConfig.Instance.GameSaveData.LoginBonusTimeLimit;
		Play("click UI Root/TopBar/GemButton\nwait 2");
		// Next is pressed card - 1 times: none for card 1, once for card 2, twice for card 3.
		for (int i = 1; i < card; i++) Play("click UI Root/ShopPanel/NextButton\nwait 1");
		Play("click UI Root/ShopCoinDraggablePanel/Group/ShopCoinDraggablePanel" + card + "\nclick UI Root/ShopWindowMessage/ButtonGroup/YesButton\nwait 1");
		Assert.Equal(100, Gems);
		Assert.Equal(bonus, UiConfig.Instance.GameSaveData.LoginBonusTimeLimit);
		Assert.False(Active("UI Root/ShopWindowMessage/ButtonGroup/OKButton"));
		Play("click UI Root/ShopWindowMessage/ButtonGroup/NoButton");
		// After No, the card that was chosen is shown again.
		Assert.True(Active("UI Root/ShopCoinDraggablePanel/Group/ShopCoinDraggablePanel" + card));
	}
}
