// Story types: one step of a story table and its event and position enums (StoryPanelDisplay).
// Data: story table column 0 as an int, in StoryPanelDisplay.CheckNextEvent order.
public enum ConversationEventEnum
{
	SlideInCharacter = 0,
	DisplayCharacter = 1,
	SlideOutCharacter = 2,
	UnlockCharacter = 3,
	GetWeapon = 4,
	GetGem = 5,
	// Data: an empty event cell reads as 7.
	DoNothing = 7,
}

// Data: story table column 2 as an int; the names are also the story actors' object names.
public enum ConversationPosEnum
{
	Right01 = 0,
	Right02 = 1,
	Left01 = 2,
	Left02 = 3,
	// Data: an empty position cell reads as 4.
	None = 4,
}

public struct StoryProcessStruct
{
	public ConversationEventEnum ConversationEvent;
	public int CharacterIndex;
	public ConversationPosEnum ConversationPos;
	public float ConversationRotate;	// Y rotation; the weapon id for GetWeapon, the gem count for GetGem
	public bool isPauseFlag;
	public string CharacterName;
	public string CharacterSpriteName;
	public string CharacterMessage;
	public string CharacterAnimator;
	public AudioPathOperation.BGMList BGM;
	public AudioPathOperation.SEList SE;
	public string EmotionIcon;
}
