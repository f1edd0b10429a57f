// Added to the battle root when a wave ends (cleared or out of TP): fades over to the route map and the next room.
using UnityEngine;

public class WaveChangeFadeEffect : MonoBehaviour
{
}
