/*
 * Shows and grants a weapon treasure. DisplayExtraWeaponPanel gets a rank from GetTreasure and
 * passes it to AwardWeaponSearch, which fills GetWeapon. The first entry is shown with its
 * character's job icon. OKButtonDown gives that weapon's index to its character slot, clears the
 * panel and fades. Start and Update are empty.
 */
using UnityEngine;

public class ExtraWeaponPanelDisplay : MonoBehaviour {

    private static ExtraWeaponPanelDisplay instance;
    public UISprite WeaponSprite;
    public UISprite CharacterSprite;
    public UILabel WeaponName;

    int weaponRank;

    public static ExtraWeaponPanelDisplay Instance
    {
        get
        {
            if (!instance)
            {
                instance = FindObjectOfType(typeof(ExtraWeaponPanelDisplay)) as ExtraWeaponPanelDisplay;
            }
            return instance;
        }
    }

	void Start () {
	
	}

	void Update () {
	
	}

    public void DisplayExtraWeaponPanel()
    {
        weaponRank = Award.AwardOperation.GetTreasure(Award.AwardOperation.AwardTypeEnum.Weapon);
        Award.AwardOperation.AwardWeaponSearch( weaponRank );
        // Only GetWeapon[0] is read; an empty list throws here.
        CharacterSprite.spriteName = Award.AwardOperation.GetWeapon[0].getWeaponCharacter.GetComponent<BaseStatus>().ConfirmJobIcon();
        WeaponSprite.spriteName = Award.AwardOperation.GetWeapon[0].weaponParameter.SpriteName;
        WeaponName.text = Award.AwardOperation.GetWeapon[0].weaponParameter.Name;
    }

    void OKButtonDown()
    {
        SaveAward();
        BattlePanelUIConfig.Instance.ClearPanel(gameObject.name);
        gameObject.AddComponent(typeof(WaveEndFadeEffect));
    }

    void SaveAward()
    {
        // Gives the weapon index, as a string, to the character at that entry's characterpos.
        UiConfig.Instance.CharacterAddWeapon(Award.AwardOperation.GetWeapon[0].weaponParameter.Index.ToString(), Award.AwardOperation.GetWeapon[0].characterpos);
    }
}
