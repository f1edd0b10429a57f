/*
 * Keeps the chain (combo) count and turns it into an AP modifier and a damage modifier read from
 * the Skill/ChainEffect table. Every write to ChainCounter recomputes both and pushes them to the
 * chain panel display. A rate of -100 means no effect, since the formulas below take its absolute
 * value as 100 percent.
 */
using UnityEngine;
using System.Collections.Generic;

//*主要用于管理连击系统的基本数值
public static class ChainRate
{
    #region Variable

    private static int _ChainAPRate = 0;
    //连击对SP的影响。可以增加SP的消耗
    private static int _ChainDamageRate = 0;
    //连击对伤害的影响，可以增加某些攻击的伤害值
    private static int _ChainCounter = 0;
    //连击计数的内部变量
    private static List<int[]> _ChainList = new List<int[]>();
    //连击读取的列表

    public static int ChainCounter
    {
        set 
        {
            _ChainCounter = value;
            // Setting ChainCounter runs the check at once, so the rates always follow the latest
            // count.
            ChainEffectCheck();
        }
        get { return _ChainCounter; }
    }
    #endregion

    #region


    /// <summary>
    /// 初始化连击系统的基本数据，如连击系统的百分比
    /// </summary>
    public static void Init()
    {
        _ChainAPRate = -100;
        _ChainDamageRate = -100;
        _ChainCounter = 0;
        _ChainList.Clear();
        TableLoading graph = new TableLoading
            (LanguageChange.LanguageType + "Skill/ChainEffect");
        // Each table row is two entries, the AP rate and then the damage rate; row i serves chain
        // count i + 1.
        for (int i = 0; i < graph.entries.Length / 2; i++)
        {
            int[] tempInt = new int[2];
            tempInt[0] = int.Parse(graph.entries[i * 2]);
            tempInt[1] = int.Parse(graph.entries[i * 2 + 1]);
            _ChainList.Add(tempInt);
        }
    }

    /// <summary>
    /// 检查连击系统
    /// 1、如果现在没有连击，则设置连击系统为0
    /// 2、连击系统主要作用与1回合之内
    /// 3、用作连击系统的动画或提示
    /// </summary>
    public static void ChainEffectCheck()
    {
        if (ChainCounter != 0)
        {
            if (ChainCounter > 10)
            {
                // Writes the field directly, because assigning through ChainCounter would call
                // this method again. Counts above 10 use row 10, so the table needs at least 10
                // rows.
                _ChainCounter = 10;
            }
            _ChainAPRate = _ChainList[ChainCounter - 1][0];
            _ChainDamageRate = _ChainList[ChainCounter - 1][1];
            RouteConditionOperation.Instance.UpdateCondition(RouteConditionOperation.StageRouteConditionType.Chains, ChainCounter);
        }
        else
        {
            _ChainAPRate = -100;
            _ChainDamageRate = -100;
        }
        ChainPanelDisplay.Instance.ChainUpdate(ChainCounter, _ChainDamageRate, _ChainAPRate);
    }

    /// <summary>
    /// 被连击影响后，使用SP的数量
    /// </summary>
    /// <param name="ap"></param>
    /// <returns></returns>
    public static int CountChainAP(int ap)
    {
        // A rate of 0 or more is a flat reduction: rate 5 with ap 50 gives 45. A negative rate is
        // a percentage of ap: -80 with ap 50 gives 40, and the default -100 leaves ap unchanged.
        // The cast truncates.
        if (_ChainAPRate >= 0)
        {
            return ap - _ChainAPRate;
        }
        else
        {
            return (int)(ap * (Mathf.Abs((float)_ChainAPRate) / 100));
        }
    }


    /// <summary>
    /// 被连击影响后，伤害倍率
    /// </summary>
    /// <returns></returns>
    public static float CountChainDamageRate()
    {
        // The sign is dropped, so -100 gives 1.0 and 120 gives 1.2.
        return Mathf.Abs((float)_ChainDamageRate) / 100;
    }
    #endregion
}
