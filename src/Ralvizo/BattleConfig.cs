
/*
 * Keeps battle tuning values in static properties with private setters, so other code can read
 * them but only this class can change them. The static constructor sets the two debug flags, and
 * SetBattleConfig is the one place that fills the rest from a BattleCommonMstRecord. Until that
 * call, every other property reads as zero or false.
 */
namespace Ralvizo
{
    /// <summary>
    /// Holds battle tuning values; only the two debug flags are set before SetBattleConfig, and the
    /// rest keep their default values until then.
    /// </summary>
    public static class BattleConfig
    {
        //-----------------------------------------------------------------
        // static constructor
        //-----------------------------------------------------------------
        static BattleConfig()
        {
            // SetBattleConfig never assigns either debug flag, so this value and the next stay the
            // same for the whole run.
            IsDebug = false;
            // This is the only non-default value that exists before SetBattleConfig is called.
            IsLightDebugSettings = true;
        }

        //-----------------------------------------------------------------
        // プロパティ
        //-----------------------------------------------------------------
        public static bool IsDebug { get; private set; }
        public static bool IsLightDebugSettings { get; private set; }
        /// <summary>
        /// This reads 0 until SetBattleConfig runs, so any code that divides by it or times frames
        /// with it must run after that call.
        /// </summary>
        public static int FrameRate { get; private set; }
        public static int PhotonSendRate { get; private set; }
        public static int PhotonSendRateOnSerialize { get; private set; }
        public static bool PhotonTrafficStatsEnabled { get; private set; }
        public static float PhotonNetworkConnectUsingSettings { get; private set; }
        public static int PhotonSmoothingDelay { get; private set; }
        public static float UnitDeathFixCameraSec { get; private set; }
        public static float UnitReviveSec { get; private set; }
        public static float InvincibleSec { get; private set; }
        public static float UpAirResistance { get; private set; }
        public static float DownAirResistence { get; private set; }
        public static float JumpForceXSetting { get; private set; }
        public static float BamperForceX { get; private set; }
        public static float BamperForceY { get; private set; }
        public static float SeJumpDistanceMagnitude { get; private set; }
        public static int NonPlayingKickSec { get; private set; }
        public static int TeamStockCount { get; private set; }
        public static int ConquestStockCount { get; private set; }

        /// <summary>
        /// Copies every value from the common master record; call it before any battle code reads
        /// these properties.
        /// </summary>
        public static void SetBattleConfig(BattleCommonMstRecord commonMst)
        {
            // Passing a null record throws here, before any property is assigned, so the old
            // values stay in place.
            FrameRate = commonMst.frameRate;
            PhotonSendRate = commonMst.photonSendRate;
            PhotonSendRateOnSerialize = commonMst.photonSendRateOnSerialize;
            PhotonTrafficStatsEnabled = commonMst.photonTrafficStatsEnabled;
            PhotonNetworkConnectUsingSettings = commonMst.photonNetworkConnectUsingSettings;
            PhotonSmoothingDelay = commonMst.photonSmoothingDelay;
            // The seconds values are copied unchanged, with no check for zero or negative numbers.
            UnitDeathFixCameraSec = commonMst.unitDeathFixCameraSec;
            UnitReviveSec = commonMst.unitReviveSec;
            InvincibleSec = commonMst.invincibleSec;
            UpAirResistance = commonMst.upAirResistance;
            DownAirResistence = commonMst.downAirResistence;
            JumpForceXSetting = commonMst.jumpForceXSetting;
            BamperForceX = commonMst.bamperForceX;
            BamperForceY = commonMst.bamperForceY;
            SeJumpDistanceMagnitude = commonMst.seJumpDistanceMagnitude;
            NonPlayingKickSec = commonMst.nonPlayingKickSec;
            // Stock counts are taken exactly as the master record gives them, so a zero or
            // negative count reaches battle code unchanged.
            TeamStockCount = commonMst.teamStockCount;
            // Calling this method again overwrites every value, so the latest record always wins.
            ConquestStockCount = commonMst.conquestStockCount;
        }
    }
}
