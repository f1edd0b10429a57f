/*
 * Shows a banner with the skill the current actor is about to use: side A on one banner and side B
 * on the other, never both at once. While ActionPlayScript is disabled and neither banner is up,
 * Update picks the banner by the current actor's tag. A banner replays its slide-in and rewrites
 * its label only when the skill name differs from the last one shown on that side. Once
 * ActionPlayScript is enabled, the fade tweens of the visible banner are switched on.
 */
using UnityEngine;

public class SkillBannerDisplay : MonoBehaviour {
	
	private	static	SkillBannerDisplay instance ;
	public	GameObject	SideABanner ;
	public	GameObject	SideBBanner ;
	
	private SkillIndex.SelectSkill _SideASkill ;
	private SkillIndex.SelectSkill _SideBSkill ;

    #region [ ======== <<  UnityFunctions  >> ======== ]
	
	public 	static SkillBannerDisplay Instance {
					get {
							if (instance == null) {
									instance = FindObjectOfType(typeof(SkillBannerDisplay)) as SkillBannerDisplay;
								}
							return instance;
							}
					}

	// Use this for initialization
	void Awake () {
	
		SideABanner.SetActive(false);
		SideBBanner.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		
	
		// While ActionPlayScript is enabled, the banner's sprite and label fades are switched on
		// and run from the start they were reset to.
		if(ActionPlayScript.Instance.enabled){
			
			//狀態訊息
			if(SideABanner.activeSelf){
				GameObject BannerSpriteObj = SideABanner.transform.FindChild("Sprite").gameObject ;
				GameObject BannerLabelObj = SideABanner.transform.FindChild("Label").gameObject ;
				
				BannerSpriteObj.GetComponent<TweenAlpha>().enabled = true ;
				BannerLabelObj.GetComponent<TweenAlpha>().enabled = true ;
				}
				
			if( SideBBanner.activeSelf ){
				GameObject BannerSpriteObj = SideBBanner.transform.FindChild("Sprite").gameObject ;
				GameObject BannerLabelObj = SideBBanner.transform.FindChild("Label").gameObject ;
				
				BannerSpriteObj.GetComponent<TweenAlpha>().enabled = true ;
				BannerLabelObj.GetComponent<TweenAlpha>().enabled = true ;
				}
			
			}else {
				
					// A new banner is chosen only when neither is active, so a visible banner
					// stays until CleanBanner or a display call changes it.
					if( !SideABanner.activeSelf && !SideBBanner.activeSelf){
						
				
						GameObject currentObj = ActionTurn.Instance.get_Action_Not_Yet() ;
			
						if(currentObj.tag == "SideA"){	
							SkillDisplay(currentObj, currentObj.GetComponent<BaseStatus>().SkillSchadule);
							}else{
								EnemySkillDisplay(currentObj, currentObj.GetComponent<BaseStatus>().SkillSchadule);
							    }
						}

						}
		
		
	
	}
	#endregion
	
	//用在我方角色開場時的旗幟，清潔最後一次的狀態紀錄
	public void CleanBanner(){
			
			// The stored last skills are kept. Showing the same skill name again afterwards makes
			// the banner visible without replaying its slide-in or rewriting its label.
			SideABannerReset();
			SideBBannerReset();
		
			SideABanner.SetActive(false);
			SideBBanner.SetActive(false);
			
			}
	
	public void SkillDisplay(GameObject obj , SkillIndex.SelectSkill _skill){
	
			SideABanner.SetActive(true);
			SideBBanner.SetActive(false);
		
			// The comparison is by Name, so two different skill objects with the same name count
			// as already shown.
			if(_SideASkill == null || _SideASkill.Name != _skill.Name ) {
				_SideASkill = _skill;
				
				//開始動畫-------------------------------------------
				SideABanner.GetComponent<TweenPosition>().enabled = true ;
    			SideABanner.GetComponent<TweenPosition>().Reset();
			
				UILabel tempLabel = SideABanner.transform.FindChild("Label").GetComponent<UILabel>();
			
				//[判斷圖騰描述][目標判斷][技能Profile]
				string target = (_skill.targetType == SkillIndex.TargetType.EnemyMultyple ||
					   					_skill.targetType == SkillIndex.TargetType.EnemySingle) ? "[FF0000]" : "[00FF00]";
				
				string rate = (_skill.valueBase == SkillIndex.ValueBase.TotalATK_Base) ? "ATK" : "HP";
				
				string power = (_skill.Power == 0)? string.Empty : _skill.PowerString;
				
				// The label is red when the skill targets enemies and green otherwise. It shows
				// the name, a line break and the profile, followed by PowerString only when Power
				// is nonzero.
				tempLabel.text = target+ _skill.Name + "\n"+ _skill.Profile + power;
				
				// The fades are rewound and disabled, so the new banner stays visible until Update
				// enables them while ActionPlayScript is enabled.
				SideABannerReset();
				}
			}
	
	
	/// <summary>
	/// Rewinds both fade tweens to their start and stops them; CleanBanner and SkillDisplay both
	/// call this.
	/// </summary>
	void SideABannerReset(){
			
			GameObject BannerSpriteObj = SideABanner.transform.FindChild("Sprite").gameObject ;
			GameObject BannerLabelObj = SideABanner.transform.FindChild("Label").gameObject ;
			
			BannerSpriteObj.GetComponent<TweenAlpha>().Reset() ;
			BannerSpriteObj.GetComponent<TweenAlpha>().enabled = false ;
			
			BannerLabelObj.GetComponent<TweenAlpha>().Reset() ;
			BannerLabelObj.GetComponent<TweenAlpha>().enabled = false ;
			
			}
	
	
	/// <summary>
	/// Mirrors SkillDisplay for the enemy banner. It keeps its own last-skill record, so each side
	/// tracks repeats separately.
	/// </summary>
	public void EnemySkillDisplay(GameObject obj , SkillIndex.SelectSkill _skill){
			
			SideABanner.SetActive(false);
			SideBBanner.SetActive(true);

			if(_SideBSkill == null || _SideBSkill.Name != _skill.Name ) {
				_SideBSkill = _skill;
				
				//開始動畫-------------------------------------------
				SideBBanner.GetComponent<TweenPosition>().enabled = true ;
    			SideBBanner.GetComponent<TweenPosition>().Reset();
				
				UILabel tempLabel = SideBBanner.transform.FindChild("Label").GetComponent<UILabel>();
			
				//[判斷圖騰描述][目標判斷][技能Profile]
				string target = (_skill.targetType == SkillIndex.TargetType.EnemyMultyple ||
					   					_skill.targetType == SkillIndex.TargetType.EnemySingle) ? "[FF0000]" : "[00FF00]";
				
				string rate = (_skill.valueBase == SkillIndex.ValueBase.TotalATK_Base) ? "ATK" : "HP";
				
				string power = (_skill.Power == 0)? string.Empty : _skill.PowerString;
				
				tempLabel.text = target+ _skill.Name + "\n"+ _skill.Profile + power;
				
				SideBBannerReset();
				}
			}
			
			
	/// <summary>
	/// Side B counterpart of SideABannerReset, rewinding and stopping the enemy banner's sprite and
	/// label fades.
	/// </summary>
	void SideBBannerReset(){
			
			GameObject BannerSpriteObj = SideBBanner.transform.FindChild("Sprite").gameObject ;
			GameObject BannerLabelObj = SideBBanner.transform.FindChild("Label").gameObject ;
			
			BannerSpriteObj.GetComponent<TweenAlpha>().Reset() ;
			BannerSpriteObj.GetComponent<TweenAlpha>().enabled = false ;
			
			BannerLabelObj.GetComponent<TweenAlpha>().Reset() ;
			BannerLabelObj.GetComponent<TweenAlpha>().enabled = false ;
			
			}
}
