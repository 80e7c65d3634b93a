/*
 * A debug time panel that shows the remaining battle time and enables its master-only buttons only
 * on Photon's master client. Initialize registers UpdateClock with the ClockModel and records the
 * label's authored text as a prefix, so each clock callback writes the prefix followed by
 * RemainingTime. RefreshView runs both the master and non-master paths; each returns early unless
 * its condition holds, so exactly one of them applies.
 */
using Ralvizo;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo {
        /// <summary>
        /// 現在時刻表示.
        /// </summary>
        public class DebugBattleTimeView : MonoBehaviour {

                public Text RemainTimeText;                     //!<バトルの残り時間を表示.

                public Text AnnotationText;                     //!< 補足テキスト.
                public GameObject ForMasterButtonBlock;

                // 生成時点の残り時間文字列.
                private string prefix;

                /// <summary>
                /// 初期化します.
                /// </summary>
                /// <param name="clockModel">ゲーム残り時間Model.</param>
                public void Initialize(ClockModel clockModel) {
                        clockModel.Register(UpdateClock);

                        // The authored text becomes the fixed prefix, so each clock update
                        // replaces the label rather than appending to it.
                        prefix = RemainTimeText.text;
                        RefreshView();
                }

                // 残り時間
                public void UpdateClock(ClockModel clockModel) {
                        this.RemainTimeText.text = prefix + clockModel.RemainingTime;
                }

                // 更新処理
                public void RefreshView() {
                        // Master status is read only here, so this must be called again for the
                        // buttons to follow a change of master.
                        refreshViewForMasterClient();
                        refreshViewForNotMasterClient();
                }

                // マスター表示
                private void refreshViewForMasterClient() {
                        if (!PhotonNetwork.isMasterClient) {
                                return;
                        }

                        // The master hides the annotation and makes every child under
                        // ForMasterButtonBlock interactable; each of those children needs a Button
                        // component.
                        AnnotationText.gameObject.SetActive(false);
                        foreach (Transform childTransform in ForMasterButtonBlock.transform) {
                                childTransform.GetComponent<Button>().interactable = true;
                        }
                }

                // スレーブ表示
                private void refreshViewForNotMasterClient() {
                        if (PhotonNetwork.isMasterClient) {
                                return;
                        }

                        // A non-master shows the annotation and makes the same children
                        // non-interactable.
                        AnnotationText.gameObject.SetActive(true);
                        foreach (Transform childTransform in ForMasterButtonBlock.transform) {
                                childTransform.GetComponent<Button>().interactable = false;
                        }
                }
        }
}
