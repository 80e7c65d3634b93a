/*
 * A debug result panel that rewrites one text area every frame with point details, either for the
 * local player or for all other players. Initialize must be called first: it sets canDisplay,
 * captures the local player's PlayerPointModel and the other-player list from PlayerController,
 * and selects the local view. SetTargetPlayer then switches the view, and Update builds the
 * matching text in a shared StringBuilder.
 */
using System.Collections.Generic;
using System.Text;
using Ralvizo;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo {

        /// <summary>
        /// Battle-Quest結果画面詳細View.
        /// </summary>
        public class DebugBattleResultDetailView : MonoBehaviour {

                public Text TextArea;           //!< テキスト.

                // 文字列のStringBuilder.
                private StringBuilder sb = new StringBuilder();

                // 表示中.
                private bool canDisplay;

                // 自分ポイントデータ.
                private PlayerPointModel myPoint;

                // 他プレイヤーリスト.
                private List<PlayerModel> otherPlayerList = new List<PlayerModel>();

                //!< 表示中対象プレイヤー.
                private TargetPlayerType targetPlayerType;

                /// <summary>
                /// 表示用プレイヤー種別.
                /// </summary>
                public enum TargetPlayerType {
                        Me,     //!< 私.
                        Other,  //!< 他.
                }

                /// <summary>
                /// 初期化します.
                /// </summary>
                public void Initialize() {
                        canDisplay = true;

                        // プレイヤー.
                        setPlayerData();

                        // 初回に表示対象を変更する.
                        SetTargetPlayer(TargetPlayerType.Me);
                }

                /// <summary>
                /// プレイヤーデータをセットします.
                /// </summary>
                private void setPlayerData() {
                        // Captured once per Initialize. getMeText and getOtherText read these
                        // fields rather than asking PlayerController again.
                        this.myPoint = PhotonSingletonMonoBehaviour<PlayerController>.Instance.MyPlayer.PlayerPoint;
                        this.otherPlayerList = PhotonSingletonMonoBehaviour<PlayerController>.Instance.OtherPlayerList;
                }

                /// <summary>
                /// 表示対象を変更します.
                /// </summary>
                /// <param name="type">プレイヤー種別.</param>
                public void SetTargetPlayer(TargetPlayerType type) {
                        // Only records the choice; the text changes on the next Update.
                        this.targetPlayerType = type;
                }

                /// <summary>
                /// 更新処理.
                /// </summary>
                void Update() {

                        // Before Initialize, myPoint is unset, so Update skips drawing.
                        if (!canDisplay) {
                                return;
                        }

                        switch (this.targetPlayerType) {

                        case TargetPlayerType.Me:
                                TextArea.text = getMeText();
                                break;

                        case TargetPlayerType.Other:
                                TextArea.text = getOtherText();
                                break;

                        default:
                                break;
                        }
                }

                /// <summary>
                /// 自分専用テキストを取得します.
                /// </summary>
                /// <returns>自分専用テキスト.</returns>
                private string getMeText() {

                        sb.Length = 0;

                        // The first two entries share the first line. At the third entry (count
                        // 2), a line break and a full-width indent begin a continuation line, and
                        // all later entries stay on it. For example, 5 kills print as 2 then 3.
                        int count = 0;
                        sb.Append("[倒した数　] ");
                        foreach (PlayerPointModel.PointEntity entity in this.myPoint.KillList) {
                                if (count == 2) {
                                        sb.AppendLine();
                                        sb.Append("　　　　　　");
                                }
                                sb.AppendFormat("{0}:{1} , ", entity.UserName, entity.Value);
                                count++;
                        }
                        sb.AppendLine();

                        // count is reset so the killed-by list wraps the same way.
                        count = 0;
                        sb.Append("[倒された数] ");
                        foreach (PlayerPointModel.PointEntity entity in this.myPoint.BeKilledList) {

                                if (count == 2) {
                                        sb.AppendLine();
                                        sb.Append("　　　　　　");
                                }
                                sb.AppendFormat("{0}:{1} , ", entity.UserName, entity.Value);
                                count++;
                        }
                        sb.AppendLine();

                        // {0, 6} right-aligns the value in six characters. For example, 42 prints
                        // as four spaces followed by 42.
                        sb.AppendFormat("[自滅数　　] {0, 6}", this.myPoint.SuicideCount).AppendLine();
                        sb.AppendFormat("[ダメージ　] {0, 6}", this.myPoint.DamagePoint).AppendLine();
                        sb.AppendFormat("[総ポイント] {0, 6}", this.myPoint.TotalPointCache).AppendLine();

                        return sb.ToString();
                }

                /// <summary>
                /// 他人専用テキストを取得します.
                /// </summary>
                /// <returns>他人専用テキスト.</returns>
                private string getOtherText() {

                        sb.Length = 0;
                        foreach (PlayerModel player in this.otherPlayerList) {
                                PlayerPointModel point = player.PlayerPoint;
                                // {0, -6} left-aligns the name in six characters and the numbers
                                // are right-aligned, so rows line up when names are short. Each
                                // other player gets one line.
                                sb.AppendFormat("[{0, -6}] 倒: {1, 2} 死: {2, 2} ダ: {3, 5} 総P: {4, 6}", player.UserName,
                                        point.KillCount, point.BeKilledCount, point.DamagePoint, point.TotalPointCache);
                                sb.AppendLine();
                        }

                        return sb.ToString();
                }
        }
}
