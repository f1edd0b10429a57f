/*
 * Judges the end of each wave and of the stage through a lazily found singleton. Update works only
 * while ActionPlayScript is disabled: it checks for time-up unless the test flag turns that off,
 * then for a cleared wave. Both paths end by adding WaveChangeFadeEffect, and isBattleEnd does
 * nothing while that component is present. VictoryOrDefeat is public and not called here; it
 * decides the stage result when a side is empty.
 */
using UnityEngine;

public class ResultJudgement : MonoBehaviour {

	private static ResultJudgement instance;

	private bool _WaveClearFlag;
	private string _WaveClearSideStr = string.Empty;
	public string WaveClearSideStr { set { this._WaveClearSideStr = value; } get { return this._WaveClearSideStr; } }

	private bool _isBattleEndFlag;

	private bool _TimeUpFlag;

	public float TimeUpWaitingTime = 3.0f;
	/// <summary>
	/// Negative until Start copies the inspector value in.
	/// </summary>
	private float _TimeUpWaitingTime = -1.0f;

	public float FadeInWaitingTime  = 2.0f;
	private float _FadeInWaitingTime = -1.0f;

	public float RunStartDistance = -2f;
	public float RunEndDistance = 50f;
	public float RunSpeed = 0.2f;

	public static ResultJudgement Instance
	{
		get 
		{
			if(!instance)
			{
				instance = FindObjectOfType(typeof(ResultJudgement)) as ResultJudgement;
			}
			return instance;
		}
	}

	// Use this for initialization
	void Start () 
	{
		this.isBattleEndFlag = false;
		_FadeInWaitingTime = FadeInWaitingTime;
		_TimeUpWaitingTime = TimeUpWaitingTime;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(ActionPlayScript.Instance.enabled == false)
		{
			if(StageTestOperation.Instance.NoTimeUpFlag == false)
			{
				isTimeEnd();
			}

			// isTimeEnd runs first, so at exactly 0 AP a time-up clears WaveClearFlag before this
			// check, and the wave-clear path is skipped.
			if(this.WaveClearFlag == true && TimeCounter.TotalRemainAP >= 0)
			{
				isBattleEnd();
			}
		}
	}

	#region isBattleEnd program
	//This Program Role Change Character isRun trigger control
	private void isBattleEnd()
	{
		if(GetComponent<WaveChangeFadeEffect>() == null)
		{
			// On a stage exit the fade starts at once. Otherwise SideA runs for FadeInWaitingTime
			// seconds, and then the fade is added and the timer reloaded.
			if(StageRoute.StageRouteOperation.isStageExit() == true)
			{
				this.gameObject.AddComponent(typeof(WaveChangeFadeEffect));
				WaveClearFlag = false;
				WaveClearSideStr = string.Empty;
			}
			else if (this._FadeInWaitingTime > 0.0f)
			{
				this._FadeInWaitingTime -= Time.deltaTime;
				GameObject[] _SideA = GameObject.FindGameObjectsWithTag("SideA");
				for (int i = 0; i < _SideA.Length; i++)
				{
					_SideA[i].GetComponent<AnimationScript>().RunToNextFlag = true;
				}

			}
			else
			{
				this._FadeInWaitingTime = FadeInWaitingTime;
				WaveClearFlag = false;
				WaveClearSideStr = string.Empty;
				this.gameObject.AddComponent(typeof(WaveChangeFadeEffect));
			}
		}
	}
	#endregion

	public bool WaveClearFlag { set { this._WaveClearFlag = value; } get { return this._WaveClearFlag; } }

	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="ResultJudgement"/> is battle end flag.
	/// </summary>
	/// <value><c>true</c> if is battle end flag; otherwise, <c>false</c>.</value>
	public bool isBattleEndFlag { set { this._isBattleEndFlag = value; } get { return this._isBattleEndFlag; } }

	/// <summary>
	/// Gets or sets a value indicating whether upFlag is enable.
	/// </summary>
	/// <value><c>true</c> if upFlag; otherwise, <c>false</c>.</value>
	public bool TimeUpFlag { set { this._TimeUpFlag = value; } get { return this._TimeUpFlag; } }

	#region isTimeEnd program
	private void isTimeEnd()
	{
		// AP at or below -100 skips the whole block.
		if(TimeCounter.TotalRemainAP <= 0 && TimeCounter.TotalRemainAP > -100)
		{
			if(_TimeUpFlag == false)
			{
				GameObject[] _SideA = GameObject.FindGameObjectsWithTag("SideA");
				for (int i = 0; i < _SideA.Length; i++)
				{
					_SideA[i].GetComponent<Animator>().Play("Dead");
				}

				_TimeUpFlag = true;
				WaveClearFlag = false;
				WaveClearSideStr = string.Empty;
			}

			// Cycle: the timer counts down from TimeUpWaitingTime, and the fade effect is added on
			// the frame it goes negative. On the next unpaused frame the timer is reloaded and the
			// continue panel loads.
			if(_TimeUpWaitingTime < 0.0f)
			{
				if(TimeCounter.PauseFlag == false)
				{
					_TimeUpWaitingTime = TimeUpWaitingTime;
					ContinuePanelDisplay.Instance.LoadContinuePanel();
				}
			}
			else
			{
				_TimeUpWaitingTime -= Time.deltaTime;
				if(_TimeUpWaitingTime < 0.0f)
				{
					this.gameObject.AddComponent(typeof(WaveChangeFadeEffect));
				}
			}
		}
	}
	#endregion

	public void VictoryOrDefeat()
	{
		if(this.TimeUpFlag == false)
		{
			GameObject[] _SideA=  GameObject.FindGameObjectsWithTag("SideA");
			GameObject[] _SideB=  GameObject.FindGameObjectsWithTag("SideB");
			// Both sides empty takes the SideA-empty defeat path. With only SideB empty, a true
			// result from IncreaseEnemySideData leaves the battle running, and false ends it with
			// victory.
			if(_SideA.Length == 0 || _SideB.Length == 0)
			{
				bool __Result = false;
				if(_SideA.Length == 0)
				{__Result = false;}
				else
				{__Result = SideInfomation.Instance.IncreaseEnemySideData();}
				
				if(__Result == false)
				{
					this.isBattleEndFlag = true;
					if(_SideA.Length == 0)
					{
						ContinuePanelDisplay.Instance.LoadContinuePanel();
						return;
					}
					else
					{
						StageOverParticleManager.Instance.VictoryParticleRun();
						return;
					}
				}
			}
		}
	}
}
