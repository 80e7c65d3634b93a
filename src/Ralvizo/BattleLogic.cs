/*
 * Static helpers for battle setup and UI. They reset bootstrap flags before a battle, fetch a
 * unit's model, icon or cut-in by master id, supply the fixed Japanese popup texts, and tell which
 * players count as CPU.
 */
using System;
using UnityEngine;

namespace Ralvizo
{
    public static class BattleLogic
    {
        public static void PreInitialize()
        {
            ValbeTec.StaticUnityLoggerT<Debug>.Log("BattleLogic.PreInitialize");
            // Clears all three BattleBootstrap flags, so cache, module creation and module
            // initialization are treated as not yet done.
            BattleBootstrap.InitializedCaChe = false;
            BattleBootstrap.CreatedModules = false;
            BattleBootstrap.InitializedModules = false;
        }
        
        /// <summary>
        /// ユニットの３Dモデルオブジェクトを取得する
        /// </summary>
        public static GameObject GetUnit3DModelObject(int unitMstId)
        {
            // Asset tables are keyed by the id as a string, so unit 1001 is looked up under
            // "1001".
            var key = unitMstId.ToString();
            return BattleDataEntity.Unit3dModel[key];
        }

        /// <summary>
        /// ユニットのアイコンを取得する
        /// </summary>
        public static Sprite GetUnitIcon(int unitMstId)
        {
            // Uses the same string key scheme as the model lookup, on the icon table.
            var key = unitMstId.ToString();
            return BattleDataEntity.UnitIcon[key];
        }

        /// <summary>
        /// ユニットのカットインを取得する
        /// </summary>
        public static Sprite GetUnitCutIn(int unitMstId)
        {
            var key = unitMstId.ToString();
            return BattleDataEntity.UnitCutIn[key];
        }

        public static string GetNetworkErrorPopupTitle()
        {
            return "通信エラー";
        }

        public static string GetNetworkErrorPopupBody()
        {
            // Each {0} becomes Environment.NewLine, splitting the text into lines for the current
            // platform.
            return string.Format("通信が切断されました。{0}このバトルが終了した後に結果が反映されます。{0}※全プレイヤーが切断した場合は無効試合となります。", Environment.NewLine);
        }

        public static string GetBackgroundPopupTitle()
        {
            return "エラー";
        }

        public static string GetBackgroundPopupBody()
        {
            return string.Format("アプリが中断されたため、通信が切断されました。{0}このバトルが終了した後に結果が反映されます。{0}※全プレイヤーが切断した場合は無効試合となります。", Environment.NewLine);
        }

        public static string GetSoloRetirePopupBody()
        {
            return string.Format("このクエストで経験値、ゴールド、アイテムは獲得できなくなります。本当によろしいですか？", Environment.NewLine);
        }

        public static string GetMultiRetirePopupBody()
        {
            return string.Format("リタイアすると通信を切断して、バトル終了後に結果が反映されます。{0}このバトルが終わるまでオンラインバトルには参加できません。{0}本当によろしいですか？{0}※全プレイヤーが切断した場合は無効試合となります", Environment.NewLine);
        }

        public static string GetPrivateRetirePopupBody()
        {
            return string.Format("リタイアすると通信を切断します。{0}本当によろしいですか？{0}※全プレイヤーが切断した場合は無効試合となります。", Environment.NewLine);
        }

        public static bool IsConquestEnemyCpu(BattleRuleType ruleType, PlayerModel player)
        {
            if (ruleType == BattleRuleType.Conquest)
            {
                // Only team 2 in a Conquest battle counts as CPU. Any other rule type returns
                // false regardless of team.
                if (player.TeamId == 2)
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsQuestCpu(BattleFormat format, PlayerModel player)
        {
            // In a Solo battle, every player that is not the local one is treated as CPU.
            if (format == BattleFormat.Solo)
            {
                if (!player.Myself)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
