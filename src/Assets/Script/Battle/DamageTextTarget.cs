/*
 * Shows floating damage and heal numbers through HUDText for one tracked character. Init binds the
 * target, takes the HUDText, and registers this object on the target's HUD_Object_Transform.
 * DisplayDamageNumber picks the colour and random animation curves from the sign and status. Init
 * must run before DisplayDamageNumber because hd_Text is set there. Update removes the component
 * once the target is gone.
 */
using UnityEngine;

/*
 *  傷害值產生器 
 *  
 *  */

public class DamageTextTarget : MonoBehaviour
{
    private GameObject target;
    private HUDText hd_Text;

    void Update()
    {//如果紀錄對象摧毀則自我摧毀
        if( target == null ){
            // Destroy(this) removes only this component, not the text GameObject.
            Destroy( this );
        }
    }

    /*產生新傷害值文字物件
     * damage :　傷害數值
     * DamageUpOrDown :　狀態類型 
     * conditionFlag :  是否屬於關卡任務所關注數值？
     * */
    public void DisplayDamageNumber( int damage, DamageCounter.DamageUpOrDown status, bool conditionFlag )
    {//將傷害值和Miss等表現
        // Negative values are damage, zero shows nothing, and positive values are healing shown in
        // green.
        if( damage < 0 ){
			if (conditionFlag){
				// Reports the absolute damage, so -35 counts as 35.
				RouteConditionOperation.Instance.UpdateCondition(RouteConditionOperation.StageRouteConditionType.Damage,Mathf.Abs(damage));
			}

            // None, Up50 and Up100 all use the critical style: red, added as a string, with curves
            // set after Add.
            if( status == DamageCounter.DamageUpOrDown.None || status == DamageCounter.DamageUpOrDown.Up50 || status == DamageCounter.DamageUpOrDown.Up100 ){
                //Critical Damage Text Show up here!!!
                hd_Text.Add( damage.ToString(), Color.red, 2f );

                if( GetComponent<DamageTextEffect>().CriticalOffsetCurves.Length != 0 ){
                    // Random.Range with ints excludes the upper bound, so the index stays inside
                    // the array; the length check avoids an empty range.
                    int i = Random.Range( 0, GetComponent<DamageTextEffect>().CriticalOffsetCurves.Length );
                    hd_Text.offsetCurve = GetComponent<DamageTextEffect>().CriticalOffsetCurves[i];
                }
                if( GetComponent<DamageTextEffect>().CriticalScaleCurves.Length != 0 ){
                    int i = Random.Range( 0, GetComponent<DamageTextEffect>().CriticalScaleCurves.Length );
                    hd_Text.scaleCurve = GetComponent<DamageTextEffect>().CriticalScaleCurves[i];
                }
            } else if( status == DamageCounter.DamageUpOrDown.Down25 || status == DamageCounter.DamageUpOrDown.Down50 || status == DamageCounter.DamageUpOrDown.Down100 ) {
                // Down statuses are shown as resisted hits in blue.
                hd_Text.Add( damage, Color.blue, 2f );

                if( GetComponent<DamageTextEffect>().ResistOffsetCurves.Length != 0 ){
                    int i = Random.Range( 0, GetComponent<DamageTextEffect>().ResistOffsetCurves.Length );
                    hd_Text.offsetCurve = GetComponent<DamageTextEffect>().ResistOffsetCurves[i];
                }
                if( GetComponent<DamageTextEffect>().ResistScaleCurves.Length != 0 ){
                    int i = Random.Range( 0, GetComponent<DamageTextEffect>().ResistScaleCurves.Length );
                    hd_Text.scaleCurve = GetComponent<DamageTextEffect>().ResistScaleCurves[i];
                }
            }else{
                // For any other status the curves are set before Add, and the text is white.
                if( GetComponent<DamageTextEffect>().NormalOffsetCurves.Length != 0 ){
                    int i = Random.Range( 0, GetComponent<DamageTextEffect>().NormalOffsetCurves.Length );
                    hd_Text.offsetCurve = GetComponent<DamageTextEffect>().NormalOffsetCurves[i];
                }
                if( GetComponent<DamageTextEffect>().NormalScaleCurves.Length != 0 ){
                    int i = Random.Range( 0, GetComponent<DamageTextEffect>().NormalScaleCurves.Length );
                    hd_Text.scaleCurve = GetComponent<DamageTextEffect>().NormalScaleCurves[i];
                }

                hd_Text.Add( damage, Color.white, 2f );
            }
        } else if( damage == 0){
        } else {//回復HP Text Show up here!!!
            hd_Text.Add( damage, Color.green, 2f );
        }
    }

    void OnDestroy() 
    {
    }

    public void Init( GameObject obj )
    {
        target = obj;
        hd_Text = gameObject.GetComponent<HUDText>();
        target.GetComponent<HUD_Object_Transform>().HUD_DamageText = gameObject;
    }
}
