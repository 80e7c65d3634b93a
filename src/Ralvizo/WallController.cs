/*
 * Turns the stage walls to fever mode near the end of a battle. Initialize registers a clock tick
 * handler and adds each wall-tagged object's BreakWall to the wall model. On later ticks, if fever
 * has not yet begun and the match qualifies, it plays a warning three seconds early. At 30 seconds
 * remaining, it switches the walls to fever and raises the item box count and wait times to their
 * 30-second values.
 */
using UnityEngine;

namespace Ralvizo {
public class WallController : RalvizoSingletonMonoBehaviour<WallController> {

    public static readonly int FEVER_TIME = 30;      // フィーバー移行時間

    public static readonly int DANGER_ANIM_SEC = 3; // 手前に迫ってくる時間

    BattleMatchType matchType;

    WallModel wallModel;
    ClockModel clockModel;

    public void Initialize(BattleMatchType matchType, WallModel wallModel, ClockModel clockModel){
        this.matchType = matchType;
        this.wallModel = wallModel;
        this.clockModel = clockModel;

        this.clockModel.Register(UpdateClock);

        // シーン上のBreakWallを壁モデルに追加
        GameObject[] obs = GameObject.FindGameObjectsWithTag(TagName.WALL);
        for(int i=0;i<obs.Length;i++) {
            this.wallModel.Add(obs[i].GetComponent<BreakWall>());
        }
    }

    public void UpdateClock(ClockModel model) {
        // Once fever has begun, every later tick returns here, so the switch happens only once.
        if(wallModel.IsFeverWall){
            return;
        }

        // チーム戦、討伐戦以外ではフィーバータイムは作動させない
        if(matchType == BattleMatchType.Solo && BattleDataEntity.BattleSoloMst.ruleType == 0){
            return;
        }

        // フィーバー移行の３秒前(フィーバーの演出用)に開始する。
        if (model.RemainingTime == FEVER_TIME + DANGER_ANIM_SEC){
            // This is an exact match, so the warning plays only on a tick that reports exactly 33
            // seconds remaining.
            RalvizoSingletonMonoBehaviour<BattleDirection>.Instance.PlayStartDenger();
        }

        // フィーバー移行時間まで待つ
        if(model.RemainingTime > FEVER_TIME){
            return;
        }

        // Advances the tutorial to its sudden-death step at the moment fever begins.
        RalvizoSingletonMonoBehaviour<BattleTutorialController>.Instance.Step(BattleTutorialStepType.SaddenDeath);

        // フィーバー移行
        wallModel.FeverWall();

        // FeverWallの時にはアイテム数を多めに出現させる
        RalvizoSingletonMonoBehaviour<StageItemEntity>.Instance.ItemBoxMaxViewItemBoxCount = RalvizoSingletonMonoBehaviour<StageItemEntity>.Instance.ItemBoxMaxViewItemBoxCount30Sec;
        RalvizoSingletonMonoBehaviour<StageItemEntity>.Instance.ItemBoxWaitTimeMin = RalvizoSingletonMonoBehaviour<StageItemEntity>.Instance.ItemBoxWaitTimeMin30Sec;
        RalvizoSingletonMonoBehaviour<StageItemEntity>.Instance.ItemBoxWaitTimeMax = RalvizoSingletonMonoBehaviour<StageItemEntity>.Instance.ItemBoxWaitTimeMax30Sec;
    }
}
}
