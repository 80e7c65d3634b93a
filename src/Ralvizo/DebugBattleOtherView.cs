/*
 * A debug panel that shows whether the battle tutorial is on and its current step, with buttons
 * that forward tutorial and double-jump actions to other controllers. Awake stores each label's
 * authored text once, and Update appends the live state below it every frame. This means the
 * stored text must be captured before Update first writes to the labels. Update does nothing
 * unless BattleConfig.IsDebug is on and light debug settings are off. getTutorialStepName maps the
 * listed step values to display names and falls back to the enum name for any other step.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Ralvizo;

namespace Ralvizo {
        /// <summary>
        /// その他View.
        /// </summary>
        public class DebugBattleOtherView : MonoBehaviour {

                /// <summary>
                /// Captured in Awake before any rewrite. Update rebuilds each label from this base
                /// every frame, so the appended state never piles up.
                /// </summary>
                private string defaultTutorialEnableText;
                private string defaultTutorialText;

                public Text TutorialEnableText;                 //!< チュートリアル.有効.
                public Text TutorialText;                       //!< チュートリアル.

                /// <summary>
                /// 初回起動時処理.
                /// </summary>
                private void Awake() {
                        defaultTutorialEnableText = TutorialEnableText.text;
                        defaultTutorialText = TutorialText.text;
                } 
                
                /// <summary>
                /// 更新処理.
                /// </summary>
                private void Update() {

                        if (!BattleConfig.IsDebug) {
                                return;
                        }

                        // ライト設定時は飛ばす.
                        if (BattleConfig.IsLightDebugSettings) {
                                return;
                        }

                        // Defaults to the disabled label and switches to the enabled one only when
                        // the tutorial reports IsTutorial.
                        string tutorialEnableText = "無効";
                        if (RalvizoSingletonMonoBehaviour<BattleTutorialController>.Instance.Tutorial.IsTutorial) {
                                tutorialEnableText = "有効";
                        }
                        this.TutorialEnableText.text = defaultTutorialEnableText + Environment.NewLine + tutorialEnableText;
                        this.TutorialText.text = defaultTutorialText + Environment.NewLine + getTutorialStepName(RalvizoSingletonMonoBehaviour<BattleTutorialController>.Instance.Tutorial.NowStep);

                }

                /// <summary>
                /// ダブルジャンプ切り替えのOnClick.
                /// </summary>
                /// <param name="go">TextのGameObject.</param>
                public void OnClickDoubleJumpButton(GameObject go) {

                        // The label is stripped of line breaks and of both markers, then the
                        // current state is appended on a new line. For example, a label "Jump",
                        // newline, "OFF" becomes "Jump", newline, "ON" once the toggle is on.
                        string textOn = "ON";
                        string textOff = "OFF";

                        Toggle toggle = go.GetComponent<Toggle>();
                        Text text = go.GetComponentInChildren<Text>();
                        text.text = text.text.Replace(Environment.NewLine, string.Empty);
                        text.text = text.text.Replace(textOn, string.Empty);
                        text.text = text.text.Replace(textOff, string.Empty);
                        if (toggle.isOn) {
                                text.text = text.text + Environment.NewLine + textOn;
                        }
                        else {
                                text.text = text.text + Environment.NewLine + textOff;
                        }

                        // The label is updated before the Toggle itself is passed on to
                        // BattleUIMyUnit.
                        RalvizoSingletonMonoBehaviour<BattleUIMyUnit>.Instance.OnClickDoubleJump(toggle);
                }

                /// <summary>
                /// チュートリアル切り替えのOnClick.
                /// </summary>
                public void OnClickTutorialEnable() {
                        bool b = RalvizoSingletonMonoBehaviour<BattleTutorialController>.Instance.Tutorial.IsTutorial;
                        // Reads the current flag and requests the opposite, so each click toggles
                        // the tutorial.
                        RalvizoSingletonMonoBehaviour<DebugBattleController>.Instance.TutorialEnable(!b);

                }

                /// <summary>
                /// チュートリアルを進展させるボタンのOnClick.
                /// </summary>
                public void OnClickTutorialStep() {
                        RalvizoSingletonMonoBehaviour<DebugBattleController>.Instance.TutorialStep();
                        // Writes the bare enum name without the stored base text. When the debug
                        // display is active, Update overwrites it on its next run.
                        this.TutorialText.text = RalvizoSingletonMonoBehaviour<BattleTutorialController>.Instance.Tutorial.NowStep.ToString();
                }

                /// <summary>
                /// チュートリアルステップを1戦目の最初にするボタンのOnClick.
                /// </summary>
                public void OnClickInitializeFirstBattleStep() {
                        RalvizoSingletonMonoBehaviour<DebugBattleController>.Instance.InitializeFirstBattleStep();
                }

                /// <summary>
                /// チュートリアルステップをチュートリアルソロの最初にするボタンのOnClick.
                /// </summary>
                public void OnClickInitializeTutorialSoloStep() {
                        RalvizoSingletonMonoBehaviour<DebugBattleController>.Instance.InitializeTutorialSoloStep();
                }

                /// <summary>
                /// チュートリアルステップの名前を取得します.
                /// </summary>
                /// <param name="type">タイプ.</param>
                /// <returns>チュートリアルステップの名前.</returns>
                private string getTutorialStepName(BattleTutorialStepType type) {

                        // Any step without a case here shows its enum name through the default
                        // branch.
                        switch (type) {

                        case BattleTutorialStepType.HowToMove:
                                return "移動のしかた";

                        case BattleTutorialStepType.ThroughTheBed:
                                return "移動のしかた2";

                        case BattleTutorialStepType.DoubleJump:
                                return "空中ジャンプ";

                        case BattleTutorialStepType.AimTheGoal:
                                return "ゴールを目指せ";

                        case BattleTutorialStepType.HowToAttack1:
                                return "攻撃のしかた1";

                        case BattleTutorialStepType.HowToAttack2:
                                return "攻撃のしかた2";

                        case BattleTutorialStepType.ItemBox:
                                return "アイテムボックス";

                        case BattleTutorialStepType.HowToUseItem:
                                return "アイテム使用方法";

                        case BattleTutorialStepType.Trap:
                                return "トラップ";

                        case BattleTutorialStepType.BattleRuleBossBattle:
                                return "ボス討伐ルール";

                        default:
                                return type.ToString();
                        }
                }
        }
}
