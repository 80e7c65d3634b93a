/*
 * Counts down a pool of lives and reports failure once it is empty. Dead removes one life but
 * never goes below zero, and a start count of 0 or less disables the mission.
 */
using System;
using UnityEngine;
using Lorroren;

namespace Ralvizo
{
  [Serializable]
  /*
    Taskの方のクリア条件「ライフがひとつ残ること」
   */
  public class BattleMissionLifePoint : BaseBattleMission
  {
    [SerializeField]
    private int initialCount;

    [SerializeField]
    private int nowCount;

    public BattleMissionLifePoint(int count)
    {
      this.type = BaseBattleMissionType.Fail;

      this.enabled = count > 0;
      this.initialCount = count;
      this.nowCount = count;
    }

    public int InitialCount
    {
      get { return this.initialCount; }
    }

    public int NowLifeCount
    {
      get { return this.nowCount; }
    }

    public void Dead()
    {
      if (this.nowCount <= 0)
      {
        return;
      }

      this.nowCount--;
    }

    public override bool CheckFailed()
    {
      if (!this.enabled)
      {
        return false;
      }

      // Example: a count of 2 fails after the second Dead call.
      this.failed = this.enabled && !(this.nowCount > 0);

      return this.failed;
    }
  }
}
