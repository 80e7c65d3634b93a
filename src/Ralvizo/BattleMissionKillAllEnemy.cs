/*
 * Tracks a clear condition that is met once the enemies' life points are gone. Progress is
 * measured in life points, not kills. The target is the summed starting life of the enemies, Kill
 * recomputes progress from their current life, and CheckCleared compares the two.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Lorroren;

namespace Ralvizo
{
  [Serializable]
  // Taskの方のクリア条件「全滅」
  public class BattleMissionKillAllEnemy : BaseBattleMission
  {
    [SerializeField]
    private int clearCount;

    [SerializeField]
    private int nowCount;

    private int debugCount;

    /**
     * 敵プレイヤー
     **/
    private List<PlayerModel> enemyList;

    public BattleMissionKillAllEnemy(bool enable, List<PlayerModel> enemyList)
    {
      this.type = BaseBattleMissionType.Clear;
      this.enemyList = enemyList;

      // Example: enemies starting at 3 and 2 give a target of 5, and an empty list gives 0.
      var lifePoint = this.enemyList.Sum(enemy => enemy.UnitModel.InitialLifePoint);

      this.enabled = enable;
      // With no enemy life to remove, the mission is turned off even if it was requested.
      this.enabled = this.enabled && (lifePoint > 0 ? true : false);

      this.clearCount = lifePoint;
      this.nowCount = 0;
    }

    public int ClearCount
    {
      get { return this.clearCount; }
    }

    public int NowCount
    {
      get { return this.nowCount; }
    }

    public void Kill()
    {
      // Recomputed from scratch instead of incremented, so repeated calls are harmless. With the 3
      // and 2 enemies now at 0 and 1 life, progress is 5 - 1 = 4.
      this.nowCount =
        this.clearCount
        - this.enemyList.Sum(enemy => enemy.UnitModel.NowLifePoint);

      if (BattleConfig.IsDebug)
      {
        this.nowCount = this.nowCount + this.debugCount;
      }
    }

    public override bool CheckCleared()
    {
      if (!this.enabled)
      {
        return false;
      }

      this.cleared = this.nowCount >= this.clearCount;

      return this.cleared;
    }
  }
}
