/*
 * Runs a scripted conversation scene from two localized tables: a start table whose first entry
 * becomes the title, and a story table read as rows of 12 cells, each parsed into a
 * StoryProcessStruct and queued in StoryList. CheckNextEvent pops the front row and dispatches it,
 * then continues straight into the next row unless that row is marked as a pause. Slid-in
 * characters are spawned from job prefabs, tracked in CharacterList under their position name and
 * highlighted when they speak, while spoken text is typed out in Update. Unlock, weapon and gem
 * rows show UnlockPanel and hold the story until its fade-out finishes. Progress is coordinated
 * with the StoryController on the same object through its NextButtonFlag, SkipFlag, AutoFlag and
 * AutoSpeedCounter.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StoryPanelDisplay : StoryBase {
	private static StoryPanelDisplay instance;

	/// <summary>
	/// Queue of rows still to run; CheckNextEvent and SkipEventCheck take from index 0.
	/// </summary>
	public List<StoryProcessStruct> StoryList = new List<StoryProcessStruct>();
	/// <summary>
	/// Characters currently on stage; each is named after its ConversationPos, and that name is
	/// what DisplayCharacter and SlideOutCharacter match a row against.
	/// </summary>
	public List<GameObject> CharacterList = new List<GameObject>();

	private GameObject CharacterName;
	private GameObject CharacterIcon;

	private GameObject MessageTopText;
	public GameObject MessageText;
	/// <summary>
	/// Full text of the current line; TextScroll grows the message label toward it one character at
	/// a time.
	/// </summary>
	public string textDisplay = string.Empty;

	private GameObject RightSideModel;
	private GameObject LeftSideModel;

	public GameObject UnlockPanel;
	/// <summary>
	/// Running total added to by GetGem for rows whose gem key is not yet stored.
	/// </summary>
	private int _GemNum = 0;

	#region Construct
	/// <summary>
	/// Looked up with FindObjectOfType the first time and cached after that; returns null if no
	/// StoryPanelDisplay exists in the scene.
	/// </summary>
	public static StoryPanelDisplay Instance {
		get {
			if(!instance) {
				instance = FindObjectOfType(typeof(StoryPanelDisplay)) as StoryPanelDisplay;
			}
			return instance;
		}
	}

	public int GemNum {
		get { return _GemNum; }
		set { _GemNum = value; }
	}
	#endregion

	/// <summary>
	/// Each child path must exist under this object or the lookup throws before the story loads.
	/// The children are resolved first because GetAllProcess writes to MessageTopText and
	/// CheckNextEvent may already run character events.
	/// </summary>
	void Start() {
		CharacterName = transform.FindChild("CameraMember/Character/CharacterName").gameObject;
		CharacterIcon = transform.FindChild("CameraMember/Character/CharacterIcon").gameObject;

		MessageTopText = transform.FindChild("CameraMember/MessageTopText/Label").gameObject;
		MessageText = transform.FindChild("CameraMember/MessageText/MessageText").gameObject;

		RightSideModel = transform.FindChild("CameraMember/ConversationModel/RightSide/RightSide").gameObject;
		LeftSideModel = transform.FindChild("CameraMember/ConversationModel/LeftSide/LeftSide").gameObject;

		UnlockPanel = transform.FindChild("CameraMember/UnlockPanel/UnlockPanel").gameObject;

		GetAllProcess();

		CheckNextEvent();
	}

	void GetAllProcess() {
		TableLoading tableStart = null;
		TableLoading tableStory = null;
		// The second tutorial scene always loads its own fixed tables, whatever stage info is
		// stored.
		if(Application.loadedLevelName == PlayerPrefsManager.ScenePathEnum.TutorialScene2.ToString()) {
			tableStart = new TableLoading(LanguageChange.LanguageType + "Story/Tutorial2/Start");
			tableStory = new TableLoading(LanguageChange.LanguageType + "Story/Tutorial2/Story");
		}
		else {
			// Normally the path is language prefix + stored stage info + "Start" or "Story". The
			// debug flag swaps in the paths given on StoryController.
			string startStr = StoryController.Instance.DebugForceFlag ? StoryController.Instance.StoryStartStr : LanguageChange.LanguageType + PlayerPrefsManager.Instance.GetString(PlayerPrefsManager.PlayerPrefsEnum.LoadingStageInfo) + "Start";
			string storyStr = StoryController.Instance.DebugForceFlag ? StoryController.Instance.StoryStr : LanguageChange.LanguageType + PlayerPrefsManager.Instance.GetString(PlayerPrefsManager.PlayerPrefsEnum.LoadingStageInfo) + "Story";

			// Stages whose info contains "Story1-1A" load one of two story-table variants, picked
			// by comparing the app's bundle identifier.
			if(PlayerPrefsManager.Instance.GetString(PlayerPrefsManager.PlayerPrefsEnum.LoadingStageInfo).Contains("Story1-1A")) {
				storyStr = (Application.bundleIdentifier == "com.ExampleStudio.FalsusChroniclePremium") ? storyStr + "Premium" : storyStr + "Freemium";
			}

			if(StoryController.Instance.DebugForceFlag) {
				tableStart = new TableLoading(startStr);
				tableStory = new TableLoading(storyStr);
			}
			else {
				tableStart = new TableLoading(startStr);
				tableStory = new TableLoading(storyStr);
			}
		}

		// Only the first entry of the start table is used; it labels both the top message bar and
		// the opening effect.
		MessageTopText.GetComponent<UILabel>().text = tableStart.entries[0];

		GameObject OpenEffect = transform.FindChild("OpenEffect/StartAndFinishLabel").gameObject;
		OpenEffect.GetComponent<UILabel>().text = tableStart.entries[0];

		// Row i covers cells i*12 to i*12+11, e.g. row 2 is cells 24 to 35; a trailing partial row
		// (for example the last 6 of 30 entries) is ignored.
		for(int i = 0; i < tableStory.entries.Length / 12; i++) {
			StoryProcessStruct tempStruct = new StoryProcessStruct();
			// An empty event cell becomes DoNothing; cell 1, the character index, has no such
			// fallback and must hold an integer.
			tempStruct.ConversationEvent = (ConversationEventEnum)(tableStory.entries[(i * 12)] == string.Empty ? (int)ConversationEventEnum.DoNothing : int.Parse(tableStory.entries[(i * 12)]));
			tempStruct.CharacterIndex = int.Parse(tableStory.entries[(i * 12) + 1]);
			tempStruct.ConversationPos = (ConversationPosEnum)(tableStory.entries[(i * 12) + 2] == string.Empty ? (int)ConversationPosEnum.None : int.Parse(tableStory.entries[(i * 12) + 2]));
			// Cell 3 is a float that is used as a Y rotation for slide-ins, and is cast to an int
			// as the weapon id in GetWeapon and as the gem amount in GetGem.
			tempStruct.ConversationRotate = float.Parse(tableStory.entries[(i * 12) + 3]);
			// Any value other than exactly "0", including an empty cell, marks the row as a pause,
			// so CheckNextEvent stops after it.
			tempStruct.isPauseFlag = tableStory.entries[(i * 12) + 4] != "0" ? true : false;
			tempStruct.CharacterName = tableStory.entries[(i * 12) + 5];
			tempStruct.CharacterSpriteName = tableStory.entries[(i * 12) + 6];
			tempStruct.CharacterMessage = tableStory.entries[(i * 12) + 7];
			tempStruct.CharacterAnimator = tableStory.entries[(i * 12) + 8];
			// Empty BGM and SE cells fall back to fixed enum values instead of being parsed.
			tempStruct.BGM = (AudioPathOperation.BGMList)(tableStory.entries[(i * 12) + 9] == string.Empty ? 7 : int.Parse(tableStory.entries[(i * 12) + 9]));
			tempStruct.SE = (AudioPathOperation.SEList)(tableStory.entries[(i * 12) + 10] == string.Empty ? 1 : int.Parse(tableStory.entries[(i * 12) + 10]));
			tempStruct.EmotionIcon = tableStory.entries[(i * 12) + 11];

			StoryList.Add(tempStruct);
		}
	}

	/// <summary>
	/// Runs events until it reaches a paused row or the queue is empty; a player's next press or
	/// the auto timer calls it again.
	/// </summary>
	public void CheckNextEvent() {
		// With nothing left, the story is ended only while NextButtonFlag is set. Clearing the
		// flag afterwards keeps Update's skip check from calling StoryOver again.
		if(StoryList.Count == 0) {
			if(GetComponent<StoryController>().NextButtonFlag) {
				GetComponent<StoryController>().StoryOver();
			}

			GetComponent<StoryController>().NextButtonFlag = false;
		}
		else {
			// The row is removed before its handler runs, so a handler that calls back into this
			// method moves on to the following row.
			StoryProcessStruct storyProcess = StoryList[0];
			StoryList.Remove(StoryList[0]);

			switch(storyProcess.ConversationEvent) {
				case ConversationEventEnum.SlideInCharacter:
					SlideInCharacter(storyProcess);
					break;
				case ConversationEventEnum.DisplayCharacter:
					DisplayCharacter(storyProcess);
					break;
				case ConversationEventEnum.SlideOutCharacter:
					SlideOutCharacter(storyProcess);
					break;
				case ConversationEventEnum.UnlockCharacter:
					UnlockCharacter(storyProcess);
					break;
				case ConversationEventEnum.GetWeapon:
					GetWeapon(storyProcess);
					break;
				case ConversationEventEnum.GetGem:
					GetGem(storyProcess);
					break;
				case ConversationEventEnum.DoNothing:
					break;
				default:
					break;
			}

			// Non-pause rows chain straight into the next row within the same frame.
			if(!storyProcess.isPauseFlag) {
				CheckNextEvent();
			}
		}
	}

	void SlideInCharacter(StoryProcessStruct storyProcess) {
		GameObject CharacterNameLabel = CharacterName.transform.FindChild("Label").gameObject;
		GameObject CharacterIconSprite = CharacterIcon.transform.FindChild("Sprite").gameObject;
		GameObject MessageTextLabel = MessageText.transform.FindChild("Label").gameObject;

		CharacterNameLabel.GetComponent<UILabel>().text = storyProcess.CharacterName;
		CharacterIconSprite.GetComponent<UISprite>().spriteName = storyProcess.CharacterSpriteName;
		MessageTextLabel.GetComponent<UILabel>().text = storyProcess.CharacterMessage;

		TableLoading table = new TableLoading(LanguageChange.LanguageType + "GUI/DefaultCharacter/DefaultCharacter");
		// The DefaultCharacter table holds 19 cells per character, and the first is a JobReference
		// enum name; e.g. CharacterIndex 3 reads entries[57] to choose the prefab under
		// Resources/Job.
		ConstParameter.JobReference JobReference = (ConstParameter.JobReference)System.Enum.Parse(typeof(ConstParameter.JobReference), table.entries[(storyProcess.CharacterIndex * 19)]);

		GameObject job = Resources.Load("Job/" + JobReference.ToString()) as GameObject;
		GameObject tempObj = GameObject.Instantiate(job);

		// StoryDefaultCharacter holds 2 cells per character: a weapon key for the animator
		// controller and the start animator state, e.g. index 3 uses entries 6 and 7.
		TableLoading table_ = new TableLoading(LanguageChange.LanguageType + "GUI/DefaultCharacter/StoryDefaultCharacter");

		tempObj.GetComponent<Animator>().runtimeAnimatorController = AnimatorPathOperation.getWeaponAnimator(table_.entries[(storyProcess.CharacterIndex * 2)], tempObj.GetComponent<BaseStatus>().JobReference);
		tempObj.GetComponent<ChangeWeaponScript>().StartAnimatorStr = table_.entries[(storyProcess.CharacterIndex * 2) + 1];

		StageRoute.StageRouteOperation.LoadDefaultCharacterData(tempObj, table.entries, storyProcess.CharacterIndex, 19);

		// TweenCharacter looks up this TweenPosition, so it must be added before any position
		// branch below.
		tempObj.AddComponent(typeof(TweenPosition));

		// Right positions are tagged SideB and left positions SideA. Each slides from its Out node
		// to its In node under the side model and takes the In node's scale.
		if(storyProcess.ConversationPos == ConversationPosEnum.Right01) {
			TweenCharacter(tempObj, RightSideModel, "01Out", "01In", "SlideInOperation");
			tempObj.tag = "SideB";
			tempObj.transform.localScale = RightSideModel.transform.FindChild("01In").localScale;
		}
		else if(storyProcess.ConversationPos == ConversationPosEnum.Right02) {
			TweenCharacter(tempObj, RightSideModel, "02Out", "02In", "SlideInOperation");
			tempObj.tag = "SideB";
			tempObj.transform.localScale = RightSideModel.transform.FindChild("02In").localScale;
		}
		else if(storyProcess.ConversationPos == ConversationPosEnum.Left01) {
			TweenCharacter(tempObj, LeftSideModel, "01Out", "01In", "SlideInOperation");
			tempObj.tag = "SideA";
			tempObj.transform.localScale = LeftSideModel.transform.FindChild("01In").localScale;
		}
		else if(storyProcess.ConversationPos == ConversationPosEnum.Left02) {
			TweenCharacter(tempObj, LeftSideModel, "02Out", "02In", "SlideInOperation");
			tempObj.tag = "SideA";
			tempObj.transform.localScale = LeftSideModel.transform.FindChild("02In").localScale;
		}
		// This name is the key other events use to find the character again, so two characters
		// placed at the same position will both match.
		tempObj.name = storyProcess.ConversationPos.ToString();

		// ConversationRotate is applied as degrees around Y after placement.
		Vector3 tempVector = new Vector3(0, storyProcess.ConversationRotate, 0);
		tempObj.transform.Rotate(tempVector);

		CharacterList.Add(tempObj);
	}

	void DisplayCharacter(StoryProcessStruct storyProcess) {
		GameObject CharacterNameLabel = CharacterName.transform.FindChild("Label").gameObject;
		GameObject CharacterIconSprite = CharacterIcon.transform.FindChild("Sprite").gameObject;
		GameObject MessageTextLabel = MessageText.transform.FindChild("Label").gameObject;

		CharacterNameLabel.GetComponent<UILabel>().text = storyProcess.CharacterName;
		CharacterIconSprite.GetComponent<UISprite>().spriteName = storyProcess.CharacterSpriteName;
		MessageTextLabel.GetComponent<UILabel>().text = string.Empty;

		textDisplay = string.Empty;

		// Setting the flag makes Update call TextScroll instead of AutoEventCheck until the whole
		// line is shown. Literal backslash-n sequences from the table become real line breaks.
		isScrollingFlag = true;
		textDisplay = storyProcess.CharacterMessage.Replace(@"\n", "\n").Trim();

		// The speaker (the character whose name equals the row's position) plays the row's
		// animator state and gets SelectedColor; every other character gets NonSelectColor. The
		// color is set on the child named after the character's JobName.
		for(int i = 0; i < CharacterList.Count; i++) {
			string tempStr = CharacterList[i].GetComponent<BaseStatus>().Status.JobName;
			GameObject tempObj = CharacterList[i].transform.FindChild(tempStr).gameObject;

			if(CharacterList[i].name == storyProcess.ConversationPos.ToString()) {
				CharacterList[i].GetComponent<Animator>().Play(storyProcess.CharacterAnimator);
				tempObj.GetComponent<Renderer>().material.color = ConstParameter.SelectedColor;

				// The emotion prefab is loaded from Particle/Formal/<icon>/<icon> and attached to
				// the speaker, with a different local offset for left and right sides.
				if(CharacterList[i].name.Contains("Left") && !string.IsNullOrEmpty(storyProcess.EmotionIcon)) {
					print("Particle/Formal/" + storyProcess.EmotionIcon + "/" + storyProcess.EmotionIcon);
					GameObject icon = Resources.Load("Particle/Formal/" + storyProcess.EmotionIcon + "/" + storyProcess.EmotionIcon) as GameObject;
					GameObject icon_ = GameObject.Instantiate(icon);
					icon_.transform.parent = CharacterList[i].transform;
					icon_.transform.localPosition = new Vector3(1.5f, 5f, 7f);
				}
				else if(CharacterList[i].name.Contains("Right") && !string.IsNullOrEmpty(storyProcess.EmotionIcon)) {
					GameObject icon = Resources.Load("Particle/Formal/" + storyProcess.EmotionIcon + "/" + storyProcess.EmotionIcon) as GameObject;
					GameObject icon_ = GameObject.Instantiate(icon);
					icon_.transform.parent = CharacterList[i].transform;
					icon_.transform.localPosition = new Vector3(-2f, 5f, 5f);
				}
			}
			else {
				tempObj.GetComponent<Renderer>().material.color = ConstParameter.NonSelectColor;
			}
		}
	}

	void SlideOutCharacter(StoryProcessStruct storyProcess) {
		GameObject CharacterNameLabel = CharacterName.transform.FindChild("Label").gameObject;
		GameObject CharacterIconSprite = CharacterIcon.transform.FindChild("Sprite").gameObject;
		GameObject MessageTextLabel = MessageText.transform.FindChild("Label").gameObject;

		CharacterNameLabel.GetComponent<UILabel>().text = storyProcess.CharacterName;
		CharacterIconSprite.GetComponent<UISprite>().spriteName = storyProcess.CharacterSpriteName;
		MessageTextLabel.GetComponent<UILabel>().text = storyProcess.CharacterMessage;

		// Matches by position name, and reverses the slide-in by tweening from the In node to the
		// Out node.
		for(int i = 0; i < CharacterList.Count; i++) {
			if(CharacterList[i].name == storyProcess.ConversationPos.ToString()) {
				print("SlideOut");
				GameObject TempObj = CharacterList[i];
				CharacterList.Remove(CharacterList[i]);

				SlideOutObj = TempObj;

				// The last two characters of the name select the nodes, e.g. "Right02" tweens from
				// "02In" to "02Out" under the side model it was parented to on slide-in.
				TweenCharacter(TempObj, TempObj.transform.parent.gameObject, TempObj.name.Substring(TempObj.name.Length - 2) + "In", TempObj.name.Substring(TempObj.name.Length - 2) + "Out", string.Empty);
				// SlideOutObj is set just before this call, so the destroy is scheduled for this
				// character 0.5 seconds later, the same length as the tween.
				SlideOutOperation();

				TempObj.tag = (storyProcess.ConversationPos == ConversationPosEnum.Right01 || storyProcess.ConversationPos == ConversationPosEnum.Right02) ? "SideB" : "SideA";
				TempObj.GetComponent<Animator>().Play(storyProcess.CharacterAnimator);
			}
		}

	}

	/// <summary>
	/// Already-owned characters grant nothing and the queue moves on at once; otherwise the panel
	/// is shown and the character is recorded.
	/// </summary>
	void UnlockCharacter(StoryProcessStruct storyProcess) {
		if(!UiConfig.Instance.CharacterIsExist(storyProcess.CharacterIndex)) {
			DisplayUnlockInformation(storyProcess);

			UiConfig.Instance.AddCharacter(storyProcess.CharacterIndex);
		}
		else {
			CheckNextEvent();

			return;
		}
	}

	void GetWeapon(StoryProcessStruct storyProcess) {
		// The weapon id is ConversationRotate truncated to an int and turned into text, e.g. 12.0
		// becomes "12".
		if(!UiConfig.Instance.CharacterWeaponisExist(((int)storyProcess.ConversationRotate).ToString(), storyProcess.CharacterIndex)) {
			DisplayUnlockInformation(storyProcess);

			UiConfig.Instance.CharacterAddWeapon(((int)storyProcess.ConversationRotate).ToString(), storyProcess.CharacterIndex);
		}
		else {
			CheckNextEvent();

			return;
		}
	}

	void GetGem(StoryProcessStruct storyProcess) {
		string chapterId = UISceneAction.Instance.ChapterIndex;
		string pointId = UISceneAction.Instance.PointIndex;

		// The key joins chapter and point ids, e.g. chapter "2" and point "5" give "2Point5". The
		// gem amount is added only while that key is absent, and this method does not write the
		// key.
		if(!PlayerPrefsManager.Instance.HasKey(chapterId + "Point" + pointId)) {
			GemNum += (int)storyProcess.ConversationRotate;

			DisplayUnlockInformation(storyProcess);
		}
		else {
			CheckNextEvent();
		}
	}

	/// <summary>
	/// Reparents the object under the side so the from and to node positions share its local space.
	/// The tween runs for 0.5 seconds and then sends callWhenFinished to this object; an empty name
	/// sends nothing.
	/// </summary>
	void TweenCharacter(GameObject targetobj, GameObject side, string fromNodeStr, string toNodeStr, string callWhenFinished) {

		targetobj.GetComponent<TweenPosition>().enabled = true;
		targetobj.transform.parent = side.transform;
		targetobj.GetComponent<TweenPosition>().from = side.transform.FindChild(fromNodeStr).localPosition;
		targetobj.GetComponent<TweenPosition>().to = side.transform.FindChild(toNodeStr).localPosition;
		targetobj.GetComponent<TweenPosition>().duration = 0.5f;
		// Reset restarts the tween from the new from position, so it also works on an object that
		// has tweened before.
		targetobj.GetComponent<TweenPosition>().Reset();
		targetobj.GetComponent<TweenPosition>().eventReceiver = gameObject;
		targetobj.GetComponent<TweenPosition>().callWhenFinished = callWhenFinished;

		// The tween's end point is stored as the AnimationScript default position.
		targetobj.GetComponent<AnimationScript>().DefaultPos = side.transform.FindChild(toNodeStr).localPosition;
	}

	void SlideInOperation() {

	}

	void SlideOutOperation() {
		Destroy(SlideOutObj, 0.5f);

		SlideOutObj = null;
	}

	/// <summary>
	/// Handoff from SlideOutCharacter to SlideOutOperation of the object to destroy.
	/// </summary>
	GameObject SlideOutObj;

	void DisplayUnlockInformation(StoryProcessStruct storyProcess) {
		GameObject icon = UnlockPanel.transform.FindChild("Icon").gameObject;
		GameObject unlockTitle = UnlockPanel.transform.FindChild("UnlockTitle").gameObject;
		GameObject unlockContent = UnlockPanel.transform.FindChild("UnlockContent").gameObject;

		UnlockPanel.SetActive(true);
		icon.GetComponent<UISprite>().spriteName = storyProcess.CharacterSpriteName;
		// The title always comes from entry 62 of the UI table; the icon and text come from the
		// row.
		unlockTitle.GetComponent<UILabel>().text = OptionManage.UITabel.entries[62].Trim();
		unlockContent.GetComponent<UILabel>().text = string.Empty;
		unlockContent.GetComponent<UILabel>().text = storyProcess.CharacterMessage.Replace(@"\n", "\n").Trim();

		// Turning the flag off blocks the skip check and the end of the story until
		// UnlockPanelFadeOutOperation turns it back on.
		GetComponent<StoryController>().NextButtonFlag = false;

		UnlockPanelFadeIn();
	}

	public void UnlockPanelFadeIn() {
		GameObject backGround = UnlockPanel.transform.FindChild("BackGround").gameObject;
		GameObject confirmButton = UnlockPanel.transform.FindChild("OKButton").gameObject;
		GameObject icon = UnlockPanel.transform.FindChild("Icon").gameObject;
		GameObject unlockTitle = UnlockPanel.transform.FindChild("UnlockTitle").gameObject;
		GameObject unlockContent = UnlockPanel.transform.FindChild("UnlockContent").gameObject;
		GameObject panel = UnlockPanel.transform.FindChild("Panel").gameObject;

		UnlockPanelTweenScale(backGround, 0, 1);

		UnlockPanelTweenScale(confirmButton, 0, 1);
		// The OK button's collider stays off until its own alpha tween finishes and
		// UnlockPanelFadeInOperation turns it back on, so the panel can't be closed half-shown.
		confirmButton.GetComponent<BoxCollider>().enabled = false;
		confirmButton.GetComponent<TweenAlpha>().eventReceiver = gameObject;
		confirmButton.GetComponent<TweenAlpha>().callWhenFinished = "UnlockPanelFadeInOperation";

		UnlockPanelTweenScale(icon, 0, 1);
		UnlockPanelTweenScale(unlockTitle, 0, 1);
		UnlockPanelTweenScale(unlockContent, 0, 1);
		UnlockPanelTweenScale(panel, 0, 1);
	}

	void UnlockPanelFadeInOperation() {
		GameObject confirmButton = UnlockPanel.transform.FindChild("OKButton").gameObject;

		confirmButton.GetComponent<BoxCollider>().enabled = true;
	}

	public void UnlockPanelFadeOut() {
		GameObject backGround = UnlockPanel.transform.FindChild("BackGround").gameObject;
		GameObject confirmButton = UnlockPanel.transform.FindChild("OKButton").gameObject;
		GameObject icon = UnlockPanel.transform.FindChild("Icon").gameObject;
		GameObject unlockTitle = UnlockPanel.transform.FindChild("UnlockTitle").gameObject;
		GameObject unlockContent = UnlockPanel.transform.FindChild("UnlockContent").gameObject;
		GameObject panel = UnlockPanel.transform.FindChild("Panel").gameObject;

		UnlockPanelTweenScale(backGround, 1, 0);

		UnlockPanelTweenScale(confirmButton, 1, 0);
		confirmButton.GetComponent<BoxCollider>().enabled = false;
		confirmButton.GetComponent<TweenAlpha>().eventReceiver = gameObject;
		confirmButton.GetComponent<TweenAlpha>().callWhenFinished = "UnlockPanelFadeOutOperation";

		UnlockPanelTweenScale(icon, 1, 0);
		UnlockPanelTweenScale(unlockTitle, 1, 0);
		UnlockPanelTweenScale(unlockContent, 1, 0);
		UnlockPanelTweenScale(panel, 1, 0);
	}

	/// <summary>
	/// Runs when the OK button's fade-out ends: re-enables its collider for the next panel,
	/// restores NextButtonFlag, hides the panel and resumes the queue.
	/// </summary>
	void UnlockPanelFadeOutOperation() {
		GameObject confirmButton = UnlockPanel.transform.FindChild("OKButton").gameObject;
		confirmButton.GetComponent<BoxCollider>().enabled = true;

		GetComponent<StoryController>().NextButtonFlag = true;
		UnlockPanel.SetActive(false);
		CheckNextEvent();
	}

	/// <summary>
	/// Drives the object's TweenAlpha between the two values, not its scale; Reset restarts the
	/// tween from the start.
	/// </summary>
	void UnlockPanelTweenScale(GameObject obj, float from, float to) {
		obj.GetComponent<TweenAlpha>().enabled = true;
		obj.GetComponent<TweenAlpha>().from = from;
		obj.GetComponent<TweenAlpha>().to = to;
		obj.GetComponent<TweenAlpha>().Reset();
	}

	/// <summary>
	/// The skip check runs whenever NextButtonFlag is set. Text scrolling and auto-advance exclude
	/// each other, so auto-advance waits until the current line is fully typed.
	/// </summary>
	void Update() {
		if(GetComponent<StoryController>().NextButtonFlag) {
			SkipEventCheck();
		}

		if(isScrollingFlag) {
			TextScroll();
		}
		else {
			AutoEventCheck();
		}
	}

	public bool isScrollingFlag = false;

	/// <summary>
	/// While skipping, the front row is handled one per frame. Unlock, weapon and gem rows still
	/// run through CheckNextEvent so their rewards are granted, and an empty queue ends the story.
	/// </summary>
	void SkipEventCheck() {
		if(GetComponent<StoryController>().SkipFlag) {
			if(StoryList.Count > 0) {
				switch(StoryList[0].ConversationEvent) {
					case ConversationEventEnum.UnlockCharacter:
					case ConversationEventEnum.GetWeapon:
					case ConversationEventEnum.GetGem:
						CheckNextEvent();
						break;
					// Every other row is dropped without being run, so no character spawns or text
					// changes while skipping.
					default:
						StoryProcessStruct storyProcess = StoryList[0];
						StoryList.Remove(StoryList[0]);
						break;
				}
			}
			else {
				CheckNextEvent();
			}
		}
	}

	void AutoEventCheck() {
		if(GetComponent<StoryController>().AutoFlag && StoryList.Count > 0) {
			switch(StoryList[0].ConversationEvent) {
				case ConversationEventEnum.SlideInCharacter:
				case ConversationEventEnum.DisplayCharacter:
				case ConversationEventEnum.SlideOutCharacter:
					// A counter below 0 is reset to 1; otherwise it counts down by frame time.
					// Once it drops below 0 the next row runs and the counter is reset on a later
					// frame, giving about one second per line.
					GetComponent<StoryController>().AutoSpeedCounter = GetComponent<StoryController>().AutoSpeedCounter < 0 ? GetComponent<StoryController>().AutoSpeedCounter = 1 : GetComponent<StoryController>().AutoSpeedCounter -= Time.deltaTime;

					if(GetComponent<StoryController>().AutoSpeedCounter < 0) {
						CheckNextEvent();
					}
					break;
				default:
					break;
			}
		}
	}

	private void TextScroll() {
		GameObject MessageTextLabel = MessageText.transform.FindChild("Label").gameObject;
		// Adds at most one character per frame, and only on a frame where the accumulated time is
		// above 0.01 s. At 60 fps (0.016 s frames) the counter alternates 0.016, then 0.006 with a
		// character added, then 0.022, and so on, giving about 30 characters per second.
		if(MessageTextLabel.GetComponent<UILabel>().text.Length < textDisplay.Length) {
			if(textReloadTime > 0.01f) {
				textReloadTime -= 0.01f;

				int i = MessageTextLabel.GetComponent<UILabel>().text.Length;
				i++;
				MessageTextLabel.GetComponent<UILabel>().text = textDisplay.Substring(0, i);
			}
			else {
				textReloadTime += Time.deltaTime;
			}
		}
		else {
			isScrollingFlag = false;
		}
	}

	/// <summary>
	/// Not reset between lines, so any leftover time carries into the next message.
	/// </summary>
	float textReloadTime = 0f;

}
