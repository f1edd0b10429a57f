/*
 * Per-character HUD that shows HP text, buff icons and looping buff particles for a tracked
 * character. Init must be called first; it sets the target, the follow anchor, the child icon
 * objects and the attribute sprite. Each frame, Update destroys the HUD if the target is gone;
 * otherwise it refreshes the HP text and icons and advances the particle rotation. AddBuffParticle
 * and DeleteBuffParticle edit the shared particleNode list that BuffParticlePlay cycles through
 * one at a time.
 */
using UnityEngine;
using System.Collections.Generic;

/* 角色狀態顯示器 (UI) 
 * Script Description : 資淼模處理人物HP表現 和 Buff的表現
 * Category : HUD > HUD_Object > Status
 * Using Script : Animation、Vector、MathFunction
 * 
 * */
public class HUD_CharacterStatus : MonoBehaviour {

    private GameObject target;								    //狀態紀錄對象
    private GameObject HP_text;								    //HP表現文字
    private GameObject powerBuffObj;                            //威力Buff變化 - 攻 or 防變化
    private GameObject poisonBuffObj;						    //毒 狀態
    private GameObject stunBuffObj;							    //暈眩 狀態
    private GameObject otherParticleBuffObj;                    //其他特效Buff
    private GameObject Attribution;							    //屬性
    private GameObject BuffSprite;							    //buff表現

    /// <summary>
    /// Index into particleNode of the particle taking its turn.
    /// </summary>
    private int particlePlayIndex;					            //索引無聊特效， 以利淘汰
    Color[] color = new Color[8]{ Color.red,Color.yellow,Color.blue,Color.green,
                                          Color.red,Color.yellow,Color.blue,Color.green };
    List<GameObject> particleNode = new List<GameObject>();		//list集合可索引

    void Start() 
    {//資源加載
        BuffSprite = Resources.Load( "NGUI/Prefab/SpritePrefab" ) as GameObject;
    }

    void Update()
    {//判斷追蹤的物件是否存在，不然該物件自我刪除
        if( target == null ){
            // Destroys the whole HUD object, not just this component.
            Destroy( gameObject );
        } else {//根據表現刪除作更新
            HP_Count();
            BuffSpritePlay();
            BuffParticlePlay();
        }
    }

	//人物HP條表現
    private void HP_Count()
    {//當HP沒有低於0時其文字表現將人物目前HP顯示於文字上
        // Negative HP is shown as 0.
        int hp_now = (target.GetComponent<BaseStatus>().Status.JobStatus.HP_Now < 0) ? 0 : target.GetComponent<BaseStatus>().Status.JobStatus.HP_Now;//hp_low(0) < hp_now < hp_max
        int Barrier = 0;
        if( target.GetComponent<BaseStatus>().BuffStatus.ShieldFlag ) {
            Barrier = target.GetComponent<BaseStatus>().BuffStatus.ShieldBuffParameter.ResultBuffValue;
        }
        // The shield value is added to the shown HP and turns it green. Example: HP 80, shield 30,
        // total 200 shows "[00FF00]110/[FFFFFF]200". The "000" format pads, so 5 shows as "005".
        string TotalStr = (Barrier > 0) ? "[00FF00]" : "[FFFFFF]";
        int Total_hp = target.GetComponent<BaseStatus>().Status.JobStatus.TotalHP;
        string separate = "/[FFFFFF]";
        // The colour after the slash shows whether total HP is buffed (green) or debuffed (red).
        if( target.GetComponent<BaseStatus>().BuffStatus.TotalHPBuffStatus == BuffIndex.StatusUpOrDown.Down ) {
            separate = "/[FF0000]";
        } else if( target.GetComponent<BaseStatus>().BuffStatus.TotalHPBuffStatus == BuffIndex.StatusUpOrDown.Up ) {
            separate = "/[00FF00]";
        }

        HP_text.GetComponent<UILabel>().text = TotalStr + (hp_now + Barrier).ToString( "000" ) + separate + Total_hp.ToString( "000" );
    }

	//人物Buff表現 - 威力
    void BuffSpritePlay()
    {
        // The attack buff direction picks the icon; no change hides it.
        if( target.GetComponent<BaseStatus>().BuffStatus.ATKBuffStatus == BuffIndex.StatusUpOrDown.Down ) {
            powerBuffObj.SetActive( true );
            powerBuffObj.GetComponent<UISprite>().spriteName = "PowDown";
        } else if( target.GetComponent<BaseStatus>().BuffStatus.ATKBuffStatus == BuffIndex.StatusUpOrDown.Up ) {
            powerBuffObj.SetActive( true );
            powerBuffObj.GetComponent<UISprite>().spriteName = "PowUp";
        } else {
            powerBuffObj.SetActive( false );
        }

        if( target.GetComponent<BaseStatus>().BuffStatus.PoisonFlag ) {
            poisonBuffObj.SetActive( true );
        } else {
            poisonBuffObj.SetActive( false );
        }
        if( target.GetComponent<BaseStatus>().BuffStatus.StunFlag ) {
            stunBuffObj.SetActive( true );
        } else {
            stunBuffObj.SetActive( false );
        }
    }

    //特殊buff表現
    void BuffParticlePlay()
    {//如果特效存在於集合時做表現，播完即刪除， 應付單次發動但長時間反應數值類型的特效。ex:飄字
        // Particles take turns: when the current one stops, it is removed and destroyed if it
        // plays only once, the index advances with wrap-around, and the next one plays. Example:
        // [A(once), B] with index 0 and A finished: A is removed, the index goes to -1 then 0, and
        // B plays.
        if( particleNode.Count > 0){
            //如果索引特效超出範圍則重歸
            if( particlePlayIndex >= particleNode.Count ) {
                particlePlayIndex = 0;
            }

            //如果沒有執行，則執行新的特效。
            if( !particleNode[ particlePlayIndex ].GetComponent<ParticleSystem>().isPlaying ) {
                //Onlyonetime, only destroy one time!
                if( particleNode[ particlePlayIndex ].GetComponent<BuffParticleConfig>().onlyOnceTimeFlag ) {
                    particleNode[ particlePlayIndex ].GetComponent<BuffParticleConfig>().DestroyCountDown();
                    particleNode.Remove( particleNode[ particlePlayIndex ] );
                    // Offsets the ++ below, since removal shifts the next element into this slot.
                    particlePlayIndex--;
                }

                particlePlayIndex++;
                if( particlePlayIndex >= particleNode.Count ) {
                    particlePlayIndex = 0;
                }
                //最後索引的特效出現表現
                if( particleNode.Count > 0 ) {
                    particleNode[ particlePlayIndex ].GetComponent<ParticleSystem>().Play( true );
                }
            }
        }
    }

    //做出現特效
    public void AddBuffParticle( BuffIndex.BuffType type )
    {
        GameObject item = Resources.Load( "Particle/ParticleScript/Buff/" + type.ToString() ) as GameObject;
        GameObject temp = Instantiate( item );
        temp.transform.parent = target.transform.FindChild( "HUD/ParticleNode" );
        temp.transform.localPosition = temp.GetComponent<BuffParticleConfig>().configPosition;
        temp.GetComponent<BuffParticleConfig>().type = type;
        // A one-shot particle stops the current one, goes to the front and becomes current.
        // Persistent ones are appended and stay until DeleteBuffParticle.
        if( temp.GetComponent<BuffParticleConfig>().onlyOnceTimeFlag ) {
            if( particlePlayIndex < particleNode.Count ) {
				particleNode[ particlePlayIndex ].GetComponent<ParticleSystem>().Stop(); //防止不正常狀態之先關掉，在加入。
            }
            particleNode.Insert( 0, temp );
            particlePlayIndex = 0;
        } else {
            particleNode.Add( temp );
        }
    }

    //刪除特效
    public void DeleteBuffParticle(BuffIndex.BuffType bufftype)
    {//這裡比較特別， 因為沒有時間性，所以必須用特定類型來判斷刪除。
        // Find returns the first match only. If none matches, deleteObj is null and the DestroyNow
        // call throws.
        GameObject deleteObj = particleNode.Find( exist => exist.GetComponent<BuffParticleConfig>().type == bufftype );
        particleNode.Remove( deleteObj );
        deleteObj.GetComponent<BuffParticleConfig>().DestroyNow();
    }

	//初始設定
    public void Init( GameObject obj )
    {//設定追蹤物件
        // Set first, because the follow setup and CheckAttribute below read it.
        target = obj;

        //HUD對象進行轉換相對座標和父物件
        gameObject.GetComponent<UIFollowTarget>().target = target.GetComponent<HUD_Object_Transform>().HP_Transform;
        target.GetComponent<HUD_Object_Transform>().HUD_Status = this;

        powerBuffObj = transform.FindChild( "Buff/PowerBuffSprite" ).gameObject;
        poisonBuffObj = transform.FindChild( "Buff/PoisonBuffSprite" ).gameObject;
        stunBuffObj = transform.FindChild( "Buff/StunBuffSprite" ).gameObject;
        otherParticleBuffObj = transform.FindChild( "ParticleNode" ).gameObject;
        HP_text = gameObject.transform.FindChild( "HP_Text" ).gameObject;
        CheckAttribute( target );
    }

	//屬性檢查
    public void CheckAttribute( GameObject target )
    {
        Attribution = gameObject.transform.FindChild( "Attribute" ).gameObject;
        Attribution.GetComponent<UISprite>().spriteName = target.GetComponent<BaseStatus>().Status.EquipStatus.Weapon.Attribute.ToString();
        target.GetComponent<SelectDisplayControl>().AttributeDisplayObj = Attribution;
    }

}
