/*
 * Drives a tutorial battle as a chain of steps whose enum values are grouped in blocks of
 * ONE_STEP_COUNT. Initialize picks the block from the tutorial type and remembers where the next
 * block starts. Step is then called with the step the player just performed. It advances only if
 * that step is the very next enum value and the current step's required repeat count has been
 * reached. Each advance resets the counter, marks the final step when the value after it would
 * start the next block, and notifies registered observers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Lorroren;

namespace Ralvizo
{
  /// <summary>
  /// Repeats needed per step before the tutorial moves on. Fields with no initializer are 0, which
  /// lets a step pass on its first matching call.
  /// </summary>
  public class BattleTutorialNeedCountConst
  {
    public static readonly int Step1;

    public static readonly int HowToMove = 2;

    public static readonly int ThroughTheBed = 2;

    public static readonly int DoubleJump = 2;

    public static readonly int AimTheGoal;

    public static readonly int Step2;

    public static readonly int HowToAttack1 = 2;

    public static readonly int HowToAttack2 = 1;

    public static readonly int KillEnemy = 2;

    public static readonly int AttackDown1 = 1;

    public static readonly int UseSkill;

    public static readonly int Step3;

    public static readonly int ItemBox = 1;

    public static readonly int HowToUseItem = 1;

    public static readonly int HowToUseItem2;

    public static readonly int Step4;

    public static readonly int ItemBoxStep4 = 1;

    public static readonly int HowToUseItemStep4 = 1;

    public static readonly int HowToUseItemStep4_2;

    public static readonly int Step5;

    public static readonly int Trap;

    public static readonly int Step6;

    public static readonly int BattleRuleKillAllEnemy;

    public static readonly int Step7;

    // チーム戦
    public static readonly int BattleRuleTeam = 2;

    public static readonly int ItemRandom;

    // サドンデス
    public static readonly int SaddenDeath;

    public static readonly int Step8;

    public static readonly int BattleRuleBossBattle;

    public static readonly int Step9;

    public static readonly int BattleRuleColosseum;
  }

  [Serializable]
  public class BattleTutorialModel : MonoBehaviour
  {
    /// <summary>
    /// Size of each tutorial's block of step values, so tutorial type 2 starts at step value 200.
    /// </summary>
    public const int ONE_STEP_COUNT = 100;

    [SerializeField]
    private bool isTutorial;

    [SerializeField]
    private int tutorialType;

    [SerializeField]
    private bool hasReachedFinalStep;

    [SerializeField]
    private BattleTutorialStepType nowStep;

    [SerializeField]
    private bool isFirstTutorialBattle;

    /// <summary>
    /// First value of the next block; reaching the step just before it marks the end.
    /// </summary>
    private BattleTutorialStepType sentinelStep;

    /// <summary>
    /// Matching Step calls counted for the current step, reset on every advance.
    /// </summary>
    private int execNeedCount;

    public BattleTutorialModel()
    {
    }

    public bool IsTutorial
    {
      get { return this.isTutorial; }
    }

    public int TutorialType
    {
      get { return this.tutorialType; }
    }

    public bool HasReachedFinalStep
    {
      get { return this.hasReachedFinalStep; }
    }

    public BattleTutorialStepType NowStep
    {
      get { return this.nowStep; }
    }

    public bool IsFirstTutorialBattle
    {
      get { return this.isFirstTutorialBattle; }
    }

    public int ExecNeedCount
    {
      get { return this.execNeedCount; }
    }

    public void Initialize(int tutorialType)
    {
      // Type 0 means no tutorial: the model stays inactive and Step ignores every call.
      if (tutorialType == 0)
      {
        return;
      }

      this.tutorialType = tutorialType;
      this.isTutorial = true;

      // Example: type 3 gives nowStep 300 and sentinelStep 400.
      this.nowStep = (BattleTutorialStepType)(tutorialType * ONE_STEP_COUNT);
      this.sentinelStep = (BattleTutorialStepType)((int)this.nowStep + ONE_STEP_COUNT);
      this.isFirstTutorialBattle = false;

      // Only a tutorial starting at Step1, while the tutorial manager is not finished, counts as
      // the first tutorial battle.
      if (!Lorroren.Common.SingletonMonoBehaviour<TutorialManager>.Instance.Finished)
      {
        if (this.nowStep == BattleTutorialStepType.Step1)
        {
          this.isFirstTutorialBattle = true;
        }
      }

      // そのステップに関したアイテムだけになるように確率を振り分けることも兼ねて
      this.setItemProbability(this.nowStep);
    }

    private List<Action<BattleTutorialModel>> observerList = new List<Action<BattleTutorialModel>>();

    /**
     * 監視者登録
     **/
    public void Register(Action<BattleTutorialModel> observer)
    {
      this.observerList.Add(observer);
    }

    /// <summary>
    /// Call with the step the player has just done. A step out of order is ignored and does not
    /// count toward the requirement.
    /// </summary>
    public void Step(BattleTutorialStepType step)
    {
      if (!this.isTutorial)
      {
        return;
      }

      if (!this.canNextStep(step))
      {
        return;
      }

      this.nextStep();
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
     * 最終ステップに来ていないか、次への条件
     **/
    private bool canNextStep(BattleTutorialStepType step)
    {
      // The type check comes first, so only a matching step is counted.
      if (!this.checkNextStepType(this.nowStep, step))
      {
        return false;
      }

      if (!this.checkExecNeedCount(this.nowStep))
      {
        return false;
      }

      if (this.hasReachedFinalStep)
      {
        return false;
      }

      return true;
    }

    /**
     * 次のステップ。ステップのレンジを超えていないかチェック
     **/
    private void nextStep()
    {
      this.resetExecNeedCount();

      this.nowStep = this.getNextStep(this.nowStep);

      // Example: if the block holds 300, 301 and 302 and 400 comes next, moving to 302 sets the
      // flag because the value after it is 400.
      if (this.getNextStep(this.nowStep) == this.sentinelStep)
      {
        this.hasReachedFinalStep = true;
      }

      this.notify();
    }

    private bool checkNextStepType(BattleTutorialStepType nowStep, BattleTutorialStepType targetStep)
    {
      // Enum.GetValues lists values sorted by value, so only the first value above nowStep is
      // accepted, and anything later returns false.
      foreach (BattleTutorialStepType step in Enum.GetValues(typeof(BattleTutorialStepType)))
      {
        if (step <= nowStep)
        {
          continue;
        }

        if (step == targetStep)
        {
          return true;
        }

        return false;
      }

      return false;
    }

    private bool checkInitialStep(BattleTutorialStepType step)
    {
      // True for the first value of a block, such as 200 or 300.
      return ((int)step % ONE_STEP_COUNT) == 0;
    }

    private BattleTutorialStepType getNextStep(BattleTutorialStepType nowStep)
    {
      foreach (BattleTutorialStepType step in Enum.GetValues(typeof(BattleTutorialStepType)))
      {
        if (step <= nowStep)
        {
          continue;
        }

        return step;
      }

      // Returns None when nowStep is already the highest value.
      return BattleTutorialStepType.None;
    }

    public void DebugEnabel(bool enable)
    {
      if (!BattleConfig.IsDebug)
      {
        return;
      }

      // Only isTutorial and nowStep change; sentinelStep and the counter keep their values.
      this.isTutorial = enable;

      if (enable)
      {
        this.nowStep = BattleTutorialStepType.Step1;
      }
      else
      {
        this.nowStep = BattleTutorialStepType.None;
      }
    }

    public void DebugNextStep()
    {
      if (!BattleConfig.IsDebug)
      {
        return;
      }

      // Advances without the order and count checks.
      this.nextStep();
    }

    /**
     * チュートリアルステップを次に進めるためにカウント数増やす動作を実行した回数
     **/
    private void resetExecNeedCount()
    {
      this.execNeedCount = 0;
    }

    /**
     * カウントを進める動作が行われたことをを判定したら、そのためのメソッドでこれを実行する
     **/
    private void countUpExecNeedCount()
    {
      this.execNeedCount++;
    }

    public int GetNeedCount(BattleTutorialStepType step)
    {
      switch (step)
      {
        case BattleTutorialStepType.Step1: return BattleTutorialNeedCountConst.Step1;

        case BattleTutorialStepType.HowToMove: return BattleTutorialNeedCountConst.HowToMove;
        case BattleTutorialStepType.ThroughTheBed: return BattleTutorialNeedCountConst.ThroughTheBed;
        case BattleTutorialStepType.DoubleJump: return BattleTutorialNeedCountConst.DoubleJump;
        case BattleTutorialStepType.AimTheGoal: return BattleTutorialNeedCountConst.AimTheGoal;

        case BattleTutorialStepType.Step2: return BattleTutorialNeedCountConst.Step2;

        case BattleTutorialStepType.HowToAttack1: return BattleTutorialNeedCountConst.HowToAttack1;
        case BattleTutorialStepType.HowToAttack2: return BattleTutorialNeedCountConst.HowToAttack2;
        case BattleTutorialStepType.KillEnemy: return BattleTutorialNeedCountConst.KillEnemy;
        case BattleTutorialStepType.AttackDown1: return BattleTutorialNeedCountConst.AttackDown1;
        case BattleTutorialStepType.UseSkill: return BattleTutorialNeedCountConst.UseSkill;

        case BattleTutorialStepType.Step3: return BattleTutorialNeedCountConst.Step3;

        case BattleTutorialStepType.ItemBox: return BattleTutorialNeedCountConst.ItemBox;
        case BattleTutorialStepType.HowToUseItem: return BattleTutorialNeedCountConst.HowToUseItem;
        case BattleTutorialStepType.HowToUseItem2: return BattleTutorialNeedCountConst.HowToUseItem2;

        case BattleTutorialStepType.Step4: return BattleTutorialNeedCountConst.Step4;

        case BattleTutorialStepType.ItemBoxStep4: return BattleTutorialNeedCountConst.ItemBoxStep4;
        case BattleTutorialStepType.HowToUseItemStep4: return BattleTutorialNeedCountConst.HowToUseItemStep4;
        case BattleTutorialStepType.HowToUseItemStep4_2: return BattleTutorialNeedCountConst.HowToUseItemStep4_2;

        case BattleTutorialStepType.Step5: return BattleTutorialNeedCountConst.Step5;

        case BattleTutorialStepType.Trap: return BattleTutorialNeedCountConst.Trap;

        case BattleTutorialStepType.Step6: return BattleTutorialNeedCountConst.Step6;

        case BattleTutorialStepType.BattleRuleKillAllEnemy: return BattleTutorialNeedCountConst.BattleRuleKillAllEnemy;

        case BattleTutorialStepType.Step7: return BattleTutorialNeedCountConst.Step7;

        case BattleTutorialStepType.BattleRuleTeam: return BattleTutorialNeedCountConst.BattleRuleTeam;
        case BattleTutorialStepType.ItemRandom: return BattleTutorialNeedCountConst.ItemRandom;
        case BattleTutorialStepType.SaddenDeath: return BattleTutorialNeedCountConst.SaddenDeath;
        case BattleTutorialStepType.Step8: return BattleTutorialNeedCountConst.Step8;

        case BattleTutorialStepType.BattleRuleBossBattle: return BattleTutorialNeedCountConst.BattleRuleBossBattle;

        case BattleTutorialStepType.Step9: return BattleTutorialNeedCountConst.Step9;

        case BattleTutorialStepType.BattleRuleColosseum: return BattleTutorialNeedCountConst.BattleRuleColosseum;

        // Steps not listed need 0 repeats.
        default: return 0;
      }
    }

    private bool checkExecNeedCount(BattleTutorialStepType step)
    {
      // The counter rises before the comparison. With a need of 2, the first call gives 1 and
      // fails, and the second gives 2 and passes. A need of 0 passes at once.
      this.countUpExecNeedCount();

      return this.execNeedCount >= this.GetNeedCount(step);
    }

    private void setItemProbability(BattleTutorialStepType step)
    {
      // Called only from Initialize with the starting step, so item odds change only for tutorials
      // whose starting step is Step3 or Step4.
      switch (step)
      {
        // アイテムの使い方を説明する前に、アイテムの出現確率を設定
        case BattleTutorialStepType.Step3:
          PhotonSingletonMonoBehaviour<StageItemRandomLot>.Instance.SetItemProbabilityAllEqual();
          RalvizoSingletonMonoBehaviour<StageItemEntity>.Instance.SetTutorialHowToUseItem();
          break;

        // スキルアイテムの使い方を説明する前に、スキルアイテム以外のアイテムを全て出現しない（確率0％）に設定
        case BattleTutorialStepType.Step4:
          PhotonSingletonMonoBehaviour<StageItemRandomLot>.Instance.SetItemProbabilityAllSkill();
          break;
      }
    }
  }
}
