/*
 * Holds inspector-set timings, counts and effect values for item boxes and items, reached through
 * the singleton. StageAllItemController reads the wait times when it sends a sign and the
 * shown-box cap on every check, so changes apply at once, while ItemBoxFirstViewTime is read only
 * in its Start.
 */
namespace Ralvizo
{
    public class StageItemEntity : RalvizoSingletonMonoBehaviour<StageItemEntity>
    {
        [FloatLabel("アイテムBOX バトル開始から何秒後に初めて出すか")]
        public float ItemBoxFirstViewTime;

        [FloatLabel("アイテムBOX 消えてから出るまでの待機時間:最小")]
        public float ItemBoxWaitTimeMin;

        [FloatLabel("アイテムBOX 消えてから出るまでの待機時間:最大")]
        public float ItemBoxWaitTimeMax;

        [FloatLabel("アイテムBOX 30秒超えて 消えてから出るまでの待機時間:最小")]
        public float ItemBoxWaitTimeMin30Sec;

        [FloatLabel("アイテムBOX 30秒超えて 消えてから出るまでの待機時間:最大")]
        public float ItemBoxWaitTimeMax30Sec;

        /// <summary>
        /// Also the value EndViewSync resets the timer to and sends.
        /// </summary>
        [FloatLabel("アイテムBOX 出現してから消えるまでの時間")]
        public float ItemBoxViewTime;

        [FloatLabel("アイテムBOX 消える前の点滅時間")]
        public float ItemBoxBlinkTime;

        [IntLabel("アイテムBOX 同時に出現できるアイテムBOXの最大数")]
        public int ItemBoxMaxViewItemBoxCount;

        [IntLabel("アイテムBOX 30秒超えて\u3000同時に出現できるアイテムBOXの最大数")]
        public int ItemBoxMaxViewItemBoxCount30Sec;

        [IntLabel("ハート 小")]
        public int RecoverySmallRate;

        [IntLabel("ハート 大")]
        public int RecoveryBigRate;

        [IntLabel("ハート ステージ上")]
        public int RecoveryStageHeartRate;

        [FloatLabel("透明 効果時間")]
        public float StealthTransparencySec;

        [FloatLabel("透明 効果時間")]
        public float SuperMushroomsSec;

        [FloatLabel("透明 巨大化時サイズ")]
        public float MaximumLocaleScale;

        [FloatLabel("無敵 効果時間")]
        public float SuperStarSec;

        [FloatLabel("スキルクールタイム短縮時間")]
        public float SkillCoolTimeReduction;

        [FloatLabel("無限ジャンプ 効果時間")]
        public float InfiniteJumpSec;


        /// <summary>
        /// Tutorial settings: up to 4 boxes at once and a spawn wait of 1 to 2 seconds, overwriting
        /// the inspector values on this instance.
        /// </summary>
        public void SetTutorialHowToUseItem()
        {
            ItemBoxMaxViewItemBoxCount = 4;
            ItemBoxWaitTimeMin = 1;
            ItemBoxWaitTimeMax = 2;
        }
    }
}
