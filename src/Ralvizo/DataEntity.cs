/*
 * Battle tuning values set in the inspector, with no logic of its own. Each public field is
 * serialized on the scene object, and other scripts read it through
 * RalvizoSingletonMonoBehaviour<DataEntity>.Instance. Unity stores these values by field name, so
 * renaming a field drops the value set in the scene, and a field left unset reads as zero or
 * false.
 */
using System.Collections.Generic;

namespace Ralvizo
{
    /// <summary>
    /// Battle tuning values set on the scene object (inspector); read through Instance.
    /// </summary>
    public class DataEntity : RalvizoSingletonMonoBehaviour<DataEntity>
    {
        /// <summary>Who hides a head UI part (name, gauge, element).</summary>
        public enum EnumViewOffHeadUI
        {
            None,
            MyTeamMyself,
            MyTeamOther,
            MyTeamAll,
            AllTeam,
            /// <summary>
            /// MySelf is an alias with the same value as MyTeamMyself (1), not a sixth option, so a
            /// comparison with either name matches the same setting; None is 0 and AllTeam is 4.
            /// </summary>
            MySelf = MyTeamMyself,
        }

        public bool isArrowRangeSetting;
        public bool isAttackDebugLog;
        public bool isBlastTopInput;
        public bool isInputVer2;
        public bool isReceiveAttackEnter;

        public EnumViewOffHeadUI enumViewOffElement;
        public EnumViewOffHeadUI enumViewOffGuage;
        public EnumViewOffHeadUI enumViewOffName;

        public int HpZeroRandomCritical;
        public int iDamageViewPointCenter;
        public int iDamageViewPointMax;
        public int iDamageViewPointMin;
        public int iItemBlinkNum;
        public int iItemRandCount;
        public int iOrbitNum;
        public int iOrbitTimeScale;
        public int iPointMaxDistance;

        public float fAIDownJumpWidth;
        public float fArrowDownSita;
        public float fAttackUIDirectionPosY;
        public float fAttackUIDirectionPosYDamage;
        public float fAttackUIDirectionPosYPoint;
        public float fAttackVelocityMinRange;
        public float fAttackVelocityMinX;
        public float fAttackVelocityMinY;
        public float fBlastEffTime;
        public float fBodyAngle;
        public float fBossDeadEffTime;
        public float fBossDeadForceY;
        public float fBounceWallX;
        public float fCriticalAtkX;
        public float fCriticalAtkY;
        public float fDamageViewSizeCenter;
        public float fDamageViewSizeMax;
        public float fDamageViewSizeMin;
        public float fDoubleJumpDelay;
        public float fDoubleJumpRevisionX;
        public float fDoubleJumpRevisionY;
        public float fDownAirResistance;
        public float fDownJumpForce;
        public float fGimmickSignTime;
        public float fHeadGuagePosY;
        public float fHeadJumpAdjustX;
        public float fHeadJumpAdjustY;
        public float fInputDistanceMax;
        public float fInvicibleBothAtkX;
        public float fItemBlinkSpeed;
        public float fItemRandAnimSpeed;
        public float fItemSKillDelay;
        public float fJumpForceXSetting;
        public float fMinimumColliderSize;
        public float fMinimumModelSize;
        public float fOnBedAdjust;
        public float fOrbitSetting;
        public float fPointGuageMaxRange;
        public float fRecieveAttackToDownRange;
        public float fRecieveAttackToTopRange;
        public float fSkillReHitTime;
        public float fSmallAtkX;
        public float fSmallAtkY;
        public float fStageMoveSpeed;
        public float fStatusPowerSetting;
        public float fStatusSpeedSetting;
        public float fUpAirResistance;
        public float fViewSpaceHeight;
        public float fViewSpaceWidth;

        /// <summary>
        /// EffectUnitContact.CharaContactEff reads this list as three rising thresholds of squared
        /// contact speed, so it needs at least three entries. With thresholds 4, 16 and 36, a
        /// velocity of (3, 0) gives 9, which is not below 4 but is below 16, so the second contact
        /// effect plays; a squared speed of 36 or more plays no effect.
        /// </summary>
        public List<float> fListCharaContactEffViewPower;
        public List<float> fListUnitBlastEffViewPower;
    }
}
