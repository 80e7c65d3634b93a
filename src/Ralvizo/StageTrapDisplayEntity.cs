/*
 * Inspector-tuned timings in seconds, read by trap classes in their Start. Each trap type has a
 * first appearance time after battle start, a minimum and maximum hidden wait, and a visible
 * duration. StageTrapCommon uses these as firstViewTime, waitTimeMin, waitTimeMax and viewTime.
 * The fake item box and the bomb add extra timings of their own.
 */
namespace Ralvizo
{
    using UnityEngine;

    public class StageTrapDisplayEntity : RalvizoSingletonMonoBehaviour<StageTrapDisplayEntity>
    {
        /// <summary>
        /// The delay in ViewFakeItem between placing the box and turning on its model and collider.
        /// Particles play during this delay.
        /// </summary>
        [FloatLabel("偽アイテムBOX ボタン押してから偽アイテム出現までの時間")]
        public float FakeItemBoxSetTime;
        /// <summary>
        /// Used both as the box's viewTime and as the wait before SetFakeItemBoxObjectCoroutine
        /// starts blinking.
        /// </summary>
        [FloatLabel("偽アイテムBOX 出現してから消えるまでの時間")]
        public float FakeItemBoxViewTime;

        /// <summary>
        /// Counted from battle start, because InitData copies it into remainTime before the first
        /// warning phase.
        /// </summary>
        [FloatLabel("ボム バトル開始から何秒後に初めて出すか")]
        public float BombFirstViewTime;
        /// <summary>
        /// The hidden wait is drawn between Min and Max in EndViewSync. Equal values give a fixed
        /// wait, as with every other Min/Max pair here.
        /// </summary>
        [FloatLabel("ボム 消えてから出るまでの待機時間:最小")]
        public float BombWaitTimeMin;
        [FloatLabel("ボム 消えてから出るまでの待機時間:最大")]
        public float BombWaitTimeMax;
        [FloatLabel("ボム 出現してから消えるまでの時間")]
        public float BombViewTime;
        /// <summary>
        /// Per their labels, these two set how long the bomb's hit area stays after a timed blast
        /// and how large it is.
        /// </summary>
        [FloatLabel("ボム 時間爆発してから当たり判定の残る時間")]
        public float BombExpHitTime;
        [FloatLabel("ボム 時間爆発してから当たり判定のサイズ")]
        public float BombExpHitSize;

        [FloatLabel("トゲ バトル開始から何秒後に初めて出すか")]
        public float ThornFirstViewTime;
        [FloatLabel("トゲ 消えてから出るまでの待機時間:最小")]
        public float ThornWaitTimeMin;
        [FloatLabel("トゲ 消えてから出るまでの待機時間:最大")]
        public float ThornWaitTimeMax;
        [FloatLabel("トゲ 出現してから消えるまでの時間")]
        public float ThornViewTime;

        [FloatLabel("氷 バトル開始から何秒後に初めて出すか")]
        public float IceFirstViewTime;
        [FloatLabel("氷 消えてから出るまでの待機時間:最小")]
        public float IceWaitTimeMin;
        [FloatLabel("氷 消えてから出るまでの待機時間:最大")]
        public float IceWaitTimeMax;
        [FloatLabel("氷 出現してから消えるまでの時間")]
        public float IceViewTime;

        [FloatLabel("火傷 バトル開始から何秒後に初めて出すか")]
        public float BurnFirstViewTime;
        [FloatLabel("火傷 消えてから出るまでの待機時間:最小")]
        public float BurnWaitTimeMin;
        [FloatLabel("火傷 消えてから出るまでの待機時間:最大")]
        public float BurnWaitTimeMax;
        [FloatLabel("火傷 出現してから消えるまでの時間")]
        public float BurnViewTime;

        [FloatLabel("重力 バトル開始から何秒後に初めて出すか")]
        public float SlowFirstViewTime;
        [FloatLabel("重力 消えてから出るまでの待機時間:最小")]
        public float SlowWaitTimeMin;
        [FloatLabel("重力 消えてから出るまでの待機時間:最大")]
        public float SlowWaitTimeMax;
        [FloatLabel("重力 出現してから消えるまでの時間")]
        public float SlowViewTime;

        /// <summary>
        /// Read by StageTrapDark.Start.
        /// </summary>
        [FloatLabel("暗闇 バトル開始から何秒後に初めて出すか")]
        public float DarkFirstViewTime;
        [FloatLabel("暗闇 消えてから出るまでの待機時間:最小")]
        public float DarkWaitTimeMin;
        [FloatLabel("暗闇 消えてから出るまでの待機時間:最大")]
        public float DarkWaitTimeMax;
        [FloatLabel("暗闇 出現してから消えるまでの時間")]
        public float DarkViewTime;

        [FloatLabel("ミニマム バトル開始から何秒後に初めて出すか")]
        public float MinimumFirstViewTime;
        [FloatLabel("ミニマム 消えてから出るまでの待機時間:最小")]
        public float MinimumWaitTimeMin;
        [FloatLabel("ミニマム 消えてから出るまでの待機時間:最大")]
        public float MinimumWaitTimeMax;
        [FloatLabel("ミニマム 出現してから消えるまでの時間")]
        public float MinimumViewTime;

        [FloatLabel("竜巻 バトル開始から何秒後に初めて出すか")]
        public float TornadoFirstViewTime;
        [FloatLabel("竜巻 消えてから出るまでの待機時間:最小")]
        public float TornadoWaitTimeMin;
        [FloatLabel("竜巻 消えてから出るまでの待機時間:最大")]
        public float TornadoWaitTimeMax;
        [FloatLabel("竜巻 出現してから消えるまでの時間")]
        public float TornadoViewTime;

        /// <summary>
        /// Read by StageTrapDamageLaser.Start.
        /// </summary>
        [FloatLabel("ダメージ床 バトル開始から何秒後に初めて出すか")]
        public float DamageLaserFirstViewTime;
        [FloatLabel("ダメージ床 消えてから出るまでの待機時間:最小")]
        public float DamageLaserWaitTimeMin;
        [FloatLabel("ダメージ床 消えてから出るまでの待機時間:最大")]
        public float DamageLaserWaitTimeMax;
        [FloatLabel("ダメージ床 出現してから消えるまでの時間")]
        public float DamageLaserViewTime;
    }
}
