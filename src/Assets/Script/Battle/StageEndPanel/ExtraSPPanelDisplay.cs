/*
 * Shows and grants the extra SP treasure. DisplayExtraSPPanel shows party icons and stores the
 * treasure amount in extraPoint. OKButtonDown adds it to each SideA character's SP, clears the
 * panel and fades, so the display call must come first.
 */
using UnityEngine;

public class ExtraSPPanelDisplay : MonoBehaviour {

	private static ExtraSPPanelDisplay instance;
	public UILabel ExtraSPLael;
    public UISprite[] Characters;

	int extraPoint;
	
	public static ExtraSPPanelDisplay Instance {
		get {
			if (!instance){
				instance = FindObjectOfType(typeof (ExtraSPPanelDisplay)) as ExtraSPPanelDisplay;
			}
			return instance;
		}
	}

    public void DisplayExtraSPPanel()
    {
        //取得場上角色資訊
        GameObject[] GetCharacters = GameObject.FindGameObjectsWithTag("SideA");
        // Slots beyond the number of SideA characters are hidden.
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
        extraPoint = Award.AwardOperation.GetTreasure(Award.AwardOperation.AwardTypeEnum.SkillPoint);
        // Example: an amount of 30 shows "+30".
        ExtraSPLael.text = "+" + extraPoint;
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
        GameObject[] characters = GameObject.FindGameObjectsWithTag("SideA");
        for (int i = 0; i < characters.Length; i++)
        {
            CharacterStatusParameter.CharacterStatus temp =
                characters[i].GetComponent<BaseStatus>().Status;
            // Each character receives the full amount, not a share.
            temp.SP_Point += extraPoint;
            UiConfig.Instance.SaveCharacterStatus(temp, temp.CharacterPos);
        }
    }
}
