/*
 * Holds a character's HUD anchor transforms and HUD objects so other scripts can reach them. Awake
 * finds the HUD child transforms. Start places the HUD root from the character's side and relative
 * position. HUD_Status and HUD_DamageText are filled in by the Init methods of HUD_CharacterStatus
 * and DamageTextTarget; ParticleNode is set only through its property.
 */
using UnityEngine;

public class HUD_Object_Transform : MonoBehaviour {

    //HUD相關設定
    private HUD_CharacterStatus _HUD_Status;
    private Transform _HP_Transform;
    private Transform _Damage_Transform;
    private Transform _Status_Transform;
    private GameObject _HUD_DamageText;

    private GameObject _ParticleNode;
    private GameObject _HUDRoot;//取出並與本物件結合的模型

    public HUD_CharacterStatus HUD_Status
    {
        get { return _HUD_Status; }
        set { _HUD_Status = value; }
    }

    public Transform HP_Transform
    {
        get { return _HP_Transform;}
        set { _HP_Transform = value;}
    }

    public Transform Damage_Transform
    {
        get{return _Damage_Transform;}
        set{_Damage_Transform = value;}
    }

    public Transform Status_Transform
    {
        get{return _Status_Transform;}
        set{_Status_Transform = value;}
    }

    public GameObject HUD_DamageText
    {
        get{return _HUD_DamageText;}
        set{_HUD_DamageText = value;}
    }

    public GameObject ParticleNode
    {
        get { return _ParticleNode; }
        set { _ParticleNode = value; }
    }

    public GameObject HUDRoot
    {
        get { return _HUDRoot; }
        set { _HUDRoot = value; }
    }

    void Awake()
    {
        // FindChild gives null for a missing path; the HUD lookup's .gameObject would throw.
        _HP_Transform = transform.FindChild("HUD/HP");
        _Damage_Transform = transform.FindChild("HUD/DamageDisplay");
        _Status_Transform = transform.FindChild("HUD/Status");
        _HUDRoot = transform.FindChild("HUD").gameObject;
    }

    void Start ()
    {
		//依人物位子定位出現位置
        Vector3[] ChoiceTable = ( tag == "SideA" )? ConstParameter.SideA_HUD_LocalPosition : ConstParameter.SideB_HUD_LocalPosition;
        _HUDRoot.transform.localPosition = ChoiceTable[(int)GetComponent<AnimationScript>().RelativePosition];
    }
}
