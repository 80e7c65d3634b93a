/*
 * Drives the quick-match page from the Photon connection to the move into the battle scene. Show
 * starts a coroutine that connects through QuickMatchLogic and downloads trap and unit assets for
 * the title, while Photon events arrive through a PhotonCallbacks component added in Awake. Once
 * QuickMatchLogic reports readiness, StartBattle lets only the master client create battle data
 * and broadcast its id. Every client then loads that data and marks itself ready, and the master
 * waits for all of them before sending the scene-transition RPC. The PhotonRoomContext status
 * records the step reached, so a newly promoted master can resume from it.
 */
using Lorroren;
using ValbeTec;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    /// <summary>
    /// バトルエントリー・フリーマッチページのコントローラー
    /// </summary>
    public class BattleEntryQuickMatchController : PageRoot, IAppNetworkErrorButton
    {
        /// <summary>ページのルートオブジェクト</summary>
        public GameObject PupupInner;
        /// <summary>フリーマッチング用photonコールバック</summary>
        private PhotonCallbacks photonCallbacks;
        /// <summary>自身PhotonPlayerContext</summary>
        private PhotonPlayerContext myPhotonPlayerContext;
        /// <summary>自モビューのphotonView</summary>
        [SerializeField]
        private PhotonView photonView;
        /// <summary>バトル初期化</summary>
        private bool doGetBattleData;
        /// <summary>バトルエントリーページタイトル</summary>
        [SerializeField]
        private BattleEntryQuickMatchTitle battleEntryQuickMatchTitle;
        /// <summary>カウントダウン</summary>
        [SerializeField]
        private QuickCounterView timer;
        /// <summary>マッチング失敗の画面</summary>
        [SerializeField]
        private GameObject objInnerMatchingFailed;
        /// <summary>マッチング放棄画面</summary>
        [SerializeField]
        private GameObject objQuitMatching;
        /// <summary>
        /// Its child Text shows the matching progress and is overwritten by rpcStopTimer and
        /// getBattleData.
        /// </summary>
        [SerializeField]
        private GameObject objLoadingBlock;
        /// <summary>バトル形式</summary>
        private BattleFormat battleFormat;
        /// <summary>
        /// バトルをするためのデッキ(メイン・補助)の表示状態(何も表示しないか、メイン・補助どちらを表示するか)
        /// </summary>
        private BattleDeckDisplayMode battleDeckDisplayMode;
        /// <summary>
        /// Set on the first back press and cleared in OnFinishTransition, so repeated presses
        /// before the next transition are ignored.
        /// </summary>
        private bool onBackButtonClickFlag;
        /// <summary>
        /// Set only when the player quits from BackPage, which makes the following disconnect
        /// callback skip the matching failure.
        /// </summary>
        private bool leaveRoom;
        void IAppNetworkErrorButton.OnOK() { }  // 一応常時空にしておく
        /// <summary>
        /// Cancelling a network error leaves matching for the battle top page.
        /// </summary>
        void IAppNetworkErrorButton.OnCancel() { BattleEntryLogic.TransitToBattleTopPage(); }
        void IAppNetworkErrorButton.OnResume() { }  // 一応常時空にしておく
        void Awake()
        {
            // The callback component is created and filled here, before Show, so handlers are in
            // place when initialize calls Connect.
            photonCallbacks = base.gameObject.AddComponent<PhotonCallbacks>();
            RegistCallback();
        }
        /// <summary>
        /// コールバックを登録
        /// </summary>
        void RegistCallback()
        {
            photonCallbacks.Clear();
            photonCallbacks.onConnectedToMaster = CbOnConnectedToMaster;
            photonCallbacks.onFailedToConnectToPhoton = CbOnFailedToConnectToPhoton;
            photonCallbacks.onJoinedLobby = CbOnJoinedLobby;
            photonCallbacks.onPhotonRandomJoinFailed = CbOnPhotonRandomJoinFailed;
            photonCallbacks.onPhotonCreateRoomFailed = CbOnPhotonCreateRoomFailed;
            photonCallbacks.onJoinedRoom = CbOnJoinedRoom;
            photonCallbacks.onPhotonPlayerConnected = CbOnPhotonPlayerConnected;
            photonCallbacks.onConnectionFail = CbOnConnectionFail;
            photonCallbacks.onDisconnectedFromPhoton = CbonDisconnectedFromPhoton;
            photonCallbacks.onMasterClientSwitched = CbOnMasterClientSwitched;
        }
        /// <summary>
        ///　　ページのSetActive(true)直後に呼ばれます。
        ///    各ページのロードが始まる前に呼出し、ページ固有のリソースのロード処理を行います。 		
        /// </summary>
        public override void OnLoad()
        {
            base.OnLoad();
            LoadingWindow.Instance.Show(LoadingWindow.LoadEffectType.BattleTips, null);
        }
        /// <summary>
        /// Show
        /// </summary>
        /// <param name="parameters">バトルの形式,デッキの表示状態</param>
        public override void Show(object[] parameters = null)
        {
            base.Show();
            PopupManager.Instance.SetObjInner (PupupInner);  // Open前に必要
            // With null parameters, battleFormat and battleDeckDisplayMode keep their current
            // values. Otherwise index 0 must hold a BattleFormat, and a one-element array sets the
            // display mode to None.
            if (parameters != null)
            {
                battleFormat = (BattleFormat)parameters[0];
                if (parameters.Length >= 2)
                {
                    battleDeckDisplayMode = (BattleDeckDisplayMode)parameters[1];
                }
                else
                {
                    battleDeckDisplayMode = BattleDeckDisplayMode.None;
                }
            }
            StartCoroutine(initialize());
        }
        IEnumerator initialize()
        {
            //Timeoutタイマー準備
            var timeoutTimerObj = Resources.Load<GameObject>("Prefabs/BattleEntry/TimeoutTimer");
            // The timeout timer is instantiated before connecting; rpcStopTimer and BackPage reach
            // it only through TimeoutTimerController.Instance, which they check for null.
            Instantiate(timeoutTimerObj);
            // Connect is started before the downloads, so Photon callbacks can arrive while this
            // coroutine is still waiting on them.
            QuickMatchLogic.Instance.Connect();

            //クエスト開始時と同タイミングでトラップリストの表示開始
            yield return StartCoroutine(generateTrapViewSync());

            //マッチング前に現在バトル開催中エネミーリスト取得
            yield return StartCoroutine(generateConquestUnitViewSync());
            // The title is filled only after both downloads have finished.
            battleEntryQuickMatchTitle.SetUI(
                strStageName: MatchingDataEntity.battleScheduleDataEntity.battleTopStageMstDataEntity.stageName,
                strRule: MatchingDataEntity.battleScheduleDataEntity.battleTopBattleMstDataEntity.ruleType.DisplayName(),
                spriteGimmickIcon: BattleEntryTopLogic.GetTrapSpriteList(MatchingDataEntity.battleScheduleDataEntity.stageTrapPriorityDataEntityList),
                battleFormat: battleFormat,
                isRandom: false
            );

            battleEntryQuickMatchTitle.SetConquestUnit(MatchingDataEntity.battleScheduleDataEntity.battleConquestCpuUnitMstEntityList);

            yield return null;
        }


        /// <summary>
        /// トラップビューを非同期にセットアップする処理
        /// </summary>
        /// <returns></returns>
		IEnumerator generateTrapViewSync()
        {
            yield return StartCoroutine(BattleEntryTopLogic.AllDownloadBattleTrap(MatchingDataEntity.battleScheduleDataEntity.stageTrapPriorityDataEntityList));
        }

        /// <summary>
        /// 占拠ユニットを非同期にセットアップする処理
        /// </summary>
        /// <returns></returns>
        IEnumerator generateConquestUnitViewSync()
        {
            yield return StartCoroutine(BattleEntryTopLogic.AllDownloadUnitChip(MatchingDataEntity.battleScheduleDataEntity.battleConquestCpuUnitMstEntityList));
        }
        /// <summary>
        /// CbOnConnectedToMaster
        /// </summary>
        private void CbOnConnectedToMaster()
        {
            QuickMatchLogic.Instance.CbOnConnectedToMaster();
        }
        /// <summary>
        /// CbOnFailedToConnectToPhoton
        /// </summary>
        private void CbOnFailedToConnectToPhoton(DisconnectCause cause)
        {
            // This only logs; no page change or exception happens here.
            ValbeTec.StaticUnityLoggerT<Debug>.LogError("[OnFailedToConnectToPhoton] サーバーへ接続できません。");
        }
        /// <summary>
        /// CbOnJoinedLobby
        /// </summary>
        private void CbOnJoinedLobby()
        {
            EntryPlayerSync.RegisterType();
            MatchingDataEntity.lobbyName = PhotonNetwork.lobby.Name;
            // A fresh context is built for each lobby join and cleared before the quick-match data
            // is written. The role stored is Master only if this client is master client at that
            // moment.
            myPhotonPlayerContext = new PhotonPlayerContext(PhotonNetwork.player);
            myPhotonPlayerContext.Clear();
            myPhotonPlayerContext.SetQuickMatchData
            (
                userId: BattleDataEntity.UserId,
                userName: BattleDataEntity.UserName,
                deckNo: MatchingDataEntity.unitDeckActiveRecord.deckNo,
                unitMstId: MatchingDataEntity.UnitMstId,
                element: MatchingDataEntity.unitMstRecord.element,
                userRoleId: PhotonNetwork.isMasterClient ? (int)BattleUserRole.Master : (int)BattleUserRole.Normal
            );
            // Joining the lobby is what starts the countdown and the room join, so the timer
            // begins only after the player data is stored.
            JoinRoomOnStart();
        }
        /// <summary>
        /// JoinRoomOnStart
        /// </summary>
        private void JoinRoomOnStart()
        {
            timer.StartCounter();
            QuickMatchLogic.Instance.JoinRoom();
        }

        /// <summary>
        /// OnPhotonCreateRoomFailed
        /// </summary>
        private void CbOnPhotonCreateRoomFailed(object[] codeAndMsg)
        {
            // codeAndMsg must hold the error code at index 0 and a string message at index 1.
            int errCode = Convert.ToInt32(codeAndMsg[0]);
            string errMsg = (string)codeAndMsg[1];
            Debug.LogFormat("[error code]{0}    [error message] {1}", errCode, errMsg);

            // Every branch ends in the same MatchingFailedException. The first four codes also log
            // which error occurred, while GameIdAlreadyExists and any other code throw without
            // that log.
            if (errCode == ErrorCode.InternalServerError)
            {
                ValbeTec.StaticUnityLoggerT<Debug>.LogError("[InternalServerError] サーバーへ接続できません。");
                throw MatchingFailedException.New("サーバーへ接続できません。");
            }
            else if (errCode == ErrorCode.ServerFull)
            {
                ValbeTec.StaticUnityLoggerT<Debug>.LogError("[ServerFull] サーバーへ接続できません。");
                throw MatchingFailedException.New("サーバーへ接続できません。");
            }
            else if (errCode == ErrorCode.UserBlocked)
            {
                ValbeTec.StaticUnityLoggerT<Debug>.LogError("[UserBlocked] サーバーへ接続できません。");
                throw MatchingFailedException.New("サーバーへ接続できません。");
            }
            else if (errCode == ErrorCode.MaxCcuReached)
            {
                ValbeTec.StaticUnityLoggerT<Debug>.LogError("[MaxCcuReached] サーバーへ接続できません。");
                throw MatchingFailedException.New("サーバーへ接続できません。");
            }
            else if (errCode == ErrorCode.GameIdAlreadyExists)
            {
                throw MatchingFailedException.New("サーバーへ接続できません。");
            }
            else
            {
                throw MatchingFailedException.New("サーバーへ接続できません。");
            }
        }
        /// <summary>
        /// OnPhotonRandomJoinFailed
        /// </summary>
        private void CbOnPhotonRandomJoinFailed(object[] codeAndMsg)
        {
            int errCode = Convert.ToInt32(codeAndMsg[0]);
            string errMsg = (string)codeAndMsg[1];
            Debug.LogFormat("[error code]{0}    [error message] {1}", errCode, errMsg);

            // The first four codes throw as they do for room creation. GameFull, GameClosed,
            // NoRandomMatchFound and GameDoesNotExist are passed to
            // QuickMatchLogic.CbOnPhotonRandomJoinFailed, and any other code is only logged above.
            if (errCode == ErrorCode.InternalServerError)
            {
                ValbeTec.StaticUnityLoggerT<Debug>.LogError("[InternalServerError] サーバーへ接続できません。");
                throw MatchingFailedException.New("サーバーへ接続できません。");
            }
            else if (errCode == ErrorCode.ServerFull)
            {
                ValbeTec.StaticUnityLoggerT<Debug>.LogError("[ServerFull] サーバーへ接続できません。");
                throw MatchingFailedException.New("サーバーへ接続できません。");
            }
            else if (errCode == ErrorCode.UserBlocked)
            {
                ValbeTec.StaticUnityLoggerT<Debug>.LogError("[UserBlocked] サーバーへ接続できません。");
                throw MatchingFailedException.New("サーバーへ接続できません。");
            }
            else if (errCode == ErrorCode.MaxCcuReached)
            {
                ValbeTec.StaticUnityLoggerT<Debug>.LogError("[MaxCcuReached] サーバーへ接続できません。");
                throw MatchingFailedException.New("サーバーへ接続できません。");
            }
            else if (errCode == ErrorCode.GameFull
                || errCode == ErrorCode.GameClosed
                || errCode == ErrorCode.NoRandomMatchFound
            || errCode == ErrorCode.GameDoesNotExist)
            {
                QuickMatchLogic.Instance.CbOnPhotonRandomJoinFailed();
            }
        }
        /// <summary>
        /// CbOnJoinedRoom
        /// </summary>
        private void CbOnJoinedRoom()
        {
            MatchingDataEntity.roomName = PhotonNetwork.room.name;
            // Every joining client sets the status to FreeMatchingEntry, but only the master
            // writes the stage and rule from its schedule data.
            PhotonRoomContext.SetStatus(MatchingStatus.FreeMatchingEntry);
            if (PhotonNetwork.isMasterClient)
            {
                PhotonRoomContext.SetStageAndRule(
                    battleMstId: MatchingDataEntity.battleScheduleDataEntity.battleTopBattleMstDataEntity.battleMstId,
                    stageMstId: MatchingDataEntity.battleScheduleDataEntity.battleTopStageMstDataEntity.stageMstId,
                    stageName: MatchingDataEntity.battleScheduleDataEntity.battleTopStageMstDataEntity.stageName,
                    rule: (BattleRuleType)MatchingDataEntity.battleScheduleDataEntity.battleTopBattleMstDataEntity.ruleType,
                    ruleName: MatchingDataEntity.battleScheduleDataEntity.battleTopBattleMstDataEntity.ruleType.DisplayName()
                );
            }
            // Clearing the lobby handler stops a later lobby join from rebuilding the player
            // context and joining another room.
            photonCallbacks.onJoinedLobby = null;
            // The room may already be ready when this client joins, so readiness is checked here
            // as well as on each new player.
            if (QuickMatchLogic.Instance.ReadyToBattle())
            {
                StartBattle();
            }
        }
        /// <summary>
        /// OnPhotonPlayerConnected
        /// </summary>
        private void CbOnPhotonPlayerConnected(PhotonPlayer newPlayer)
        {
            QuickMatchLogic.Instance.CbOnPhotonPlayerConnected(newPlayer);
            if (QuickMatchLogic.Instance.ReadyToBattle())
            {
                StartBattle();
            }
        }
        /// <summary>
        /// OnClickMatchingFailed
        /// </summary>
        public void OnClickMatchingFailed()
        {
            PhotonNetwork.Disconnect();
            // フリーマッチのやり直しには毎回新規でバトルデータを作らせる。
            // そのためにデッキ編成への導線を通させることで、一貫して処理しやすくする。
            object[] param
                = new object[]
                {
                    battleFormat,
                    battleDeckDisplayMode
                };
            // The array follows the order Show reads: format at index 0 and display mode at index
            // 1.
            BattleEntryLogic.TransitToDeckPage(param);
        }
        /// <summary>
        /// OnConnectionFail
        /// </summary>
        public void CbOnConnectionFail(DisconnectCause cause)
        {
            // Unlike a plain disconnect, a connection failure throws whether or not leaveRoom is
            // set.
            throw MatchingFailedException.New("通信が切断されました。");
        }
        /// <summary>
        /// OnDisconnectedFromPhoton
        /// </summary>
        public void CbonDisconnectedFromPhoton()
        {
            // The loading overlay is hidden before the check, so it is cleared both on a chosen
            // quit and on an unexpected drop.
            PopupManager.Instance.SetActiveLoading(false);
            if (!leaveRoom)
            {
                throw MatchingFailedException.New("通信が切断されました。");
            }
        }
        /// <summary>
        /// CbOnMasterClientSwitched
        /// </summary>
        /// <param name="newMasterClient"></param>
        private void CbOnMasterClientSwitched(PhotonPlayer newMasterClient)
        {
             // Only the client that has just become master resumes the flow; every other client
             // returns here.
             if (!PhotonNetwork.isMasterClient)
                {
                    return;
                }

            // The branches below resume from the status the previous master last wrote. For
            // CreateBattleData, StartBattle requests creation again, which goes through only while
            // this client's doGetBattleData is still false.
            if (PhotonRoomContext.Status == MatchingStatus.CreateBattleData)
            {
                //バトルデータ生成完了していないのでもう一回作りなおす。
                StartBattle();
            }
            else if (PhotonRoomContext.Status == MatchingStatus.CreateBattleDataComplete)
            {
                //バトルデータ生成完了通知RPCを送っていないので、Room内の全ユーザーがデータ取得しているか見て、強制で進むか待機か決める
                //もう一回バトルデータ生成RPCを送る必要はない
                if (myPhotonPlayerContext.BattleDataReady)
                {
                    StartCoroutine(WaitOtherPlayers());
                }
                else
                {
                    StartBattle();
                }
            }
            else if (PhotonRoomContext.Status == MatchingStatus.BattleDataDownloadCompete)
            {
                //全ユーザーがバトルデータ取得し終わった
                //バトル画面に遷移するところをまだ飛ばしていないので、継続
                photonView.RPC("rpcTransitionToGameScene", PhotonTargets.All);
            }
            else if (PhotonRoomContext.Status == MatchingStatus.BattleStarted)
            {
                //新マスタークライアントはすでにバトル画面に行っているはずなのでなにもしない
            }
            else//マッチング段階途中
            {
                // While the countdown still runs, matching is incomplete, so battle starts only
                // once QuickMatchLogic reports readiness.
                if (timer.IsRunning())
                {
                    if (QuickMatchLogic.Instance.ReadyToBattle())
                    {
                        StartBattle();
                    }
                }
                else//マッチング完了時タイマー停止してるのに状態が違う場合は全部作り直し
                {
                    StartBattle();
                }
            }

            // Logs the status and timer state at error level on every switch that this client
            // handles as master.
            StaticUnityLoggerT<Debug>.LogError("CbOnMasterClientSwitched > PhotonRoomContext.Status: " + PhotonRoomContext.Status + " タイマー停止：" + timer.IsRunning());
        }
        /// <summary>
        /// ポップアップを表示（ネットワークやAPIエラー）
        /// </summary>
        public void ShowPopup()
        {
            // OK in the failure popup retries through OnClickMatchingFailed, which sends the
            // player to the deck page.
            Action actionForOk = () =>
            {
                this.OnClickMatchingFailed();
            };

            PopupManager.Instance.MakePopup(string.Empty, objInnerMatchingFailed, PopupManager.EnumTitle.Off, actionForOk);
        }
        /// <summary>
        /// マッチング放棄ポップアップ画面
        /// </summary>
        public void ShowPopupQuitMatching()
        {
            Action actionForOk = () =>
            {
                this.TransitToBattleTopPage();
            };
            // The tips loading window opened in OnLoad is hidden before the quit popup appears.
            LoadingWindow.Instance.Hide(LoadingWindow.LoadEffectType.BattleTips);
            PopupManager.Instance.MakePopup(string.Empty, objQuitMatching, PopupManager.EnumTitle.Off, actionForOk);
        }
        /// <summary>
        /// バトルトップ画面にジャンプ
        /// </summary>
        public void TransitToBattleTopPage()
        {
            SoundManager.Instance.Play(Sound.Main.Se_Ui_Decide);
            BattleEntryLogic.TransitToBattleTopPage();
        }
        public void StartBattle()
        {
            // Every caller sets PlayerReady, but only the master goes on. The steps after that
            // move the status through BeforeCreateBattleData and CreateBattleData, and the
            // callback then sets CreateBattleDataComplete.
            PhotonRoomContext.SetStatus(MatchingStatus.PlayerReady);

            if (!PhotonNetwork.isMasterClient) return;
            QuickMatchLogic.Instance.setVisible(false);
            // AllBuffered keeps the RPC in the room buffer, so a player who joins later also stops
            // its countdown and starts the timeout timer.
            photonView.RPC("rpcStopTimer", PhotonTargets.AllBuffered);
            PhotonRoomContext.SetStatus(MatchingStatus.BeforeCreateBattleData);

            // StartBattle can be reached from room join, player connect and master switch;
            // doGetBattleData lets this instance request battle data creation only once.
            if (!doGetBattleData)
            {
                doGetBattleData = true;
                System.Action<int> actionGetBattleDataID = new System.Action<int>(
                  (battleDataId) =>
                  {
                      PhotonRoomContext.SetStatus(MatchingStatus.CreateBattleDataComplete);
                      // If the connection has dropped before the id returns, the RPC is skipped
                      // and only an error is logged.
                      if (PhotonNetwork.connected)
                      {
                          photonView.RPC("rpcGetBattleData", PhotonTargets.AllBuffered, battleDataId);
                      }
                      else
                      {
                          Debug.LogError("オフラインのためRPC送信中止");
                      }
                  }
                );
                // CreateBattleData is set just before the request, so a new master can see that
                // creation was in flight and start it again.
                PhotonRoomContext.SetStatus(MatchingStatus.CreateBattleData);
                BattleEntryLogic.CreateBattleDataQuickMatch
                (
                    callback: actionGetBattleDataID,
                    ruleType: MatchingDataEntity.battleScheduleDataEntity.battleTopBattleMstDataEntity.ruleType,
                    matchType: MatchingDataEntity.matchType,
                    battleScheduleDataEntity: MatchingDataEntity.battleScheduleDataEntity
                );
            }
        }
        /// <summary>
        /// RPC中にバトルデータ取得して使うデータ準備
        /// </summary>
        [PunRPC]
        private void rpcGetBattleData(int battleDataId)
        {
            Debug.LogFormat("[{0}]rpcGetBattleData recevied battleDataId: {1}", myPhotonPlayerContext.UserId, battleDataId);
            // Each client, the master included, loads the data in its own coroutine using the id
            // the master broadcast.
            StartCoroutine(getBattleData(battleDataId));
        }
        /// <summary>
        /// 他プレイヤーの準備完了を待ったのちに次の画面に遷移
        /// これもデータ生成はできているが、具体的な次の画面のコルーチン実行ができていないということは
        /// マスタークライアントが落ちたハズです
        /// </summary>
        IEnumerator WaitOtherPlayers()
        {
            // Polls every 0.1 seconds until every player has finished downloading. It records
            // BattleDataDownloadCompete before the RPC, so after a later master switch the new
            // master sends the transition again instead of waiting.
            while (!PhotonRoomContext.IsAllPlayerCompleteDataDownload())
            {
                yield return new WaitForSeconds(0.1f);
            }
            PhotonRoomContext.SetStatus(MatchingStatus.BattleDataDownloadCompete);
            photonView.RPC("rpcTransitionToGameScene", PhotonTargets.AllBuffered);
        }
        /// <summary>
        /// カウントダウン開始メッセージ待つのめんどくさいので飛ばします
        /// </summary>
        [PunRPC]
        private void rpcSetTimer(float count)
        {
        }

        [PunRPC]
        private void rpcStopTimer()
        {
            // Runs on every client: the countdown stops, and the timeout timer starts if one
            // exists.
            timer.StopCounter();
            objLoadingBlock.GetComponentInChildren<Text>().text = "マッチング完了";

            if (TimeoutTimerController.Instance != null)
            {
                TimeoutTimerController.Instance.StartTimer();
            }
        }
        [PunRPC]
        private void rpcTransitionToGameScene()
        {
            // BattleStarted makes a later master switch do nothing.
            PhotonRoomContext.SetStatus(MatchingStatus.BattleStarted);
            BattleEntryLogic.TransitBattleSceneAsNewGame(this, MatchingDataEntity.battleScheduleDataEntity.battleTopStageMstDataEntity.sceneName);
        }
        /// <summary>
        /// 時間内にバトルステージに行けなかった場合の処置もします。
        /// </summary>
        /// <returns></returns>
        IEnumerator getBattleData(int battleDataId)
        {
            Debug.Log("GetBattleDataEntity 開始");
            // Battle data must be set before preloading, because the unit lists below are read
            // from BattleDataEntity.
            yield return StartCoroutine(BattleEntryLogic.SetBattleDataEntity(this));
            Debug.Log("GetBattleDataEntity 終了");

            // syncCounter counts pending loads. It starts at 1 for the master data preload, whose
            // callback decrements it, and the loop below yields each frame until it reaches 0.
            int syncCounter = 1;
            System.Action actionAfterwards = new System.Action(
                () =>
                {
                    syncCounter--;
                }
            );
            StartCoroutine(BattleEntryLogic.PreLoadBattleMst(this, actionAfterwards));

            while (syncCounter > 0)
            {
                yield return null;
            }

            // The counter is reused for unit resources. With two user unit records it starts at 2,
            // and the wait ends after both preload callbacks have run; with none it is 0 and the
            // wait is skipped.
            syncCounter = BattleDataEntity.BattleUserUnitDataList.Count;
            actionAfterwards = new System.Action(
                () =>
                {
                    syncCounter--;
                }
            );
            foreach (BattleUserUnitDataRecord battleUserRecord in BattleDataEntity.BattleUserUnitDataList)
            {
                // The unit master record is matched by unitMstId to get the unique id and image
                // passed to the preload.
                UnitMstRecord unitRecord
                    = BattleDataEntity.UnitMstList
                        .Where(record => record.unitMstId == battleUserRecord.unitMstId)
                        .FirstOrDefault();
                StartCoroutine(
                    BattleEntryLogic.PreLoadUnitResource(
                        this,
                        unitRecord.unitMstId,
                        unitRecord.unitUniqueId,
                        unitRecord.image,
                        actionAfterwards
                    )
                );
            }

            while (syncCounter > 0)
            {
                yield return null;
            }

            //インスペクタのSerializableな Dictionary で設定された音ＩＤを設定する
            SoundManager.Instance.SetBattleSound(MatchingDataEntity.battleScheduleDataEntity.battleTopStageMstDataEntity.soundBattleMstId);

            //クエスト開始ログを送信(バトル開始前にバトルデータを作成)
            if (PhotonNetwork.isMasterClient)
            {
                yield return StartCoroutine(BattleEntryLogic.UpdateBattleData(BattleStatus.BattleStart));

                //クエスト開始時ロガー
                yield return StartCoroutine(BattleEntryLogic.PushQuestStartLogger(battleDataId));
            }

            // Ready is set only after all loads finish. The master then waits for every player,
            // while other clients wait for the buffered transition RPC.
            myPhotonPlayerContext.SetBattleDataReady(true);
            if (PhotonNetwork.isMasterClient)
            {
                StartCoroutine(WaitOtherPlayers());
            }
            objLoadingBlock.GetComponentInChildren<Text>().text = "バトルデータ取得中";
        }
        /// <summary>
        /// Hide
        /// Show直前に呼ばれます
        /// </summary>
        public override void Hide()
        {
            base.Hide();
            // Hides the tips loading window shown in OnLoad.
            LoadingWindow.Instance.Hide(LoadingWindow.LoadEffectType.BattleTips);
        }
        /// <summary>
        /// OnUnload
        /// </summary>
        public override void OnUnload()
        {
            base.OnUnload();
        }


        public override void OnFinishTransition()
        {
            // Re-enables BackPage after each page transition.
            onBackButtonClickFlag = false;
        }
        /// <summary>
        /// OnClickBackButton
        /// </summary>
        public override void BackPage()
        {
            if (!onBackButtonClickFlag)
            {
                onBackButtonClickFlag = true;
                // Quitting is allowed only while matching is incomplete and the countdown has time
                // left. Otherwise the press does nothing, but the flag stays set until the next
                // transition.
                if (!QuickMatchLogic.Instance.ReadyToBattle() && timer.count > 0)
                {
                    // leaveRoom is set before Disconnect, so the disconnect callback treats this
                    // as a chosen quit and does not throw.
                    leaveRoom = true;
                    timer.StopCounter();
                    if (TimeoutTimerController.Instance != null)
                    {
                        TimeoutTimerController.Instance.StopTimer();
                    }
                    QuickMatchLogic.Instance.Disconnect();
                    ShowPopupQuitMatching();
                }
            }
        }

        void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                // Pausing disconnects at once. Because leaveRoom stays unset unless the player
                // quit, the disconnect callback, when it runs, raises the matching failure.
                PhotonNetwork.Disconnect();
            }
        }

    }
}
