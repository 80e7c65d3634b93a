/*
 * Runs the free-matching waiting room: on Show it loads the local decks and connects to Photon,
 * and once in the lobby it either creates a room or joins the stored room name, depending on the
 * deck display mode passed in. Photon events reach this page through the PhotonCallbacks component
 * wired in Awake. The master client rebuilds the entry-player list and publishes it to room
 * properties, and every client redraws its slots whenever those properties change. When all
 * players are ready, the master fills empty seats with CPU and sends every client an RPC to switch
 * to the party matching scene. The leaveRoom flag is shared by the leave, lobby, disconnect,
 * invite and pause paths, and tells a deliberate exit apart from a dropped connection.
 */
#define ENABLE_VALBETEC
using Lorroren.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// Page controller for the waiting room; as an IAppNetworkErrorButton only its cancel action
    /// does anything, which returns the player to the battle top page.
    /// </summary>
    public class BattleEntryFreeMatchingController : PageRoot, IAppNetworkErrorButton
    {
        /// <summary>
        /// Popup container handed to PopupManager.SetObjInner at the start of Show.
        /// </summary>
        public GameObject PupupInner;
        /// <summary>
        /// Added at runtime in Awake, not assigned in the inspector, so it exists before any Photon
        /// callback can fire.
        /// </summary>
        private PhotonCallbacks photonCallbacks;
        /// <summary>
        /// Wraps the local PhotonNetwork.player; created anew in initialize, and every ready flag,
        /// role, unit and skill value this page publishes goes through it.
        /// </summary>
        private PhotonPlayerContext myPhotonPlayerContext;
        /// <summary>
        /// Used to send the PunRPC methods below; the RPC name strings must match those method
        /// names exactly.
        /// </summary>
        [SerializeField] private PhotonView photonView;
        [SerializeField] private GameObject objInnerCloseRoomMaster;
        [SerializeField] private GameObject objInnerCloseRoomSub;
        [SerializeField] private GameObject objInnerCloseRoomToSub;
        [SerializeField] private GameObject objInnerCannotJoinRoom;
        [SerializeField] private GameObject objInnerGameFull;
        [SerializeField] private GameObject objEndBattleSchedule;
        [SerializeField] private BattleEntryFreePartyList partyListView;
        /// <summary>
        /// Set true on a deliberate exit or while the LINE invite is open; it stops CbOnJoinedLobby
        /// from re-entering a room, keeps CbonDisconnectedFromPhoton from throwing, and keeps
        /// OnApplicationPause from disconnecting.
        /// </summary>
        private bool leaveRoom;
        private BattleFormat battleFormat;
        private BattleDeckDisplayMode battleDeckDisplayMode;
        [SerializeField] private BattleEntryFreeMatchingPlayerList battleEntryFreeMatchingPlayerList;
        /// <summary>
        /// Deck number last published to the player properties; OnClickDeckDecideButton compares
        /// against it to skip a redundant publish.
        /// </summary>
        private int deckNo;
        /// <summary>
        /// True while the party-edit block is open; UpdateViewEntryPlayerList then leaves the owner
        /// buttons alone.
        /// </summary>
        private bool unitChangeOn;
        private UnitDeck unitDeck;
        [SerializeField] private GameObject objPartyBlock;
        [SerializeField] private GameObject objNeedToSpecifySubUnit;

        /// <summary>
        /// Cancels WaitOtherPlayers when false; OnClickReset clears it and OnClickReady sets it
        /// again before starting a new wait.
        /// </summary>
        private bool isRunning = true;

        #region IAppNetworkErrorButton
        void IAppNetworkErrorButton.OnOK()
        {
        }
        void IAppNetworkErrorButton.OnCancel()
        {
            // Cancelling a network error abandons matching entirely and leaves for the battle top
            // page.
            BattleEntryLogic.TransitToBattleTopPage();
        }
        void IAppNetworkErrorButton.OnResume()
        {
        }
        #endregion

        private void Awake()
        {
            // The component is added, then the delegates are assigned, so Photon events are routed
            // to the Cb methods for the whole life of this page.
            photonCallbacks = gameObject.AddComponent<PhotonCallbacks>();
            RegistCallback();
        }

        public override void OnLoad()
        {
            base.OnLoad();
        }

        #region Callback
        private void RegistCallback()
        {
            photonCallbacks.Clear();

            // Each assignment routes one Photon event to the matching Cb method in the CbFunction
            // region; any event left unassigned is not handled by this page.
            photonCallbacks.onConnectedToMaster = this.CbOnConnectedToMaster;
            photonCallbacks.onFailedToConnectToPhoton = this.CbOnFailedToConnectToPhoton;
            photonCallbacks.onJoinedLobby = this.CbOnJoinedLobby;
            photonCallbacks.onPhotonJoinRoomFailed = this.CbOnPhotonJoinRoomFailed;
            photonCallbacks.onJoinedRoom = this.CbOnJoinedRoom;
            photonCallbacks.onPhotonPlayerConnected = this.CbOnPhotonPlayerConnected;
            photonCallbacks.onPhotonPlayerDisconnected = this.CbOnPhotonPlayerDisconnected;
            photonCallbacks.onPhotonCustomRoomPropertiesChanged = this.CbOnPhotonCustomRoomPropertiesChanged;
            photonCallbacks.onPhotonPlayerPropertiesChanged = this.CbOnPhotonPlayerPropertiesChanged;
            photonCallbacks.onConnectionFail = this.CbOnConnectionFail;
            photonCallbacks.onDisconnectedFromPhoton = this.CbonDisconnectedFromPhoton;
            photonCallbacks.onMasterClientSwitched = this.CbOnMasterClientSwitched;
        }
        #endregion
                
        public override void Show(object[] parameters = null)
        {
            // Popup target and loading indicator are set before any connection work, and the
            // indicator is hidden later by CbOnJoinedRoom or by a join or connection failure.
            base.Show();

            PopupManager.Instance.SetObjInner(PupupInner);
            PopupManager.Instance.SetActiveLoading(true, true);

            // Load common parameter
            battleFormat = BattleFormat.Free;
            // parameters[0] is the battle format and the optional parameters[1] the deck display
            // mode, both passed as int; with no parameters the format is Free and
            // battleDeckDisplayMode keeps its current value.
            if (parameters != null)
            {
                battleFormat = (BattleFormat)(int)parameters[0];

                if (parameters.Length >= 2)
                    battleDeckDisplayMode = (BattleDeckDisplayMode)(int)parameters[1];
                else
                    battleDeckDisplayMode = BattleDeckDisplayMode.None;
            }

            unitDeck = new UnitDeck();
            unitDeck.InitializeBattleTop();

            // Deck data must exist before connecting, because the lobby callback, ready check and
            // party edit all read the current main deck; an empty list throws and stops Show here.
            if (unitDeck.UnitDeckList == null || unitDeck.UnitDeckList.Count == 0)
            {
                throw BattleMasterNotFoundException.New("デッキ情報がありません。");
            }

            // Both coroutines run on this MonoBehaviour, so they stop when it is destroyed or
            // deactivated.
            StartCoroutine(this.isBattleClose());
            StartCoroutine(this.initialize());
        }

        private IEnumerator initialize()
        {
            this.leaveRoom = false;
            // A fresh context for the local player is built on every Show, so state held in the
            // previous wrapper object is not carried over.
            this.myPhotonPlayerContext = new PhotonPlayerContext(PhotonNetwork.player);

            // 再フリーマッチング。配置の重複エラー時。
            if (MatchingDataEntity.groupMatchingFailed)
            {
                // After a failed group match the client is still in its room, so it reuses the
                // room instead of reconnecting.
                this.UpdateWhenMatchingFailed();
            }
            // 通常
            else
            {
                // The normal path clears the local player properties before connecting; the
                // connect then leads through CbOnConnectedToMaster and CbOnJoinedLobby to a room.
                this.myPhotonPlayerContext.Clear();

                PartyMatchLogic.Instance.Connect();
            }

            // The flag is consumed here, so a later Show follows the normal connect path unless it
            // is set again.
            MatchingDataEntity.groupMatchingFailed = false;
            yield return null;
        }

        private IEnumerator setUI()
        {
            // The master reads stage, rule and conquest units from its own MatchingDataEntity,
            // while other clients read what the master wrote to room properties in CbOnJoinedRoom.
            if (PhotonNetwork.isMasterClient)
            {
                // Only waits for trap icon loads already in progress; unlike the Sub variant it
                // starts no loads itself.
                yield return base.StartCoroutine(this.generateTrapViewSync());
                yield return base.StartCoroutine(this.generateConquestUnitViewSync());
                this.battleEntryFreeMatchingPlayerList.SetUI(
                    MatchingDataEntity.battleScheduleDataEntity.battleTopStageMstDataEntity.stageName,
                    MatchingDataEntity.battleScheduleDataEntity.battleTopBattleMstDataEntity.ruleType.DisplayName(),
                    MatchingDataEntity.roomName,
                    BattleEntryTopLogic.GetTrapSpriteList(MatchingDataEntity.battleScheduleDataEntity.stageTrapPriorityDataEntityList), false);
                this.battleEntryFreeMatchingPlayerList.SetConquestUnit(MatchingDataEntity.battleScheduleDataEntity.battleConquestCpuUnitMstEntityList);
            }
            else
            {
                // Results arrive through the callbacks; if a Sub coroutine exits early its
                // callback is never called and the variable stays null.
                List<BattleTopEntity.StageTrapPriorityDataEntity> stageTrapPriorityDataEntity = null;
                List<BattleConquestCpuUnitMstRecord> battleConquestCpuUnitDataEntity = null;
                yield return base.StartCoroutine(this.generateTrapViewSyncSub(r => { stageTrapPriorityDataEntity = r; }));
                yield return base.StartCoroutine(this.generateConquestUnitViewSyncSub(r => { battleConquestCpuUnitDataEntity = r; }));

                // Copies the room's stage and rule names into MatchingDataEntity so that
                // non-master clients hold the same display names as the master.
                MatchingDataEntity.StageName = PhotonRoomContext.StageName;
                MatchingDataEntity.RuleName = PhotonRoomContext.RuleName;
                this.battleEntryFreeMatchingPlayerList.SetUI(
                    PhotonRoomContext.StageName,
                   PhotonRoomContext.RuleName,
                   PhotonNetwork.room.name,
                   BattleEntryTopLogic.GetTrapSpriteList(stageTrapPriorityDataEntity),
                   false
               );
                this.battleEntryFreeMatchingPlayerList.SetConquestUnit(battleConquestCpuUnitDataEntity);
            }
        }

        /// <summary>
        /// Loads trap icons for a non-master client from the room's stage, rule and the user's
        /// total medals, then hands the list to the callback.
        /// </summary>
        private IEnumerator generateTrapViewSyncSub(Action<List<BattleTopEntity.StageTrapPriorityDataEntity>> callback)
        {
            List<BattleTopEntity.StageTrapPriorityDataEntity> stageTrapPriorityDataEntity = null;
            if (!PhotonRoomContext.HasStageInfo)
                yield break;

            // Waits one frame before reading the room context and starting the loads.
            yield return null;

            stageTrapPriorityDataEntity = BattleEntryTopLogic.GetStageTrapPriorityDataEntity(PhotonRoomContext.StageMstId, BattleEntryTopLogic.UserTotalMedal, PhotonRoomContext.RuleType);
            foreach (var info in stageTrapPriorityDataEntity)
            {
                // Entries without an image path are skipped, but they stay in the list passed to
                // the callback.
                if (string.IsNullOrWhiteSpace(info.trapImagePath))
                    continue;

                new TrapImageLoader().LoadTrapIcon(info.trapImagePath);
            }

            // Polls every frame until the loader reports that all requested icons are done.
            while (!new TrapImageLoader().IsCompletedLoad())
            {
                yield return null;
            }

            callback(stageTrapPriorityDataEntity);
        }

        private IEnumerator generateTrapViewSync()
        {
            if (!PhotonRoomContext.HasStageInfo)
                yield break;

            while (!new TrapImageLoader().IsCompletedLoad())
            {
                yield return null;
            }
        }

        /// <summary>
        /// Only for a Conquest room: loads the CPU unit icons for the room's battle id one after
        /// another, then hands back the list.
        /// </summary>
        private IEnumerator generateConquestUnitViewSyncSub(Action<List<BattleConquestCpuUnitMstRecord>> callback)
        {
            List<BattleConquestCpuUnitMstRecord> battleConquestCpuUnitDataEntity = null;

            if (!PhotonRoomContext.IsInRoom || PhotonRoomContext.RuleType != BattleRuleType.Conquest)
            {
                yield break;
            }

            yield return null;

            battleConquestCpuUnitDataEntity = BattleEntryTopLogic.GetBattleConquestCpuUnitDataEntity(PhotonRoomContext.BattleMstId);
            foreach (BattleConquestCpuUnitMstRecord info in battleConquestCpuUnitDataEntity)
            {
                // A unitMstId of zero or less has no icon to load, so it is skipped but kept in
                // the list.
                if (info.unitMstId <= 0)
                {
                    continue;
                }

                yield return RalvizoSingletonMonoBehaviour<UnitIconLoader>.Instance.LoadUnitSpriteFromServer(info.unitMstId);
            }

            callback(battleConquestCpuUnitDataEntity);
        }

        /// <summary>
        /// Master-side version that loads the same icons from the schedule data in
        /// MatchingDataEntity and returns nothing.
        /// </summary>
        private IEnumerator generateConquestUnitViewSync()
        {
            if (!PhotonRoomContext.IsInRoom || PhotonRoomContext.RuleType != BattleRuleType.Conquest)
            {
                yield break;
            }

            foreach (BattleConquestCpuUnitMstRecord info in MatchingDataEntity.battleScheduleDataEntity.battleConquestCpuUnitMstEntityList)
            {
                if (info.unitMstId <= 0)
                {
                    continue;
                }

                yield return RalvizoSingletonMonoBehaviour<UnitIconLoader>.Instance.LoadUnitSpriteFromServer(info.unitMstId);
            }
        }

        private void UpdateWhenMatchingFailed()
        {
            // 重複通知時は、スタンバイ画面に戻るため、再作成しないといけない。
            PhotonNetwork.room.maxPlayers = (byte)(MatchingDataEntity.maxPlayers / 2);
            StartCoroutine(this.setUI());

            // The local ready flag is cleared so that each player has to confirm again after the
            // failed match.
            this.myPhotonPlayerContext.SetEntryReady(false);
            StartCoroutine(UpdateDataEntryPlayerList());
        }

        /// <summary>
        /// Ready button: both sub units of the current main deck are required, otherwise a popup is
        /// shown and nothing is published.
        /// </summary>
        public void OnClickReady()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);
            if (unitDeck.GetCurrentMainDeckData().subUnit1 == null || unitDeck.GetCurrentMainDeckData().subUnit2 == null)
            {
                PopupManager.Instance.MakePopup(string.Empty, objNeedToSpecifySubUnit, PopupManager.EnumTitle.Off, null);
                return;
            }
            this.myPhotonPlayerContext.SetEntryReady(true);
            // The ready button is disabled here and re-enabled only by OnClickReset.
            partyListView.ToggleReadyButton(false);

            // Only the master takes the Master role and runs the wait loop; other clients only
            // publish their ready flag.
            if (PhotonNetwork.isMasterClient)
            {
                myPhotonPlayerContext.SetUserRole((int)BattleUserRole.Master);
                isRunning = true;
                StartCoroutine(this.WaitOtherPlayers());
            }
        }

        public void OnClickReset()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Close);
            // Stops the master's WaitOtherPlayers loop at its next check, within about 0.1
            // seconds.
            isRunning = false;
            this.myPhotonPlayerContext.SetEntryReady(false);
            partyListView.ToggleReadyButton(true);
        }

        /// <summary>
        /// Master-only loop that polls the room every 0.1 seconds until all players are ready, then
        /// starts the battle for everyone.
        /// </summary>
        private IEnumerator WaitOtherPlayers()
        {
            while (!PhotonRoomContext.IsAllPlayerReadyToTeamSelect())
            {
                if (isRunning == false)
                    yield break;
                yield return new WaitForSeconds(0.1f);
            }

            // Invalidates the room number once everyone is ready; the empty callback ignores the
            // result.
            GroupMatchingService.InvalidateRoomNo(PhotonRoomContext.RoomName, (res) => { });

            // With fewer players than half of maxPlayers, CPU fill is switched on; for example 2
            // players and maxPlayers 8 give 2 below 4, so CPU fills the other seats.
            if (PhotonNetwork.room.playerCount < MatchingDataEntity.maxPlayers / 2)
            {
                myPhotonPlayerContext.SetCpuOn(true);
            }

            // A fixed two-second pause before the schedule check and the transition.
            yield return new WaitForSeconds(2.0f);
            
            // If the battle schedule has ended by now, every client is shown the end popup and the
            // transition is not sent.
            if(this.isEndBattleSchedule())
            {
                SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Open);
                this.photonView.RPC("rpcViewPopupEndBattleSchedule", PhotonTargets.All);
                yield break;
            }

            PhotonRoomContext.SetStatus(MatchingStatus.FriendMatchingComplete);
            // AllBuffered keeps the RPC in the room buffer, so a client that joins later still
            // receives it.
            this.photonView.RPC("rpcTransitionToBattleEntryPartyMatching", PhotonTargets.AllBuffered);
        }

        private bool isEndBattleSchedule()
        {
            // Logs the battle id, then asks BattleEntryCommonModel whether this format's schedule
            // for that battle has ended.
            ValbeTec.StaticUnityLoggerT<Debug>.Log("BattleMstId: " + MatchingDataEntity.battleScheduleDataEntity.battleTopBattleMstDataEntity.battleMstId);
            return RalvizoSingletonMonoBehaviour<BattleEntryCommonModel>.Instance.IsEndBattleSchedule(battleFormat, MatchingDataEntity.battleScheduleDataEntity.battleTopBattleMstDataEntity.battleMstId);
        }

        [PunRPC]
        private void rpcViewPopupEndBattleSchedule()
        {
            // Runs on every client; closing the popup returns that client to the battle top page.
            Action endCallback = () =>
            {
                BattleEntryLogic.TransitToBattleTopPage();
            };
            PopupManager.Instance.MakePopup(string.Empty, objEndBattleSchedule, callback: endCallback);
        }

        [PunRPC]
        private void rpcTransitionToBattleEntryPartyMatching()
        {
            // Only the master can remove the room's networked objects, so only it calls DestroyAll
            // before the scene change.
            if (PhotonNetwork.isMasterClient)
            {
                PhotonNetwork.DestroyAll();
            }

            // Each client publishes its player skill from its own deck before switching scenes.
            myPhotonPlayerContext.SetPlayerSkill(BattleEntryLogic.GetPlayerSkill(unitDeck));

            // 3分制にする。
            if ((BattleRuleType)MatchingDataEntity.ruleId == BattleRuleType.Conquest)
            {
                MatchingDataEntity.timeLimit = 3;
            }

            // Switches to the party matching scene with a full-screen loading effect.
            PageSwitcher.Instance.SwitchPage(BattleEntryPartyMatching.SCENE, BattleEntryPartyMatching.TOP_PAGE, null, LoadingWindow.LoadEffectType.FullScreenLoading);
        }

        public void OnClickLeaveRoom()
        {
            // Set before the disconnect so the disconnect callback treats it as deliberate and
            // does not throw.
            this.leaveRoom = true;
            MatchingDataEntity.ClearRoomName(); // 前回入っていた部屋を破棄
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);
            StartCoroutine(this.DisConnectAndSwitchPage());
        }

        /// <summary>
        /// Disconnects from Photon, then picks the next page from the display mode: master mode
        /// goes to the deck page with the Free format, sub mode to the home page, and any other
        /// mode switches no page here.
        /// </summary>
        private IEnumerator DisConnectAndSwitchPage()
        {
            // オーナーが退出の場合再作成が必要
            if (PhotonNetwork.isMasterClient)
            {
                // The short delay applies only when the master leaves.
                yield return new WaitForSeconds(0.3f);
            }

            PhotonNetwork.Disconnect();
            object[] param = { BattleFormat.Free };

            if (battleDeckDisplayMode == BattleDeckDisplayMode.PartyMatchMaster)
            {
                BattleEntryLogic.TransitToDeckPage(param);
            }
            else if (battleDeckDisplayMode == BattleDeckDisplayMode.PartyMatchSub)
            {
                BattleEntryLogic.TransitToHomePage();
            }
        }
        
        #region CbFunction
        private void CbOnConnectedToMaster()
        {
            PartyMatchLogic.Instance.CbOnConnectedToMaster();
        }

        private void CbOnFailedToConnectToPhoton(DisconnectCause cause)
        {
            // Only logs the failure; no popup or page change follows from here.
            ValbeTec.StaticUnityLoggerT<Debug>.LogError("[OnFailedToConnectToPhoton] サーバーへ接続できません。");
        }

        private void CbOnJoinedLobby()
        {
            // Type registration runs on every lobby join, before any EntryPlayerSync is built or
            // read.
            EntryPlayerSync.RegisterType();

            MatchingDataEntity.lobbyName = PhotonNetwork.lobby.Name;

            // Stops here while leaving, so no room is created or joined on the way out.
            if (this.leaveRoom)
                return;

            // Falls back to deck 1 when there is no active deck record.
            deckNo = MatchingDataEntity.unitDeckActiveRecord != null ? MatchingDataEntity.unitDeckActiveRecord.deckNo : 1;
            // Publishes the local user and the selected unit as player properties before entering
            // a room, so the master can read them when building the entry list.
            this.myPhotonPlayerContext.SetFreeMatchData(
                BattleDataEntity.UserId,
                BattleDataEntity.UserName,
                BattleEntryLogic.GetPlayerSkill(unitDeck),
                0,
                deckNo,
                MatchingDataEntity.UnitMstId,
                MatchingDataEntity.unitMstRecord.unitUniqueId,
                MatchingDataEntity.userUnitDataRecord.userUnitDataId,
                MatchingDataEntity.unitMstRecord.rarity,
                MatchingDataEntity.unitMstRecord.maxRarity,
                MatchingDataEntity.unitMstRecord.element,
                MatchingDataEntity.userUnitDataRecord.unitLevel,
                MatchingDataEntity.unitMstRecord.maxLevel
                );

            // Master mode creates a new room and sub mode joins or creates the stored room name;
            // any other mode stays in the lobby.
            if (battleDeckDisplayMode == BattleDeckDisplayMode.PartyMatchMaster)
            {
                PartyMatchLogic.Instance.CreateRoom();
            }
            else if (battleDeckDisplayMode == BattleDeckDisplayMode.PartyMatchSub)
            {
                PartyMatchLogic.Instance.JoinOrCreateRoom(MatchingDataEntity.roomName);
            }
        }

        private void CbOnPhotonJoinRoomFailed(object[] codeAndMsg)
        {
            PopupManager.Instance.SetActiveLoading(false, false);

            Action backToPage = () => { this.OnClickLeaveRoom(); };

            // NOTE: Photonから返されるエラーコード、Photon独自のエラーコードであり、こちらで定数定義できないためハードコーディング。
            //       このエラーコードは、SDKで定義されているエラーコードクラスに存在する。
            int code = Convert.ToInt32(codeAndMsg[0]);
            string message = (string)codeAndMsg[1];
            ValbeTec.StaticUnityLoggerT<Debug>.LogFormat("[error code]{0}    [error message] {1}", code, message);
            // Code 32765 shows the game-full popup and every other code shows the cannot-join
            // popup; each popup leaves the room when closed.
            switch (code)
            {
                case 32765: PopupManager.Instance.MakePopup(string.Empty, objInnerGameFull, PopupManager.EnumTitle.Off, callback: backToPage); break;
                case 32758: PopupManager.Instance.MakePopup(string.Empty, objInnerCannotJoinRoom, PopupManager.EnumTitle.Off, callback: backToPage); break;
                case 32764: PopupManager.Instance.MakePopup(string.Empty, objInnerCannotJoinRoom, PopupManager.EnumTitle.Off, callback: backToPage); break;
                default: PopupManager.Instance.MakePopup(string.Empty, objInnerCannotJoinRoom, PopupManager.EnumTitle.Off, callback: backToPage); break;
            }
        }

        private void CbOnJoinedRoom()
        {
            PopupManager.Instance.SetActiveLoading(false, false);

            // Marks the room as accepting entries and stores its name for invites and for sub
            // clients.
            PhotonRoomContext.SetStatus(MatchingStatus.FriendMatchingEntry);
            MatchingDataEntity.roomName = PhotonNetwork.room.name;

            // Only the master writes battle id, stage id, stage name and rule to room properties,
            // which non-master clients then read in setUI.
            if (PhotonNetwork.isMasterClient)
            {
                var battleTopStageDataEntity = MatchingDataEntity.battleScheduleDataEntity;
                PhotonRoomContext.SetStageAndRule(
                    battleTopStageDataEntity.battleTopBattleMstDataEntity.battleMstId,
                    battleTopStageDataEntity.battleTopStageMstDataEntity.stageMstId,
                    battleTopStageDataEntity.battleTopStageMstDataEntity.stageName,
                    (BattleRuleType)battleTopStageDataEntity.battleTopBattleMstDataEntity.ruleType,
                    battleTopStageDataEntity.battleTopBattleMstDataEntity.ruleType.DisplayName());
            }

            // UI setup and the entry list run as separate coroutines, and the list only does work
            // on the master.
            StartCoroutine(this.setUI());
            StartCoroutine(this.UpdateDataEntryPlayerList());
        }

        /// <summary>
        /// When the room owner rejoins, the current master hands master client back to them, so the
        /// owner always ends up as the master when present.
        /// </summary>
        private void CbOnPhotonPlayerConnected(PhotonPlayer newPlayer)
        {
            if (PhotonNetwork.isMasterClient)
            {
                PhotonPlayerContext otherPlayerContext = new PhotonPlayerContext(newPlayer);
                // Compares user ids, not Photon player ids, so the owner is recognised after
                // reconnecting with a new player id.
                if (MatchingDataEntity.roomOwner == otherPlayerContext.UserId)
                {
                    PhotonNetwork.SetMasterClient(newPlayer);
                }
            }
            StartCoroutine(UpdateDataEntryPlayerList());
        }

        /// <summary>
        /// If the room owner drops out, every client gets the close popup while still connected;
        /// otherwise this client leaves directly.
        /// </summary>
        private void CbOnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
        {
            if (PhotonNetwork.isMasterClient)
            {
                PhotonPlayerContext otherPlayerContext = new PhotonPlayerContext(otherPlayer);
                if (MatchingDataEntity.roomOwner == otherPlayerContext.UserId)
                {
                    if (PhotonNetwork.connected)
                    {
                        photonView.RPC("rpcShowPopupToAll", PhotonTargets.All);
                    }
                    else
                    {
                        OnClickLeaveRoom();
                    }
                }
            }
            StartCoroutine(UpdateDataEntryPlayerList());
        }

        /// <summary>
        /// Room property changes, including a new entry list from the master, make every client
        /// redraw its slots.
        /// </summary>
        private void CbOnPhotonCustomRoomPropertiesChanged(ExitGames.Client.Photon.Hashtable propertiesThatChanged)
        {
            StartCoroutine(UpdateViewEntryPlayerList());
        }

        /// <summary>
        /// Player property changes make the master rebuild and republish the entry list.
        /// </summary>
        private void CbOnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
        {
            StartCoroutine(UpdateDataEntryPlayerList());
        }

        public void CbOnConnectionFail(DisconnectCause cause)
        {
            PopupManager.Instance.SetActiveLoading(false, false);
            // Any connection failure throws after hiding the loading indicator, whatever the
            // cause.
            throw MatchingFailedException.New("通信が切断されました。");
        }

        public void CbonDisconnectedFromPhoton()
        {
            PopupManager.Instance.SetActiveLoading(false, false);
            // A disconnect counts as an error only when no deliberate leave is in progress.
            if (!this.leaveRoom)
            {
                throw MatchingFailedException.New("通信が切断されました。");
            }
        }

        private void CbOnMasterClientSwitched(PhotonPlayer newMasterClient)
        {
            this.battleEntryFreeMatchingPlayerList.SetActiveButtons(this.IsRoomOwner());
        }
        #endregion

        /// <summary>
        /// Master-only: builds one EntryPlayerSync per seat and publishes the list to room
        /// properties.
        /// </summary>
        private IEnumerator UpdateDataEntryPlayerList()
        {
            if (!PhotonNetwork.isMasterClient || !PhotonNetwork.inRoom)
            {
                yield break;
            }

            // Orders the master first and then by ascending Photon player ID, so seat 0 always
            // belongs to the master.
            PhotonPlayer[] playerList = PhotonNetwork.playerList.OrderByDescending(player => player.isMasterClient).ThenBy(player => player.ID).ToArray();
            var entryPlayerSyncList = new List<EntryPlayerSync>();
            foreach (PhotonPlayer player in playerList)
            {
                PhotonPlayerContext context = new PhotonPlayerContext(player);

                // Waits for each unit icon to load before that player's entry is built.
                yield return base.StartCoroutine(this.generateUnitViewSync(context.UnitMstId));

                EntryPlayerSync entryPlayerList = new EntryPlayerSync(
                            context.UserId,
                            context.UserName,
                            context.UnitMstId,
                            context.UserUnitDataId,
                            context.UnitLevel,
                            context.UnitLevelMax,
                            context.Rarity,
                            context.MaxRarity,
                            context.Element,
                            entryPlayerSyncList.Count,
                            context.TeamId,
                            context.PositionId,
                            context.EntryReady,
                            context.TeamSelectReady,
                            false,
                            false,
                            (short)context.UserRole,
                            (short)context.DeckNo
                            );
                entryPlayerSyncList.Add(entryPlayerList);
            }

            // Read once, so every filler entry shows the same label and ready state.
            bool sendAllPlayerReadyToTeamSelect = PhotonRoomContext.IsAllPlayerReadyToTeamSelect();

            const string getString = "参加受付中...";
            // Fills empty seats up to half of maxPlayers; with 2 players and maxPlayers 8 it adds
            // seats 2 and 3, with ids -2 and -3.
            while (entryPlayerSyncList.Count < MatchingDataEntity.maxPlayers / 2)
            {
                // Filler seats copy level, rarity, element, role and deck number from the master's
                // entry, which is playerList[0].
                PhotonPlayerContext context = new PhotonPlayerContext(playerList[0]);
                EntryPlayerSync entryPlayerList = new EntryPlayerSync(
                            entryPlayerSyncList.Count * -1,
                            sendAllPlayerReadyToTeamSelect ? "CPU" : getString,
                            0,
                            0L,
                            context.UnitLevel,
                            context.UnitLevelMax,
                            context.Rarity,
                            context.MaxRarity,
                            context.Element,
                            entryPlayerSyncList.Count,
                            0,
                            0,
                            sendAllPlayerReadyToTeamSelect,
                            sendAllPlayerReadyToTeamSelect,
                            true,
                            sendAllPlayerReadyToTeamSelect,
                            (short)context.UserRole,
                            (short)context.DeckNo
                            );
                entryPlayerSyncList.Add(entryPlayerList);
            }
            PhotonRoomContext.SetEntryPlayerList(entryPlayerSyncList);
        }

        /// <summary>
        /// Runs on every client and renders the published entry list into the slots.
        /// </summary>
        private IEnumerator UpdateViewEntryPlayerList()
        {
            // When all players are ready it waits one frame before refreshing.
            if (PhotonRoomContext.IsAllPlayerReadyToTeamSelect())
            {
                yield return null;
            }

            if (!this.unitChangeOn)
                this.battleEntryFreeMatchingPlayerList.SetActiveButtons(this.IsRoomOwner());

            this.partyListView.SetInteractableButtons(PartyMatchLogic.Instance.ReadyToGroupMatching());

            if (PhotonNetwork.inRoom)
            {
                List<EntryPlayerSync> entryPlayerSyncList = PhotonRoomContext.EntryPlayerList;
                for (int i = 0; i < entryPlayerSyncList.Count; i++)
                {
                    // Filler seats have UnitMstId 0, so only real units load an icon before the
                    // slot is drawn.
                    if (entryPlayerSyncList[i].UnitMstId > 0)
                        yield return base.StartCoroutine(this.generateUnitViewSync(entryPlayerSyncList[i].UnitMstId));
                    this.battleEntryFreeMatchingPlayerList.SetPlayer(i, entryPlayerSyncList[i]);
                }
            }
        }

        /// <summary>
        /// Wraps the shared icon loader so callers can wait for one unit's icon to finish.
        /// </summary>
        private IEnumerator generateUnitViewSync(int unitMstId)
        {
            yield return base.StartCoroutine(RalvizoSingletonMonoBehaviour<UnitIconLoader>.Instance.LoadUnitSpriteFromServer(unitMstId));
        }

        /// <summary>
        /// Close-room confirmation for the master; closing it does nothing further.
        /// </summary>
        public void ShowPopup()
        {
            Action callback = () => { };
            PopupManager.Instance.MakePopup(string.Empty, objInnerCloseRoomMaster, PopupManager.EnumTitle.Off, callback: callback);
        }

        public void ShowPopupSub()
        {
            Action callback = () => { };
            PopupManager.Instance.MakePopup(string.Empty, objInnerCloseRoomSub, PopupManager.EnumTitle.Off, callback: callback);
        }

        /// <summary>
        /// Closes the room for everyone when connected, or just leaves when not; the master also
        /// invalidates the room number.
        /// </summary>
        public void ShowPopupToSub()
        {
            if (PhotonNetwork.connected)
            {
                this.photonView.RPC("rpcShowPopup", PhotonTargets.All);
            }
            else
            {
                OnClickLeaveRoom();
            }

            if (PhotonNetwork.isMasterClient)
            {
                GroupMatchingService.InvalidateRoomNo(PhotonRoomContext.RoomName, (res) => { });
            }
        }

        [PunRPC]
        private void rpcShowPopup()
        {
            // The master leaves at once, while other clients see the close popup and leave when
            // they dismiss it.
            if (PhotonNetwork.isMasterClient)
            {
                OnClickLeaveRoom();
            }
            else
            {
                Action closePopup = () => { OnClickLeaveRoom(); };
                PopupManager.Instance.MakePopup(string.Empty, objInnerCloseRoomToSub, PopupManager.EnumTitle.Off, callback: closePopup);
            }
        }

        [PunRPC]
        private void rpcShowPopupToAll()
        {
            // Unlike rpcShowPopup, every client including the master shows the popup and leaves
            // only on dismiss.
            Action closePopup = () => { OnClickLeaveRoom(); };
            PopupManager.Instance.MakePopup(string.Empty, objInnerCloseRoomToSub, PopupManager.EnumTitle.Off, callback: closePopup);
        }
        
        // LINEで呼びかける
        public void OnClickLineInvite()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);

            // An ended schedule shows the end popup on every client instead of an invite.
            if (isEndBattleSchedule())
            {
                photonView.RPC("rpcViewPopupEndBattleSchedule", PhotonTargets.All);
                return;
            }

            // Marks a deliberate absence: the room is closed while the external LINE page is open,
            // and OnApplicationPause will not disconnect while the app is in the background.
            leaveRoom = true;
            if (PhotonNetwork.isMasterClient)
            {
                PartyMatchLogic.Instance.setOpen(false);
            }
            // The service returns an invite URL built from the stage name and room name, and the
            // URL is opened outside the app.
            GroupMatchingService.GetLineInviteUrl(BattleFormat.Free, MatchingDataEntity.battleScheduleDataEntity.battleTopStageMstDataEntity.stageName, MatchingDataEntity.roomName, (res) =>
            {
                ValbeTec.StaticUnityLoggerT<Debug>.Log(res.url);
                Application.OpenURL(res.url);
            });
        }

        public void OnClickPartyEdit(BattlePlayerButtonModel model)
        {
            // Only the player's own slot can be edited, and only while not ready.
            if (model.UserId != myPhotonPlayerContext.UserId || this.myPhotonPlayerContext.EntryReady)
            {
                ValbeTec.StaticUnityLoggerT<Debug>.Log("使用中のスロット");
                return;
            }
            // Publishes the current main deck's unit right away, before the edit panel opens.
            deckNo = unitDeck.GetCurrentMainDeckData().deckNo;
            MatchingDataEntity.userUnitDataRecord = unitDeck.GetCurrentMainDeckData().userUnitDataRecord;
            MatchingDataEntity.unitMstRecord = unitDeck.GetCurrentMainDeckData().unitMstRecord;
            MatchingDataEntity.UnitMstId = unitDeck.GetCurrentMainDeckData().unitMstRecord.unitMstId;
            myPhotonPlayerContext.SetUnitData(
                deckNo,
                MatchingDataEntity.unitMstRecord.unitMstId,
                MatchingDataEntity.unitMstRecord.unitUniqueId,
                MatchingDataEntity.userUnitDataRecord.userUnitDataId,
                MatchingDataEntity.unitMstRecord.rarity,
                MatchingDataEntity.unitMstRecord.maxRarity,
                MatchingDataEntity.unitMstRecord.element,
                MatchingDataEntity.userUnitDataRecord.unitLevel,
                MatchingDataEntity.unitMstRecord.maxLevel
            );
            // Blocks owner-button refreshes and shows the party block until
            // OnClickDeckDecideButton closes it.
            unitChangeOn = true;
            objPartyBlock.SetActive(true);
            partyListView.MakeParty(unitDeck);
            partyListView.SetActivePartyBlock(true, this.myPhotonPlayerContext.EntryReady);
        }

        /// <summary>
        /// Closes party edit and copies the chosen deck's unit into MatchingDataEntity every time.
        /// </summary>
        public void OnClickDeckDecideButton()
        {
            if (isEndBattleSchedule())
            {
                SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Open);
                photonView.RPC("rpcViewPopupEndBattleSchedule", PhotonTargets.All);
                return;
            }

            unitChangeOn = false;
            partyListView.SetActivePartyBlock(false, myPhotonPlayerContext.EntryReady);
            objPartyBlock.SetActive(false);
            var currentDeckNo = unitDeck.GetCurrentMainDeckData().deckNo;
            MatchingDataEntity.userUnitDataRecord = unitDeck.GetCurrentMainDeckData().userUnitDataRecord;
            MatchingDataEntity.unitMstRecord = unitDeck.GetCurrentMainDeckData().unitMstRecord;
            MatchingDataEntity.UnitMstId = unitDeck.GetCurrentMainDeckData().unitMstRecord.unitMstId;
            // Player properties are republished only when the deck number changed; if deckNo was 2
            // and the deck is still 2, nothing is sent.
            if (deckNo == currentDeckNo) return;
            deckNo = currentDeckNo;
            myPhotonPlayerContext.SetUnitData(
                deckNo,
                MatchingDataEntity.unitMstRecord.unitMstId,
                MatchingDataEntity.unitMstRecord.unitUniqueId,
                MatchingDataEntity.userUnitDataRecord.userUnitDataId,
                MatchingDataEntity.unitMstRecord.rarity,
                MatchingDataEntity.unitMstRecord.maxRarity,
                MatchingDataEntity.unitMstRecord.element,
                MatchingDataEntity.userUnitDataRecord.unitLevel,
                MatchingDataEntity.unitMstRecord.maxLevel
            );
        }

        public override void Hide()
        {
            base.Hide();
        }

        public override void OnUnload()
        {
            base.OnUnload();
        }

        public override void BackPage()
        {
            if (PhotonNetwork.isMasterClient)
            {
                // Walks the open popups from the newest to the oldest and closes the first active
                // one, so Back closes only the top popup.
                for (var i = PopupManager.Instance.objListViewingPopup.Count; i > 0; i--)
                {
                    if (PopupManager.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().isActiveAndEnabled)
                    {
                        PopupManager.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().ClosePopup();
                        return;
                    }
                }
                // With no open popup, Back asks the master to confirm closing the room.
                ShowPopup();
            }
            else
            {
                // For a non-master client, Back leaves the room at once.
                OnClickLeaveRoom();
            }
        }
        
        void OnApplicationPause(bool pauseStatus)
        {
            // Going to the background disconnects unless a deliberate leave or LINE invite is in
            // progress.
            if (pauseStatus)
            {
                if (!leaveRoom)
                {
                    PhotonNetwork.Disconnect();
                }
            }
            else
            {
                // Returning to the foreground clears leaveRoom, and the master reopens the room
                // that the invite closed.
                leaveRoom = false;
                if (PhotonNetwork.isMasterClient)
                {
                    PartyMatchLogic.Instance.setOpen(true);
                }
            }
        }

        public bool IsRoomOwner()
        {
            // Ownership is decided by user id against MatchingDataEntity.roomOwner, not by who is
            // the Photon master client.
            if (this.myPhotonPlayerContext.UserId == MatchingDataEntity.roomOwner)
            {
                return true;
            }
            return false;
        }

        private IEnumerator isBattleClose()
        {
            // Repeats the battle-closure check every ten seconds for as long as this page's
            // coroutines run.
            while (true)
            {
                yield return StartCoroutine(BattleEntryTopLogic.IsBattleClose());
                yield return new WaitForSeconds(10f);
            }
        }
    }
}
