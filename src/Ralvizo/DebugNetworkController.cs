/*
 * Photon RPC endpoints for debug actions, reached through PunRPC calls. Each handler returns
 * without effect unless BattleConfig.IsDebug is on for the receiving client; otherwise it forwards
 * its arguments to DebugBattleController or BattleController. The handlers are private, and
 * nothing here sends them.
 */
using Ralvizo;
using UnityEngine;

namespace Ralvizo {
        /// <summary>
        /// デバッグ機能通信コントローラー.
        /// </summary>
        public class DebugNetworkController : PhotonSingletonMonoBehaviour<DebugNetworkController> {

                /// <summary>
                /// RPC:HPを変更する.
                /// </summary>
                /// <param name="type">Buff種別.</param>
                /// <param name="teamId">チームID.</param>
                /// <param name="userId">ユーザーID.</param>
                /// <param name="hp">増減値.</param>
                [PunRPC]
                private void debugRpcChangeHp(int type, int teamId, int userId, int hp) {

                        // The check runs on the receiving side, so a client with debug off ignores
                        // the call whoever sent it.
                        if (!BattleConfig.IsDebug) {
                                return;
                        }

                        // All four arguments are passed on unchanged; DebugBattleController
                        // decides how type, team and user select the target.
                        RalvizoSingletonMonoBehaviour<DebugBattleController>.Instance.ChangeHp(type, teamId, userId, hp);
                }

                /// <summary>
                /// フリーズのON/OFFを送信する.
                /// </summary>
                /// <param name="enable">ON/OFF.</param>
                [PunRPC]
                private void debugFeeeze(bool enable) {

                        if (!BattleConfig.IsDebug) {
                                return;
                        }

                        // enable is passed straight to BattleController.Pause.
                        PhotonSingletonMonoBehaviour<BattleController>.Instance.Pause(enable);
                }

                /// <summary>
                /// RPC:ミッションクリア.
                /// </summary>
                [PunRPC]
                private void debugRpcMissionClear() {

                        if (!BattleConfig.IsDebug) {
                                return;
                        }

                        RalvizoSingletonMonoBehaviour<DebugBattleController>.Instance.MissionClear();
                }

                /// <summary>
                /// RPC:ミッション失敗.
                /// </summary>
                [PunRPC]
                private void debugRpcMissionFail() {

                        if (!BattleConfig.IsDebug) {
                                return;
                        }

                        RalvizoSingletonMonoBehaviour<DebugBattleController>.Instance.MissionFail();
                }

                /// <summary>
                /// RPC:AIの移動パターンを変更する.
                /// </summary>
                /// <param name="userId">ユーザーID.</param>
                /// <param name="movePatternId">移動パターンID.</param>
                [PunRPC]
                private void debugRpcChangeAiMovePattern(int userId, int movePatternId) {

                        if (!BattleConfig.IsDebug) {
                                return;
                        }

                        // userId and movePatternId are forwarded as received; this class does no
                        // range checks on them.
                        RalvizoSingletonMonoBehaviour<DebugBattleController>.Instance.ChangeAiMovePattern(userId, movePatternId);
                }
        }
}
