/*
 * A debug panel that redraws every frame: a header with Photon round-trip time and master status,
 * plus one of two text areas, either one player's receive statistics from a BadPacketStats or the
 * Photon RTT and traffic counters. Initialize must run first. It sets canDisplay, which Update
 * checks, selects the Photon area, caches the RTT stats object from NetworkController and, when
 * PhotonBadPacketDetection.DO_SERIALIZE is set, binds the player buttons to the other players'
 * stats. The click handlers switch the text area, pick which player's stats are printed, toggle
 * the Photon stats and lag-simulation windows, disconnect, or toggle a full incoming-loss
 * simulation on the lag GUI's peer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;
using ExitGames.Client.Photon;
using Ralvizo;

namespace Ralvizo {
        /// <summary>
        /// 通信情報Viewクラス.
        /// </summary>
        public class DebugBattleNetworkView : MonoBehaviour {

                public Text HeaderText;                     //!< ヘッダ
                public Text TextAreaReceiveData;            //!< 受信データ
                public Text TextAreaPhotonRtt;              //!< Photon情報
                public GameObject PlayerButtonBlock;
                /// <summary>
                /// Cached in Initialize and read every frame by getHeaderText and
                /// getTextCustomPhotonRttStats. Update before Initialize is stopped by canDisplay,
                /// so this field is never read while unset.
                /// </summary>
                private CustomPhotonRttStats PhotonRttStats;

                public CustomPhotonStatsGui PhotonStatsGui;
                public CustomPhotonLagSimulationGui LagSimulationGui;

                //! 表示中のテキストエリア.
                [SerializeField] private TextAreaType textAreaType;

                // 文字列のStringBuilder.
                private StringBuilder headerSB = new StringBuilder();
                /// <summary>
                /// Shared by both text-area builders. Each empties it first and returns a new
                /// string from it, so one buffer is reused every frame instead of a new one being
                /// allocated.
                /// </summary>
                private StringBuilder textAreaSB = new StringBuilder();

                // 表示中.
                private BadPacketStats stats;
                /// <summary>
                /// False until Initialize runs. While it is false, Update returns at once, so no UI
                /// or Photon state is read before the cached references are set.
                /// </summary>
                private bool canDisplay;

                /// <summary>
                /// 初期化します.
                /// </summary>
                public void Initialize() {

                        canDisplay = true;

                        // 初期表示はPhoton情報.
                        textAreaType = TextAreaType.CustomPhotonRttStats;

                        // Photon情報.
                        PhotonRttStats = PhotonSingletonMonoBehaviour<NetworkController>.Instance.PhotonRttStats;

                        // プレイヤー表示.
                        if (PhotonBadPacketDetection.DO_SERIALIZE) {
                                // Without this call no stats are bound, stats stays null, and the
                                // receive-data area renders an empty string.
                                setPlayerButton();
                        }
                }

                /// <summary>
                /// プレイヤーボタンをセットします.
                /// </summary>
                private void setPlayerButton() {

                        // i pairs the i-th child under PlayerButtonBlock with the i-th other
                        // player. Children beyond the player count get the parameterless
                        // Initialize, and players beyond the child count get no button.
                        int i = 0;

                        // プレイヤーリスト.
                        List<PlayerModel> playerList = PhotonSingletonMonoBehaviour<PlayerController>.Instance.OtherPlayerList;

                        foreach (Transform childTransform in PlayerButtonBlock.transform) {
                                if (i < playerList.Count) {

                                        // プレイヤーのProtocol Stats.
                                        BadPacketStats stats = RalvizoSingletonMonoBehaviour<DebugBattleController>.Instance.BadPacketDetection.GetStats(playerList[i].UserId);

                                        // Buttonを初期化する.
                                        childTransform.GetComponent<DebugBattleNetworkPlayerButtonView>().Initialize(stats);

                                        // 先頭の通信を表示しておく.
                                        if (i == 0) {
                                                // The first player's stats become the default
                                                // selection, so the receive area has content before
                                                // any button is clicked. With no other players,
                                                // stats stays null.
                                                this.stats = stats;
                                        }

                                } else {
                                        // nullを表示する.
                                        childTransform.GetComponent<DebugBattleNetworkPlayerButtonView>().Initialize();
                                }

                                i++;
                        }
                }

                /// <summary>
                /// 更新処理.
                /// </summary>
                private void Update() {

                        if (!canDisplay) {
                                return;
                        }

                        // The header is rebuilt every frame whichever area is shown. Only the
                        // selected text area is rebuilt, so the hidden one keeps its last text.
                        HeaderText.text = getHeaderText();

                        switch (textAreaType) {

                        case TextAreaType.ReceiveDataStats:
                                TextAreaReceiveData.text = getTextReceiveDataStats();
                                break;

                        case TextAreaType.CustomPhotonRttStats:
                                TextAreaPhotonRtt.text = getTextCustomPhotonRttStats();
                                break;

                        default:
                                break;
                        }
                }

                /// <summary>
                /// 表示を再更新する.
                /// </summary>
                public void RefreshView() {
                        foreach (Transform childTransform in PlayerButtonBlock.transform) {
                                // Each child must carry a DebugBattleNetworkPlayerButtonView; the
                                // refresh is delegated to it, and this view's own text is left for
                                // Update.
                                childTransform.GetComponent<DebugBattleNetworkPlayerButtonView>().RefreshView();
                        }
                }

                /// <summary>
                /// 受信データ切り替えボタンのOnClick.
                /// </summary>
                public void OnClickReceiveDataStatsButton() {
                        changeTextArea(TextAreaType.ReceiveDataStats);

                        // Showing the receive area also shows the player buttons, because they
                        // choose whose stats it prints.
                        TextAreaReceiveData.gameObject.SetActive(true);
                        PlayerButtonBlock.gameObject.SetActive(true);
                        TextAreaPhotonRtt.gameObject.SetActive(false);
                }

                /// <summary>
                /// Photon情報切り替えボタンのOnClick.
                /// </summary>
                public void OnClickCustomPhotonRttStatsButton() {
                        changeTextArea(TextAreaType.CustomPhotonRttStats);

                        TextAreaReceiveData.gameObject.SetActive(false);
                        PlayerButtonBlock.gameObject.SetActive(false);
                        TextAreaPhotonRtt.gameObject.SetActive(true);
                }

                /// <summary>
                /// プレイヤーボタンのOnClick.
                /// </summary>
                public void OnClickPlayerButton(BadPacketStats stats) {
                        // Only swaps the reference; getTextReceiveDataStats picks it up on the
                        // next Update while the receive area is selected.
                        this.stats = stats;
                }

                /// <summary>
                /// Photon情報ボタンのOnClick.
                /// </summary>
                public void OnClickPhotonStatsButton() {
                        // Opening either window through these two handlers hides the other, so
                        // after either click at most one of them is visible.
                        this.PhotonStatsGui.statsWindowOn = !this.PhotonStatsGui.statsWindowOn;
                        this.LagSimulationGui.Visible = false;
                }

                /// <summary>
                /// LAGボタンのOnClick.
                /// </summary>
                public void OnClickLagSimulationButton() {
                        this.LagSimulationGui.Visible = !this.LagSimulationGui.Visible;
                        this.PhotonStatsGui.statsWindowOn = false;
                }

                /// <summary>
                /// ロビーへ強制退室ボタンのOnClick.
                /// </summary>
                public void OnClickDisconnectButton() {
                        // canDisplay stays true, so Update keeps reading the cached RTT stats
                        // after the disconnect.
                        PhotonNetwork.Disconnect();
                }

                /// <summary>
                /// 100%LOSのOnClick.
                /// </summary>
                public void OnClick100LosButton() {
                        // b is true when simulation is currently off. Each click therefore flips
                        // between simulation on with 100 percent incoming loss and simulation off
                        // with 0 percent.
                        bool b = !this.LagSimulationGui.Peer.IsSimulationEnabled;
                        if (b) {
                                this.LagSimulationGui.Peer.IsSimulationEnabled = true;
                                this.LagSimulationGui.Peer.NetworkSimulationSettings.IncomingLossPercentage = 100;
                                this.LagSimulationGui.Peer.NetworkSimulationSettings.IncomingLossPercentage = 100;
                        }
                        else {
                                this.LagSimulationGui.Peer.IsSimulationEnabled = false;
                                this.LagSimulationGui.Peer.NetworkSimulationSettings.IncomingLossPercentage = 0;
                                this.LagSimulationGui.Peer.NetworkSimulationSettings.IncomingLossPercentage = 0;
                        }

                }

                /// <summary>
                /// テキストエリアを変更します.
                /// </summary>
                /// <param name="type">タイプ.</param>
                private void changeTextArea(TextAreaType type) {
                        textAreaType = type;
                        // Switching areas also closes both floating windows, so neither is left
                        // over the newly shown text.
                        this.PhotonStatsGui.statsWindowOn = false;
                        this.LagSimulationGui.Visible = false;
                }

                /// <summary>
                /// ヘッダ情報テキストを取得します.
                /// </summary>
                /// <returns>ヘッダ情報テキスト.</returns>
                private string getHeaderText() {

                        // Setting Length to 0 empties the reused builder without allocating a new
                        // one.
                        headerSB.Length = 0;
                        // The ###0 format prints at least one digit and no decimals. For example,
                        // an RTT of 42 prints as 42 and 0 prints as 0.
                        headerSB.AppendLine(string.Format("RTT: {0:###0} +/- {1:##0}", PhotonRttStats.Peer.RoundTripTime, PhotonRttStats.Peer.RoundTripTimeVariance));
                        headerSB.AppendLine(string.Format("Master: {0}", getMark(PhotonNetwork.isMasterClient)));

                        return headerSB.ToString();
                }

                /// <summary>
                /// 受信データ情報テキストを取得します.
                /// </summary>
                /// <returns>受信データ情報テキスト.</returns>
                private string getTextReceiveDataStats() {

                        textAreaSB.Length = 0;
                        // When stats is null (no player bound or selected), the builder stays
                        // empty and an empty string is returned.
                        if (stats != null) {
                                textAreaSB.AppendLine(string.Format("Receive Serialize Data({0}/{1}): cnt: {2:####0}", stats.UserId, stats.UserName, stats.SendSequenceCount));
                                // The percentage properties divide by the send count. For example,
                                // 6 lags in 120 sends prints as 6(5.00).
                                textAreaSB.AppendLine(string.Format("  lag150: {0:##0}({1:##0.00}) lag250: {2:##0}({3:##0.00})", stats.FirstLagCount, stats.PercentageOfFirstLag, stats.SecondLagCount, stats.PercentageOfSecondLag));
                                textAreaSB.AppendLine(string.Format("  mis: {0:##0}({1:##0.00} los: {2:##0}({3:##0.00})", stats.ArrivalMistakeCount, stats.PercentageOfArrivalMistake, stats.PacketLossCount, stats.PercentageOfPacketLossCount));
                                textAreaSB.AppendLine(string.Format("  min: {0:##0}ms max: {1:##0}ms", stats.MinArrivalTime, stats.MaxArrivalTime));
                                // Variance is the calcVariance result from BadPacketStats, printed
                                // with two decimals.
                                textAreaSB.AppendLine(string.Format("  avg: {0:#0.00}ms vrnc: {1:#0.00}", stats.AverageArrivalTime, stats.Variance));
                        }

                        return textAreaSB.ToString();
                }

                /// <summary>
                /// Photon情報を取得します.
                /// </summary>
                /// <returns>Photon情報.</returns>
                private string getTextCustomPhotonRttStats() {

                        textAreaSB.Length = 0;

                        // Incoming and outgoing command counters come from the cached stats
                        // object, while the resent reliable count is read from PhotonNetwork
                        // directly.
                        TrafficStats tsIn = PhotonRttStats.TsIncoming;
                        TrafficStats tsOut = PhotonRttStats.TsOutgoing;
                        
                        textAreaSB.AppendLine(string.Format("Photon RTT: cnt: {0:##0} now: {1:##0}ms", PhotonRttStats.Count, PhotonRttStats.NowRtt));
                        textAreaSB.AppendLine(string.Format("  min: {0:##0}ms max: {1:##0}ms avg: {2:#0.00}ms vrnc: {3:#0.00}", PhotonRttStats.MinRtt, PhotonRttStats.MaxRtt, PhotonRttStats.AverageRtt, PhotonRttStats.Variance));
                        textAreaSB.AppendLine(string.Format("TrafficStatsIncoming:"));
                        textAreaSB.AppendLine(string.Format("  ctrl: {0:###0} frag: {1:###0} reli: {2:###0} unrel: {3:###0}", tsIn.ControlCommandCount, tsIn.FragmentCommandCount, tsIn.ReliableCommandCount, tsIn.UnreliableCommandCount));
                        textAreaSB.AppendLine(string.Format("TrafficStatsOutgoing: ResentCommands: {0:##0} ", PhotonNetwork.ResentReliableCommands));
                        textAreaSB.AppendLine(string.Format("  ctrl: {0:###0} frag: {1:###0} reli: {2:###0} unrel: {3:###0}", tsOut.ControlCommandCount, tsOut.FragmentCommandCount, tsOut.ReliableCommandCount, tsOut.UnreliableCommandCount));

                        return textAreaSB.ToString();
                }

                /// <summary>
                /// 真偽値から.OXマークを取得します.
                /// </summary>
                /// <param name="flag">真偽値.</param>
                /// <returns>印[OX].</returns>
                private string getMark(bool flag) {
                        // Used only for the header's master line, where a circle marks the master
                        // client and a cross any other client.
                        if (flag) {
                                return "○";
                        }
                        else {
                                return "×";
                        }
                }

                /// <summary>
                /// テキストエリア種別.
                /// </summary>
                public enum TextAreaType {
                        /// <summary>
                        /// The selected value decides which text area Update refreshes; the click
                        /// handlers set it through changeTextArea.
                        /// </summary>
                        ReceiveDataStats,       //!< 受信データ.
                        CustomPhotonRttStats,   //!< Photon情報.
                }
        }
}
