/*
 * Carries the mission settings received before a battle starts, which
 * BattleMissionModel.Initialize turns into mission objects and flags. The constructor only copies
 * its eight arguments into the matching fields.
 */
using System;
using UnityEngine;
using Lorroren;

namespace Ralvizo
{
  [Serializable]
  // 戦闘開始前に受け取ったmaster情報
  public struct BattleMissionEntity
  {
    /// <summary>
    /// Cast to BattleRuleType when BattleMissionWin is built.
    /// </summary>
    public int ruleType;

    public bool clearSurvival;

    public bool clearGoal;

    public bool clearKillAllEnemy;

    public int clearDamagePoint;

    public bool clearBossHpZero;

    public bool clearWin;

    /// <summary>
    /// Start count for BattleMissionLifePoint; 0 or less leaves that mission disabled.
    /// </summary>
    public int lifePoint;

    public BattleMissionEntity
    (int ruleType,
     bool clearSurvival,
     bool clearGoal,
     bool clearKillAllEnemy,
     int clearDamagePoint,
     bool clearBossHpZero,
     bool clearWin,
     int lifePoint)
    {
      this.ruleType = ruleType;
      this.clearSurvival = clearSurvival;
      this.clearGoal = clearGoal;
      this.clearKillAllEnemy = clearKillAllEnemy;
      this.clearDamagePoint = clearDamagePoint;
      this.clearBossHpZero = clearBossHpZero;
      this.clearWin = clearWin;
      this.lifePoint = lifePoint;
    }
  }
}
