/*
 * Runs the Photon side of a battle. Initialize registers the custom serialization types, wires the
 * Photon callbacks and the clock tick, and then, unless the room says the battle has already
 * started, starts a coroutine that waits until every player is ready. Readiness arrives per user
 * id through an RPC; the master client then sends a buffered RPC that starts the battle on each
 * client and marks the room as playing. On a master switch, the new master restarts the readiness
 * check if needed and takes over the CPU units. Disconnect and reconnect callbacks take the
 * affected unit out of play, and the master records the player for the results and runs the death
 * process. Each clock tick also drives a custom ping measurement, which is published when the
 * battle ends.
 */
namespace Ralvizo {

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NetworkController : PhotonSingletonMonoBehaviour<NetworkController> {

    // Clock
    ClockModel clock;

    // Photon Callback
    PhotonCallbacks photonCallbacks = null;

    // Ping計測用のクラス
    CustomPhotonRttStats photonRttStats = null;
    public CustomPhotonRttStats PhotonRttStats { get { return photonRttStats; } }

    // True while checkAllUserReady is running on this client
    bool isCheckingAllUserReady = false;

    /// <summary>
    /// Each call adds another PhotonCallbacks component with its own handlers, so this is meant to
    /// run once per battle.
    /// </summary>
    public void Initialize(ClockModel clock, CustomPhotonRttStats photonRttStats) {
        this.clock = clock;

        this.clock.Register(UpdateClock);

        // シリアライズするカスタムタイプの登録
        // (Ping, もし追加で送信するものがある場合は、カスタムタイプを追加して登録していくことになる)
        PlayerResultSync.RegisterType();
        // These types must be registered before any of their values are sent or received through
        // Photon.
        UnitSyncValues.RegisterCustomType();
        CustomPhotonRttStatsSyncValues.RegisterCustomType();

        // コールバック初期化
        photonCallbacks = gameObject.AddComponent<PhotonCallbacks>();

        // マスタークライアント切り替わった時のイベント
        photonCallbacks.onMasterClientSwitched += masterClientSwitched;

        // (ネットワークエラー系)
        photonCallbacks.onConnectionFail += connectionFail;
        photonCallbacks.onFailedToConnectToPhoton += failedToConnectToPhoton;    // サーバー再接続エラー
        photonCallbacks.onDisconnectedFromPhoton += disconnectedFromPhoton;

        // 途中でプレイヤーが切断した時のイベント
        photonCallbacks.onPhotonPlayerDisconnected += playerDisconnected;
        // 途中でプレイヤーが再接続したときに発生
        photonCallbacks.onPhotonPlayerConnected += playerReConnected;

        this.photonRttStats = photonRttStats;

        // A client that arrives after the battle has started skips the readiness wait; because the
        // start RPC is buffered, it still receives the start order.
        if(PhotonRoomContext.HasBattleStarted){
            return;
        }

        // ready for battle
        StartCoroutine(checkAllUserReady());
    }

    /// <summary>
    /// Runs on every client, but only the master client sends the start order; it is started again on a
    /// new master if the battle has not started and it is not already running.
    /// </summary>
    IEnumerator checkAllUserReady() {
        // The flag lets masterClientSwitched avoid starting a second copy of this coroutine while
        // this one is still waiting.
        isCheckingAllUserReady = true;
        if(PhotonSingletonMonoBehaviour<BattleController>.Instance.MatchType != BattleMatchType.Solo){
            RalvizoSingletonMonoBehaviour<BattleDirection>.Instance.SetPlayerConnecStatusBlockActive(true);
            // By default the target count is the whole player list, including CPU players.
            var count = PhotonSingletonMonoBehaviour<PlayerController>.Instance.AllPlayerList.Count;

            var run = true;
            // In conquest only team 1 readiness is shown, against half the list; for example, six
            // players give a target of 3.
            if(BattleDataEntity.Rule == BattleRuleType.Conquest){
                count /= 2;
            }

            // 全員が準備完了状態になるまで待機
            while(!PhotonSingletonMonoBehaviour<PlayerController>.Instance.IsReadyForBattleAllPlayer){
                // The run flag stops the timeout timer at most once, as soon as this client's own
                // player is ready and a timer exists.
                if(run && PhotonSingletonMonoBehaviour<PlayerController>.Instance.MyPlayer.IsReadyForBattle && RalvizoSingletonMonoBehaviour<TimeoutTimerController>.Instance != null){
                    run = false;
                    RalvizoSingletonMonoBehaviour<TimeoutTimerController>.Instance.StopTimer();
                }

                if(BattleDataEntity.Rule == BattleRuleType.Conquest){
                    RalvizoSingletonMonoBehaviour<BattleDirection>.Instance.SetPlayerConnecStatus(PhotonSingletonMonoBehaviour<PlayerController>.Instance.AllPlayerList.Where(player => player.TeamId == 1).Where(player => player.IsReadyForBattle).Count(), count);
                }else{
                    RalvizoSingletonMonoBehaviour<BattleDirection>.Instance.SetPlayerConnecStatus(PhotonSingletonMonoBehaviour<PlayerController>.Instance.AllPlayerList.Where(player => player.IsReadyForBattle).Count(), count);
                }
                // Re-checks readiness once per frame, with no time limit in this loop.
                yield return null;
            }

            // Shows a full count, such as 3/3, for half a second before the status block is
            // hidden.
            RalvizoSingletonMonoBehaviour<BattleDirection>.Instance.SetPlayerConnecStatus(count, count);
            yield return new WaitForSeconds(0.5f);
            // This covers the case where the loop never ran the stop, for example when everyone
            // was already ready on the first check.
            if(run && RalvizoSingletonMonoBehaviour<TimeoutTimerController>.Instance != null){
                RalvizoSingletonMonoBehaviour<TimeoutTimerController>.Instance.StopTimer();
            }
        }else{
            // 全員が準備完了状態になるまで待機
            while(!PhotonSingletonMonoBehaviour<PlayerController>.Instance.IsReadyForBattleAllPlayer){
                yield return null;
            }
        }

        // バトル開始指示
        if (PhotonNetwork.isMasterClient) {
            // Only the master sends the start. AllBuffered also delivers it to clients that join
            // later, so the battle starts on every client, including the sender.
            photonView.RPC("orderBattleStart", PhotonTargets.AllBuffered);
        }

        if(PhotonSingletonMonoBehaviour<BattleController>.Instance.MatchType != BattleMatchType.Solo){
            RalvizoSingletonMonoBehaviour<BattleDirection>.Instance.SetPlayerConnecStatusBlockActive(false);
        }
        // Clearing the flag lets a later master switch restart the check if the battle still has
        // not started.
        isCheckingAllUserReady = false;
    }

    /// <summary>
    /// The player model for this user may not exist yet on the receiving client, so readiness is
    /// applied by a polling coroutine.
    /// </summary>
    [PunRPC]
    public void RpcReadyForBattleWithUserId(int userId) {
        StartCoroutine(readyForBattle(userId));
    }

    // UserIdに対応するPlayerが生成されるまで待ち、ready for battleにセットする
    IEnumerator readyForBattle(int userId) {
        PlayerModel player = null;
        // Polls every 0.2 seconds, without limit, until the player model for the user id exists.
        while (player == null) {
            player = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayerByUserId(userId);
            yield return new WaitForSeconds(0.2f);
        }

        player.ReadyForBattle();
    }

    // バトル開始
    [PunRPC]
    void orderBattleStart() {
        Debug.Log("orderBattleStart");
        // Runs on each client that receives the buffered RPC, so every client starts its own
        // battle.
        PhotonSingletonMonoBehaviour<BattleController>.Instance.BattleStart();

        // バトル開始(バトル終了後に再接続しようとしているユーザーに対応する為に追加)
        PhotonRoomContext.SetStatus(MatchingStatus.BattlePlaying);
    }

    // マスタークライアントが退出した時
    void masterClientSwitched(PhotonPlayer newMasterClient) {
        Debug.Log("########### NetworkController > masterClientSwitched > PhotonRoomContext.Status: " + PhotonRoomContext.Status);

        // バトル中に抜けた人たちが新しいマスタークライアントの時はreturn
        if(!BattleBootstrap.Initialized){
            return;
        }

        // すでに他の人が変わったマスタークライアントだった時はreturn
        if (newMasterClient != PhotonNetwork.player) {
            return;
        }

        // バトル開始していない場合は、再度全員準備完了かどうか確認する処理を呼び出す
        if (!PhotonSingletonMonoBehaviour<BattleController>.Instance.HasBattleStarted && !isCheckingAllUserReady) {
            // This runs only when this client just became master; the flag prevents a duplicate if
            // its own check is still running.
            StartCoroutine(checkAllUserReady());
        }

        // マスタークライアント切り替え時に、命令なしのCPUの管理権限は新しいマスタークライアントに持たせる
        foreach (var player in PhotonSingletonMonoBehaviour<PlayerController>.Instance.CpuPlayerList) {
            // CpuPlayerList builds a fresh list. For each CPU, the new master claims both the
            // movement and skill views, turns physics back on by making the body non-kinematic,
            // and switches on its AI.
            player.UnitModel.PhotonView.RequestOwnership();
            player.UnitModel.PhotonSkillView.RequestOwnership();

            player.UnitModel.PhotonView.GetComponent<Rigidbody2D>().isKinematic = false;

            player.UnitModel.Unit.unitAI.SetActiveAI(true);
        }
    }

    // 接続失敗
    void connectionFail(DisconnectCause cause) {
        Debug.LogError("connectionFail: " + cause);
        // Any connection failure during the battle opens the connection-failed popup.
        RalvizoSingletonMonoBehaviour<BattleUiController>.Instance.OpenPopupConnectionFail();
    }

    // photonサーバ再接続時エラー
    void failedToConnectToPhoton(DisconnectCause cause) {
        Debug.LogError("failedToConnectToPhoton: " + cause);
    }

    void disconnectedFromPhoton() {
        Debug.Log("disconnectedFromPhoton");

        // A player who retired on purpose is not shown the connection-failed popup.
        if(!PhotonSingletonMonoBehaviour<BattleController>.Instance.isRetire){
            RalvizoSingletonMonoBehaviour<BattleUiController>.Instance.OpenPopupConnectionFail();
        }
    }

    // プレイヤー切断時
    void playerDisconnected(PhotonPlayer photonPlayer) {
        // The context wraps the PhotonPlayer to read its user id.
        var ppc = new PhotonPlayerContext(photonPlayer);
        Debug.Log("playerDisconnected userId: " + ppc.UserId);

        // バトル終了時にキャラを生成する処理と当たるタイミングの時か（タイミングによっては当たらないこともある）
        if(!BattleBootstrap.Initialized){
            Debug.LogErrorFormat("バトル初期化前切断ユーザー userId: {0}", ppc.UserId);
            return;
        }

        // The disconnected user is expected to be in the player list, because the fields read
        // below are used without a null check.
        var player = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayerByUserId(ppc.UserId);

        // For a player who had become ready, every client turns the unit's AI on and freezes its
        // physics by making the body kinematic.
        if(player.IsReadyForBattle){
            player.UnitModel.Unit.unitAI.SetActiveAI(true);
            player.UnitModel.PhotonView.GetComponent<Rigidbody2D>().isKinematic = true;
        }

        // Only the master records the leave and runs the death process, so it happens once and not
        // once per client.
        if (PhotonNetwork.isMasterClient) {
            // 退出したプレイヤーを追加(リザルトで表示)
            PhotonRoomContext.AddDisconnectPlayer(player.UserId);

            if(player.IsReadyForBattle){
                // The last attacker is cleared first, so the death process sees no attacker for
                // this unit.
                player.PlayerPoint.ClearLastAttacker();
                PhotonSingletonMonoBehaviour<Death>.Instance.UnitDeathProcess(player, Vector3.zero);
            }
        }
    }

    // プレイヤー再接続時
    void playerReConnected(PhotonPlayer photonPlayer) {
        var ppc = new PhotonPlayerContext(photonPlayer);

        Debug.LogWarning("playerReConnected userId: " + ppc.UserId);

        // ほぼ起こらないけど、バトル終了時にキャラを生成する処理と当たるタイミングの時か（タイミングによっては当たらないこともある）
        if(!BattleBootstrap.Initialized){
            return;
        }

        var player = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayerByUserId(ppc.UserId);

        // 再接続時のユニットは操作不能にしておくし、死亡もさせる
        player.UnitModel.Unit.unitAI.SetActiveAI(false);
        player.UnitModel.PhotonView.GetComponent<SpringInput>().SetActiveInput(false);
        player.UnitModel.PhotonView.GetComponent<Rigidbody2D>().isKinematic = true;

        if (PhotonNetwork.isMasterClient) {
            // 再接続したプレイヤーを追加(リザルトで表示)
            PhotonRoomContext.AddReconnectPlayer(player.UserId);

            // As with a disconnect, only the master records the player and runs the death process,
            // after clearing the last attacker.
            player.PlayerPoint.ClearLastAttacker();
            PhotonSingletonMonoBehaviour<Death>.Instance.UnitDeathProcess(player, Vector3.zero);
        }
    }

    // Photon標準のpingではなく、自前で計ったpingを計測する
    public void UpdateClock(ClockModel model) {
        // Measurement starts lazily on the first clock tick after Initialize.
        if(!photonRttStats.IsStarted){
            photonRttStats.MeasureStart();
        }

        // バトル終了時に計測処理を終了する
        if(PhotonSingletonMonoBehaviour<BattleController>.Instance.HasBattleEnded && !photonRttStats.IsEnded){
            photonRttStats.MeasureStop();

            var ppc = new PhotonPlayerContext(PhotonNetwork.player);
            // バトル終了時に計測結果を自分のプレイヤープロパティに設定する(他プレイヤーに送信)
            // ※バトル終了してから10秒経ってから計測終了しているので計測結果は10秒遅れて送ることになる
            ppc.SetPhotonRttStats(photonRttStats.CreateSyncValues());
        }
    }
}

}  // end namespace
