// Added to the HUD panel before a room-event battle: shows the start slogan, then the surprise event
// (the "!" over the side it strikes; when that ends, EmotionEndToRun starts the battle or runs on).
public class BattleStartRoomEventFade : BattleStartSloganFade
{
	protected override void BattleStart()
	{
		// BattleStartFlag is not set here; the surprise event's end takes that over.
		StageRouteRoomEvent.Instance.SurpriseEmotionStart();
	}
}
