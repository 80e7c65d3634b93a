using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// Class : スキルEntity
    /// </summary>
    public class UnitSkillEntity : RalvizoSingletonMonoBehaviour<UnitSkillEntity>
    {
        /* Skill共通 */
        /// <summary>有効無効</summary>
        [BoolLabel("サイズ 個数Entity優先")]
        public bool isEntityUse;
        /// <summary>レーザー長さ倍率</summary>
        [FloatLabel("レーザー長さ倍率")]
        public float fLaserWidth;
        /// <summary>レーザー時間</summary>
        [FloatLabel("レーザー時間")]
        public float fLaserTime;
        /// <summary>オーラ時間</summary>
        [FloatLabel("オーラ持続時間")]
        public float fAuraTime;
        /// <summary>回転速度</summary>
        [FloatLabel("火炎放射回転速度")]
        public float fFlameCircleSpeed;
        /// <summary>火炎の長さの時間変更</summary>
        [FloatLabel("火炎放射持続時間")]
        public float fFlameTime;
        /// <summary>範囲角度</summary>
        [IntLabel("ソニック角度")]
        public int iSonicRangeSpan;
        /// <summary>速度</summary>
        [FloatLabel("ソニック速度")]
        public float fSonicSpeed;
        /// <summary>ソニック持続時間</summary>
        [FloatLabel("ソニック持続時間")]
        public float fSonicTime;
        /// <summary>速度</summary>
        [FloatLabel("ホーミング速度")]
        public float fHomingSpeed;
        /// <summary>時間差</summary>
        [FloatLabel("ホーミング発射時間差")]
        public float fHomingTimeSpan;
        /// <summary>ホーミング時間</summary>
        [FloatLabel("ホーミング時間")]
        public float fHomingTime;
        /// <summary>速度</summary>
        [FloatLabel("メテオ速度")]
        public float fMeteorSpeed;
        /// <summary>時間差</summary>
        [FloatLabel("メテオ発射時間差")]
        public float fMeteorTimeSpan;
        /// <summary>体生存時間</summary>
        [FloatLabel("メテオ爆発当たり判定生存時間")]
        public float fMeteorLifeTime;
        /// <summary>当たり判定横幅</summary>
        [IntLabel("メテオ範囲横幅")]
        public int iMeteorHitWidth;
        /// <summary>当たり判定上</summary>
        [IntLabel("メテオ範囲上")]
        public int iMeteorHitTop;
        /// <summary>当たり判定下</summary>
        [IntLabel("メテオ範囲下")]
        public int iMeteorHitBottom;
        /// <summary>倍率</summary>
        [FloatLabel("ボム倍率")]
        public float fBombWidth;
        /// <summary>ダメージ</summary>
        [IntLabel("ボムダメージ：即反映")]
        public int iBombAtk;
        /// <summary>吹っ飛ばし X</summary>
        [FloatLabel("ボム吹っ飛ばしX：即反映")]
        public float fBombPowX;
        /// <summary>吹っ飛ばし Y</summary>
        [FloatLabel("ボム吹っ飛ばしY：即反映")]
        public float fBombPowY;
        /// <summary>個数</summary>
        [IntLabel("ボム個数")]
        public int iBombNum;
        /// <summary>ボム時間</summary>
        [FloatLabel("ボム時間")]
        public float fBombShootTime;
        /// <summary>時間差</summary>
        [FloatLabel("ボム発射時間差")]
        public float fBombTimeSpan;
        /// <summary>体生存時間</summary>
        [FloatLabel("ボム爆発当たり判定生存時間")]
        public float fBombLifeTime;
    }
}
