/*
 * Drives the popup for creating a guild chat battle room. Initialize shows the stage name and the
 * text for the battle's rule type, and selects the free-format toggle. Toggle callbacks record the
 * chosen format and rule from a GuildChatBattleRoomCreateToggleModel on each toggle. The create
 * button turns these into a slash command and sends it as a room message through InGameChat. Once
 * Initialize has run, Update keeps the OK button and the caution text in step with the selected
 * format every frame.
 */
using Lorroren.Localize;
using UnityEngine;
using UnityEngine.UI;
using Lorroren.Common;

namespace Ralvizo
{
    public class GuildChatBattleRoomCreatePopupView : BaseGuildView
    {
        [SerializeField]
        private Button okButton;
        [SerializeField]
        private Toggle freeBattleToggle;
        [SerializeField]
        private Toggle privateBattleToggle;
        [SerializeField]
        private GameObject teamBattleText;
        [SerializeField]
        private GameObject battleRoyalText;
        [SerializeField]
        private GameObject teamStockText;
        [SerializeField]
        private GameObject conquestText;
        [SerializeField]
        private GameObject cautionText;
        [SerializeField]
        private Text stageName;

        /// <summary>
        /// Set in Initialize. Update reads its ruleType, and isBattleMstRecord keeps Update from
        /// doing so before then.
        /// </summary>
        private BattleMstRecord battleMstRecord;
        private StageMstRecord stageMstRecord;
        private bool isBattleMstRecord;

        /// <summary>
        /// These defaults (Free, TeamBattle) are used when no toggle callback has fired.
        /// </summary>
        private BattleFormat battleFormat = BattleFormat.Free;
        private BattleRuleType battleRuleType = BattleRuleType.TeamBattle;

        /// <summary>
        /// With the private toggle on, OK is enabled and the caution hidden. With the free toggle
        /// on, the caution shows and OK is disabled only for battle royal rules. If both toggles
        /// are on, the free branch runs second and its settings win.
        /// </summary>
        private void Update()
        {
            if (isBattleMstRecord)
            {
                if (privateBattleToggle.isOn)
                {
                    okButton.interactable = true;
                    cautionText.SetActive(false);
                }
                if (freeBattleToggle.isOn)
                {
                    if (battleMstRecord.ruleType == (int)BattleRuleType.BattleRoyal)
                    {
                        okButton.interactable = false;
                    }
                    else
                    {
                        okButton.interactable = true;
                    }
                    cautionText.SetActive(true);
                }
            }
        }

        public void Initialize(BattleMstRecord battleMstRecord, StageMstRecord stageMstRecord)
        {
            stageName.text = T.Get().GetString(stageMstRecord.stageName);
            // Free is preselected, matching battleFormat's default of Free.
            freeBattleToggle.isOn = true;
            privateBattleToggle.isOn = false;
            this.battleMstRecord = battleMstRecord;
            isBattleMstRecord = true;
            // Exactly one rule text is shown. The caution text starts visible only for battle
            // royal, and Update then sets it from the toggles every frame.
            if (battleMstRecord.ruleType == (int)BattleRuleType.BattleRoyal)
            {
                teamBattleText.SetActive(false);
                battleRoyalText.SetActive(true);
                teamStockText.SetActive(false);
                conquestText.SetActive(false);
                cautionText.SetActive(true);
            }
            else if (battleMstRecord.ruleType == (int)BattleRuleType.TeamStock)
            {
                teamBattleText.SetActive(false);
                battleRoyalText.SetActive(false);
                teamStockText.SetActive(true);
                conquestText.SetActive(false);
                cautionText.SetActive(false);
            }
            else if (battleMstRecord.ruleType == (int)BattleRuleType.Conquest)
            {
                teamBattleText.SetActive(false);
                battleRoyalText.SetActive(false);
                teamStockText.SetActive(false);
                conquestText.SetActive(true);
                cautionText.SetActive(false);
            }
            else
            {
                teamBattleText.SetActive(true);
                battleRoyalText.SetActive(false);
                teamStockText.SetActive(false);
                conquestText.SetActive(false);
                cautionText.SetActive(false);
            }
        }

        /// <summary>
        /// Called from toggle events. It reads the format stored on that toggle's
        /// GuildChatBattleRoomCreateToggleModel, so every toggle wired here needs that component.
        /// </summary>
        public void OnClickBattleFormatCheck(Toggle toggle)
        {
            battleFormat = toggle.GetComponent<GuildChatBattleRoomCreateToggleModel>().BattleFormat;
        }

        /// <summary>
        /// Like the format callback, this needs a GuildChatBattleRoomCreateToggleModel on the
        /// toggle.
        /// </summary>
        public void OnClickBattleRuleCheck(Toggle toggle)
        {
            battleRuleType = toggle.GetComponent<GuildChatBattleRoomCreateToggleModel>().BattleRuleType;
        }

        public void OnClickBattleRoomCreate()
        {
            battleRoomCreate(battleFormat, battleRuleType);
        }

        /// <summary>
        /// Builds the command text. Free gives "/free". Private gives "/private" followed by
        /// ":team", ":royal" or ":stock", so Private with TeamStock produces "/private:stock". The
        /// rule only matters for Private.
        /// </summary>
        private void battleRoomCreate(BattleFormat battleFormat, BattleRuleType battleRuleType)
        {
            string message = string.Empty;
            if (battleFormat == BattleFormat.Free)
            {
                message = message + "/free";
            }
            else if (battleFormat == BattleFormat.Private)
            {
                message = message + "/private";
                if (battleRuleType == BattleRuleType.TeamBattle)
                {
                    message = message + ":team";
                }
                else if (battleRuleType == BattleRuleType.BattleRoyal)
                {
                    message = message + ":royal";
                }
                else if (battleRuleType == BattleRuleType.TeamStock)
                {
                    message = message + ":stock";
                }
                else
                {
                    //エラーポップアップを表示
                    BattleEntryLogic.OpenErrorPopup("エラー", "バトルルールを選択してください。");
                }
            }
            else
            {
                //エラーポップアップを表示
                BattleEntryLogic.OpenErrorPopup("エラー", "バトル種類を選択してください。");
            }

            InGameChat.Instance.SendRoomMessage(message);
        }
    }
}
