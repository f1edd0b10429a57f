/*
 * While attached, this flips the unit's weapon attribute to its opposite and shows a particle
 * child. OnDestroy puts the saved attribute back, and the HUD is refreshed on both changes. Init
 * must run before the component is destroyed, because OnDestroy writes origionalEnum back without
 * checking whether it was ever set.
 */
using UnityEngine;

public class AttriChange : MonoBehaviour {

	private GameObject particle;
	private DamageCounter.AttributionEnum origionalEnum;
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Init (GameObject _particle)
	{
		this.particle = Instantiate(_particle);
		this.particle.transform.parent = this.transform;
		this.particle.transform.localPosition = new Vector3(0f, 0.1f, 0f);
		
		// Saved before the overwrite so OnDestroy can restore it; the reverse mapping is its own
		// inverse, so reversing twice also gives the original.
		this.origionalEnum = this.GetComponent<BaseStatus>().Status.EquipStatus.Weapon.Attribute;
		this.GetComponent<BaseStatus>().Status.EquipStatus.Weapon.Attribute = AttributionReverse(origionalEnum);
		this.GetComponent<HUD_Object_Transform>().HUD_Status.CheckAttribute(this.gameObject);
	}
	
	/// <summary>
	/// Swaps in pairs: Fire and Earth, Wind and Water, Dark and Light; any other value falls
	/// through to default and comes back unchanged.
	/// </summary>
	public DamageCounter.AttributionEnum AttributionReverse (DamageCounter.AttributionEnum attribution)
	{

		switch (attribution)
		{
		case DamageCounter.AttributionEnum.Fire:
			attribution = DamageCounter.AttributionEnum.Earth;
			break;
		case DamageCounter.AttributionEnum.Wind:
			attribution = DamageCounter.AttributionEnum.Water;
			break;
		case DamageCounter.AttributionEnum.Earth:
			attribution = DamageCounter.AttributionEnum.Fire;
			break;
		case DamageCounter.AttributionEnum.Water:
			attribution = DamageCounter.AttributionEnum.Wind;
			break;
		case DamageCounter.AttributionEnum.Dark:
			attribution = DamageCounter.AttributionEnum.Light;
			break;
		case DamageCounter.AttributionEnum.Light:
			attribution = DamageCounter.AttributionEnum.Dark;
			break;
		default:
			break;
		}
		
		return attribution;
	}
	
	/// <summary>
	/// 脚本 结束前事件
	/// </summary>
	void OnDestroy()
	{
		if(this.particle != null)
		{
			Destroy(this.particle);
		}
		
		if(this.GetComponent<BaseStatus>() != null)
		{
			this.GetComponent<BaseStatus>().Status.EquipStatus.Weapon.Attribute = origionalEnum;
			if(this.GetComponent<HUD_Object_Transform>() != null)
			{this.GetComponent<HUD_Object_Transform>().HUD_Status.CheckAttribute(this.gameObject);}
		}
	}
}
