// Base of the story players (StoryPanelDisplay).
using UnityEngine;

public class StoryBase : MonoBehaviour
{
}
