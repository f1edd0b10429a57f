// Added to the HUD panel before a battle: shows the start slogan, then starts the battle.
using UnityEngine;

public class BattleStartSloganFade : MonoBehaviour
{
}
