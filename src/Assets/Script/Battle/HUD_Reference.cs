using UnityEngine;

// This represents a Singleton containing a reference to all the the HUD elements.
// Any script along can be at the start of battle activate this to get a instantiate of 
// HUD Elements what he/she need!
public class HUD_Reference : MonoBehaviour
{
    private static HUD_Reference instance;
    public GameObject HUD_Node;
    public Camera GameCamera;
    public Camera HUDCamera;
    public GameObject HUDDisplay;


    public static HUD_Reference Instance
    {//The variable for others to search this reference
        get {
            if( !instance ) {
                // Found in the scene on first use and then cached. If none exists, null is
                // returned and the search runs again next time.
                instance = FindObjectOfType( typeof( HUD_Reference ) ) as HUD_Reference;
            }
            return instance;
        }
    }


    public void Add_HUD_Object( GameObject target )
    {//What you want is just transfer target so that Reference can init character HUD elements
        GameObject obj = Instantiate( HUDDisplay );
        obj.name = "HUD_" + target.name;
        obj.transform.parent = HUD_Node.transform;
        // Setting transform.parent keeps the world scale, so the local scale is reset to fit under
        // HUD_Node.
        obj.transform.localScale = Vector3.one;
        obj.GetComponent<UIFollowTarget>().gameCamera = GameCamera;
        obj.GetComponent<UIFollowTarget>().uiCamera = HUDCamera;
        // Init runs in the same frame as Instantiate, before the HUD's first Update, which would
        // destroy a HUD with no target.
        obj.GetComponent<HUD_CharacterStatus>().Init( target );
        GameObject DamageText = obj.transform.FindChild( "DamageText" ).gameObject;
        DamageText.GetComponent<DamageTextTarget>().Init( target );
    }
}
