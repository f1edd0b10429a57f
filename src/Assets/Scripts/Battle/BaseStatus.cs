/*
 * Holds one character's loadout (job, weapon and armor indices, skills and their levels) plus its
 * live battle state, and builds the derived Status from them. Awake attaches the HUD,
 * AnimationScript, ChangeWeaponScript and a collider, and creates fresh Status and BuffStatus
 * objects. Start then copies the equipment into Status and, in battle, story and Introduction
 * scenes, applies equipment effects and visuals and picks HP and ATK levels. It then resolves
 * skills, fills HP, sets textures and, only in battle, joins ActionTurn. Each step of Start
 * depends on the ones before it. The two ReviveCharacter overloads return a dead character to play
 * and to the turn order.
 */
using UnityEngine;

/// <summary>
/// Base status. 
/// 角色選背包配置資料
/// </summary>
public class BaseStatus : MonoBehaviour 
{
	/// <summary>
	/// The job reference.
    /// 職業類型
	/// </summary>
	public ConstParameter.JobReference JobReference;

	/// <summary>
	/// The weapon index.
    /// 武器類型
	/// </summary>
	public int WeaponIndex;

	/// <summary>
	/// The index of the ability.
	/// 武器特殊能力
	/// </summary>
	private int _AbilityIndex;
	public int AbilityIndex 
	{
		set{ _AbilityIndex = value; }
		get{ return _AbilityIndex;}
	}

	/// <summary>
	/// The armor index.
    /// 防具類型
	/// </summary>
	public int ArmorIndex;

	/// <summary>
	/// The weapon level.
    /// 武器等級
	/// </summary>
	private int _WeaponLevel = 1;
	public int WeaponLevel 
	{
		set { _WeaponLevel = value; }
		get { return _WeaponLevel; }
	}

	/// <summary>
	/// The weapon exp.
    /// 武器經驗值
	/// </summary>
	public int WeaponExp;

	/// <summary>
	/// The H p_ level.
    /// 預估HP等級
	/// </summary>
	private int _HP_Level = 1;
	public int HP_Level 
	{
		set { _HP_Level = value; }
		get { return _HP_Level; }
	}

	/// <summary>
	/// The A t k_ level.
    /// 預估ATK等級
	/// </summary>
	private int _ATK_Level = 1;
	public int ATK_Level 
	{
		set { _ATK_Level = value; }
		get { return _ATK_Level; }
	}

	/// <summary>
	/// The real H.
    /// 數值制HP
	/// </summary>
	private int _RealHP;
	public int RealHP 
	{
		set { _RealHP = value; }
		get { return _RealHP; }
	}

	/// <summary>
	/// The real A.
    /// 數值制ATK
	/// </summary>
	private int _RealATK;
	public int RealATK 
	{
		set { _RealATK = value; }
		get { return _RealATK; }
	}

    /// <summary>
    /// The enemy score.
    /// 敵人等級Boss判定
    /// </summary>
    private int _EnemyScore;
    public int EnemyScore
    {
        set { _EnemyScore = value; }
        get { return _EnemyScore; }
    }

	/// <summary>
	/// The first skill.
    /// 第一技能類型
	/// </summary>
	public SkillIndex.SkillType FirstSkill;

	/// <summary>
	/// The first skill level.
    /// 第一技能等級
	/// </summary>
	private int _FirstSkillLevel = 1;
	public int FirstSkillLevel 
	{
		set { _FirstSkillLevel = value; }
		get { return _FirstSkillLevel; }
	}

	/// <summary>
	/// The second skill.
    /// 第二技能類型
	/// </summary>
	public SkillIndex.SkillType SecondSkill;

	/// <summary>
	/// The second skill level.
    /// 第二技能等級
	/// </summary>
	private int _SecondSkillLevel = 1;
	public int SecondSkillLevel 
	{
		set { _SecondSkillLevel = value; }
		get { return _SecondSkillLevel; }
	}

	/// <summary>
	/// The third skill
    /// 第三技能類型
	/// </summary>
	public SkillIndex.SkillType ThirdSkill;

	/// <summary>
	/// The third skill level.
    /// 第三技能等級
	/// </summary>
	private int _ThirdSkillLevel = 1;
	public int ThirdSkillLevel 
	{
		set { _ThirdSkillLevel = value; }
		get { return _ThirdSkillLevel; }
	}

	/// <summary>
	/// The AI type.
    /// 敵人AI類型
	/// </summary>
	private int _AIType;
	public int AIType 
	{
		set { _AIType = value; }
		get { return _AIType; }
	}

	/// <summary>
	/// The AI status machine.
    /// 敵人AI智能
	/// </summary>
	private int _AIStatusMachine;
	public int AIStatusMachine 
	{
		set { _AIStatusMachine = value; }
		get { return _AIStatusMachine; }
	}

	/// <summary>
	/// The status.
    /// 角色結果數值
	/// </summary>
	public CharacterStatusParameter.CharacterStatus Status;

    /// <summary>
    /// The buff status.
    /// 角色buff結果數值
    /// </summary>
    public CharacterBuffParameter.CharacterBuffStatus BuffStatus;

    /// <summary>
    /// The skill schadule.
    /// 角色技能行程
    /// </summary>
	private SkillIndex.SelectSkill skillSchadule;
	public SkillIndex.SelectSkill SkillSchadule 
	{
		set { skillSchadule = value; }
		get { return skillSchadule; }
	}

	/// <summary>
	/// The attack target.
    /// 角色攻擊目標
	/// </summary>
	private GameObject _AttackTarget;
	public GameObject AttackTarget 
	{
		set { _AttackTarget = value; }
		get { return _AttackTarget; }
	}

	/// <summary>
	/// The acting flag.
    /// 角色行動旗標
	/// </summary>
	private bool _ActingFlag;
	public bool ActingFlag 
	{
		set { _ActingFlag = value; }
		get { return _ActingFlag; }
	}

	/// <summary>
	/// The public action time.
    /// 角色行動計步
	/// </summary>
	private int _ActionTime;
	public int ActionTime
	{
		get{ return _ActionTime; }
		set{ _ActionTime = value; }
	}

	/// <summary>
	/// The public next action time.
	/// 角色下次行動時間
	/// </summary>
	private float _NextActionTime;
	public float NextActionTime
	{
		get{ return _NextActionTime; }
		set{ _NextActionTime = value; }
	}

    /// <summary>
    /// The aggro value.
    /// 角色仇恨值
    /// </summary>
    private int _AggroValue;
    public int AggroValue
    {
        get { return _AggroValue; }
        set { _AggroValue = value; }
    }

    void Awake()
    {
        // A HUD prefab is instantiated as a child named "HUD" at the character's position and
        // rotation.
        GameObject hud = Resources.Load("Job/HUD") as GameObject;
        GameObject hud_in = (GameObject)Instantiate(hud, transform.position, transform.rotation);
        hud_in.name = "HUD";
        hud_in.transform.parent = transform;
        gameObject.AddComponent(typeof(AnimationScript));
        gameObject.AddComponent(typeof(ChangeWeaponScript));

        BuffStatus = new CharacterBuffParameter.CharacterBuffStatus();
        Status = new CharacterStatusParameter.CharacterStatus();
        Status.EquipStatus.WeaponAbilityType = Equip.AbilityTypeEnum.NoAbility;
        Status.EquipStatus.WeaponAbilityValue = 0;

        // The capsule is 6 high, centred 3 up, with radius 2, so it spans from the object's feet
        // at y 0 up to y 6.
        gameObject.AddComponent(typeof(CapsuleCollider));
        gameObject.GetComponent<CapsuleCollider>().center = new Vector3(0, 3, 0);
        gameObject.GetComponent<CapsuleCollider>().radius = 2;
        gameObject.GetComponent<CapsuleCollider>().height = 6;

        // Only characters in a battle scene get the selection tint component.
        if (ActionTurn.isBattleSceneFlag)
            gameObject.AddComponent(typeof(SelectDisplayControl));

        if (ActionTurn.isBattleSceneFlag || ActionTurn.isStorySceneFlag)
        {
            // The object is renamed after its job, e.g. JobReference Archer gives the name
            // "Archer".
            name = JobReference.ToString();
        }

        Status.JobReference = JobReference;
    }

    void Start()
    {
        // Copying the inspector indices here lets ChangeWeaponScript.ChangeEquip() read them from
        // Status. Before this they are 0, and it falls back to WeaponIndex and ArmorIndex.
        Status.EquipStatus.RightEquip = WeaponIndex;
        Status.EquipStatus.LeftEquip = ArmorIndex;

        // Outside battle, story and the "Introduction" level, equipment effects and level choice
        // are skipped, and only the skills, HP and textures below are set.
        if (ActionTurn.isBattleSceneFlag || ActionTurn.isStorySceneFlag || Application.loadedLevelName == "Introduction")
        {
            Equip.EquipCount CountPart = new Equip.EquipCount();
            CountPart.Equip_Effect(WeaponIndex, ArmorIndex, JobReference, gameObject);
            gameObject.GetComponent<ChangeWeaponScript>().ChangeEquip(WeaponIndex, ArmorIndex);

            if (ActionTurn.isStorySceneFlag)
            {
                if (tag == "SideA")
                {
                    // Story scenes may mirror a side's weapons and animator, depending on the
                    // per-side flag in StoryController.
                    GetComponent<ChangeWeaponScript>().MirrorChange(WeaponIndex, ArmorIndex, StoryController.Instance.SideAMirrorFlag);
                }
                else if (tag == "SideB")
                {
                    GetComponent<ChangeWeaponScript>().MirrorChange(WeaponIndex, ArmorIndex, StoryController.Instance.SideBMirrorFlag);
                }
            }

            if (ActionTurn.isBattleSceneFlag)
            {
                // Weapon estimate level and experience are taken from this component only in
                // battle.
                Status.EquipStatus.Weapon.EstimateLevel = WeaponLevel;
                Status.EquipStatus.Weapon.EstimateExp = WeaponExp;
            }

            //當隊伍為ASide且遊戲進行時，與PVP的設定判定
            //如果是主角隊伍或是鎮壓隊伍的話固定套用玩家的Level設定
            //否則套用ResultJudgement的演算
            if (tag == "SideA")
            {
                Status.EquipStatus.Armor.HP_Level = HP_Level;
                Status.EquipStatus.Armor.ATK_Level = ATK_Level;
            }
            else if (ActionTurn.isBattleSceneFlag && StageRoute.StageRouteOperation.Walkthrough[StageRoute.StageRouteOperation.RoomPosNow].ParticularEnemy != string.Empty)
            {
                // In battle, enemies in a room whose ParticularEnemy is set keep the levels given
                // on this component, just as SideA does.
                Status.EquipStatus.Armor.HP_Level = HP_Level;
                Status.EquipStatus.Armor.ATK_Level = ATK_Level;
            }
            else
            {
                // Every remaining case gets its levels from RealHP and RealATK through the armor's
                // score checks. That covers non-SideA characters outside battle or in a room with
                // no ParticularEnemy.
                Status.EquipStatus.Armor.HPScoreCheck(RealHP);
                Status.EquipStatus.Armor.ATKScoreCheck(RealATK);
            }
            // Equipment parameters are applied only after the levels are chosen, and the first
            // NextActionTime is the resulting TotalSPD.
            CountPart.Set_Equip_Parameter(Status.EquipStatus.Weapon, Status.EquipStatus.AvatarArmor, Status.EquipStatus.Armor, gameObject);
            NextActionTime = Status.JobStatus.TotalSPD;

        }

        // Each skill enum is turned into its SelectSkill through SkillSearch, then given the level
        // set on this component.
        Status.SkillStatus.FirstSkill = SkillIndex.SkillIndexer.SkillSearch(FirstSkill) as SkillIndex.SelectSkill;
        Status.SkillStatus.FirstSkill.SkillLevel = FirstSkillLevel;
        Status.SkillStatus.SecondSkill = SkillIndex.SkillIndexer.SkillSearch(SecondSkill) as SkillIndex.SelectSkill;
        Status.SkillStatus.SecondSkill.SkillLevel = SecondSkillLevel;
        Status.SkillStatus.ThirdSkill = SkillIndex.SkillIndexer.SkillSearch(ThirdSkill) as SkillIndex.SelectSkill;
        Status.SkillStatus.ThirdSkill.SkillLevel = ThirdSkillLevel;

        // Implement_APart returns the Status with the weapon ability applied, so the result is
        // stored back. It runs after skills and equipment are in place.
        if (ActionTurn.isBattleSceneFlag || ActionTurn.isStorySceneFlag)
            Status = Equip.WeaponAbilitySearch.Implement_APart(Status);

        // The first skill is the initial planned skill.
        SkillSchadule = Status.SkillStatus.FirstSkill;
        // HP is filled only now because the HP_Now setter clamps to TotalHP, which is final only
        // after the equipment and ability bonuses.
        Status.JobStatus.HP_Now = Status.JobStatus.TotalHP;

        
        ConfirmJobTexture();

        if(ActionTurn.isBattleSceneFlag)
        {
            // Joining the turn order comes last, once stats and NextActionTime are set.
            ActionTurn.Instance.Add_ActionTurn_Member(gameObject);
        }
    }

    void ConfirmJobTexture()
    {
        // An empty AvatarTextureName defaults to the job name, which is also the name of the child
        // mesh that receives the texture.
        if(string.IsNullOrEmpty(Status.AvatarTextureName))
        {
            Status.AvatarTextureName = JobReference.ToString();
        }

        GameObject textureObj = transform.FindChild(Status.AvatarTextureName).gameObject;
        string TextureStr = string.Empty;

        switch(JobReference)
        {
            // Archer and Rogue enemies load a texture with a "B" suffix, e.g. AvatarTextureName
            // "Rogue" on SideB loads "Job/Texture/RogueB".
            case ConstParameter.JobReference.Archer:
            case ConstParameter.JobReference.Rogue:
                if(this.tag == "SideB")
                {
                    TextureStr = "Job/Texture/" + Status.AvatarTextureName + "B";
                }
                else
                {
                    TextureStr = "Job/Texture/" + Status.AvatarTextureName;
                }
                break;
            case ConstParameter.JobReference.JobEnd:
                print("job texture not exist    " + Status.AvatarTextureName);
                break;
            // Demon textures follow the weapon attribute: JobName, then "_", then the attribute
            // name. A Dark weapon, for example, gives "Job/Texture/" + JobName + "_Dark".
            case ConstParameter.JobReference.Demon:
                //惡魔貼圖與武器屬性判定
                TextureStr = "Job/Texture/" + Status.JobName + "_" + Status.EquipStatus.Weapon.Attribute.ToString();
                break;
            default:
                TextureStr = "Job/Texture/"+Status.AvatarTextureName;
                break;
        }

        // Renderer.material gives this renderer its own material instance, so the texture change
        // does not reach other characters sharing the material.
        textureObj.GetComponent<Renderer>().material.mainTexture = Resources.Load(TextureStr) as Texture;
    }

    /// <summary>
    /// Confirms the job icon.
    /// 顯示Job頭像
    /// </summary>
    /// <returns>The job icon.</returns>
    public string ConfirmJobIcon()
    {
        // Returns an icon name built from JobName. SideB Demons with a Light or Dark weapon use
        // the plain icon, and other attributes add "_" plus the attribute. SideB Rogue and Archer
        // add "_e", e.g. "icon_Rogue_e". Every other case is "icon_" + JobName.
        if (this.gameObject.tag.Equals("SideB"))
        {
            if (Status.JobName == ConstParameter.JobReference.Demon.ToString())
            {
                if (Status.EquipStatus.Weapon.Attribute == DamageCounter.AttributionEnum.Light || Status.EquipStatus.Weapon.Attribute == DamageCounter.AttributionEnum.Dark)
                {
                    return "icon_" + Status.JobName;
                }
                else
                {
                    return "icon_" + Status.JobName + "_" + Status.EquipStatus.Weapon.Attribute.ToString();
                }
            }
            else if (Status.JobName == ConstParameter.JobReference.Rogue.ToString() || Status.JobName == ConstParameter.JobReference.Archer.ToString())
            {
                return "icon_" + Status.JobName + "_e";
            }
            else
            {
                return "icon_" + Status.JobName;
            }
        }
        else
        {
            return "icon_" + Status.JobName;
        }
    }
    
    /// <summary>
    /// Raises the click event.
    /// 點選角色觸發事件
    /// </summary>
    void OnClick()
    {
        CharacterSelectDisplay();
    }

    /// <summary>
    /// Characters the select display.
    /// 角色點選功能
    /// </summary>
    void CharacterSelectDisplay()
    {
        // Clicking picks a character only outside the "NewMenu" level and before the battle
        // starts, and only if it is a living SideA character.
        if (Application.loadedLevelName != "NewMenu" && !BattlePanelController.Instance.BattleStartFlag)
        {
            if (gameObject.tag.Equals("SideA") && gameObject != null && !gameObject.tag.Equals("Dead"))
            {
                ActionTurn.Instance.BattleCheckObj = this.gameObject;
            }
        }
    }

    public void ReviveCharacter(string tag)
    {
        // A dead character is taken out of WaitingList and re-added through Add_ActionTurn_Member.
        if(this.tag == "Dead")
        {
            ActionTurn.Instance.WaitingList.Remove(gameObject);
            ActionTurn.Instance.Add_ActionTurn_Member(gameObject);
        }
        this.tag = tag;

        // CampTag is updated too, so a later death follows the new side's rule in
        // AnimationScript.DeathCountDown.
        GetComponent<AnimationScript>().CampTag = tag;

        GetComponent<Animator>().SetBool("DeadFlag", false);
        GetComponent<Animator>().Play("BattleLayer.StandBy");
        // This revive restores full TotalHP, snaps the character back to its resting spot and
        // resets its wait to 0.
        Status.JobStatus.HP_Now = Status.JobStatus.TotalHP;

        GetComponent<AnimationScript>().RunOver();
        GameObject ContinueParticle = Resources.Load("Particle/Formal/Status/Continue") as GameObject;
        GameObject p = GameObject.Instantiate(ContinueParticle);
        p.transform.position = transform.position;

        NextActionTime = 0f;
    }

    public void ReviveCharacter(int power)
    {
        if (this.tag == "Dead")
        {
            ActionTurn.Instance.Add_ActionTurn_Member(gameObject);
        }

        // The side comes from the object's name. If the name contains neither "SideA" nor "SideB",
        // the tag stays as it was, which may be "Dead".
        if (name.Contains("SideA"))
        {
            tag = "SideA";
        }
        else if(name.Contains("SideB"))
        {
            tag = "SideB";
        }

        GetComponent<Animator>().SetBool("DeadFlag", false);
        GetComponent<Animator>().Play("BattleLayer.StandBy");
        // HP goes through the HP_Now setter, so power is clamped to 0..TotalHP: 500 with TotalHP
        // 300 gives 300.
        Status.JobStatus.HP_Now = power;

        GetComponent<AnimationScript>().RunOver();

        // The revived character is placed after the last WaitingList entry: if that one waits
        // 12.5, this one gets 13.5. WaitingList must not be empty. Sort_Priority then reorders the
        // list.
        NextActionTime = ActionTurn.Instance.WaitingList[ActionTurn.Instance.WaitingList.Count - 1].GetComponent<BaseStatus>().NextActionTime + 1;
        ActionTurn.Instance.Sort_Priority();
    }
}
