/*
 * Moves a battle character along its run lane and times its removal after death. In a battle scene
 * Start puts the object at one end of the lane according to its tag and sets RunToNextFlag. Each
 * FixedUpdate then checks HP, advances the death countdown and, while the flag is set, steps
 * RunToNext. RunToNext alternates between running in to DefaultPos, which ends in RunOver, and
 * running out to RunEndDistance before reappearing at RunStartDistance. DeadCheck and
 * DeathCountDown share the "Dead" tag and _CampTag to decide when to leave the turn order and
 * whether to destroy the object.
 */
using UnityEngine;

/// <summary>
/// Animation script.
/// 角色物件移動腳本
/// </summary>
public class AnimationScript : MonoBehaviour {

    /// <summary>
    /// 在正面時記錄角色站位於_DefaultPos
    /// EX:_DefaultPos = （0,-22,-28.5），若直接修改，會讓角色直接換站位
    /// </summary>
    private Vector3 _DefaultPos;
    /// <summary>
    /// Setting this also moves the object at once, so it changes where the character stands, not
    /// just where it will run to.
    /// </summary>
    public Vector3 DefaultPos
    {
        set { _DefaultPos = value; transform.localPosition = value; }
        get { return _DefaultPos; }
    }

    private ConstParameter.BattleFieldPosition _RelativePosition;
    public ConstParameter.BattleFieldPosition RelativePosition
    {
        set { _RelativePosition = value; }
        get { return _RelativePosition; }
    }

    void Start()
    {
        // In a battle scene _DefaultPos keeps whatever DefaultPos was set to before Start;
        // elsewhere the current local position becomes the resting spot.
        if (!ActionTurn.isBattleSceneFlag)
            _DefaultPos = transform.localPosition;

        if (ActionTurn.isBattleSceneFlag)
        {
            RunToNextFlag = true;
            // SideA enters from RunStartDistance and every other tag from RunEndDistance, keeping
            // the x and y of the resting spot.
            if (gameObject.tag == "SideA")
                transform.position = new Vector3(_DefaultPos.x, _DefaultPos.y, ResultJudgement.Instance.RunStartDistance);
            else
                transform.position = new Vector3(_DefaultPos.x, _DefaultPos.y, ResultJudgement.Instance.RunEndDistance);
            // _CampTag remembers the side after the tag is later replaced by "Dead", so
            // DeathCountDown can still tell enemies apart.
            _CampTag = gameObject.tag;
        }
    }

    void FixedUpdate()
    {
        DeadCheck(this.gameObject);
        DeathCountDown();
        if (RunToNextFlag)
        {
            RunToNext();
        }
    }

    /// <summary>
    /// Deads the check.
    /// 死亡判定，HP若低於1則開始死亡倒數
    /// </summary>
    /// <param name="obj">Object.</param>
    public void DeadCheck(GameObject obj)
    {
        // The tag test makes this run once per death. Without it the particle and kill record
        // would repeat every physics step while HP stays at 0.
        if (obj.GetComponent<BaseStatus>().Status.JobStatus.HP_Now <= 0 && ActionTurn.isBattleSceneFlag && gameObject.tag != "Dead")
        {
            obj.GetComponent<Animator>().SetBool("DeadFlag", true);

            if (obj.tag == "SideB")
            {
                GameObject CharacterDeadParticle = Resources.Load("Particle/Formal/Status/CharacterDead") as GameObject;
                Instantiate(CharacterDeadParticle, obj.transform.position, Quaternion.Euler(Vector3.zero));
                RecordOperation.AddKillList(obj.GetComponent<BaseStatus>().Status.JobName);
            }
            DeathCountDownFlag = true;
            gameObject.tag = "Dead";
        }
    }

    //死亡倒數旗標
    bool DeathCountDownFlag;
    /// <summary>
    /// Seconds between death and leaving the turn order. It is reset to 2.5 when it expires, so a
    /// revived character that dies again waits the full time.
    /// </summary>
    float DeathCountDownTime = 2.5f;

    /// <summary>
    /// Deaths the count down.
    /// 死亡倒數計時
    /// </summary>
    void DeathCountDown()
    {
        if (DeathCountDownFlag)
        {
            if(DeathCountDownTime>0)
            {
                DeathCountDownTime -= Time.deltaTime;
            }
            else
            {
                DeathCountDownFlag = false;
                DeathCountDownTime = 2.5f;
                // A character revived during the countdown no longer has the "Dead" tag and is
                // left in play.
                if (gameObject.tag != "Dead") return;
                ActionTurn.Instance.Delete_ActionTurn_Member(gameObject);
                if(_CampTag=="SideB")
                {
                    // Only characters that started on SideB are destroyed, 1.5 s later; SideA
                    // bodies stay in the scene.
                    Destroy(this.gameObject, 1.5f);
                }
                _CampTag = string.Empty;
            }
        }
    }


    #region RunToNext Function

    /// <summary>
    /// The run to next flag.
    /// 跑動旗標，false的話會在背後桌下面待著
    /// </summary>
    private bool _RunToNextFlag;
    public bool RunToNextFlag
    {
        set { _RunToNextFlag = value; }
        get { return _RunToNextFlag; }
    }

    /// <summary>
    /// The character in flag.
    /// 角色上下站出來的旗標，true表示出去，用來讓戰敗的人能夠站出來
    /// </summary>
    private bool characterInFlag = false;

    /// <summary>
    /// The camp tag.
    /// 記錄角色初始陣營，用來去背後桌板後面待著
    /// </summary>
    private string _CampTag = string.Empty;
    public string CampTag
    {
        set { _CampTag = value; }
        get { return _CampTag; }
    }

    /// <summary>
    /// Runs to next.
    /// 跑動功能
    /// </summary>
    private void RunToNext()
    {
        GetComponent<Animator>().Play("BattleLayer.Run");
        // characterInFlag starts false, so the first run goes in to _DefaultPos; after arriving it
        // is true, and the next run first goes out.
        if (characterInFlag)
        {
            Vector3 temp = new Vector3(_DefaultPos.x, _DefaultPos.y, ResultJudgement.Instance.RunEndDistance);
            // RunSpeed is a distance per physics step, not per second: at 0.5 a 30-unit gap takes
            // 60 steps.
            transform.position = Vector3.MoveTowards(transform.position, temp, ResultJudgement.Instance.RunSpeed);

            // Leaving uses a 1-unit tolerance and arriving a 0.1-unit one, after which RunOver
            // snaps the last gap shut.
            if (Vector3.Distance(transform.position, temp) < 1)
            {
                characterInFlag = !characterInFlag;
                transform.position = new Vector3(_DefaultPos.x, _DefaultPos.y, ResultJudgement.Instance.RunStartDistance);
            }
        }
        else
        {
            transform.position = Vector3.MoveTowards(transform.position, _DefaultPos, ResultJudgement.Instance.RunSpeed);

            if (Vector3.Distance(transform.position, _DefaultPos) < 0.1f)
            {
                characterInFlag = !characterInFlag;
                RunOver();
                _RunToNextFlag = false;
            }
        }
    }

    /// <summary>
    /// Runs the over.
    /// 跑動結束，修正位置與角色動畫
    /// </summary>
    public void RunOver()
    {
        GetComponent<Animator>().Play("BattleLayer.StandBy");
        transform.position = _DefaultPos;
    }
    #endregion
}
