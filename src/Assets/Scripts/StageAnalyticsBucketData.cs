/*
 * Builds one analytics record per stage in static fields, so the values outlive this component and
 * can be uploaded from anywhere. Start resets every field and builds the stage name from the
 * language type, the chapter path and the stored wave path. Callers then set the rank and victory
 * flag, count continues and add up TP spent. Destroying the component stamps the end time.
 * UploadStageAnalyticsBucketData sends the record through CloudServerManager only while the flag
 * is set. The flag is cleared after a send or when a command wait passes 180 seconds, so later
 * calls just print.
 */
using UnityEngine;
using System;

public class StageAnalyticsBucketData : MonoBehaviour {
	private static StageAnalyticsBucketData instance;
	public static StageAnalyticsBucketData Instance
	{
		get
		{
			if (!instance)
			{
				instance = FindObjectOfType(typeof(StageAnalyticsBucketData)) as StageAnalyticsBucketData;
			}
			return instance;
		}
	}

	bool Command_Timer_Flag;
	DateTime Command_Timer = DateTime.Now;
	/// <summary>
	/// Limit in seconds that one command wait may last before the whole stage record is dropped.
	/// </summary>
	float Command_TimeOut_Limit = 180;

	public static Boolean StageAnalyticsBucketDataFlag = false;
	private static string StageName = string.Empty;
	private static string StageRank = string.Empty;
	private static Boolean StageVictoryFlag = false;
	private static int StageContinueCounter = 0;
	private static DateTime  StageStartTime = DateTime.Now;
	private static DateTime  StageEndTime = DateTime.Now;
	private static float StageClearTimeIntervalSeconds = 0;

	private static int TP_Expense = 0;


	// Use this for initialization
	void Start () {
		print("StageAnalytics Start");
		StageName = LanguageChange.LanguageType +StageMainManager.ChapterPathControlStr + PlayerPrefsManager.Instance.GetString(PlayerPrefsManager.PlayerPrefsEnum.WavePath);
		StageRank = string.Empty;
		StageVictoryFlag = false;
		StageContinueCounter = 0;
		StageStartTime = DateTime.Now;
		StageEndTime = DateTime.Now;
		StageClearTimeIntervalSeconds = 0;

		TP_Expense = 0;
		Command_Timer = DateTime.Now;
		// Records are kept only for players who have stored the third tutorial checkpoint key.
		StageAnalyticsBucketDataFlag = PlayerPrefsManager.Instance.HasKey(PlayerPrefsManager.PlayerPrefsEnum.TutorialCheckPoint3)?true:false;
	}
	void FixedUpdate() {
		if(StageAnalyticsBucketDataFlag){
			if(Command_Timer_Flag){
				// An idle wait longer than the limit clears the flag, and from then on FixedUpdate
				// and the upload both skip this stage.
				if((DateTime.Now - Command_Timer).TotalSeconds > Command_TimeOut_Limit){
					StageAnalyticsBucketDataFlag = false;
					print("Command_TimeOut");
				}
				// The timer runs only while the battle has started and action playback is off.
				// Once either condition fails it stops, and it restarts from zero the next time
				// the command phase returns.
				if(ActionPlayScript.Instance.enabled || !BattlePanelController.Instance.BattleStartFlag){
					CommandTimer_Stop();
				}
			}else{
				if(!ActionPlayScript.Instance.enabled && BattlePanelController.Instance.BattleStartFlag){
					CommandTimer_Restart();
				}
			}
		}
		
	}

	public void CommandTimer_Stop(){
		Command_Timer_Flag = false;
	}
		
	public void CommandTimer_Restart(){
		Command_Timer_Flag = true;
		Command_Timer = DateTime.Now;
	}
		
	public void SetStageRank(string rankingStr){
		StageRank = rankingStr;
	}
		
	public void SetStageVictoryFlag(Boolean flag){
		StageVictoryFlag = flag;
	}
	
	public void SetStageContinueCounter(){
		StageContinueCounter ++;
	}
	
	public void SetTotalSkillTPExpense(int _TP_Expense){
		TP_Expense += _TP_Expense;
	}
	
	public void StageAnalyticsEnd(){
		print("StageAnalyticsEnd");
		
			
		StageEndTime = DateTime.Now;
		// The span is truncated to whole seconds before Abs. For example, 125.8 s becomes 125.
		StageClearTimeIntervalSeconds = Mathf.Abs((int)(StageEndTime - StageStartTime).TotalSeconds);
	}
	

	void OnDestroy(){
		// Stamping the end time on destroy means the record has an end time when it is uploaded
		// after this object is gone.
		StageAnalyticsEnd();
	}
	public static void UploadStageAnalyticsBucketData(){
		if(StageAnalyticsBucketDataFlag){
			CloudServerManager.Instance.UpdateKiiStageAnalyticsData(StageName,
			                                                        StageRank,
			                                                        StageVictoryFlag,
			                                                        StageContinueCounter,
			                                                        StageStartTime,
			                                                        StageEndTime,
			                                                        StageClearTimeIntervalSeconds,
			                                                        TP_Expense);
			// Clearing the flag makes the upload happen once per stage.
			StageAnalyticsBucketDataFlag = false;
		}else{
			print("No Stage Analytics Data");
		}
	}
}
