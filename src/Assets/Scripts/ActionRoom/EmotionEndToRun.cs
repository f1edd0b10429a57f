/*
 * When this object is destroyed, it advances the current room event by setting flags on the
 * room-event and battle-panel singletons. Nothing happens unless Character was assigned and a
 * room-event instance exists.
 */
using UnityEngine;

public class EmotionEndToRun : MonoBehaviour {

	GameObject _Character;

	public GameObject Character {set { _Character = value;} get {return _Character;}}

	void OnDestroy()
	{
		if(_Character != null && StageRouteRoomEvent.Instance != null)
		{
			if(StageRouteRoomEvent.Instance.RoomEventType == StageRouteRoomEvent.BattleEventType.BattleEvent)
			{
				StageRouteRoomEvent.Instance.BattleEventStartFlag = true;
				// Moving the type to BattleEventTypeEnd means another instance destroyed
				// afterwards takes neither branch while the type stays there.
				StageRouteRoomEvent.Instance.RoomEventType = StageRouteRoomEvent.BattleEventType.BattleEventTypeEnd;
				BattlePanelController.Instance.BattleStartFlag = true;
			}
			else if(StageRouteRoomEvent.Instance.RoomEventType == StageRouteRoomEvent.BattleEventType.NonBattleEvent)
			{
				StageRouteRoomEvent.Instance.NonBattleEventStartFlag = true;
				StageRouteRoomEvent.Instance.RoomEventType = StageRouteRoomEvent.BattleEventType.BattleEventTypeEnd;
				BattlePanelController.Instance.BattleStartFlag = true;
				if(ResultJudgement.Instance != null)
				{
					ResultJudgement.Instance.WaveClearFlag = true;
				}
				_Character.GetComponent<AnimationScript>().RunToNextFlag = true;
			}
		}
	}
}
