// Added to the HUD panel before a room-event battle: shows the start slogan, then the surprise event.
using UnityEngine;

public class BattleStartRoomEventFade : MonoBehaviour
{
}
