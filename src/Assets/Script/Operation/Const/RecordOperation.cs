/*
 * Static counters for one battle: good and bad route steps, stage clears, remaining AP and the job
 * of each enemy killed; Init zeroes them all.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 记录战斗的数据，如路线情况、成功或者失败状体、击杀敌人情况
/// </summary>
public static class RecordOperation
{
    #region Variable
    public static int BadRouteCounter = 0;
    public static int GoodRouteCounter = 0;
    public static int StageClearCounter = 0;
    public static List<ConstParameter.JobReference> KillList = new List<ConstParameter.JobReference>();
    public static float RemainAP = 0;
    #endregion

    #region Operation
    public static void Init()
    {
        GoodRouteCounter = 0;
        BadRouteCounter = 0;
        StageClearCounter = 0;
        RemainAP = 0;
        KillList.Clear();
    }

    public static void AddKillList(string newKill)
    {
        // The name must match a JobReference member exactly, or Enum.Parse throws. Duplicates are
        // kept, one entry per kill.
        KillList.Add((ConstParameter.JobReference)System.Enum.Parse(typeof(ConstParameter.JobReference), newKill));
    }
    #endregion
}
