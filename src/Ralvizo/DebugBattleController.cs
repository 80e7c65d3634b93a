/*
 * Drives the in-battle debug window. Initialize stores the clock and mission models and marks the
 * controller ready. It then swaps the debug menu button for the battle window, hooks a
 * master-client-switch callback, starts bad-packet detection if DO_SERIALIZE is set, initializes
 * the views and clears the debug log. Button handlers return early until Initialize has run, and
 * the time handlers also return unless this client is the Photon master. Handlers either act
 * locally or broadcast RPCs through DebugNetworkController. ChangeHp, MissionClear, MissionFail
 * and ChangeAiMovePattern take parameters shaped like those RPC arguments. The private pause flag
 * is shared by the time-pause, freeze and AI-pattern handlers.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace Ralvizo
{
    /// <summary>
    /// デバッグバトルコントローラー.
    /// </summary>
    public class DebugBattleController : RalvizoSingletonMonoBehaviour<DebugBattleController>
    {
        /// <summary>ポーズ.</summary>
        private bool pause = false;

        // ======================================================================
        // Serialize.
        // ======================================================================
        public DebugMenuManager DebugMenuManager;
        /// <summary>
        /// Shown by Initialize and hidden by OnClickCloseButton, which also brings the debug menu
        /// button back.
        /// </summary>
        public GameObject BattleWindow; // バトルウインドウ全体.
        /// <summary>
        /// Hidden again by ClosePanel, which also clears MenuButtonToggle so the toggle matches the
        /// panel.
        /// </summary>
        public GameObject Panel;        // 左メニュー押下のみで表示するメニューパネル.
        /// <summary>
        /// Parent of every page; OpenWindowBlock hides all of its direct children before showing
        /// one.
        /// </summary>
        public GameObject Contents;     // 各ページ.
        public GameObject PauseButtonObject;
        public Toggle MenuButtonToggle;
        public GameObject TutorialCanvasPrefab;
        /// <summary>
        /// Assigned by TutorialEnable when it finds or creates the tutorial canvas, and used by the
        /// two tutorial restart buttons to close the popup; the destroy branch leaves the previous
        /// reference in place.
        /// </summary>
        private BattleTutorailCanvas tutorailCanvas;

        // ======================================================================
        // 各ビュー.
        // ======================================================================
        public DebugBattleTimeView BattleTimeView;
        public DebugBattlePlayerView BattlePlayerView;
        public DebugBattleParameterView BattleParameterView;
        public DebugBattleAttackView DebugBattleAttackView;
        public DebugBattleResultDetailView DebugBattleResultDetailView;
        public DebugBattleAiView BattleAiView;
        public DebugBattleItemView BattleItemView;
        public DebugBattleMissionView BattleMissionView;
        public DebugBattleFlagView BattleFlagView;
        public DebugBattleNetworkView BattleNetworkView;

        // デバッグ.
        public SRDebugController SRDebugController;

        /// <summary>
        /// Added in Initialize so a master client switch calls onMasterClientSwitched; each call to
        /// Initialize adds another component.
        /// </summary>
        PhotonCallbacks photonCallbacks;

        /// <summary>
        /// Stays null unless PhotonBadPacketDetection.DO_SERIALIZE is true when Initialize runs.
        /// </summary>
        public PhotonBadPacketDetection BadPacketDetection { get; private set; }

        /// <summary>バトルコントローラーが初期化されるかどうか.</summary>
        public bool HasInitialized { get; private set; }

        /// <summary>クロックモデル.</summary>
        public ClockModel ClockModel { get; private set; }

        /// <summary>ミッションモデル.</summary>
        public BattleMissionModel MissionModel { get; private set; }

        void Start()
        {
            // Every guarded handler checks this flag, so until Initialize runs those button
            // presses do nothing.
            HasInitialized = false;
        }

        // 初期化.
        public void Initialize(ClockModel clock, BattleMissionModel mission)
        {
            // 初期化済み.
            HasInitialized = true;

            // Kept for later presses: the clock drives battle end, pause and remaining-time
            // changes, and the mission model drives MissionClear and MissionFail.
            this.ClockModel = clock;
            this.MissionModel = mission;

            // The general debug menu button stays hidden while the battle window is open;
            // OnClickCloseButton restores it.
            DebugMenuManager.HideMenuButton();
            BattleWindow.gameObject.SetActive(true);

            photonCallbacks = gameObject.AddComponent<PhotonCallbacks>();
            photonCallbacks.onMasterClientSwitched = onMasterClientSwitched;

            if (PhotonBadPacketDetection.DO_SERIALIZE) {
                // The detection component must already be on this GameObject; it is fetched,
                // initialized and then started, in that order.
                BadPacketDetection = gameObject.GetComponent<PhotonBadPacketDetection>();
                BadPacketDetection.Initialize();
                BadPacketDetection.DetectionStart();
            }

            // 時間ビュー.
            this.BattleTimeView.Initialize(clock);

            // プレイヤー情報ビュー.
            this.BattlePlayerView.Initialize();

            // バトルパラメータービュー.
            this.BattleParameterView.Initialize();

            // バトルリザルトビュー.
            this.DebugBattleResultDetailView.Initialize ();

            // バトルAI情報ビュー.
            this.BattleAiView.Initialize();

            // バトルアイテムビュー.
            this.BattleItemView.Initialize();

            // ミッションビュー.
            this.BattleMissionView.Initialize();

            // フラグビュー.
            this.BattleFlagView.Initialize();

            // バトルネットワーク情報ビュー.
            this.BattleNetworkView.Initialize();

            // ログ初期化.
            DebugBattle.Clear();
        }

        // ======================================================================
        // public Function.
        // ======================================================================

        public void TogglePanel(Toggle toggle)
        {
            // Panel visibility follows the toggle's new state, so the same toggle both opens and
            // closes it.
            this.Panel.SetActive(toggle.isOn);
        }

        public void ClosePanel()
        {
            this.Panel.SetActive(false);
            // Clearing the toggle keeps its state in step with the now hidden panel.
            this.MenuButtonToggle.isOn = false;
        }

        public void OnClickMenuButton()
        {
        }

        public void OnClickCloseButton()
        {
            this.DebugMenuManager.ShowMenuButton();
            this.BattleWindow.gameObject.SetActive(false);
        }

        /// <summary>
        /// ページの表示制御.
        /// </summary>
        /// <param name="window"></param>
        public void OpenWindowBlock(GameObject window)
        {
            // Every direct child of Contents is deactivated first; if window is one of them, it
            // ends up the only visible page.
            foreach (Transform child in Contents.transform)
            {
                child.gameObject.SetActive(false);
            }
            window.SetActive(true);
        }

        /// <summary>
        /// バトル終了ボタン押下.
        /// </summary>
        public void OnClickBattleEnd()
        {
            // 初期化されていない場合は実施しない.
            if (!this.HasInitialized)
            {
                return;
            }

            // マスタークライアント以外は実行しない.
            if (!PhotonNetwork.isMasterClient)
            {
                return;
            }

            // コントローラーに伝達.
            this.ClockModel.DebugBattleEnd();
        }

        /// <summary>
        /// バトル時間ポーズボタン押下.
        /// </summary>
        public void OnClickBattleTimePause()
        {
            // 初期化されていない場合は実施しない.
            if (!this.HasInitialized)
            {
                return;
            }

            // マスタークライアント以外は実行しない.
            if (!PhotonNetwork.isMasterClient)
            {
                return;
            }

            // Flips the shared pause flag and sends its new value, so presses alternate pause and
            // resume; a freeze or AI-pattern press in between also flips the flag and changes what
            // this press sends.
            this.pause = !this.pause;

            // コントローラーに伝達.
            this.ClockModel.Pause(this.pause);
        }

        /// <summary>
        /// バトル時間増減ボタン押下時.
        /// </summary>
        /// <param name="seconds"></param>
        public void OnClickChangeRemainTime(int seconds)
        {
            // 初期化されていない場合は実施しない.
            if (!this.HasInitialized)
            {
                return;
            }

            // マスタークライアント以外は実行しない.
            if (!PhotonNetwork.isMasterClient)
            {
                return;
            }

            // コントローラーに伝達.
            this.ClockModel.DebugChangeRemainTime(seconds);
        }

        /// <summary>
        /// フリーズボタン押下時の処理.
        /// </summary>
        public void OnClickFeeeze()
        {
            // 初期化されていない場合は実施しない.
            if (!this.HasInitialized)
            {
                return;
            }

            this.pause = !this.pause;
            // No master-client check here: the flipped flag goes straight to
            // BattleController.Instance.Pause.
            BattleController.Instance.Pause(this.pause);
        }

        /// <summary>
        /// フリーズボタン押下時の処理(全員固定).
        /// </summary>
        public void OnClickFeeezeAll()
        {
            // 初期化されていない場合は実施しない.
            if (!this.HasInitialized)
            {
                return;
            }

            this.pause = !this.pause;
            // The flipped flag is the debugFeeeze RPC argument, sent to PhotonTargets.All, which
            // includes this client.
            DebugNetworkController.Instance.photonView.RPC("debugFeeeze", PhotonTargets.All, this.pause);
        }

        /// <summary>
        /// アイテム取得ボタン押下.
        /// </summary>
        public void OnClickGetItem(BattleItemType type)
        {
                            // 初期化されていない場合は実施しない.
            if (!this.HasInitialized)
            {
                return;
            }

            // 自分のモデルを取得.
            var myModel = PlayerController.Instance.MyPlayer;
            // The chosen item goes to the local player taken from
            // PlayerController.Instance.MyPlayer.
            myModel.Item.Get(type);
        }

        public void OnClickTrap(BattleTrapType type)
        {
                 // 初期化されていない場合は実施しない.
            if (!this.HasInitialized)
            {
                return;
            }

            // Applies the trap's status effect to the local player; see changePlayerStatus.
            this.changePlayerStatus(type);
        }

        /// <summary>
        /// HP変更ボタンが押下されたときの処理.
        /// </summary>
        public void OnClickChangeHpButton(ChangeHpType type, PlayerModel player, PlayerModel myPlayer, int hp)
        {
            // 初期化されていない場合は実施しない.
            if (!this.HasInitialized)
            {
                return;
            }

            // DeathMyself is handled locally with a zero Vector3 passed to UnitDeathProcess. Every
            // other type is broadcast as debugRpcChangeHp with the type cast to int, the target's
            // UserId, the caller's TeamId and hp, matching ChangeHp's parameters. For example,
            // MyTeamFull carries the caller's team, which ChangeHp's team filter uses.
            switch (type) {
            case ChangeHpType.DeathMyself:
                Death.Instance.UnitDeathProcess (player, new Vector3 ());
                break;
            default:
                DebugNetworkController.Instance.photonView.RPC("debugRpcChangeHp", PhotonTargets.All, (int)type, player.UserId, myPlayer.TeamId, hp);
                break;
            }
        }

        /// <summary>
        /// デバッグコントローラーボタンが押下されたときの処理.
        /// </summary>
        public void OnClickSRDebugger()
        {
            // Opens the SRDebugController panel, then closes this menu panel and clears its
            // toggle.
            this.SRDebugController.ShowDebugPanel();

            ClosePanel ();
        }

        /// <summary>
        /// ミッションクリアされたときの処理.
        /// </summary>
        public void OnClickMissionClear()
        {
            // 初期化されていない場合は実施しない.
            if (!this.HasInitialized)
            {
                return;
            }

            // Sent to all clients with no arguments; MissionClear applies DebugCleared to the
            // mission model.
            DebugNetworkController.Instance.photonView.RPC("debugRpcMissionClear", PhotonTargets.All);
        }

        /// <summary>
        /// ミッション失敗したときの処理.
        /// </summary>
        public void OnClickMissionFail()
        {
            // 初期化されていない場合は実施しない.
            if (!this.HasInitialized)
            {
                return;
            }

            // Sent to all clients with no arguments; MissionFail applies DebugFailed to the
            // mission model.
            DebugNetworkController.Instance.photonView.RPC("debugRpcMissionFail", PhotonTargets.All);
        }

        public void OnClickAiMovePattern (int userId, int movePatternId)
        {
            // 初期化されていない場合は実施しない.
            if (!this.HasInitialized)
            {
                return;
            }

            this.pause = !this.pause;
            // The shared pause flag is flipped here too; the user id and pattern id are then
            // broadcast in the same order that ChangeAiMovePattern takes them.
            DebugNetworkController.Instance.photonView.RPC("debugRpcChangeAiMovePattern", PhotonTargets.All, userId, movePatternId);
        }



        // チュートリアル.
        // そのままの表示で。
        public void TutorialEnable(bool enable)
        {
            // Unity names Instantiate copies with a (Clone) suffix, so this looks for a copy of a
            // prefab named TutorialCanvas; GameObject.Find returns only active objects.
            string name = "TutorialCanvas(Clone)";

            // すでにインスタンスあり.
            if (GameObject.Find(name))
            {
                GameObject tut =  GameObject.Find(name);
                // ＯＮの場合は、表示！
                if (enable) {
                    // With enable true, the existing canvas is reused instead of being
                    // instantiated again.
                    tutorailCanvas = tut.GetComponent<BattleTutorailCanvas>();
                } else {
                    // With enable false, the canvas is destroyed, and DebugEnabel(false) still
                    // runs below.
                    GameObject.DestroyObject(tut);
                }
            }
            else
            {
                // When no active canvas is found, a new one is instantiated and handed to
                // BattleTutorialController, even when enable is false.
                GameObject tutorial1Object = Object.Instantiate(this.TutorialCanvasPrefab);

                tutorailCanvas = tutorial1Object.GetComponent<BattleTutorailCanvas>();
                BattleTutorialController.Instance.SetBattleTutorailCanvas(tutorailCanvas);
            }

            // Runs on every path, passing enable through unchanged.
            BattleTutorialController.Instance.Tutorial.DebugEnabel(enable);
        }

        // ステップ進めるぅ.
        public void TutorialStep()
        {
            // 現在のステップを終わらせて、次のステップへ.
            BattleTutorialController.Instance.Tutorial.DebugNextStep();
        }

        // チュートリアルを0から始める場合のボタン.
        public void InitializeFirstBattleStep()
        {
            // Does nothing outside a tutorial; otherwise it restarts the tutorial and closes the
            // popup on tutorailCanvas, which TutorialEnable must have set first.
            if (!BattleTutorialController.Instance.Tutorial.IsTutorial) {
                // チュートリアルではない場合router.
                return;
            }
            BattleTutorialController.Instance.Tutorial.Initialize(1);
            this.tutorailCanvas.PopupClose();
        }

        // チュートリアルをソロプレイから始める場合のボタン.
        public void InitializeTutorialSoloStep()
        {
            if (!BattleTutorialController.Instance.Tutorial.IsTutorial) {
                // チュートリアルではない場合router.
                return;
            }

            // Same as InitializeFirstBattleStep except that the tutorial is initialized with 2
            // instead of 1.
            BattleTutorialController.Instance.Tutorial.Initialize(2);
            this.tutorailCanvas.PopupClose();
        }

        // ======================================================================

        void onMasterClientSwitched(PhotonPlayer player)
        {
            // A master switch refreshes only the time, player, parameter and network views; the
            // other views are left as they are.
            this.BattleTimeView.RefreshView();
            this.BattlePlayerView.RefreshView();
            this.BattleParameterView.RefreshView();
            this.BattleNetworkView.RefreshView();
        }

        private void changePlayerStatus(BattleTrapType type)
        {

            // Trap effects always target the local player; seconds and rates come from
            // StageTrapEntity, and each EnterTrap gets false as its last argument.
            var player = PlayerController.Instance.MyPlayer;

            // ステータス秒数変化.
            int sec = 0;
            int rate = 0;

            // Ice, Dark and Tornado pass only seconds, while Burn, Slow and Minimum also pass a
            // rate; Tornado reads ConfusionSeconds, and unlisted types do nothing.
            switch (type)
            {
            case BattleTrapType.Ice:
                sec = StageTrapEntity.Instance.IceSeconds;
                PhotonSingletonMonoBehaviour<StageTrapIceCommon>.Instance.EnterTrap (player, sec, false);

                break;
            case BattleTrapType.Burn:
                sec = StageTrapEntity.Instance.BurnSeconds;
                rate = StageTrapEntity.Instance.BurnCutHpRate;
                PhotonSingletonMonoBehaviour<StageTrapBurnCommon>.Instance.EnterTrap (player, sec, rate, false);

                break;
            case BattleTrapType.Dark:
                sec = StageTrapEntity.Instance.DarkSeconds;
                PhotonSingletonMonoBehaviour<StageTrapDarkCommon>.Instance.EnterTrap (player, sec, false);

                break;
            case BattleTrapType.Slow:
                sec = StageTrapEntity.Instance.SlowSeconds;
                rate = StageTrapEntity.Instance.SlowDownJumpRate;
                PhotonSingletonMonoBehaviour<StageTrapSlowCommon>.Instance.EnterTrap (player, sec, rate, false);

                break;
            case BattleTrapType.Minimum:
                sec = StageTrapEntity.Instance.MinimumSeconds;
                rate = StageTrapEntity.Instance.MinimumCutStatusRate;
                PhotonSingletonMonoBehaviour<StageTrapMinimumCommon>.Instance.EnterTrap (player, sec, rate, false);
                break;

            case BattleTrapType.Tornado:
                sec = StageTrapEntity.Instance.ConfusionSeconds;
                PhotonSingletonMonoBehaviour<StageTrapTornadoCommon>.Instance.EnterTrap (player, sec, false);

            break;
            default:

            break;
            }
        }

        /// <summary>
        /// The int is cast back to ChangeHpType, and hp is written unchanged through
        /// UnitModel.UpdateHp to every chosen player.
        /// </summary>
        public void ChangeHp (int type, int userId, int teamId, int hp)
        {
            PlayerModel player;
            List<PlayerModel> players;

            switch ((ChangeHpType)type) {
            // Single-target types update only the player whose UserId matches; for example,
            // Target1 with hp 1 leaves that one player at 1 HP.
            case ChangeHpType.Myself0:
            case ChangeHpType.Target0:
            case ChangeHpType.Myself1:
            case ChangeHpType.Target1:
            case ChangeHpType.MyselfFull:
            case ChangeHpType.TargetFull:
                player = PlayerController.Instance.GetPlayerByUserId (userId);
                player.UnitModel.UpdateHp (hp);
                break;
            case ChangeHpType.MyTeam0:
            case ChangeHpType.MyTeam1:
            case ChangeHpType.MyTeamFull:
                // Team types update every player whose TeamId equals teamId, the caller's team as
                // sent by OnClickChangeHpButton.
                players = PlayerController.Instance.AllPlayerList.Where ((p) => {
                    return p.TeamId == teamId; }).ToList ();
                players.ForEach ((p) => {
                    p.UnitModel.UpdateHp (hp);
                });
                break;
            case ChangeHpType.Opponent0:
            case ChangeHpType.Opponent1:
            case ChangeHpType.OpponentFull:
                // Opponent types update every player on any other team.
                players = PlayerController.Instance.AllPlayerList.Where ((p) => {
                    return p.TeamId != teamId; }).ToList ();
                players.ForEach ((p) => {
                    p.UnitModel.UpdateHp (hp);
                });
                break;
            // Enemy types, and any type not listed, change nothing here.
            case ChangeHpType.Enemy0:
            case ChangeHpType.Enemy1:
            case ChangeHpType.EnemyFull:
                break;
            }
        }

        public void MissionClear()
        {
            MissionModel.DebugCleared ();
        }
        public void MissionFail()
        {
            MissionModel.DebugFailed ();
        }
        public void ChangeAiMovePattern (int userId, int movePatternId)
        {
            var player = PlayerController.Instance.GetPlayerByUserId (userId);
            // Looks the player up by user id and forwards the new pattern id to its AI move
            // pattern.
            player.UnitModel.AiMovePattern.DebugChangeMovePattern (movePatternId);
        }

        public void Clear()
        {
            // Clears the shared DebugBattle log, as Initialize does at the start.
            DebugBattle.Clear ();
        }
    }
}
