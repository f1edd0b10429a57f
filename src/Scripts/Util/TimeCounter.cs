// The battle's TP (action point) budget, the TP spent, the wave count and the pause state.
public static class TimeCounter
{
	public static float TotalAP;			// the stage's TP budget (StageRouteOperation.Init)
	public static float TotalRemainAP;		// TP left: skills take, route conditions give or take
	public static float EligibleAP;			// TP that must remain for the time award (AwardOperation)
	public static float Time_now;			// TP spent on skills so far
	public static float ActionPointCounter;	// next action time of the first waiting unit
	public static int EnemyWaveCounter;		// waves spawned so far
	public static bool PauseFlag;

	// A new battle (SideInfomation.Awake); the budget is set right after by StageRouteOperation.Init.
	public static void Init()
	{
		TotalAP = 0f;
		TotalRemainAP = 0f;
		EligibleAP = 0f;
		Time_now = 0f;
		ActionPointCounter = 0f;
		EnemyWaveCounter = 0;
		PauseFlag = false;
	}
}
