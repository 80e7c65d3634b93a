/*
 * Runs the lobby screen of a private Photon match, from connecting through to loading the battle
 * scene. Show connects. The lobby callback then creates or joins a room according to the display
 * mode, and joining draws the stage, rule and room header. While players wait, the master client
 * rebuilds the shared entry list whenever a player joins, leaves or changes properties, and every
 * client redraws its slots when room properties change. Seats are claimed through a lock RPC that
 * the master answers, after which the player's deck and unit are published on the local player
 * context. When all players are ready, the master creates battle data and broadcasts its id; each
 * client preloads and reports ready, then the master sends everyone to the stage scene, with the
 * room status letting a newly switched master resume that sequence.
 */
namespace Ralvizo
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.EventSystems;
    //
    using Lorroren.Common;
    using ExitGames.Client.Photon;

    /// <summary>
    /// Page controller for the private match lobby; the serialized popup contents below are shown
    /// by the room failure, close-room and leave paths.
    /// </summary>
    public class BattleEntryPrivateMatchingController : PageRoot, IAppNetworkErrorButton
    {
        /// <summary>
        /// Passed to PopupManager.SetObjInner in Show before the loading indicator is switched on.
        /// </summary>
        public GameObject PupupInner;

        /// <summary>
        /// Added to this GameObject in Awake and wired to the Cb methods of this class, so Photon
        /// events reach this controller through it.
        /// </summary>
        private PhotonCallbacks photonCallbacks;
        /// <summary>
        /// Wraps the local PhotonNetwork.player; it is created and cleared in Show, then used to
        /// publish this client's role, seat, deck, unit and ready flags.
        /// </summary>
        private PhotonPlayerContext myPhotonPlayerContext;

        /// <summary>
        /// Target of every RPC this class sends; the RPC names passed as strings must match the
        /// [PunRPC] methods declared in this class.
        /// </summary>
        [SerializeField]
        private PhotonView photonView;

        [SerializeField]
        private GameObject objInnerCloseRoomMaster;
        [SerializeField]
        private GameObject objInnerCloseRoom;
        [SerializeField]
        private GameObject objInnerOpponentIsNotExist;
        [SerializeField]
        private GameObject objInnerCannotJoinRoom;
        [SerializeField]
        private GameObject objNeedToSpecifySubUnit;
        [SerializeField]
        private GameObject objInnerGameFull;
        //
        private bool doGetBattleData;
        /// <summary>
        /// Defaults to Private in Show and is replaced by parameters[0] whenever parameters are
        /// given; it is used for the matching parameter request.
        /// </summary>
        private BattleFormat battleFormat;
        /// <summary>
        /// Read from parameters[1]. PrivateMatchMaster creates a room, PrivateMatchSub joins or
        /// creates the stored room name, and any other value takes the master path. It keeps its
        /// previous value when Show gets no parameters.
        /// </summary>
        private BattleDeckDisplayMode battleDeckDisplayMode;

        [SerializeField]
        private BattleEntryPrivatePlayerList battleEntryPrivatePlayerList;

        /// <summary>
        /// Set once a battle data id arrives; from then on both the entry list rebuild and the slot
        /// redraw stop, so property changes during loading no longer touch the lobby.
        /// </summary>
        private bool stopUpdateView;

        /// <summary>
        /// Taken from UnitDeckLoader in Show; setUI throws when its deck list is null or empty.
        /// </summary>
        private UnitDeck unitDeck;

        /// <summary>
        /// Reentrancy guard for OnClickPlayerButton; it is cleared at the end of that method and at
        /// the end of OnClickPlayerButtonContents.
        /// </summary>
        private bool onClickFlg;
        /// <summary>
        /// Marks a disconnect as intended. Leaving the room and opening the LINE invite both set
        /// it, so CbOnDisconnectedFromPhoton does not throw and OnApplicationPause does not
        /// disconnect.
        /// </summary>
        private bool leaveRoom;

        /// <summary> ロック状態 </summary>
        private Dictionary<int, int> lockedSlots = new Dictionary<int, int>();
        /// <summary>
        /// Slot model from the last permitted OnClickPlayerButton; LockSlotRes and
        /// OnClickDeckDecideButton read it, so it must be set before a deck is confirmed.
        /// </summary>
        private BattlePrivatePlayerButtonModel modelTemp;

        /// <summary>
        /// The WaitOtherPlayers instance started by OnClickReady, kept so that a disconnect can
        /// stop it.
        /// </summary>
        private IEnumerator coroutineWork;
        /// <summary>
        /// Timeout coroutine started by rpcSetBlankSlotToCpu; it is stopped when battle data is
        /// ready or on disconnect.
        /// </summary>
        private IEnumerator coroutineWorkTimeout;

        /// <summary>
        /// Loop flag for WaitOtherPlayers; OnClickReset clears it to end the wait, and each place
        /// that starts the wait sets it back to true.
        /// </summary>
        bool isRunning = true;
        /// <summary>
        /// Loop flag for StartTimeoutError, cleared by the timeout itself or when getBattleData
        /// finishes.
        /// </summary>
        bool run = true;

        //戻るボタンが押されたとき
        void IAppNetworkErrorButton.OnCancel()
        {
            // Only the cancel button has an effect here, returning to the battle top page; the
            // resume and OK handlers below are empty.
            BattleEntryLogic.TransitToBattleTopPage();
        }

        //外部リンクを開く時に使用
        void IAppNetworkErrorButton.OnResume()
        {
        }

        //テンポラリーエラー画面でOKを押した時 (例:データ取得失敗など)
        void IAppNetworkErrorButton.OnOK()
        {
        }

        void Awake()
        {
            // The callbacks component is created and registered here, before Show starts any
            // connection, so no Photon event can arrive without a handler.
            this.photonCallbacks = this.gameObject.AddComponent<PhotonCallbacks>();
            this.RegistCallback();
        }

        public override void OnLoad()
        {
            base.OnLoad();
        }

        private void RegistCallback()
        {
            // Earlier delegates are cleared first, so each Photon event maps to exactly one
            // handler of this instance.
            this.photonCallbacks.Clear();
            this.photonCallbacks.onConnectedToMaster = this.CbOnConnectedToMaster;
            this.photonCallbacks.onFailedToConnectToPhoton = this.CbOnFailedToConnectToPhoton;
            this.photonCallbacks.onJoinedLobby = this.CbOnJoinedLobby;
            this.photonCallbacks.onJoinedRoom = this.CbOnJoinedRoom;
            this.photonCallbacks.onPhotonJoinRoomFailed = this.CbOnPhotonJoinRoomFailed;
            this.photonCallbacks.onPhotonCreateRoomFailed = this.CbOnPhotonCreateRoomFailed;
            this.photonCallbacks.onPhotonPlayerConnected = this.CbOnPhotonPlayerConnected;
            this.photonCallbacks.onPhotonPlayerDisconnected = this.CbOnPhotonPlayerDisconnected;
            this.photonCallbacks.onPhotonCustomRoomPropertiesChanged = this.CbOnPhotonCustomRoomPropertiesChanged;
            this.photonCallbacks.onPhotonPlayerPropertiesChanged = this.CbOnPhotonPlayerPropertiesChanged;
            this.photonCallbacks.onConnectionFail = this.CbOnConnectionFail;
            this.photonCallbacks.onDisconnectedFromPhoton = this.CbOnDisconnectedFromPhoton;
            this.photonCallbacks.onMasterClientSwitched = this.CbOnMasterClientSwitched;
        }

        public override void Show(object[] parameters = null)
        {
            // The base page always receives null; the parameters are read below instead.
            base.Show(null);

            // The ten-second close check loop is started before any other setup.
            StartCoroutine(this.isBattleClose());

            PopupManager.Instance.SetObjInner(PupupInner);
            // Loading stays visible until a room is joined or a room create or join failure
            // arrives.
            PopupManager.Instance.SetActiveLoading(true);

            this.battleFormat = BattleFormat.Private;
            if (parameters != null)
            {
                this.battleFormat = (BattleFormat)parameters[0];
                if (parameters.Length >= 2)
                {
                    this.battleDeckDisplayMode = (BattleDeckDisplayMode)parameters[1];
                }
                else
                {
                    this.battleDeckDisplayMode = BattleDeckDisplayMode.None;
                }
            }

            // Built before Connect, so the lobby and room callbacks that follow can set this
            // player's role and seat on it.
            this.myPhotonPlayerContext = new PhotonPlayerContext(PhotonNetwork.player);
            this.myPhotonPlayerContext.Clear();

            this.unitDeck = UnitDeckLoader.Instance.unitDeck;

            // A timer prefab is loaded from Resources and instantiated without keeping a
            // reference; its behaviour lives outside this class.
            GameObject objTemp5 = Resources.Load<GameObject>("Prefabs/BattleEntry/TimeoutTimer");
            GameObject.Instantiate(objTemp5);

            // Connect begins the chain of callbacks: connected to master, then joined lobby, then
            // room creation or join.
            BattleEntryPrivateMatchLogic.Instance.Connect();

            StartCoroutine(BattleEntryLogic.GetUserDataOwn(this));
            BattleEntryLogic.GetMatchingParameter(this.battleFormat, 0, (BattleRuleType)MatchingDataEntity.ruleId, false);

            this.myPhotonPlayerContext.SetMatchingData(
                BattleDataEntity.UserId, BattleDataEntity.UserName
             );

        }

        /// <summary>
        /// Runs after a room is joined. It waits for a close check, loads the stage's trap data,
        /// then fills the header UI. The deck check comes last, so the header is drawn even when
        /// the exception follows.
        /// </summary>
        IEnumerator setUI()
        {
            yield return StartCoroutine(BattleEntryTopLogic.IsBattleClose());
            this.battleEntryPrivatePlayerList.SetUIBattleComment(true);
            List<BattleTopEntity.StageTrapPriorityDataEntity> entity = null;
            yield return StartCoroutine(this.generateTrapViewSyncSub((List<BattleTopEntity.StageTrapPriorityDataEntity> r) =>
            {
                entity = r;
            }));

            // random is true only when the stage id equals the shared random-stage constant; SetUI
            // receives it as its last argument.
            bool random = MatchingDataEntity.stageId == BattleCommonConst.RANDOM_STAGE_ID;
            this.battleEntryPrivatePlayerList.SetUI(
                    MatchingDataEntity.StageName,
                    MatchingDataEntity.RuleName,
                    (BattleRuleType)MatchingDataEntity.ruleId,
                    MatchingDataEntity.roomName,
                    BattleEntryTopLogic.GetTrapSpriteList(entity),
                    random
                );

            if (this.unitDeck.UnitDeckList == null ||
                this.unitDeck.UnitDeckList.Count == 0)
            {
                throw BattleMasterNotFoundException.New("デッキ情報がありません。");
            }
        }

        /// <summary>
        /// Fetches trap priority data for the current stage id, passed as a string, and hands the
        /// list to callback; callback receives null if the lookup never calls back.
        /// </summary>
        IEnumerator generateTrapViewSyncSub(System.Action<List<BattleTopEntity.StageTrapPriorityDataEntity>> callback)
        {
            string stageStr = MatchingDataEntity.stageId.ToString();
            
            List<BattleTopEntity.StageTrapPriorityDataEntity> trapList = null;
            yield return StartCoroutine(BattleEntryTopLogic.IsBattleClose());
            yield return StartCoroutine(BattleEntryTopLogic.GetTrapPriorityData(stageStr, (List<BattleTopEntity.StageTrapPriorityDataEntity> r) =>
            {
                trapList = r;
            }));

            callback(trapList);
        }

        /// <summary>
        /// Generates the unit view sync.
        /// </summary>
        /// <returns>The unit view sync.</returns>
        /// <param name="unitMstId">Unit mst identifier.</param>
        IEnumerator generateUnitViewSync(int unitMstId)
        {
            // Waits until the unit icon for unitMstId has loaded from the server, so the slot
            // drawing that follows the yield can use the sprite.
            yield return StartCoroutine(
                UnitIconLoader.Instance.LoadUnitSpriteFromServer(unitMstId)
            );
        }

        private void CbOnConnectedToMaster()
        {
            BattleEntryPrivateMatchLogic.Instance.CbOnConnectedToMaster();
        }

        /// <summary>
        /// Only logs the failure; no popup or retry happens here, so the loading indicator stays
        /// on.
        /// </summary>
        private void CbOnFailedToConnectToPhoton(DisconnectCause cause)
        {
            // 不明なエラー
            Debug.LogError("[OnFailedToConnectToPhoton] サーバーへ接続できません。");
        }

        private void CbOnJoinedLobby()
        {
            EntryPlayerSync.RegisterType();

            MatchingDataEntity.lobbyName = PhotonNetwork.lobby.Name;

            // Master mode creates a new room. Sub mode joins the room name stored in
            // MatchingDataEntity, creating it if needed. Any other mode falls back to the master
            // path.
            if (this.battleDeckDisplayMode == BattleDeckDisplayMode.PrivateMatchMaster)
            {
                this.myPhotonPlayerContext.SetUserRole((int)BattleUserRole.Master);
                BattleEntryPrivateMatchLogic.Instance.CreateRoom();
            }
            else if (this.battleDeckDisplayMode == BattleDeckDisplayMode.PrivateMatchSub)
            {
                this.myPhotonPlayerContext.SetUserRole((int)BattleUserRole.Normal);
                BattleEntryPrivateMatchLogic.Instance.JoinOrCreateRoom(MatchingDataEntity.roomName);
            }
            else
            {
                // とりあえずマスターの処理通しておく。
                this.myPhotonPlayerContext.SetUserRole((int)BattleUserRole.Master);
                BattleEntryPrivateMatchLogic.Instance.CreateRoom();
            }

        }

        private void CbOnJoinedRoom()
        {
            // Buttons are enabled by comparing this user with the stored room owner, not by Photon
            // master status.
            this.battleEntryPrivatePlayerList.SetActiveButtons(IsRoomOwner());
            PopupManager.Instance.SetActiveLoading(false);
            
            MatchingDataEntity.roomName = PhotonNetwork.room.name;

            var objStageMstRecord = BattleEntryCommonModel.Instance.GetStageMst(MatchingDataEntity.stageId);
            MatchingDataEntity.StageName = objStageMstRecord.stageName;
            MatchingDataEntity.RuleName = MatchingDataEntity.ruleId.DisplayName();

            BattleDataAccess battleDataAccess = new BattleDataAccess();
            PrivateMatchScheduleMstRecord objCurSchedule = battleDataAccess.GetPrivateMatchScheduleMstByNow();

            // Only the Photon master writes the status, stage and rule to the room.
            if (PhotonNetwork.isMasterClient)
            {
                PhotonRoomContext.SetStatus(MatchingStatus.FriendMatchingEntry);
                BattleTopEntity.BattlePrivateSelectStageEntity selectStageEntity = MatchingDataEntity.battlePrivateSelectStageEntity;
                Debug.Log((BattleRuleType)selectStageEntity.battleRuleEntity.ruleId);
                // Stage id and rule come from MatchingDataEntity, while the schedule id is the
                // private match schedule that is current at join time.
                PhotonRoomContext.SetStageAndRule(objCurSchedule.privateMatchScheduleMstId, MatchingDataEntity.stageId, MatchingDataEntity.StageName, (BattleRuleType)MatchingDataEntity.ruleId, MatchingDataEntity.RuleName);
            }

            StartCoroutine(this.setUI());
        }

        /// <summary>
        /// codeAndMsg holds the Photon error code at index 0 and the message at index 1. GameFull
        /// gets its own popup; every other code, including unknown ones, shows the cannot-join
        /// popup. Closing either popup leaves the room.
        /// </summary>
        private void CbOnPhotonCreateRoomFailed(object[] codeAndMsg)
        {
            PopupManager.Instance.SetActiveLoading(false);

            Action act = () =>
            {
                this.OnClickLeaveRoom();
            };

            int errorCode = Convert.ToInt32(codeAndMsg[0]);
            string errorMessage = (string)codeAndMsg[1];
            Debug.LogFormat("[error code]{0}    [error message] {1}", errorCode, errorMessage);
            if (errorCode == ErrorCode.GameFull)
            {
                PopupManager.Instance.MakePopup(string.Empty, this.objInnerGameFull, PopupManager.EnumTitle.Off, act);
            }
            else if (errorCode == ErrorCode.GameDoesNotExist)
            {
                PopupManager.Instance.MakePopup(string.Empty, this.objInnerCannotJoinRoom, PopupManager.EnumTitle.Off, act);
            }
            else if (errorCode == ErrorCode.GameClosed)
            {
                PopupManager.Instance.MakePopup(string.Empty, this.objInnerCannotJoinRoom, PopupManager.EnumTitle.Off, act);
            }
            else
            {
                PopupManager.Instance.MakePopup(string.Empty, this.objInnerCannotJoinRoom, PopupManager.EnumTitle.Off, act);
            }
            return;
        }

        /// <summary>
        /// Handled like a failed create: loading is turned off, GameFull shows the full-room popup,
        /// every other code shows the cannot-join popup, and closing the popup leaves the room.
        /// </summary>
        private void CbOnPhotonJoinRoomFailed(object[] codeAndMsg)
        {
            PopupManager.Instance.SetActiveLoading(false);

            Action act = () =>
            {
                this.OnClickLeaveRoom();
            };

            int errorCode = Convert.ToInt32(codeAndMsg[0]);
            string errorMessage = (string)codeAndMsg[1];
            Debug.LogFormat("[error code]{0}    [error message] {1}", errorCode, errorMessage);
            if (errorCode == ErrorCode.GameFull)
            {
                PopupManager.Instance.MakePopup(string.Empty, this.objInnerGameFull, PopupManager.EnumTitle.Off, act);
            }
            else if (errorCode == ErrorCode.GameDoesNotExist)
            {
                PopupManager.Instance.MakePopup(string.Empty, this.objInnerCannotJoinRoom, PopupManager.EnumTitle.Off, act);
            }
            else if (errorCode == ErrorCode.GameClosed)
            {
                PopupManager.Instance.MakePopup(string.Empty, this.objInnerCannotJoinRoom, PopupManager.EnumTitle.Off, act);
            }
            else
            {
                PopupManager.Instance.MakePopup(string.Empty, this.objInnerCannotJoinRoom, PopupManager.EnumTitle.Off, act);
            }
            return;
        }

        /// <summary>
        /// When the joining player's user id matches roomOwner, the current master hands the master
        /// role to that player, so a returning owner regains it. The entry list rebuild then runs,
        /// which does nothing on clients that are not master.
        /// </summary>
        private void CbOnPhotonPlayerConnected(PhotonPlayer newPlayer)
        {
            PhotonPlayerContext context = new PhotonPlayerContext(newPlayer);

            if (PhotonNetwork.isMasterClient)
            {
                if (MatchingDataEntity.roomOwner == context.UserId)
                {
                    PhotonNetwork.SetMasterClient(newPlayer);
                }
            }

            // プレイヤー情報更新
            StartCoroutine(this.UpdateDataEntryPlayerList());
        }

        /// <summary>
        /// The master frees the seat lock held at the leaving player's area number, so that slot
        /// can be claimed again, before the entry list is rebuilt.
        /// </summary>
        private void CbOnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
        {
            PhotonPlayerContext context = new PhotonPlayerContext(otherPlayer);
            if (PhotonNetwork.isMasterClient)
            {
                if (this.lockedSlots.ContainsKey(context.AreaNo))
                {
                    this.lockedSlots.Remove(context.AreaNo);
                }
            }

            // プレイヤー情報更新
            StartCoroutine(this.UpdateDataEntryPlayerList());
        }

        /// <summary>
        /// Any room property change triggers a slot redraw on this client, whichever key changed.
        /// </summary>
        private void CbOnPhotonCustomRoomPropertiesChanged(ExitGames.Client.Photon.Hashtable propertiesThatChanged)
        {
            StartCoroutine(this.UpdateViewEntryPlayerList());
        }

        /// <summary>
        /// Any player property change makes the master rebuild the entry list; the player and the
        /// changed keys are not inspected.
        /// </summary>
        private void CbOnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
        {
            // playerAndUpdatedProps[0]: PhotonPlayer(誰が)
            // playerAndUpdatedProps[1]: Dictionary<byte, object>(何を変更したか)

            // プレイヤー情報更新
            StartCoroutine(this.UpdateDataEntryPlayerList());
        }

        /// <summary>
        /// A connection failure is always fatal here: loading is hidden and an exception is thrown.
        /// </summary>
        public void CbOnConnectionFail(DisconnectCause cause)
        {
            PopupManager.Instance.SetActiveLoading(false);
            throw MatchingFailedException.New("通信が切断されました。");
        }

        /// <summary>
        /// Stops the ready wait and the timeout coroutines, then throws unless leaveRoom marks the
        /// disconnect as intended. Unless leaveRoom was set, the disconnect made by
        /// StartTimeoutError also ends in this exception.
        /// </summary>
        public void CbOnDisconnectedFromPhoton()
        {
            PopupManager.Instance.SetActiveLoading(false);

            if (this.coroutineWork != null)
            {
                StopCoroutine(this.coroutineWork);
            }

            if (this.coroutineWorkTimeout != null)
            {
                StopCoroutine(this.coroutineWorkTimeout);
            }

            // 意図しない切断の場合はエラー発生→エラーダイアログでアプリ終了
            if (!this.leaveRoom)
            {
                throw MatchingFailedException.New("通信が切断されました。");
            }
        }

        /// <summary>
        /// A client that becomes master resumes from the room status. CreateBattleData reruns
        /// StartBattle. CreateBattleDataComplete waits for downloads if this client's battle data
        /// is ready, and reruns StartBattle otherwise. BattleDataDownloadCompete resends the scene
        /// transition. BattleStarted needs nothing. Any other status restarts the ready wait.
        /// </summary>
        private void CbOnMasterClientSwitched(PhotonPlayer newMasterClient)
        {
            // Runs on every client before the master check, so the button state follows ownership
            // on each switch.
            this.battleEntryPrivatePlayerList.SetActiveButtons(IsRoomOwner());

            if (!PhotonNetwork.isMasterClient)
            {
                return;
            }

            if (PhotonRoomContext.Status == MatchingStatus.CreateBattleData)
            {
                // doGetBattleData belongs to each instance, so on a new master it is still false
                // unless this client had already requested data, and StartBattle requests battle
                // data again.
                this.StartBattle();
            }
            else if (PhotonRoomContext.Status == MatchingStatus.CreateBattleDataComplete)
            {
                if (this.myPhotonPlayerContext.BattleDataReady)
                {
                    this.isRunning = true;
                    StartCoroutine(this.WaitOtherPlayersForBattle());
                }
                else
                {
                    this.StartBattle();
                }
            }
            else if (PhotonRoomContext.Status == MatchingStatus.BattleDataDownloadCompete)
            {
                this.photonView.RPC("rpcTransitionToGameScene", PhotonTargets.All);
            }
            else if (PhotonRoomContext.Status == MatchingStatus.BattleStarted)
            {
                // なし
            }
            else
            {
                // ビルドデータ完了を待つ処理
                this.isRunning = true;
                StartCoroutine(this.WaitOtherPlayers());
            }

            Debug.LogError("CbOnMasterClientSwitched > PhotonRoomContext.Status: " + PhotonRoomContext.Status);

        }

        /// <summary>
        /// Logs the name, room count and player count of each lobby reported by Photon.
        /// </summary>
        private void CbphotonOnLobbyStatisticsUpdate()
        {
            // Photonのロビー情報を反映
            var lobbyStatistics = PhotonNetwork.LobbyStatistics;
            foreach (var lobby in lobbyStatistics)
            {
                Debug.LogFormat("[{0}]\t{1}\t{2}", lobby.Name, lobby.RoomCount, lobby.PlayerCount);
            }
        }

        public override void Hide()
        {
            base.Hide();
        }

        public override void OnUnload()
        {
            base.OnUnload();
        }


        /// <summary>
        /// 1:1 対人型 戻る
        /// </summary>
        public override void BackPage()
        {

            //アプリエラーが出現している場合は含まない
            if (GameObject.FindObjectsOfType<AppErrorPopupController>().Length > 0)
            {
                // The back action does nothing while an app error popup is present.
                return;
            }

            // The master closes the topmost active popup if one is open; with none open, it asks
            // for confirmation before closing the room. Other players leave at once.
            if (PhotonNetwork.isMasterClient)
            {
                //現状表示されているポップアップを順に遡って削除
                for (int i = PopupManager.Instance.objListViewingPopup.Count; i > 0; i--)
                {
                    // Index i - 1 runs from the last entry down to 0, and only one popup closes
                    // per back press.
                    if (PopupManager.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().isActiveAndEnabled)
                    {
                        //ポップアップを閉じる
                        PopupManager.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().ClosePopup();
                        return;
                    }
                }
                this.ShowPopup();
            }
            else
            {
                this.OnClickLeaveRoom();
            }
        }

        /// <summary>
        /// Every caller sets PlayerReady, but only the master continues: it moves to
        /// BeforeCreateBattleData, then, once per instance, to CreateBattleData while the server
        /// call runs. The callback sets CreateBattleDataComplete and sends the id with a buffered
        /// RPC, which also reaches clients that join the room later.
        /// </summary>
        private void StartBattle()
        {
            PhotonRoomContext.SetStatus(MatchingStatus.PlayerReady);
            if (!PhotonNetwork.isMasterClient)
            {
                return;
            }

            PhotonRoomContext.SetStatus(MatchingStatus.BeforeCreateBattleData);

            if (!this.doGetBattleData)
            {
                this.doGetBattleData = true;
                System.Action<int> callback = (int battleDataId) =>
                {
                    PhotonRoomContext.SetStatus(MatchingStatus.CreateBattleDataComplete);
                    // If the connection dropped during the server call, no RPC is sent and only an
                    // error is logged.
                    if (PhotonNetwork.connected)
                    {
                        this.photonView.RPC("rpcGetBattleData", PhotonTargets.AllBuffered, battleDataId);
                    }
                    else
                    {
                        Debug.LogError("オフラインのためRPC送信中止");
                    }
                };

                PhotonRoomContext.SetStatus(MatchingStatus.CreateBattleData);
                BattleEntryLogic.CreateBattleDataPrivateMatch(
                    callback,
                    MatchingDataEntity.battlePrivateSelectStageEntity,
                    MatchingDataEntity.matchType
                );

            }
        }

        /// <summary>
        /// Repeats the close check every ten seconds for as long as this component runs coroutines;
        /// each call to Show starts another loop.
        /// </summary>
        IEnumerator isBattleClose()
        {
            while (true)
            {
                yield return StartCoroutine(BattleEntryTopLogic.IsBattleClose());
                yield return new WaitForSeconds(10f);
            }
        }


        /// <summary>
        /// The master's close-room confirmation opened from BackPage; its close action is empty, so
        /// dismissing it keeps the room.
        /// </summary>
        public void ShowPopup()
        {
            Action act = () => { };
            PopupManager.Instance.MakePopup(string.Empty, this.objInnerCloseRoomMaster, PopupManager.EnumTitle.Off, act);
        }

        /// <summary>
        /// Asks every client, including this one, to run rpcShowPopupPrivateMatch; without a
        /// connection, this client only leaves locally.
        /// </summary>
        public void ShowPopupToSub()
        {
            if (PhotonNetwork.connected)
            {
                this.photonView.RPC("rpcShowPopupPrivateMatch", PhotonTargets.All);
            }
            else
            {
                this.OnClickLeaveRoom();
            }
        }

        /// <summary>
        /// LINE招待ボタンを押した時
        /// </summary>
        public void OnClickLineInvite()
        {

            SoundManager.Instance.Play(Sound.Main.Se_Ui_Select);
            // The master closes the room before the app is left for the invite; OnApplicationPause
            // reopens it on resume.
            if (PhotonNetwork.isMasterClient)
            {
                BattleEntryPrivateMatchLogic.Instance.setOpen(false);
            }
            // Marks the coming pause as intended, so OnApplicationPause does not disconnect while
            // the invite is open.
            this.leaveRoom = true;

            // The invite URL is requested for the stage and room names held in the room context
            // and opened when the response arrives.
            GroupMatchingService.GetLineInviteUrl(BattleFormat.Private, PhotonRoomContext.StageName, PhotonRoomContext.RoomName, (res) =>
            {
                Debug.Log(res.url);
                Application.OpenURL(res.url);
            });
        }

        /// <summary>
        /// ルームマスター以外がルームを閉じた時
        /// </summary>
        [PunRPC]
        private void rpcShowPopupPrivateMatch()
        {
            // マスター以外が切断したら他プレイヤーの退出を可能にする必要がある。
            // まずマスターはポップアップ表示する必要が無い。
            if (PhotonNetwork.isMasterClient)
            {
                // The master leaves directly on receiving this RPC; other players see the
                // room-closed popup and leave when it closes.
                this.OnClickLeaveRoom();
            }
            else
            {
                Action act = () =>
                {
                    this.OnClickLeaveRoom();
                };
                PopupManager.Instance.MakePopup(string.Empty, this.objInnerCloseRoom, PopupManager.EnumTitle.Off, act);
            }
        }

        /// <summary>
        /// Has no [PunRPC] attribute, so it runs only where it is called; it shows the room-closed
        /// popup with an empty close action.
        /// </summary>
        public void rpcShowPopupWhenExit()
        {
            Action act = () => { };
            PopupManager.Instance.MakePopup(string.Empty, this.objInnerCloseRoom, PopupManager.EnumTitle.Off, act);
        }

        /// <summary>
        /// ポップアップで退室ボタンを押したとき
        /// </summary>
        public void OnClickLeaveRoomPopup()
        {
            SoundManager.Instance.Play(Sound.Main.Se_Ui_Decide);
            this.OnClickLeaveRoom();
        }

        /// <summary>
        /// 退室ボタンを押したタイミング
        /// </summary>
        public void OnClickLeaveRoom()
        {
            // Set first, so the disconnect started below counts as intended in
            // CbOnDisconnectedFromPhoton.
            this.leaveRoom = true;

            MatchingDataEntity.ClearRoomName();

            // The master disconnects after a short delay and goes to the battle top page; other
            // players disconnect at once and go to the home page.
            if (PhotonNetwork.isMasterClient)
            {
                // 切断(切断->OnDisconnectedFromPhotonの順番でイベント発行される)
                StartCoroutine(this.DisConnectAndSwitchPage());
            }
            else
            {
                this.DisConnectAndSwitchPageSub();
            }
        }

        IEnumerator DisConnectAndSwitchPage()
        {
            if (PhotonNetwork.isMasterClient)
            {
                yield return new WaitForSeconds(0.3f);
            }
            // The page switch starts right after Disconnect is requested, and leaveRoom is already
            // set when the disconnect callback runs.
            PhotonNetwork.Disconnect();
            BattleEntryLogic.TransitToBattleTopPage();
        }

        void DisConnectAndSwitchPageSub()
        {
            PhotonNetwork.Disconnect();
            BattleEntryLogic.TransitToHomePage();
        }

        /// <summary>
        /// Publishes this player's team-select ready flag. Only the master also reasserts its
        /// Master role and restarts the ready wait, storing it so a disconnect can stop it.
        /// </summary>
        public void OnClickReady()
        {
            this.myPhotonPlayerContext.SetTeamSelectReady(true);
            if (PhotonNetwork.isMasterClient)
            {
                this.myPhotonPlayerContext.SetUserRole((int)BattleUserRole.Master);
                this.isRunning = true;
                this.coroutineWork = this.WaitOtherPlayers();
                StartCoroutine(this.coroutineWork);
            }
        }

        /// <summary>
        /// A running ready wait ends at its next check, within 0.1 seconds, and this player's ready
        /// flag is cleared.
        /// </summary>
        public void OnClickReset()
        {
            this.isRunning = false;
            this.myPhotonPlayerContext.SetTeamSelectReady(false);
        }

        /// <summary>
        /// Only the master, while in a room and before battle data arrives, rebuilds the list.
        /// Players are read one by one, waiting for each chosen unit's icon to load. Every player,
        /// seated or not, becomes an EntryPlayerSync with both extra flags false. The full list is
        /// then stored through PhotonRoomContext.
        /// </summary>
        private IEnumerator UpdateDataEntryPlayerList()
        {
            if (!PhotonNetwork.isMasterClient || !PhotonNetwork.inRoom)
            {
                yield break;
            }

            if (this.stopUpdateView)
            {
                yield break;
            }

            PhotonPlayer[] playerList = PhotonNetwork.playerList;
            List<EntryPlayerSync> entryPlayerSyncList = new List<EntryPlayerSync>();
            foreach (var player in playerList)
            {
                PhotonPlayerContext context = new PhotonPlayerContext(player);
                if (context.UnitMstId > 0)
                {
                    // エントリー画面で表示する分のユニットアイコン(SpriteAtlas)をロード
                    yield return StartCoroutine(this.generateUnitViewSync(
                        context.UnitMstId
                    ));
                }
                EntryPlayerSync entryPlayerList = new EntryPlayerSync(
                    context.UserId, context.UserName,
                    context.UnitMstId, context.UserUnitDataId, context.UnitLevel, context.UnitLevelMax,
                    context.Rarity, context.MaxRarity, context.Element,
                    context.AreaNo, context.TeamId, context.PositionId,
                    context.EntryReady, context.TeamSelectReady, false, false,
                    (short)context.UserRole, (short)context.DeckNo
                );

                entryPlayerSyncList.Add(entryPlayerList);
            }

            PhotonRoomContext.SetEntryPlayerList(entryPlayerSyncList);
        }

        /// <summary>
        /// Any client in a room redraws from the room's entry list. All area numbers, zeros
        /// included, go to ResetUnusedSlot first. Then each entry with AreaNum above zero is drawn
        /// after its unit icon loads. For example, entries with areas 1, 0 and 3 draw two players,
        /// and the unseated one appears in no slot.
        /// </summary>
        private IEnumerator UpdateViewEntryPlayerList()
        {
            // マスタ・スレーブどちらでも受け取ってしまっても良い。
            if (PhotonNetwork.inRoom)
            {
                if (this.stopUpdateView)
                {
                    yield break;
                }
                List<EntryPlayerSync> entryPlayerSyncList = PhotonRoomContext.EntryPlayerList;


                List<int> areaNumList = entryPlayerSyncList.Select(v => v.AreaNum).ToList();
                this.battleEntryPrivatePlayerList.ResetUnusedSlot(areaNumList);

                for (int i = 0; i < entryPlayerSyncList.Count; i++)
                {
                    if (entryPlayerSyncList[i].UnitMstId > 0)
                    {
                        // エントリー画面で表示する分のユニットアイコン(SpriteAtlas)をロード
                        yield return StartCoroutine(this.generateUnitViewSync(
                            entryPlayerSyncList[i].UnitMstId
                        ));
                    }
                    if (entryPlayerSyncList[i].AreaNum > 0)
                    {
                        // プレイヤーのセット
                        this.battleEntryPrivatePlayerList.SetPlayer(entryPlayerSyncList[i]);
                    }
                }
            }
        }

        /// <summary>
        /// True when the current main deck lacks either sub unit; it looks only at the deck, not at
        /// the slot or room.
        /// </summary>
        public bool IsNeedToSpecifySubUnit()
        {
            if (this.unitDeck.GetCurrentMainDeckData().subUnit1 == null ||
                this.unitDeck.GetCurrentMainDeckData().subUnit2 == null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Polls every 0.1 seconds until all players are ready or isRunning is cleared. On success
        /// the master closes the room, tells every client with a buffered RPC to start the timeout
        /// and hide the bottom buttons, and starts battle data creation.
        /// </summary>
        private IEnumerator WaitOtherPlayers()
        {

            while (!PhotonRoomContext.IsAllPlayerReadyToBattle())
            {
                if (!this.isRunning)
                {
                    yield break;
                }
                yield return new WaitForSeconds(0.1f);
            }

            BattleEntryPrivateMatchLogic.Instance.setOpen(false);
            this.photonView.RPC("rpcSetBlankSlotToCpu", PhotonTargets.AllBuffered);
            this.StartBattle();
        }

        /// <summary>
        /// Runs on every client, including clients that join later because the RPC is buffered;
        /// from here each client has about ten seconds to finish loading battle data.
        /// </summary>
        [PunRPC]
        private void rpcSetBlankSlotToCpu()
        {
            //タイムアウト監視クラス起動
            this.coroutineWorkTimeout = StartTimeoutError();
            StartCoroutine(this.coroutineWorkTimeout);

            // マッチング画面の表示変更
            this.battleEntryPrivatePlayerList.SetActiveBottomButtons(false);
        }

        /// <summary>
        /// Checks before each one-second wait. count is 0 on the first check and reaches 10 after
        /// ten waits, so the disconnect comes about ten seconds after start. run is then false, and
        /// the loop ends after one more wait.
        /// </summary>
        private IEnumerator StartTimeoutError()
        {
            float count = 0f;

            while (this.run)
            {
                if (count >= 10f)
                {
                    this.run = false;
                    Debug.LogWarning("TIMEOUTのため切断");
                    PhotonNetwork.Disconnect();
                }
                yield return new WaitForSeconds(1f);
                count += 1f;
            }
        }

        /// <summary>
        /// Stops lobby redraws first, so property changes during loading no longer touch the slots,
        /// then starts loading for the received id.
        /// </summary>
        [PunRPC]
        private void rpcGetBattleData(int battleDataId)
        {
            this.stopUpdateView = true;
            Debug.LogFormat("[{0}]rpcGetBattleData recevied battleDataId: {1}", this.myPhotonPlayerContext.UserId, battleDataId);
            StartCoroutine(this.getBattleData(battleDataId));
        }

        /// <summary>
        /// Each client loads in order: the battle data entity, the battle masters, each unit's
        /// resources, then the battle sound. Parallel loads are joined by counting down. The master
        /// preload starts the counter at 1, the unit loads start it at the list size, and the
        /// coroutine yields each frame until the callbacks bring it to 0. For example, four unit
        /// entries resume only after four callbacks; an empty list skips the wait.
        /// </summary>
        private IEnumerator getBattleData(int battleDataId)
        {
            Debug.Log("GetBattleDataEntity開始");
            /// 4.バトルデータの取得処理を開始
            yield return StartCoroutine(BattleEntryLogic.SetBattleDataEntity(this));
            Debug.Log("GetBattleDataEntity終了");

            /// 5.バトルで使うデータを取得
            int count = 1;
            System.Action callbackByPreLoadBattleMst = () =>
            {
                count--;
            };
            StartCoroutine(BattleEntryLogic.PreLoadBattleMst(this, callbackByPreLoadBattleMst));
            while (count > 0)
            {
                yield return null;
            }

            /// 6.バトルで使うユニットリソースをロード
            count = BattleDataEntity.BattleUserUnitDataList.Count;
            System.Action callbackByPreLoadUnitResource = () =>
            {
                count--;
            };
            foreach (var l in BattleDataEntity.BattleUserUnitDataList)
            {
                // Each battle unit's master record is found by unitMstId, and its id, unique id
                // and image are passed to the resource preload.
                UnitMstRecord r = BattleDataEntity.UnitMstList.Where(record => record.unitMstId == l.unitMstId).FirstOrDefault();
                StartCoroutine(BattleEntryLogic.PreLoadUnitResource(this, r.unitMstId, r.unitUniqueId, r.image, callbackByPreLoadUnitResource));
            }
            while (count > 0)
            {
                yield return null;
            }

            /// 7.バトルで使う音声をロード
            int soundBattleId = BattleDataEntity.GetSoundBattleMstId(PhotonRoomContext.StageMstId);
            SoundManager.Instance.SetBattleSound(soundBattleId);

            // Only the master marks the battle as started on the server and sends the quest start
            // log with the battle data id.
            if (PhotonNetwork.isMasterClient)
            {
                yield return StartCoroutine(BattleEntryLogic.UpdateBattleData(BattleStatus.BattleStart));

                yield return StartCoroutine(BattleEntryLogic.PushQuestStartLogger(battleDataId));
            }

            /// 9.プレイヤーの準備状態更新を送信
            this.myPhotonPlayerContext.SetBattleDataReady(true);

            // Readiness is published before the timeout ends; clearing run and stopping the stored
            // coroutine both end it, so it cannot disconnect a client that finished loading.
            this.run = false;
            if (this.coroutineWorkTimeout != null) { StopCoroutine(this.coroutineWorkTimeout); }

            //全員の準備完了待ち
            if (PhotonNetwork.isMasterClient)
            {
                // Only the master waits for the other players; the rest wait for its transition
                // RPC.
                StartCoroutine(this.WaitOtherPlayersForBattle());
            }
        }

        /// <summary>
        /// Polls every 0.1 seconds, with no time limit, until every player reports a complete data
        /// download. It then invalidates the room number on the server with an empty callback,
        /// records BattleDataDownloadCompete so a new master can resend the transition, and tells
        /// every client to load the scene.
        /// </summary>
        private IEnumerator WaitOtherPlayersForBattle()
        {
            while (!PhotonRoomContext.IsAllPlayerCompleteDataDownload())
            {
                yield return new WaitForSeconds(0.1f);
            }

            GroupMatchingService.InvalidateRoomNo(PhotonRoomContext.RoomName, res =>
            {
            });

            PhotonRoomContext.SetStatus(MatchingStatus.BattleDataDownloadCompete);
            if (PhotonNetwork.connected)
            {
                this.photonView.RPC("rpcTransitionToGameScene", PhotonTargets.All);
            }
            else
            {
                Debug.LogError("オフライン");
            }
        }

        /// <summary>
        /// Every client marks the room BattleStarted and loads the stage's scene; a missing stage
        /// id or stage record throws instead of loading.
        /// </summary>
        [PunRPC]
        private void rpcTransitionToGameScene()
        {
            PhotonRoomContext.SetStatus(MatchingStatus.BattleStarted);
            if (PhotonRoomContext.StageMstId > 0)
            {
                StageMstRecord record = BattleEntryCommonModel.Instance.GetStageMst(PhotonRoomContext.StageMstId);
                if (record != null)
                {
                    BattleEntryLogic.TransitBattleSceneAsNewGame(this, record.sceneName);
                }
                else
                {
                    throw BattleMasterNotFoundException.New("ステージ情報がありません。");
                }
            }
            else
            {
                throw BattleMasterNotFoundException.New("StageMstId取得失敗しました。PhotonNetwork.connected: " + PhotonNetwork.connected);
            }
        }

        /// <summary>
        /// Going to the background disconnects unless leaveRoom marks the exit as intended.
        /// Returning clears leaveRoom and, on the master, reopens the room that was closed for the
        /// LINE invite.
        /// </summary>
        void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                if (!leaveRoom)
                {
                    PhotonNetwork.Disconnect();
                }
            }
            else
            {
                this.leaveRoom = false;
                if (PhotonNetwork.isMasterClient)
                {
                    BattleEntryPrivateMatchLogic.Instance.setOpen(true);
                }
            }
        }


        /// <summary>
        /// スロットのロック処理
        /// </summary>
        /// <param name="areaNum">エリア番号</param>
        /// <param name="playerID">プレイヤーID</param>
        [PunRPC]
        public void LockSlot(int areaNum, int playerID)
        {
            //ロック
            if (!this.lockedSlots.ContainsKey(areaNum) && !this.lockedSlots.ContainsValue(playerID))
            {
                // Master side: a request succeeds only if the area is free and this player holds
                // no other lock. For example, with {3: 2} stored, player 5 asking for area 3 and
                // player 2 asking for area 4 are both refused. The answer goes to all clients, and
                // LockSlotRes filters it by player ID.
                this.lockedSlots.Add(areaNum, playerID);
                this.photonView.RPC("LockSlotRes", PhotonTargets.All, new object[] { playerID, true });
            }
            else
            {
                //タイミングズラされた等でロック済み
                this.photonView.RPC("LockSlotRes", PhotonTargets.All, new object[] { playerID, false });
            }
        }

        /// <summary>
        /// スロットのロック処理
        /// </summary>
        /// <param name="areaNum">エリア番号</param>
        /// <param name="playerID">プレイヤーID</param>
        [PunRPC]
        public void UnLockSlot(int areaNum, int playerID)
        {
            //アンロック
            if (!PhotonNetwork.isMasterClient)
            {
                // Only the master keeps lockedSlots, so other clients ignore unlock requests.
                return;
            }

            if (this.lockedSlots.ContainsKey(areaNum))
            {
                this.lockedSlots.Remove(areaNum);
            }
        }

        /// <summary>
        /// Broadcast answer to LockSlot. Only the requesting player acts on it, and a refusal is
        /// dropped without feedback, leaving the slot unchosen.
        /// </summary>
        [PunRPC]
        public void LockSlotRes(int playerID, bool editable)
        {
            if (PhotonNetwork.player.ID != playerID)
            {
                return;
            }
            if (editable)
            {
                this.OnClickPlayerButtonContents(this.modelTemp);
            }
        }

        /// <summary>
        /// Two clicks are allowed. An empty slot while this player has no seat first asks the
        /// master for a lock. This player's own slot, while not yet team-select ready, opens the
        /// deck list directly. Any other click does nothing. The flag guards only the synchronous
        /// body, since it is cleared at the end even while a lock request is pending.
        /// </summary>
        public void OnClickPlayerButton(BattlePrivatePlayerButtonModel model)
        {
            if (!this.onClickFlg)
            {
                this.onClickFlg = true;
                //自分のみ編集可能
                if ((model.UserId <= 0 && this.myPhotonPlayerContext.AreaNo <= 0) ||
                   (model.UserId == this.myPhotonPlayerContext.UserId && !this.myPhotonPlayerContext.TeamSelectReady))
                {
                    this.modelTemp = model;
                    //空きスロットならロック
                    if (model.UserId <= 0 && this.myPhotonPlayerContext.AreaNo <= 0)
                    {
                        this.photonView.RPC("LockSlot", PhotonTargets.MasterClient, new object[] { model.AreaNum, PhotonNetwork.player.ID });
                    }
                    else
                    {
                        this.OnClickPlayerButtonContents(model);
                    }
                }
            }

            this.onClickFlg = false;
        }

        /// <summary>
        /// An empty slot (UserId 0 or less) means the lock was granted, so the current main deck is
        /// entered at once; the player's own slot opens the party list built from unitDeck instead.
        /// </summary>
        public void OnClickPlayerButtonContents(BattlePrivatePlayerButtonModel model)
        {
            SoundManager.Instance.Play(Sound.Main.Se_Ui_Select);

            if (model.UserId <= 0)
            {
                this.OnClickDeckDecideButton();
            }
            else
            {
                this.battleEntryPrivatePlayerList.SetUIBattleComment(false, true, false);
                this.battleEntryPrivatePlayerList.SetActivePartyList(true);

                // 要求しているデッキ一覧をセット。
                this.battleEntryPrivatePlayerList.MakeParty(this.unitDeck);
            }
            this.onClickFlg = false;
        }

        /// <summary>
        /// Restores the slot view, copies the current main deck's unit into MatchingDataEntity,
        /// then publishes the seat, position and team from modelTemp together with the deck and
        /// unit data on the local player context.
        /// </summary>
        public void OnClickDeckDecideButton()
        {
            this.battleEntryPrivatePlayerList.SetUIBattleComment(false, false, true);
            this.battleEntryPrivatePlayerList.SetActivePartyList(false);
            this.battleEntryPrivatePlayerList.SetActiveBottomButtons(true);
            this.battleEntryPrivatePlayerList.SetActiveButtons(IsRoomOwner());

            MatchingDataEntity.userUnitDataRecord = this.unitDeck.GetCurrentMainDeckData().userUnitDataRecord;
            MatchingDataEntity.unitMstRecord = this.unitDeck.GetCurrentMainDeckData().unitMstRecord;
            MatchingDataEntity.UnitMstId = this.unitDeck.GetCurrentMainDeckData().unitMstRecord.unitMstId;

            //デッキ選択をおこなったら入室
            this.myPhotonPlayerContext.SetPrivateUniData(
                this.modelTemp.AreaNum,
                (int)this.modelTemp.Position,
                (int)this.modelTemp.Team,
                this.unitDeck.GetCurrentMainDeckData().deckNo,
                MatchingDataEntity.unitMstRecord.unitMstId,
                MatchingDataEntity.userUnitDataRecord.userUnitDataId,
                MatchingDataEntity.unitMstRecord.unitUniqueId,
                MatchingDataEntity.unitMstRecord.rarity,
                MatchingDataEntity.unitMstRecord.maxRarity,
                MatchingDataEntity.unitMstRecord.element,
                MatchingDataEntity.userUnitDataRecord.unitLevel,
                MatchingDataEntity.unitMstRecord.maxLevel
            );
        }

        /// <summary>
        /// A long press opens unit details only for the player's own unit in battle royal, or for a
        /// teammate's slot under other rules, and only when that slot is seated and entry ready.
        /// </summary>
        public void OnLongTab(BattlePrivatePlayerButtonModel model)
        {
            if (PhotonRoomContext.RuleType == BattleRuleType.BattleRoyal)
            {
                if (model.UserId != this.myPhotonPlayerContext.UserId)
                {
                    return;
                }
            }
            else
            {
                if (this.myPhotonPlayerContext.TeamId != (int)model.Team)
                {
                    return;
                }
            }
            if (model.UserId > 0 && model.EntryReady)
            {
                SoundManager.Instance.Play(Sound.Main.Se_Ui_Open);

                //ユニット詳細表示
                UnitService.GetUnitDetailData(model.UserUnitDataId, (unitDetailDataRes) =>
                {
                    this.showUnitDetail(unitDetailDataRes);
                });
            }
        }

        /// <summary>
        /// Converts the server detail record into an icon model and loads its resources for the
        /// battle layout; OnSuccess opens the detail popup once loading completes.
        /// </summary>
        private void showUnitDetail(UnitDetailDataRes res)
        {
            var record = UnitLogic.GetUserUnitDataFromDetailData(res.unitDetailDataRecord);
            // 擬似リストからユニットアイコンモデルへ変換
            UnitIconButtonModel model = new UnitIconButtonModel();
            model.Initialize(record);

            SingletonGameObjectComponent<UnitDetailGetResource>.Instance.StartLoadResource(model, UnitDetailDesplay.Current, UnitDetailLayoutType.Battle, OnSuccess);
        }

        public void OnSuccess(UnitIconButtonModel res, UnitDetailDesplay desplay, UnitDetailLayoutType layoutType)
        {
            PopupUnitDetail.UnitDetailData data = UnitLogic.GetUnitDetailData(res, desplay, layoutType);
            PopupManager.Instance.OpenUnitDetail(data);
        }

        /// <summary>
        /// Ownership is decided by comparing user id with the stored roomOwner, which can differ
        /// from Photon's master client until CbOnPhotonPlayerConnected hands the role back.
        /// </summary>
        public bool IsRoomOwner()
        {
            if (this.myPhotonPlayerContext.UserId == MatchingDataEntity.roomOwner)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
