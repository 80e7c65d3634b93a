/*
 * Decides the win condition from the battle rule, and only TeamBattle, TeamStock and BattleRoyal
 * enable it. For the two team rules, CheckCleared asks whether the local player's team is the
 * winning team. For BattleRoyal, it asks whether the player ranks first.
 */
using System;
using UnityEngine;
using Lorroren;

namespace Ralvizo
{
  [Serializable]
  // ルールに応じて勝利条件が変わる
  public class BattleMissionWin : BaseBattleMission
  {
    private BattleRuleType ruleType;

    public BattleMissionWin(BattleRuleType ruleType)
    {
      this.ruleType = ruleType;

      switch (this.ruleType)
      {
        case BattleRuleType.TeamBattle:
        case BattleRuleType.TeamStock:
        case BattleRuleType.BattleRoyal:
          this.enabled = true;
          break;
        default:
          this.enabled = false;
          break;
      }
    }

    public BattleRuleType RuleType
    {
      get { return this.ruleType; }
    }

    public override bool CheckCleared()
    {
      switch (this.ruleType)
      {
        case BattleRuleType.TeamBattle:
          return (PlayerController.Instance.MyPlayer.TeamPoint.WinTeamId == PlayerController.Instance.MyPlayer.TeamId);
        case BattleRuleType.BattleRoyal:
          return (PlayerController.Instance.MyPlayer.Rank.Ranking == 1);
        case BattleRuleType.TeamStock:
          return (PlayerController.Instance.MyPlayer.TeamPoint.WinTeamId == PlayerController.Instance.MyPlayer.TeamId);
        default:
          // Rules other than the three above count as cleared, though the constructor leaves them
          // disabled.
          return true;
      }
    }
  }
}
