using UnityEngine;

public class DetectionSymbol : MonoBehaviour {
	
	Vector3 forward_pos;
	
	/// <summary>
	/// Both line ends are raised 2 units above the unit positions.
	/// </summary>
	Vector3 lineConfigPos=new Vector3(0,2,0);
	public GameObject hintCircle;
	public Color defaultColor;
	public Color deadColor;
	void Update () 
	{
		moveTargetEvent();
		
		GameObject action = ActionTurn.Instance.get_Action_Not_Yet();
		if(action != null)
		{
			GameObject Target = action.GetComponent<BaseStatus>().AttackTarget;
			//set position
			gameObject.GetComponent<LineRenderer>().SetPosition(0,action.transform.position+lineConfigPos);						//can change the line by setPosition
			// With no attack target, point 1 keeps whatever position it was last given.
			if(Target != null)
				gameObject.GetComponent<LineRenderer>().SetPosition(1,Target.transform.position+lineConfigPos);						//set the last point of the line
		}
	}

	public void moveTargetEvent()
	{
	}
}
