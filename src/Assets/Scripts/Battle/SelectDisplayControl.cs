using UnityEngine;

/// <summary>
/// Select display control.
/// 角色頭像顯示屬性
/// </summary>
public class SelectDisplayControl : MonoBehaviour {

	/// <summary>
	/// The U v_target.
    /// 角色UV訊號
	/// </summary>
	GameObject UV_target;

	/// <summary>
	/// The right hand.
	/// </summary>
	GameObject RightHand;

	/// <summary>
	/// The left hand.
	/// </summary>
	GameObject LeftHand;

	/// <summary>
	/// The shodow.
	/// </summary>
    GameObject Shodow;

    /// <summary>
    /// The default tag.
    /// </summary>
    private string _DefaultTag = string.Empty;
    /// <summary>
    /// The status display object.
    /// 點選狀態UI
    /// </summary>
	private GameObject _StatusDisplayObj;
	public GameObject StatusDisplayObj
	{
		set{ _StatusDisplayObj = value; }
		get{ return _StatusDisplayObj; }
	}

	/// <summary>
	/// The attribute display object.
    /// 點選屬性UI
	/// </summary>
	private GameObject _AttributeDisplayObj;
	public GameObject AttributeDisplayObj
	{
		set{ _AttributeDisplayObj = value; }
		get{ return _AttributeDisplayObj; }
	}

	/// <summary>
	/// The priority display object.
	/// 點選優先權UI
	/// </summary>
	private GameObject _PriorityDisplayObj;
	public GameObject PriorityDisplayObj
	{
		set{ _PriorityDisplayObj = value; }
		get{ return _PriorityDisplayObj; }
	}

	
	
	void Start () {
		// The weapon children, the texture child named by AvatarTextureName and "shadow" must all
		// exist, or .gameObject throws.
		RightHand = gameObject.transform.FindChild("weapon:weapon/weapon:right_weapon").gameObject;
		LeftHand = gameObject.transform.FindChild("weapon:weapon/weapon:left_weapon").gameObject;
		string UV_charType = gameObject.GetComponent<BaseStatus>().Status.AvatarTextureName;
		UV_target = gameObject.transform.FindChild(UV_charType).gameObject;
        Shodow = transform.FindChild("shadow").gameObject;

        // The starting tag is kept because the tag becomes "Dead" on death, and only original
        // SideB characters fade out.
        _DefaultTag = tag;
	}

    void FixedUpdate()
    {
        if (tag == "Dead")
        {
            if (_DefaultTag == "SideB")
            {
                Color color_sat = NewColor;
                // Alpha drops 0.005 per fixed step, so going from 1 to 0 takes 200 steps. Nothing
                // stops it below 0.
                color_sat.a -= 0.005f;
                NewColor = color_sat;
            }
        }
        else if (GetComponent<BaseStatus>().BuffStatus.StealthFlag)
        {
            Color color_sat = NewColor;
            // Stealthed characters pulse between alpha 0.2 and 0.4.
            color_sat.a = 0.2f + Mathf.Abs(Mathf.Sin(Time.time * 3 % 180)*0.2f);
            NewColor = color_sat;
        }
        //外面某Script更動了HSBColor，必須在這邊還原
        else
        {
            // Any other state is reset to ActionColor on every fixed step.
            NewColor = ConstParameter.ActionColor;
        }
    }

    /// <summary>
    /// The new color.
    /// 角色色彩飽合度飽
    /// </summary>
	private Color _NewColor;
	public Color NewColor
	{
		// Every assignment is pushed straight to the body and both weapon renderers.
		set{ _NewColor = value; ChangeColor(_NewColor); }
		get{ return _NewColor; }
	}

	/// <summary>
	/// Changes the color.
    /// 修改飽合度色彩
	/// </summary>
	/// <param name="color">Color.</param>
	public void ChangeColor(Color color)
	{
		// Reading .material gives each renderer its own material copy, so the colour affects only
		// this character.
		UV_target.GetComponent<Renderer>().material.color = color;
		RightHand.GetComponent<Renderer>().material.color = color;
		LeftHand.GetComponent<Renderer>().material.color = color;
	}


}
