/*
 * Turns the pre-battle settings into mission objects, then checks every frame whether the battle
 * is cleared or failed, and tells registered observers when either flag changes. Initialize must
 * run first, because it builds the missions and fills missionList, which Update and the clear and
 * fail checks read. Game events reach the missions through forwarding methods such as KillEnemy
 * and Dead, and the next Update picks up the result. Once hasCleared or hasFailed is true, the
 * per-frame checking stops, while Retire and the debug methods set a flag and notify directly.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Lorroren;

namespace Ralvizo
{
  /*
    戦闘開始前に受け取ったデータで判定、生成し、
    戦闘中はゲーム終了条件をUpdateで判定し、Observerへ現在の状態を通知する
   */
  [Serializable]
  public class BattleMissionModel : MonoBehaviour
  {
    public BattleMissionModel()
    {
    }

    [SerializeField]
    private bool existsMission;

    [SerializeField]
    private bool hasCleared = false;

    [SerializeField]
    private bool hasFailed = false;

    [SerializeField]
    private bool clearSurvival;

    [SerializeField]
    private bool existsBoss;

    [SerializeField]
    private bool clearWin;

    [SerializeField]
    private BattleMissionGoal goal;

    [SerializeField]
    private BattleMissionKillAllEnemy killAllEnemy;

    [SerializeField]
    private BattleMissionDamagePoint damagePoint;

    [SerializeField]
    private BattleMissionBossHpZero bossHpZero;

    [SerializeField]
    private BattleMissionLifePoint lifePoint;

    [SerializeField]
    private BattleMissionWin win;

    /// <summary>
    /// Callbacks receive this model itself and run in the order they were registered.
    /// </summary>
    private List<Action<BattleMissionModel>> observerList = new List<Action<BattleMissionModel>>();

    private List<BaseBattleMission> missionList = new List<BaseBattleMission>();

    public bool ExistsMission
    {
      get { return this.existsMission; }
    }

    public bool HasCleared
    {
      get { return this.hasCleared; }
    }

    public bool HasFailed
    {
      get { return this.hasFailed; }
    }

    public bool ClearSurvival
    {
      get { return this.clearSurvival; }
    }

    public bool ExistsBoss
    {
      get { return this.existsBoss; }
    }

    public bool ClearWin
    {
      get { return this.clearWin; }
    }

    public BattleMissionGoal Goal
    {
      get { return this.goal; }
    }

    public BattleMissionKillAllEnemy KillAllEnemy
    {
      get { return this.killAllEnemy; }
    }

    public BattleMissionDamagePoint DamagePoint
    {
      get { return this.damagePoint; }
    }

    public BattleMissionBossHpZero BossHpZero
    {
      get { return this.bossHpZero; }
    }

    public BattleMissionLifePoint LifePoint
    {
      get { return this.lifePoint; }
    }

    public BattleMissionWin Win
    {
      get { return this.win; }
    }

    public void Initialize(BattleMissionEntity entity, List<PlayerModel> playerList)
    {
      // Enemies and the boss are picked by their flags, and only the first boss found is used.
      var enemyList = playerList.Where(enemy => enemy.IsEnemy).ToList();
      var bossEnemy = playerList.Where(enemy => enemy.IsBoss).FirstOrDefault();

      this.goal = new BattleMissionGoal(entity.clearGoal);
      this.killAllEnemy = new BattleMissionKillAllEnemy(entity.clearKillAllEnemy, enemyList);
      this.damagePoint = new BattleMissionDamagePoint(entity.clearDamagePoint);
      this.bossHpZero =
        new BattleMissionBossHpZero(entity.clearBossHpZero, bossEnemy);
      this.lifePoint = new BattleMissionLifePoint(entity.lifePoint);
      // The raw integer is cast to the enum. A number with no named member still converts and
      // leaves the win mission disabled.
      this.win = new BattleMissionWin((BattleRuleType)Enum.ToObject
        (typeof(BattleRuleType), entity.ruleType));
      this.clearSurvival = entity.clearSurvival;

      this.existsBoss = this.bossHpZero.Enabled;

      // win is not added, so the per-frame checks never look at it. It matters only through the
      // fallback below and through TimeUp.
      this.missionList.Add(this.goal);
      this.missionList.Add(this.killAllEnemy);
      this.missionList.Add(this.damagePoint);
      this.missionList.Add(this.bossHpZero);
      this.missionList.Add(this.lifePoint);

      // すべてミッションが無い場合は、生存して終わり
      this.existsMission = this.missionList.Any(mission => mission.Enabled);
      // With no enabled mission in the list, a winnable rule or a survival condition still counts
      // as a mission, so Update runs and Retire works.
      if (!this.existsMission)
      {
        if (this.win.Enabled || this.clearSurvival)
        {
          this.existsMission = true;
        }
      }
    }

    /**
     * 監視者登録
     **/
    public void Register(Action<BattleMissionModel> observer)
    {
      this.observerList.Add(observer);
    }

    private void Update()
    {
      // Without a mission, Update never checks or notifies anything.
      if (!this.existsMission)
      {
        return;
      }

      this.notifyProgress();
    }

    /// <summary>
    /// Sets hasCleared without calling observers, and after that notifyProgress returns at once.
    /// With neither survival nor win enabled, nothing changes.
    /// </summary>
    public void TimeUp()
    {
      // 生存していたらクリア
      if (this.clearSurvival)
      {
        this.hasCleared = true;
        return;
      }

      if (this.win.Enabled)
      {
        if (this.win.CheckCleared())
        {
          this.hasCleared = true;
        }
        else
        {
          this.hasCleared = false;
        }
      }
    }

    /**
     * ゴールを目指す
     **/
    public void ReachGoal()
    {
      this.goal.ReachGoal();
    }

    /**
     * 敵を倒す
     **/
    public void KillEnemy()
    {
      this.killAllEnemy.Kill();
    }

    /**
     * ダメージポイント
     **/
    public void AddDamagePoint(int point)
    {
      this.damagePoint.AddDamagePoint(point);
    }

    /**
     * ボスHPの更新
     **/
    public void UpdateBossHp()
    {
      this.bossHpZero.UpdateBossHp();
    }

    /**
     * 死んだ
     **/
    public void Dead()
    {
      this.lifePoint.Dead();
    }

    /**
     * クリア判定に進捗があればObserverへ通知
     **/
    private void notifyProgress()
    {
      // Cleared and failed are final: after either is set, no more checks run.
      if (this.hasCleared || this.hasFailed)
      {
        return;
      }

      var notify = false;
      var cleared = this.checkCleared();
      var failed = this.checkFailed();

      // Example: if cleared goes from false to true while failed stays false, the first test sets
      // notify and the observers run once.
      if (!notify)
      {
        notify = !(this.hasCleared == cleared);
      }

      if (!notify)
      {
        notify = !(this.hasFailed == failed);
      }

      // Both flags are stored before the observers run, so the observers see the new state.
      this.hasCleared = cleared;
      this.hasFailed = failed;

      if (notify)
      {
        this.notify();
      }
    }

    private void notify()
    {
      this.observerList
        .ForEach((observer) =>
          {
            observer.Invoke(this);
          });
    }

    /**
     * クリア判定
     * 複数条件あるものに関しては、1つでも条件を満たさなかったらクリアしなかったことにする
     **/
    private bool checkCleared()
    {
      // ミッションが存在しなかったら判定しようがない
      if (!this.missionList.Any(mission => mission.Enabled))
      {
        return false;
      }

      var cleared = true;

      var clearableList =
        this.missionList.Where
          (mission => mission.Enabled && mission.Type == BaseBattleMissionType.Clear);

      // When only fail-type missions are enabled, the battle can never clear here.
      if (clearableList.Count() == 0)
      {
        return false;
      }

      // Every mission's CheckCleared is called with no early exit, so each mission updates its own
      // cleared state. The result is true only if all of them pass.
      foreach (var mission in clearableList)
      {
        if (!mission.CheckCleared())
        {
          cleared = false;
        }
      }

      return cleared;
    }

    /**
     * 失敗判定
     * 複数の条件があるものに関しては、1つでも条件を満たすものがあったら失敗したことにする
     **/
    private bool checkFailed()
    {
      // ミッションが存在しなかったら判定しようがない
      if (!this.missionList.Any(mission => mission.Enabled))
      {
        return false;
      }

      bool failed = false;

      var failableList =
        this.missionList.Where
          (mission => mission.Enabled && mission.Type == BaseBattleMissionType.Fail);

      if (failableList.Count() == 0)
      {
        return false;
      }

      // Stops at the first mission that reports failure, because any single failure fails the
      // battle.
      foreach (var mission in failableList)
      {
        failed = mission.CheckFailed();

        if (failed)
        {
          break;
        }
      }

      return failed;
    }

    /**
     * リタイア
     **/
    public void Retire()
    {
      if (!this.existsMission)
      {
        return;
      }

      // Unlike notifyProgress, this notifies even if hasFailed was already true.
      this.hasFailed = true;
      this.notify();
    }

    public virtual void DebugCleared()
    {
      // Does nothing unless BattleConfig.IsDebug is set; DebugFailed follows the same guards.
      if (!BattleConfig.IsDebug)
      {
        return;
      }

      if (!this.existsMission)
      {
        return;
      }

      this.hasCleared = true;
      this.notify();
    }

    public virtual void DebugFailed()
    {
      if (!BattleConfig.IsDebug)
      {
        return;
      }

      if (!this.existsMission)
      {
        return;
      }

      this.hasFailed = true;
      this.notify();
    }

    public void DebugKillEnemy()
    {
      // Picks the first enemy still alive and hands it to the death process at the world origin.
      // When no enemy is alive, nothing happens.
      var enemy = PhotonSingletonMonoBehaviour<PlayerController>.Instance.EnemyPlayerList
        .Where(p => p.UnitModel.NowLifePoint > 0).FirstOrDefault();

      if(enemy == null)
      {
        return;
      }

      PhotonSingletonMonoBehaviour<Death>.Instance.UnitDeathProcess
        (enemy, Vector3.zero);
    }
  }
}
