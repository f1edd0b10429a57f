/*
 * Runs a scripted dialogue scene. Awake spawns the HUD camera and 2D UI prefabs, points the
 * buttons at the object named Script, localizes the labels and starts music. SetConversationTexts
 * spawns one actor per four-entry row of a position table and shows the first line. Each later
 * line is taken from the front of three parallel lists (texts, speaker indices, per-line staging
 * data) by SetConversationAction, which moves the speaker, updates the labels, sprite and sound,
 * and may move the camera. Lines advance by button press, by a three-second auto coroutine, or all
 * at once on skip; finishing records the point as viewed and either shows the join panel or ends
 * through UISceneAction.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;


public class ConversationScene : MonoBehaviour {
    UILabel AllLabel;
    UILabel MessageTitle;
    UILabel DescriptionLabel;
    UILabel SkipLabel;
    UILabel BrealpointLabel;
    TweenPosition CameraMoveTween;
    GameObject CameraPosition;
    GameObject BreakPointPanel;
    GameObject BreakPointButton;
    Camera HUDCamera;
    Camera GameCamera;
    public List<GameObject> InstantiateObj;
    GameObject ConversationPanel;
    GameObject EmotionGroup;
    UISprite AutoSprite;
    UISprite CharacterSprite;
    TableLoading loadUI;
    AudioSource BGMAudioSource;
    AudioSource SEAudioSource;
    static ConversationScene instance;
    /// <summary>
    /// Lazily caches the first ConversationScene found in the scene. The Unity truth test also
    /// treats a destroyed instance as missing, so a later access searches again.
    /// </summary>
    public static ConversationScene Instance {
        get {
            if (!instance) {
                instance = FindObjectOfType(typeof(ConversationScene)) as ConversationScene;
            }
            return instance;
        }
    }

    /// <summary>
    /// True while auto-advance is on; BreakPointDown toggles it and SetConversationAction reads it
    /// before restarting the AutoConversation timer.
    /// </summary>
    bool isAuto = false;
    /// <summary>
    /// This list, ConversationCharacter and ConversationSceneCharacterAnmation form parallel
    /// queues: index 0 is the next line, and SetConversationAction removes it from each after use.
    /// ConversationCharacter holds indices into InstantiateObj as strings.
    /// </summary>
    public List<string> ConversationTexts;
    public List<string> ConversationCharacter;
    public List<ConversationSceneCharacterAnmation> ConversationSceneCharacterAnmation;
    /// <summary>
    /// Set when the line just shown was the only one left, so the next ConversationNextDown
    /// finishes the conversation instead of advancing.
    /// </summary>
    bool isLast = false;
    /// <summary>
    /// Actor most recently passed to CharacterMove; WhenMoveStop returns it to the stand-by
    /// animation.
    /// </summary>
    GameObject OnSelectObj;

    /// <summary>
    /// The two prefabs are instantiated and renamed first because every GameObject.Find below looks
    /// children up by a path that starts at those names.
    /// </summary>
    void Awake() {
        loadUI = new TableLoading(LanguageChange.LanguageType + "GUI/UItext");
        GameObject HUDCameraPrefabs = (GameObject)Resources.Load("Prefabs/HUDCamera");
        var mMyGameObjectInstantiate = Instantiate(HUDCameraPrefabs);
        mMyGameObjectInstantiate.gameObject.name = "HUDCamera";

        GameObject UIRoutPrefabs = (GameObject)Resources.Load("Prefabs/UI Root (2D)");
        var mMyGameObjectInstantiate1 = Instantiate(UIRoutPrefabs);
        mMyGameObjectInstantiate1.gameObject.name = "UI Root (2D)";

        HUDCamera = GameObject.Find("HUDCamera/HudCamera").GetComponent<Camera>();
        GameCamera = GameObject.Find("FollowTarget/Main Camera").GetComponent<Camera>();
        CameraMoveTween = GameObject.Find("FollowTarget/Main Camera").GetComponent<TweenPosition>();
        AllLabel = GameObject.Find("UI Root (2D)/Camera/Center/ConversationPanel/DrawPanel/ConversationLabel").GetComponent<UILabel>();
        ConversationPanel = GameObject.Find("UI Root (2D)/Camera/Center/ConversationPanel/DrawPanel");
        EmotionGroup = GameObject.Find("HUDCamera/HudCamera/HUDPanel/HudMember/EmotionGroup");
        CameraPosition = GameCamera.gameObject;
        MessageTitle = GameObject.Find("UI Root (2D)/Camera/Center/ConversationPanel/DrawPanel/ConversationMessageTitleLabel").GetComponent<UILabel>();
        BreakPointPanel = GameObject.Find("UI Root (2D)/Camera/Center/JoinTeamPanel");
        BreakPointButton = GameObject.Find("UI Root (2D)/Camera/Center/ConversationPanel/BreakpointButton");
        DescriptionLabel = GameObject.Find("UI Root (2D)/Camera/Center/JoinTeamPanel/DescriptionLabel").GetComponent<UILabel>();
        AutoSprite = GameObject.Find("UI Root (2D)/Camera/Center/ConversationPanel/BreakpointButton/Background").GetComponent<UISprite>();
        CharacterSprite = GameObject.Find("UI Root (2D)/Camera/Center/CharacterSprite").GetComponent<UISprite>();

        // Sets each button's UIButtonMessage target to the object named Script, so its click
        // message is sent there.
        GameObject.Find("UI Root (2D)/Camera/Center/ConversationPanel/ConversationButton").GetComponent<UIButtonMessage>().target = GameObject.Find("Script");
        GameObject.Find("UI Root (2D)/Camera/Center/SkipButton").GetComponent<UIButtonMessage>().target = GameObject.Find("Script");
        GameObject.Find("UI Root (2D)/Camera/Center/JoinTeamPanel/ConfirmButton").GetComponent<UIButtonMessage>().target = GameObject.Find("Script");
        GameObject.Find("UI Root (2D)/Camera/Center/ConversationPanel/BreakpointButton").GetComponent<UIButtonMessage>().target = GameObject.Find("Script");

        // Button texts come from the UI table picked by LanguageChange.LanguageType, read by fixed
        // entry index.
        GameObject.Find("UI Root (2D)/Camera/Center/ConversationPanel/BreakpointButton/BreakpointLabel").GetComponent<UILabel>().text = loadUI.entries[73];
        GameObject.Find("UI Root (2D)/Camera/Center/SkipButton/Label").GetComponent<UILabel>().text = loadUI.entries[61];
        GameObject.Find("UI Root (2D)/Camera/Center/JoinTeamPanel/ConfirmButton/Label").GetComponent<UILabel>().text = loadUI.entries[3];

        BGMAudioSource = GameObject.Find("UI Root (2D)").GetComponent<AudioSource>();
        SEAudioSource = GameObject.Find("UI Root (2D)/Camera").GetComponent<AudioSource>();

        // The join-team panel stays hidden until a chapter-added character is announced at the end
        // or on skip.
        BreakPointPanel.SetActive(false);

        // Music plays only when the BGM preference is "On" and UISceneAction gives an index other
        // than -1; the table is loaded with just that index before its clip is read.
        if ((PlayerPrefsManager.Instance.GetString(PlayerPrefsManager.PlayerPrefsEnum.BGM) == "On") && (UISceneAction.Instance.BGMIndex != -1)) {
            TableLoadingBGM BackgroundMusic = new TableLoadingBGM();
            BackgroundMusic.Add(UISceneAction.Instance.BGMIndex);


            BGMAudioSource.clip = BackgroundMusic.BGMIndexer[UISceneAction.Instance.BGMIndex];
            BGMAudioSource.Play();
        }

        // Applies the SE preference to every button sound under the UI root: full volume when
        // "On", silent otherwise.
        UIButtonSound[] GlobalSoundManager = GameObject.Find("UI Root (2D)").GetComponentsInChildren<UIButtonSound>();
        foreach (UIButtonSound uibs in GlobalSoundManager) {
            if (PlayerPrefsManager.Instance.GetString(PlayerPrefsManager.PlayerPrefsEnum.SE) == "On") {
                uibs.volume = 1.0f;
            }
            else {
                uibs.volume = 0.0f;
            }
        }

        UISceneAction.Instance.InitPlus();
    }

    /// <summary>
    /// Toggles auto-advance and tints the button sprite to show the state. Stopping before starting
    /// keeps a single timer running; switching off cancels any pending advance.
    /// </summary>
    void BreakPointDown() {
        if (isAuto == false) {
            AutoSprite.color = new Color32(255, 216, 0, 255);
            isAuto = true;
            StopCoroutine("AutoConversation");
            StartCoroutine("AutoConversation");
        }
        else {
            AutoSprite.color = new Color32(96, 96, 96, 255);
            isAuto = false;
            StopCoroutine("AutoConversation");
        }
    }

    /// <summary>
    /// Path names a table read as rows of four entries: character id, x, z and Y rotation. Row i
    /// becomes InstantiateObj[i], so speaker indices refer to row order; for example 8 entries give
    /// two actors, from entries 0–3 and 4–7.
    /// </summary>
    public void SetConversationTexts(List<string> Texts, List<string> Characters, string Path, List<ConversationSceneCharacterAnmation> CharacterAnmation) {

        ConversationSceneCharacterAnmation = CharacterAnmation;
        TableLoading PointCharacterTable = new TableLoading(Path);
        InstantiateObj = new List<GameObject>();

        // This table is read with a stride of 19 entries per character id: offset 0 names the
        // prefab under Job/, and offsets 1 and 3 are passed to ChangeEquip.
        TableLoading tbs = new TableLoading(LanguageChange.LanguageType + "GUI/DefaultCharacter/DefaultCharacter");

        for (int i = 0; i < PointCharacterTable.entries.Length / 4; i++) {

            // An id of "-1" makes an empty placeholder at the row position instead of a character,
            // so it still takes up its index in InstantiateObj.
            if (PointCharacterTable.entries[i * 4 + 0].Trim() != "-1") {
                var ClassPrefab = Resources.Load("Job/" + tbs.entries[int.Parse(PointCharacterTable.entries[i * 4 + 0].Trim()) * 19].Trim()) as GameObject;

                var curCharacter = (GameObject)Instantiate(ClassPrefab, new Vector3(float.Parse(PointCharacterTable.entries[i * 4 + 1]), 0.0f, float.Parse(PointCharacterTable.entries[i * 4 + 2])), Quaternion.Euler(new Vector3(0, float.Parse(PointCharacterTable.entries[i * 4 + 3], System.Globalization.NumberStyles.Float))));

                curCharacter.GetComponent<ChangeWeaponScript>().ChangeEquip(int.Parse(tbs.entries[int.Parse(PointCharacterTable.entries[i * 4 + 0].Trim()) * 19 + 1]), int.Parse(tbs.entries[int.Parse(PointCharacterTable.entries[i * 4 + 0].Trim()) * 19 + 3]));


                curCharacter.GetComponent<Animator>().Play("BattleLayer.StandBy");
                InstantiateObj.Add(curCharacter);
            }
            else {
                var curCharacter = new GameObject();
                curCharacter.transform.position = new Vector3(float.Parse(PointCharacterTable.entries[i * 4 + 1]), 0.0f, float.Parse(PointCharacterTable.entries[i * 4 + 2]));
                InstantiateObj.Add(curCharacter);
            }
        }

        // The lists are kept by reference, and SetConversationAction removes entries from them, so
        // the caller's lists are consumed as the conversation runs.
        ConversationTexts = Texts;
        ConversationCharacter = Characters;
        SetConversationAction();

        isLast = false;

    }

    /// <summary>
    /// Cancels any pending auto-advance first, so a press and the timer do not both advance.
    /// Example: with two lines queued, the first call shows one (Count 2), the second shows the
    /// last and sets isLast, and the third finishes.
    /// </summary>
    public void ConversationNextDown() {

        StopCoroutine("AutoConversation");
        if (isLast) {

            // A non-empty ChapterAdd holds the id of a joining character. It is added, the join
            // panel shows the name in red markup with the localized message, and ChapterAdd is
            // cleared so the character is not added again. The conversation is not ended on this
            // path.
            if (UISceneAction.Instance.ChapterAdd != string.Empty) {

                UiConfig.Instance.AddCharacter(int.Parse(UISceneAction.Instance.ChapterAdd));

                BreakPointPanel.SetActive(true);

                DescriptionLabel.text = "[ff0000]" + UISceneAction.Instance.ChapterAddCharName + "[-]  " + loadUI.entries[65];
                UISceneAction.Instance.ChapterAdd = string.Empty;

                // Both branches mark the point cleared and viewed under keys built from the
                // chapter and point indices; chapter 2, point 5 gives "2Point5" and "2View5".
                PlayerPrefsManager.Instance.SetInt(UISceneAction.Instance.ChapterIndex + "Point" + UISceneAction.Instance.PointIndex, 1);
                PlayerPrefsManager.Instance.SetString(UISceneAction.Instance.ChapterIndex + "View" + UISceneAction.Instance.PointIndex, "View");
            }

            else {

                PlayerPrefsManager.Instance.SetInt(UISceneAction.Instance.ChapterIndex + "Point" + UISceneAction.Instance.PointIndex, 1);
                PlayerPrefsManager.Instance.SetString(UISceneAction.Instance.ChapterIndex + "View" + UISceneAction.Instance.PointIndex, "View");

                // The handler is detached before control is handed back through ConversationEnd.
                UpdateEvent.OnUpdateEvent -= new UpdateEvent.MainEventHandler(UpdateEventTargetCharacter);
                UISceneAction.Instance.ConversationEnd();
            }
        }
        if (ConversationTexts.Count > 1) {
            SetConversationAction();
        }
        else if (ConversationTexts.Count > 0) {
            SetConversationAction();
            isLast = true;
        }
    }

    /// <summary>
    /// Reads index 0 of each queue unconditionally, so at least one entry must remain. The staging
    /// entry is removed midway, and the text and speaker entries at the end.
    /// </summary>
    public void SetConversationAction() {
        UpdateEvent.OnUpdateEvent -= new UpdateEvent.MainEventHandler(UpdateEventTargetCharacter);

        // Spawns a new Emotion element under EmotionGroup for each line. It follows the speaker's
        // HUD/HP child, projected from the game camera onto the HUD camera.
        GameObject EmotionPrefab = (GameObject)Resources.Load("Prefabs/Emotion");
        var mMyGameObjectInstantiate = Instantiate(EmotionPrefab);
        mMyGameObjectInstantiate.transform.parent = EmotionGroup.transform;
        mMyGameObjectInstantiate.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        mMyGameObjectInstantiate.GetComponent<UIFollowTarget>().target = InstantiateObj[int.Parse(ConversationCharacter[0])].gameObject.transform.FindChild("HUD/HP");
        mMyGameObjectInstantiate.GetComponent<UIFollowTarget>().gameCamera = GameCamera;
        mMyGameObjectInstantiate.GetComponent<UIFollowTarget>().uiCamera = HUDCamera;

        // Auto-advance restarts only for lines whose isClick is false, so a line flagged isClick
        // waits for a press even in auto mode.
        if ((isAuto == true) && (ConversationSceneCharacterAnmation[0].isClick == false)) {
            StartCoroutine("AutoConversation");
        }

        // isMove is read here because RemoveAt(0) below drops this entry before the camera
        // decision.
        bool mIsMove = ConversationSceneCharacterAnmation[0].isMove;

        CharacterMove(InstantiateObj[int.Parse(ConversationCharacter[0])], new Vector3(ConversationSceneCharacterAnmation[0].X, 0.0f, ConversationSceneCharacterAnmation[0].Y), ConversationSceneCharacterAnmation[0].RotationY, ConversationSceneCharacterAnmation[0].Action);

        MessageTitle.text = ConversationSceneCharacterAnmation[0].CharacterName;

        // The sound plays only when the SE preference is "On" and the line's SEAudio is not -1.
        if (PlayerPrefsManager.Instance.GetString(PlayerPrefsManager.PlayerPrefsEnum.SE) == "On" && ConversationSceneCharacterAnmation[0].SEAudio != -1) {
            TableLoadingSE SoundEffect = new TableLoadingSE();
            SoundEffect.Add(ConversationSceneCharacterAnmation[0].SEAudio);

            SEAudioSource.clip = SoundEffect.SEIndexer[ConversationSceneCharacterAnmation[0].SEAudio];
            SEAudioSource.Play();
        }



        CharacterSprite.spriteName = ConversationSceneCharacterAnmation[0].CharacterSprite;
        ConversationSceneCharacterAnmation.RemoveAt(0);
        // An empty text hides the dialogue panel, so a line can carry only movement or sound.
        ConversationPanel.SetActive(ConversationTexts[0].Length == 0 ? false : true);
        AllLabel.text = ConversationTexts[0];

        if (mIsMove) {
            CameraTargetCharacter(ConversationCharacter[0]);
        }

        if (ConversationTexts.Count > 0) {
            ConversationTexts.RemoveAt(0);
            ConversationCharacter.RemoveAt(0);
        }
    }

    /// <summary>
    /// Started and stopped by name, which is why every StopCoroutine call passes the string. After
    /// three seconds it advances as if the button were pressed.
    /// </summary>
    IEnumerator AutoConversation() {
        yield return new WaitForSeconds(3f);

        ConversationNextDown();
    }

    /// <summary>
    /// Targets a point 20 units further along x and z from the speaker, at height 18. A speaker at
    /// (5, 0, -3) gives (25, 18, 17).
    /// </summary>
    public void CameraTargetCharacter(string EnumIndex) {
        CameraMove(new Vector3(InstantiateObj[int.Parse(EnumIndex)].transform.position.x + 20.0f, 18.0f, InstantiateObj[int.Parse(EnumIndex)].transform.position.z + 20.0f));
    }

    /// <summary>
    /// The one-second tween starts from the main camera's current position, so a move that begins
    /// mid-tween continues from where the camera is.
    /// </summary>
    public void CameraMove(Vector3 ToPosition) {
        CameraMoveTween.from = Camera.main.transform.position;
        CameraMoveTween.Reset();
        CameraMoveTween.to = ToPosition;
        CameraMoveTween.duration = 1f;
        CameraMoveTween.Play(true);
    }
    /// <summary>
    /// Adds TweenPosition or TweenRotation on first use and reuses them afterwards. The two-second
    /// move calls WhenMoveStop on this object when it ends. A RotationY of -1 keeps the current
    /// facing. The Action state plays at once if the object has an Animator.
    /// </summary>
    public void CharacterMove(GameObject e, Vector3 ToPosition, float RotationY, string Action) {
        OnSelectObj = e;
        if (e.GetComponent<TweenPosition>() == null) {
            e.AddComponent<TweenPosition>();
        }

        e.GetComponent<TweenPosition>().from = new Vector3(e.transform.position.x, e.transform.position.y, e.transform.position.z);
        e.GetComponent<TweenPosition>().to = ToPosition;
        e.GetComponent<TweenPosition>().Reset();
        e.GetComponent<TweenPosition>().duration = 2f;
        e.GetComponent<TweenPosition>().Play(true);
        e.GetComponent<TweenPosition>().callWhenFinished = "WhenMoveStop";
        e.GetComponent<TweenPosition>().eventReceiver = gameObject;


        if (RotationY != -1) {
            if (e.GetComponent<TweenRotation>() == null) {
                e.AddComponent<TweenRotation>();
            }

            e.GetComponent<TweenRotation>().Reset();
            e.GetComponent<TweenRotation>().from = e.transform.eulerAngles;
            e.GetComponent<TweenRotation>().to = new Vector3(0.0f, RotationY, 0.0f);
            e.GetComponent<TweenRotation>().duration = 2f;
            e.GetComponent<TweenRotation>().Play(true);
        }

        if (e.GetComponent<Animator>() != null) {
            e.GetComponent<Animator>().Play(Action);
        }

        // SetConversationAction removes this handler before calling CharacterMove, so each line
        // adds only one subscription.
        UpdateEvent.OnUpdateEvent += new UpdateEvent.MainEventHandler(UpdateEventTargetCharacter);

    }

    /// <summary>
    /// Runs when the position tween ends. It unsubscribes the handler and returns the actor to its
    /// stand-by state.
    /// </summary>
    void WhenMoveStop() {
        UpdateEvent.OnUpdateEvent -= new UpdateEvent.MainEventHandler(UpdateEventTargetCharacter);
        if (OnSelectObj.GetComponent<Animator>() != null) {
            OnSelectObj.GetComponent<Animator>().Play("BattleLayer.StandBy");
        }
    }

    void UpdateEventTargetCharacter(GameObject e) {
    }

    /// <summary>
    /// Set by SkipButtonDown so ConfirmButtonDown ends the conversation instead of only closing the
    /// join panel.
    /// </summary>
    bool isSkip;
    /// <summary>
    /// Finishes from any line, doing the same end work as the final ConversationNextDown press.
    /// </summary>
    void SkipButtonDown() {
        StopCoroutine("AutoConversation");
        if (UISceneAction.Instance.ChapterAdd != string.Empty) {
            UiConfig.Instance.AddCharacter(int.Parse(UISceneAction.Instance.ChapterAdd));

            BreakPointPanel.SetActive(true);

            DescriptionLabel.text = "[ff0000]" + UISceneAction.Instance.ChapterAddCharName + "[-]  " + loadUI.entries[65];
            UISceneAction.Instance.ChapterAdd = string.Empty;

            PlayerPrefsManager.Instance.SetInt(UISceneAction.Instance.ChapterIndex + "Point" + UISceneAction.Instance.PointIndex, 1);
            PlayerPrefsManager.Instance.SetString(UISceneAction.Instance.ChapterIndex + "View" + UISceneAction.Instance.PointIndex, "View");
        }

        else {

            PlayerPrefsManager.Instance.SetInt(UISceneAction.Instance.ChapterIndex + "Point" + UISceneAction.Instance.PointIndex, 1);
            PlayerPrefsManager.Instance.SetString(UISceneAction.Instance.ChapterIndex + "View" + UISceneAction.Instance.PointIndex, "View");

            UpdateEvent.OnUpdateEvent -= new UpdateEvent.MainEventHandler(UpdateEventTargetCharacter);
            UISceneAction.Instance.ConversationEnd();
        }

        isSkip = true;
    }

    /// <summary>
    /// After a normal finish it only hides the join panel. After a skip it records the point again
    /// and ends the conversation.
    /// </summary>
    void ConfirmButtonDown() {


        if (!isSkip) {
            BreakPointPanel.SetActive(false);
        }

        else {
            PlayerPrefsManager.Instance.SetInt(UISceneAction.Instance.ChapterIndex + "Point" + UISceneAction.Instance.PointIndex, 1);
            PlayerPrefsManager.Instance.SetString(UISceneAction.Instance.ChapterIndex + "View" + UISceneAction.Instance.PointIndex, "View");

            UpdateEvent.OnUpdateEvent -= new UpdateEvent.MainEventHandler(UpdateEventTargetCharacter);

            UISceneAction.Instance.ConversationEnd();
        }

    }
}

/// <summary>
/// Per-line staging data read by SetConversationAction. X and Y are used as world x and z;
/// RotationY -1 keeps the facing; SEAudio -1 means no sound; Action names the Animator state
/// played.
/// </summary>
public class ConversationSceneCharacterAnmation {
    public string Action;
    public float X;
    public float Y;
    public float RotationY;
    public bool isMove;
    public bool isClick;


    public string EmotionSpriteName;
    public string CharacterName;

    public int SEAudio;

    public string CharacterSprite;
}
