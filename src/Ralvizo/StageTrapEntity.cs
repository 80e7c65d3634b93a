/*
 * Inspector-tuned effect strengths for each trap type: HP reduction rates, knockback forces,
 * status durations in whole seconds, and random ranges for the typhoon. StageTrapDark,
 * StageTrapDamageLaser and StageTrapFakeItemBox read their values at the moment of use, so changes
 * take effect at once.
 */
namespace Ralvizo
{
    using UnityEngine;

    public class StageTrapEntity : RalvizoSingletonMonoBehaviour<StageTrapEntity>
    {
        [IntLabel("ボム HP減少レート")]
        public int BombCutHpRate;
        [FloatLabel("ボム 吹っ飛ばし量X")]
        public float BombAddForceX;
        [FloatLabel("ボム 吹っ飛ばし量Y")]
        public float BombAddForceY;

        [IntLabel("トゲ HP減少レート")]
        public int ThornCutHpRate;
        [FloatLabel("トゲ 吹っ飛ばし量X")]
        public float ThornAddForceX;
        [FloatLabel("トゲ 吹っ飛ばし量Y")]
        public float ThornAddForceY;

        [IntLabel("氷 有効時間")]
        public int IceSeconds;

        [IntLabel("火傷 有効時間")]
        public int BurnSeconds;
        [IntLabel("火傷 HP減少レート")]
        public int BurnCutHpRate;

        [IntLabel("重力 有効時間")]
        public int SlowSeconds;
        [IntLabel("重力 ダウンジャンプレート")]
        public int SlowDownJumpRate;

        /// <summary>
        /// Passed to StageTrapDarkCommon.EnterTrap, then adjusted by TrapDurability.GetTrapSeconds
        /// before the wait.
        /// </summary>
        [IntLabel("暗闇 有効時間")]
        public int DarkSeconds;

        [IntLabel("ミニマム 有効時間")]
        public int MinimumSeconds;
        [IntLabel("ミニマム ステータス減少レート")]
        public int MinimumCutStatusRate;

        [IntLabel("混乱 有効時間")]
        public int ConfusionSeconds;
        [FloatLabel("混乱 横方向角度")]
        public float TornadoAddForceRangeMax;
        [FloatLabel("混乱 跳ばす力")]
        public float TornadoForce;
        [FloatLabel("混乱 取り込み中時間")]
        public float TornadoGetTime;

        /// <summary>
        /// Read on every one-second tick and passed to BattleCalcLogic.GetTrapDamageLaser.
        /// </summary>
        [IntLabel("ダメージ床 HP減少レート")]
        public int DamageLaserCutHpRate;

        /// <summary>
        /// Passed with cutRemainHpPer to StageTrapBombCommon.EnterTrap when a fake box is
        /// triggered.
        /// </summary>
        [FloatLabel("偽アイテム 吹っ飛ばし量X")]
        public float FakeItemAddForceX;
        [FloatLabel("偽アイテム 吹っ飛ばし量Y")]
        public float FakeItemAddForceY;

        /// <summary>
        /// Each typhoon setting below is a Min/Max pair.
        /// </summary>
        [IntLabel("台風\u3000継続時間\u3000最小")]
        public int TyphoonViewingTimeMin; //台風出現時間最小
        [IntLabel("台風\u3000継続時間\u3000最大")]
        public int TyphoonViewingTimeMax; //台風出現時間最大

        [IntLabel("台風\u3000非表示時間\u3000最小")]
        public int TyphoonHideTimeMin; //消えている時間の最小
        [IntLabel("台風\u3000非表示時間\u3000最大")]
        public int TyphoonHideTimeMax; //消えている時間の最大

        [IntLabel("台風\u3000力\u3000最小")]
        public int TyphoonPowerMin; //飛ばす力最小
        [IntLabel("台風\u3000力\u3000最大")]
        public int TyphoonPowerMax; //飛ばす力最大

        [IntLabel("台風\u3000角度\u3000最小")]
        public int TyphoonAngleMin; //台風の角度
        [IntLabel("台風\u3000角度\u3000最大")]
        public int TyphoonAngleMax; //台風の角度
    }
}
