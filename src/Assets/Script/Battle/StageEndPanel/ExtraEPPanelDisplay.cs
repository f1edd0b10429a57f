/*
 * Shows and grants the extra EP treasure. DisplayExtraEPPanel shows party icons and stores the
 * treasure amount in extraPoint. OKButtonDown saves that amount, clears the panel and starts the
 * fade, so the display call must come first.
 */
using UnityEngine;

public class ExtraEPPanelDisplay : MonoBehaviour {

	private static ExtraEPPanelDisplay instance;
	public UILabel ExtraEPLael;
    public UISprite[] Characters;
	int extraPoint;

	public static ExtraEPPanelDisplay Instance
	{
		get {
			if (!instance)
			{
				instance = FindObjectOfType(typeof (ExtraEPPanelDisplay)) as ExtraEPPanelDisplay;
			}
			return instance;
		}
	}

    public void DisplayExtraEPPanel()
    {
        //取得場上角色資訊
        GameObject[] GetCharacters = GameObject.FindGameObjectsWithTag("SideA");
        // Same slot rule as the award panel: extra slots are hidden.
        for (int i = 0; i < Characters.Length; i++)
        {
            if (i < GetCharacters.Length)
            {
                Characters[i].spriteName =
                    GetCharacters[i].GetComponent<BaseStatus>().ConfirmJobIcon();
            }
            else
            {
                Characters[i].gameObject.SetActive(false);
            }
        }
        extraPoint = Award.AwardOperation.GetTreasure( Award.AwardOperation.AwardTypeEnum.EstimatePoint );
        // Example: an amount of 50 shows "+50".
        ExtraEPLael.text = "+" + extraPoint;
    }

    void OKButtonDown() 
    { 
        // Rewards are saved before the panel is cleared and the fade starts.
        SaveAward();
        BattlePanelUIConfig.Instance.ClearPanel(gameObject.name);
        gameObject.AddComponent(typeof(WaveEndFadeEffect));
    }

    void SaveAward()
    {
        GameObject[] characters = GameObject.FindGameObjectsWithTag( "SideA" );
        for( int i = 0; i < characters.Length; i++ ){
            CharacterStatusParameter.CharacterStatus temp = 
                characters[i].GetComponent<BaseStatus>().Status;
            // Each SideA character's weapon gets the full amount; it is not split.
            temp.EquipStatus.Weapon.EstimateExp += extraPoint;
            UiConfig.Instance.SaveCharacterStatus( temp, temp.CharacterPos );
        }
    }

}
