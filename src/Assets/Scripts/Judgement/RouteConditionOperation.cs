/*
 * Runs the optional route condition for a room. Init loads every condition from a table, and
 * ResetCondition picks one by room star and resets the counters. UpdateCondition takes progress
 * and redraws ConditionLabel in green while the condition holds and red when it does not. Counters
 * for every type keep moving, but only the chosen type sets isConditionClearFlag and the label.
 * Update shows the label only after the battle starts and fills a debug label in test mode. Init
 * must run before ResetCondition, which reads the LessCost row.
 */
using UnityEngine;
using System.Collections.Generic;

public class RouteConditionOperation : MonoBehaviour {

	private static RouteConditionOperation instance;

	/// <summary>
	/// Each table row spans three entries: type name, target number, label text.
	/// </summary>
	private int RouteConditionFileLength = 3;

	public UILabel ConditionLabel;

	private StageRouteConditionType _ConditionTypeNow;
	private RouteConditionStruct _ConditionStructNow;

	private int _ActionTimesNum;
	private int _ChainsNum;
	private int _LessCostLimit;
	private int _LessCostNum;
	private int _DamageNum;
	private int _MultikillNum;
	private int _OverkillNum;

	private bool _isConditionClearFlag;

	public UILabel TestLabel;

	public static RouteConditionOperation Instance
	{
		get 
		{
			if(!instance)
			{
				instance = FindObjectOfType(typeof(RouteConditionOperation)) as RouteConditionOperation;
			}
			return instance;
		}
	}

	#region Condition list struct
	public struct RouteConditionStruct
	{
		public int ConditionNum;
		public string ConditionStr;
	}

	public enum StageRouteConditionType
	{
		ActionTimes,
		Chains,
		LessCost,
		Damage,
		MultiKill,
		OverKill,
		StageRouteConditionTypeEnd
	}

	private Dictionary<StageRouteConditionType, RouteConditionStruct> RouteConditionDic = new Dictionary<StageRouteConditionType, RouteConditionStruct>();
	private List<RouteConditionStruct> RouteConditionList = new List<RouteConditionStruct>();

	/// <summary>
	/// Candidates for each star rating. ResetCondition draws from these, and an empty list makes
	/// its index 0 throw.
	/// </summary>
	public List<StageRouteConditionType> OneStarConditionList = new List<StageRouteConditionType>();
	public List<StageRouteConditionType> TwoStarConditionList = new List<StageRouteConditionType>();
	public List<StageRouteConditionType> ThreeStarConditionList = new List<StageRouteConditionType>();
	public List<StageRouteConditionType> FourStarConditionList = new List<StageRouteConditionType>();
	#endregion

	public void Init()
	{
		this.RouteConditionList.Clear();

		TableLoading _Table = new TableLoading(LanguageChange.LanguageType + StageMainManager.ChapterPathControlStr + PlayerPrefsManager.Instance.GetString( PlayerPrefsManager.PlayerPrefsEnum.WavePath) + "/RouteCondition");
		// Integer division drops any trailing partial row, e.g. 10 entries give 3 rows.
		for (int i = 0; i < _Table.entries.Length / RouteConditionFileLength ; i++) 
		{
			RouteConditionStruct _RouteConditionStruct = new RouteConditionStruct();
			// Enum.Parse throws on a name that is not a StageRouteConditionType member, and
			// int.Parse throws on a target that is not an integer.
			StageRouteConditionType _RouteConditionType = (StageRouteConditionType)System.Enum.Parse(typeof(StageRouteConditionType), _Table.entries[i * RouteConditionFileLength]);
			_RouteConditionStruct.ConditionNum = int.Parse(_Table.entries[i * RouteConditionFileLength + 1]);
			_RouteConditionStruct.ConditionStr = _Table.entries[i * RouteConditionFileLength + 2];

			// The dictionary is not cleared here, so a type already present, whether from a
			// repeated row or an earlier Init, makes Add throw.
			RouteConditionDic.Add(_RouteConditionType, _RouteConditionStruct);
		}
	}

	public bool isConditionClearFlag {set { this._isConditionClearFlag = value;} get { return this._isConditionClearFlag;}}

	public void ResetCondition(int star)
	{
		int _randomNum = 0;
		StageRouteConditionType _RouteConditionType = StageRouteConditionType.StageRouteConditionTypeEnd;
		// Random.Range with int bounds excludes the upper bound, so every list entry can be drawn;
		// a star outside 1 to 4 means no condition.
		if(star == 4)
		{
			_randomNum = UnityEngine.Random.Range (0, this.FourStarConditionList.Count);
			_RouteConditionType = this.FourStarConditionList[_randomNum];
		}
		else if(star == 3)
		{
			_randomNum = UnityEngine.Random.Range (0, this.ThreeStarConditionList.Count);
			_RouteConditionType = this.ThreeStarConditionList[_randomNum];
		}
		else if(star == 2)
		{
			_randomNum = UnityEngine.Random.Range (0, this.TwoStarConditionList.Count);
			_RouteConditionType = this.TwoStarConditionList[_randomNum];
		}
		else if(star == 1)
		{
			_randomNum = UnityEngine.Random.Range (0, this.OneStarConditionList.Count);
			_RouteConditionType = this.OneStarConditionList[_randomNum];
		}
		else
		{
			_RouteConditionType = StageRouteConditionType.StageRouteConditionTypeEnd;
		}
		
		// The test override replaces the drawn type even when the star gave none.
		if(StageTestOperation.Instance.ForceRouteConditionFlag == true)
		{_RouteConditionType = StageTestOperation.Instance.ForceRouteCondition;}
		
		this._ActionTimesNum = 0;
		// Chains starts from the current chain count rather than from zero.
		this._ChainsNum = ChainRate.ChainCounter;
		// The LessCost row is always read, whatever type was drawn, so it must exist. Example: 200
		// AP left and a target of 30 or -30 give a limit of 60, truncated toward zero.
		this._LessCostLimit = (int)(TimeCounter.TotalRemainAP * Mathf.Abs((float)RouteConditionDic[StageRouteConditionType.LessCost].ConditionNum / 100f));
		this._LessCostNum = this._LessCostLimit;
		this._DamageNum = 0;
		this._MultikillNum = 0;
		this._OverkillNum = 0;
		this._isConditionClearFlag = false;
		// With no condition, _ConditionStructNow keeps the previous room's values, which the End
		// case never reads.
		if(_RouteConditionType!= StageRouteConditionType.StageRouteConditionTypeEnd)
		{
			this._ConditionStructNow = RouteConditionDic[_RouteConditionType];
		}	
		this._ConditionTypeNow = _RouteConditionType;
		// Passing 0 only redraws the label and sets the clear flag for the new type.
		UpdateCondition(this._ConditionTypeNow, 0);
	}

	/// <summary>
	/// Num is the amount to add for most types. For Chains it is a chain length, kept only if it is
	/// larger, and for LessCost it is an amount spent.
	/// </summary>
	public void UpdateCondition(StageRouteConditionType type, int Num)
	{
		switch (type)
		{
		case StageRouteConditionType.ActionTimes:
			this._ActionTimesNum += Num;
			if(type == this._ConditionTypeNow)
			{
				// A limit on actions: the condition is clear while the count stays at or under the
				// target, so it starts clear at 0.
				if(this._ActionTimesNum <= this._ConditionStructNow.ConditionNum)
				{
					this._isConditionClearFlag = true;
					// Label text is the condition text, a green colour tag, then (current/target).
					ConditionLabel.text = this._ConditionStructNow.ConditionStr + "[00FF00](" + 
						this._ActionTimesNum.ToString() + "/" + this._ConditionStructNow.ConditionNum.ToString() + ")";
				}
				else
				{
					this._isConditionClearFlag = false;
					ConditionLabel.text = this._ConditionStructNow.ConditionStr + "[FF0000](" + 
						this._ActionTimesNum.ToString() + "/" + this._ConditionStructNow.ConditionNum.ToString() + ")";
				}
			}
			break;
		case StageRouteConditionType.Chains:
			// Keeps the largest chain seen, so once the target is reached the condition stays
			// clear for the room.
			if(this._ChainsNum < Num)
			{this._ChainsNum = Num;}
			if(type == this._ConditionTypeNow)
			{
				if(this._ChainsNum >= this._ConditionStructNow.ConditionNum)
				{
					this._isConditionClearFlag = true;
					ConditionLabel.text = this._ConditionStructNow.ConditionStr + "[00FF00](" + 
						this._ChainsNum.ToString() + "/" + this._ConditionStructNow.ConditionNum.ToString() + ")";
				}
				else
				{
					this._isConditionClearFlag = false;
					ConditionLabel.text = this._ConditionStructNow.ConditionStr + "[FF0000](" + 
						this._ChainsNum.ToString() + "/" + this._ConditionStructNow.ConditionNum.ToString() + ")";
				}
			}
			break;
		case StageRouteConditionType.LessCost:
			this._LessCostNum -= Num;
			if(type == this._ConditionTypeNow)
			{
				// Clear while budget remains above 0; e.g. a limit of 60 with 60 spent leaves 0
				// and turns red.
				if(this._LessCostNum > 0)
				{
					this._isConditionClearFlag = true;
					ConditionLabel.text = this._ConditionStructNow.ConditionStr + "[00FF00](" + this._LessCostNum.ToString() + ")";
				}
				else
				{
					this._isConditionClearFlag = false;
					ConditionLabel.text = this._ConditionStructNow.ConditionStr + "[FF0000](" + this._LessCostNum.ToString() + ")";
				}
			}
			break;
		case StageRouteConditionType.Damage:
			this._DamageNum += Num;
			if(type == this._ConditionTypeNow)
			{
				// Damage, MultiKill and OverKill all accumulate and become clear once the total
				// reaches the target.
				if(this._DamageNum >= this._ConditionStructNow.ConditionNum)
				{
					this._isConditionClearFlag = true;
					ConditionLabel.text = this._ConditionStructNow.ConditionStr + "[00FF00](" + 
						this._DamageNum.ToString() + "/" + this._ConditionStructNow.ConditionNum.ToString() + ")";
				}
				else
				{
					this._isConditionClearFlag = false;
					ConditionLabel.text = this._ConditionStructNow.ConditionStr + "[FF0000](" + 
						this._DamageNum.ToString() + "/" + this._ConditionStructNow.ConditionNum.ToString() + ")";
				}
			}
			break;
		case StageRouteConditionType.MultiKill:
			this._MultikillNum += Num;
			if(type == this._ConditionTypeNow)
			{
				if(this._MultikillNum >= this._ConditionStructNow.ConditionNum)
				{
					this._isConditionClearFlag = true;
					ConditionLabel.text = this._ConditionStructNow.ConditionStr + "[00FF00](" + 
						this._MultikillNum.ToString() + "/" + this._ConditionStructNow.ConditionNum.ToString() + ")";
				}
				else
				{
					this._isConditionClearFlag = false;
					ConditionLabel.text = this._ConditionStructNow.ConditionStr + "[FF0000](" + 
						this._MultikillNum.ToString() + "/" + this._ConditionStructNow.ConditionNum.ToString() + ")";
				}
			}
			break;
		case StageRouteConditionType.OverKill:
			this._OverkillNum += Num;
			if(type == this._ConditionTypeNow)
			{
				if(this._OverkillNum >= this._ConditionStructNow.ConditionNum)
				{
					this._isConditionClearFlag = true;
					ConditionLabel.text = this._ConditionStructNow.ConditionStr + "[00FF00](" + 
						this._OverkillNum.ToString() + "/" + this._ConditionStructNow.ConditionNum.ToString() + ")";
				}
				else
				{
					this._isConditionClearFlag = false;
					ConditionLabel.text = this._ConditionStructNow.ConditionStr + "[FF0000](" + 
						this._OverkillNum.ToString() + "/" + this._ConditionStructNow.ConditionNum.ToString() + ")";
				}
			}
			break;
		// No condition for this room, so the label is blanked.
		case StageRouteConditionType.StageRouteConditionTypeEnd:
			ConditionLabel.text = string.Empty;
			break;
		default:
			break;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The label is hidden by alpha before the battle starts.
		if(BattlePanelController.Instance.BattleStartFlag == true)
		{
			ConditionLabel.alpha = 1.0f;
		}
		else
		{
			ConditionLabel.alpha = 0.0f;
		}

		// Debug readout; when it is off, the debug label's parent object is deactivated each frame
		// instead.
		if(StageTestOperation.Instance.DisplayStageInfoFlag == true)
		{
			TestLabel.text = "[FF0000]StageCondition = " + this._ConditionTypeNow.ToString()
							+ "\r\nActionTimesNum = " + this._ActionTimesNum.ToString()
							+ "\r\nChainsNum = " + this._ChainsNum.ToString()
							+ "\r\nLessCostNum = " + this._LessCostNum.ToString()
							+ "\r\nDamageNum = " + this._DamageNum.ToString()
							+ "\r\nMultikillNum = " + this._MultikillNum.ToString()
							+ "\r\nOverkillNum = " + this._OverkillNum.ToString()
							+ "\r\nRoomStar = " + StageRoute.StageRouteOperation.Walkthrough[StageRoute.StageRouteOperation.RoomPosNow].RoomStar.ToString()
							+ "\r\nGoodAP = " + ((int)StageRoute.StageRouteOperation.goodAP).ToString()
							+ "\r\nBadAP = " + ((int)StageRoute.StageRouteOperation.badAP).ToString();

		}
		else
		{
			this.TestLabel.transform.parent.gameObject.SetActive(false);
		}
	}
}
