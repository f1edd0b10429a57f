/*
 * Tracks the player's AP, boost time and login-bonus days, and handles gem spending, mirroring
 * values into UiConfig.Instance.GameSaveData and PlayerPrefs. Init must run first: it loads AP
 * from PlayerPrefs, or from save data when PlayerPrefs holds none, then parses the stored boost
 * and AP-count times. Update regenerates AP from the minutes elapsed, refreshes the main-menu
 * labels and recomputes the boost and login flags. The purchase methods change gems or times
 * through AddGem and UseGem and report each deal with
 * CloudServerManager.Instance.UpdateKiiDealData.
 */
using UnityEngine;
using System;

public class CurrencyManager {

	public int Coin;
	public int AP_Max;
	int _AP_Now;
	public DateTime DateTimeNow;
    public DateTime SPBoostTime;
	static bool _SPBoostFlag;
	public int SPBoostHour;
	public int SPBoostMinutes;
	public DateTime APCountTime;
	public int LoginBonusDays;

	static CurrencyManager _Instance = null;
	/// <summary>
	/// Created on first access and shared afterwards.
	/// </summary>
	public static CurrencyManager Instance {
		get {
			if (_Instance == null){
				_Instance = new CurrencyManager();
				if (_Instance == null){
					Debug.LogError("error!!!!!");
				}
			}

			return _Instance;
		}
    }
	public int AP_Now {
		get {
			return _AP_Now;
		}
		set {
			_AP_Now = value;
		}
	}
	public void Init() {
		// Whether the AP_Now key exists decides which store is copied into the other.
		if (PlayerPrefsManager.Instance.HasKey(PlayerPrefsManager.PlayerPrefsEnum.AP_Now) == true) {
			 AP_Max = PlayerPrefsManager.Instance.GetInt(PlayerPrefsManager.PlayerPrefsEnum.AP_Max);
			 AP_Now = PlayerPrefsManager.Instance.GetInt(PlayerPrefsManager.PlayerPrefsEnum.AP_Now);
			UiConfig.Instance.GameSaveData.AP_Max = AP_Max;
			UiConfig.Instance.GameSaveData.AP_Now = AP_Now;
		} else {
			 AP_Max = UiConfig.Instance.GameSaveData.AP_Max;
			 AP_Now = UiConfig.Instance.GameSaveData.AP_Now;

			PlayerPrefsManager.Instance.SetInt(PlayerPrefsManager.PlayerPrefsEnum.AP_Max, AP_Max);
			PlayerPrefsManager.Instance.SetInt(PlayerPrefsManager.PlayerPrefsEnum.AP_Now, AP_Now);
		}

		// Convert.ToDateTime parses with the current culture, matching the culture-dependent
		// ToString used when these times are saved.
		SPBoostTime = Convert.ToDateTime(PlayerPrefsManager.Instance.GetString(PlayerPrefsManager.PlayerPrefsEnum.BoostTime));
		APCountTime = Convert.ToDateTime(PlayerPrefsManager.Instance.GetString(PlayerPrefsManager.PlayerPrefsEnum.APCountTime));

		DateTimeNow = DateTime.Now;
		SPBoostFlag = BoostFlagCheck();

		
	}
	public void Update(){
		
		// Uses DateTimeNow from the previous Init or Update call, because it is refreshed only
		// further down. Each whole minute since APCountTime adds one AP, capped at AP_Max.
		// Example: 10/20 with 3 min 40 s elapsed gives 13 and resets APCountTime. Mathf.Abs makes
		// a clock set backwards count as elapsed time too.
		if(AP_Now < AP_Max){
			TimeSpan ts = DateTimeNow - APCountTime;
			int TagetAPCharge = Mathf.Abs((int)ts.TotalMinutes);
			if(TagetAPCharge>0){
				APCountTime = DateTime.Now;
				AP_Now+=TagetAPCharge;
				if(AP_Now  >= AP_Max){
					AP_Now = AP_Max;
				}
				PlayerPrefsManager.Instance.SetInt(PlayerPrefsManager.PlayerPrefsEnum.AP_Max, AP_Max);
				PlayerPrefsManager.Instance.SetInt(PlayerPrefsManager.PlayerPrefsEnum.AP_Now, AP_Now);
				PlayerPrefsManager.Instance.SetString(PlayerPrefsManager.PlayerPrefsEnum.APCountTime, DateTimeNow.ToString());
			}

			// The countdown shows 60 minus the seconds part of the elapsed time as two digits,
			// between two localized text pieces; 25 seconds elapsed shows 35.
			MainMenuManage.Instance.AllLabel["MainPageAPTimer_Label"].text =  OptionManage.UITabel.entries[60].Trim() + (60-ts.Seconds).ToString("D2") + OptionManage.UITabel.entries[61].Trim();
		}else{

			MainMenuManage.Instance.AllLabel["MainPageAPTimer_Label"].text =  string.Empty;
		}		

        MainMenuManage.Instance.AllLabel["MainPageCoin_Label"].text = (UiConfig.Instance.GameSaveData.Gem + UiConfig.Instance.GameSaveData.FreeGem).ToString();
        MainMenuManage.Instance.AllLabel["MainPageAP_Label"].text = AP_Now.ToString() + "/" + AP_Max.ToString() ;
        
		DateTimeNow = DateTime.Now;

		// Called after DateTimeNow is refreshed, so the boost hours and minutes shown are current.
		SPBoostFlag = BoostFlagCheck();
		if(SPBoostFlag == true){
            MainMenuManage.Instance.AllLabel["Label-MainPageSPBoostTime"].text = SPBoostHour.ToString() + "h " + SPBoostMinutes.ToString() + "m";
		}else{
            MainMenuManage.Instance.AllLabel["Label-MainPageSPBoostTime"].text = "Boost Stop";
		}

		bool LoginFlag = LoginBonusCheck();
		
		MainMenuManage.Instance.AllLabel["MainPageCoinTimer_Label"].text = (LoginFlag==true?OptionManage.UITabel.entries[63].Trim() + LoginBonusDays.ToString() + OptionManage.UITabel.entries[18].Trim():string.Empty);
		if(MainMenuManage.Instance.OptionPanelFlag){
			MainMenuManage.Instance.GemVIPSprite.spriteName = "AllAwardGold";
		}else{
			MainMenuManage.Instance.GemVIPSprite.spriteName = (LoginFlag==true?"LoginAward":"AwardGold");
		}

	}
    /// <summary>
    /// Credits price as paid gems and valuefree as free gems, then logs the purchase with the new
    /// balances.
    /// </summary>
    public void BuyCoin(int price, int valuefree, Prime31.GooglePurchase purchase) {

        AddGem(price, valuefree);

        CloudServerManager.Instance.UpdateKiiDealData("PurchaceGem", price.ToString(), UiConfig.Instance.GameSaveData.Gem.ToString(), UiConfig.Instance.GameSaveData.FreeGem.ToString(), DateTimeNow.ToString(),  purchase);

    }
    /// <summary>
    /// When no bonus is active, the limit restarts at midnight after today before extraDays are
    /// added; an active bonus extends its existing limit. Buying 30 days with none active sets the
    /// limit to 31 days after today's midnight.
    /// </summary>
    public void BuyLoginBonus(int extraDays, Prime31.GooglePurchase purchase) {

        if (LoginBonusCheck() == false) {
            UiConfig.Instance.GameSaveData.LoginBonusTimeLimit = new DateTime(DateTimeNow.Year, DateTimeNow.Month, DateTimeNow.Day);
            UiConfig.Instance.GameSaveData.LoginBonusTimeLimit = UiConfig.Instance.GameSaveData.LoginBonusTimeLimit.AddDays(1);
        }
        UiConfig.Instance.GameSaveData.LoginBonusTimeLimit = UiConfig.Instance.GameSaveData.LoginBonusTimeLimit.AddDays(extraDays);
        CloudServerManager.Instance.UpdateKiiDealData("LoginBonusGem", extraDays.ToString(), UiConfig.Instance.GameSaveData.LoginBonusTimeLimit.ToString(), "0", DateTimeNow.ToString(), purchase);

    }
    public void UseCoin(int price, string drawtype) {

        UseGem(price);
		CloudServerManager.Instance.UpdateKiiDealData(drawtype, price.ToString(), UiConfig.Instance.GameSaveData.Gem.ToString(), UiConfig.Instance.GameSaveData.FreeGem.ToString(), DateTimeNow.ToString());
    }

    public void BuySP(int price) {

        UseGem(price);
		CloudServerManager.Instance.UpdateKiiDealData("BuySP", price.ToString(), UiConfig.Instance.GameSaveData.Gem.ToString(), UiConfig.Instance.GameSaveData.FreeGem.ToString(), DateTimeNow.ToString());

    }
    /// <summary>
    /// An expired boost restarts from now, and an active one is extended. With 20 minutes left,
    /// buying 60 gives 80.
    /// </summary>
    public void BuyBoostTime(int price, int extraMinutes) {

        UseGem(price);
        if (BoostFlagCheck() == false) {
            SPBoostTime = DateTimeNow;
        }
        SPBoostTime = SPBoostTime.AddMinutes(extraMinutes);

		CloudServerManager.Instance.UpdateKiiDealData("BuySpBoost", price.ToString(), UiConfig.Instance.GameSaveData.Gem.ToString(), UiConfig.Instance.GameSaveData.FreeGem.ToString(), DateTimeNow.ToString());

        SPBoostFlag = true;
        PlayerPrefsManager.Instance.SetString(PlayerPrefsManager.PlayerPrefsEnum.BoostTime, SPBoostTime.ToString());
    }
    /// <summary>
    /// The bought AP is added without capping at AP_Max.
    /// </summary>
    public void BuyAP(int price, int extraAP) {

        UseGem(price);
        UiConfig.Instance.GameSaveData.AP_Now = AP_Now + extraAP;	// AP_Now counts the AP regenerated since the save
        AP_Now = UiConfig.Instance.GameSaveData.AP_Now;

        PlayerPrefsManager.Instance.SetInt(PlayerPrefsManager.PlayerPrefsEnum.AP_Now, AP_Now);

		CloudServerManager.Instance.UpdateKiiDealData("BuyAP", price.ToString(), UiConfig.Instance.GameSaveData.Gem.ToString(), UiConfig.Instance.GameSaveData.FreeGem.ToString(), DateTimeNow.ToString());
    }

    public static bool SPBoostFlag {
        get {
            return _SPBoostFlag;
        }

        set {
            _SPBoostFlag = value;
        }
    }

    /// <summary>
    /// SPBoostHour takes the whole hours and SPBoostMinutes the minutes part of the remaining time;
    /// 2 h 35 m left gives 2 and 35. Both turn negative after expiry, when the flag is false and
    /// Update shows the stop text instead.
    /// </summary>
    public bool BoostFlagCheck() {
        TimeSpan ts = SPBoostTime - DateTimeNow;

        SPBoostHour = (int)ts.TotalHours;
        SPBoostMinutes = ts.Minutes;

        return (ts.TotalSeconds > 0 ? true : false);
    }

    /// <summary>
    /// Also restarts the regeneration clock, so a partial minute already accrued is lost.
    /// </summary>
    public void UseAP(int ap) {      
		AP_Now -= ap;
		UiConfig.Instance.GameSaveData.AP_Now = AP_Now;
        PlayerPrefsManager.Instance.SetInt(PlayerPrefsManager.PlayerPrefsEnum.AP_Now, AP_Now);
		
		APCountTime = DateTime.Now;
		PlayerPrefsManager.Instance.SetString(PlayerPrefsManager.PlayerPrefsEnum.APCountTime, APCountTime.ToString());
    }

    public void SetGem(int _gem) {
        UiConfig.Instance.GameSaveData.Gem = _gem;
    }
    public int GetGem() {
        return UiConfig.Instance.GameSaveData.Gem;
    }
    public void SetFreeGem(int _freeGem) {
        UiConfig.Instance.GameSaveData.FreeGem = _freeGem;
    }
    public int GetFreeGem() {
        return UiConfig.Instance.GameSaveData.FreeGem;
    }

    public void AddGem(int _Gem, int _FreeGem) {
        UiConfig.Instance.GameSaveData.Gem += _Gem;
        UiConfig.Instance.GameSaveData.FreeGem += _FreeGem;
    }

    /// <summary>
    /// Paid gems are spent first and the rest comes from free gems. With 30 paid, 50 free and a
    /// cost of 45, this leaves 0 paid and 35 free.
    /// </summary>
    public void UseGem(int _CostGem) {
        if (UiConfig.Instance.GameSaveData.Gem >= _CostGem) {
            UiConfig.Instance.GameSaveData.Gem -= _CostGem;
        }
        else {
            _CostGem -= UiConfig.Instance.GameSaveData.Gem;
            UiConfig.Instance.GameSaveData.Gem = 0;
            UiConfig.Instance.GameSaveData.FreeGem -= _CostGem;
        }
    }

    public bool isEnoughGem(int _costGem) {
        return ((UiConfig.Instance.GameSaveData.Gem + UiConfig.Instance.GameSaveData.FreeGem) >= _costGem ? true : false);
    }

    public int GetTotalGem() {
        return (UiConfig.Instance.GameSaveData.Gem + UiConfig.Instance.GameSaveData.FreeGem);
    }

    /// <summary>
    /// Rounds the remaining time up to whole days, so any part of a day counts: 1.2 days left gives
    /// 2, and the bonus is active while the count is above zero.
    /// </summary>
    public bool LoginBonusCheck() {
        TimeSpan ts = UiConfig.Instance.GameSaveData.LoginBonusTimeLimit - DateTimeNow;
        LoginBonusDays = Convert.ToInt32(Math.Ceiling(ts.TotalDays));

        return (LoginBonusDays > 0 ? true : false);
    }
}
