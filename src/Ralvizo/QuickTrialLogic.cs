/*
 * Quick-trial matchmaking over Photon. Join picks a random retry budget and tries a random room in
 * the "FreeTrial" SQL lobby whose properties match the player's division and the Free format. Each
 * reported random-join failure retries until the budget is used up; then a room number is
 * requested from GroupMatchingService and a room is created under it. When a player connects, the
 * master client hands its role to the newcomer if the newcomer's round-trip time is lower.
 */
using Lorroren.Common;
using ExitGames.Client.Photon;
using ValbeTec;
using System.Collections;
using UnityEngine;

namespace Ralvizo
{
    public class QuickTrialLogic : BasePhotonManager<QuickMatchLogic>
    {
        //--------------------------------------------------
        // フィールド
        //--------------------------------------------------
        private int retryCount;

        //--------------------------------------------------
        // 機能(外部呼び出しメソッド等)
        //--------------------------------------------------
        /// <summary>
        /// ルーム参加
        /// ・参加できるルームがあるかどうかを試みる
        /// </summary>
        public void Join()
        {
            // 検索回数の設定
            MatchingDataEntity.maxRetryCount = Random.Range(1, MatchingDataEntity.maxRetryCount + 1);
            // maxRetryCount has just been replaced by a random value from 1 to its old maximum
            // (the int Random.Range excludes its upper bound, hence the +1), so 5 gives 1 to 5.
            // Later Joins draw from no more than this value.
            retryCount = MatchingDataEntity.maxRetryCount;

            JoinRoom();
        }

        //--------------------------------------------------
        // 機能(内部メソッド等)
        //--------------------------------------------------
        /// <summary>
        /// 基底メソッドの実装 : ルーム作成/参加に必要となるロビー情報を取得
        /// </summary>
        /// <returns></returns>
        protected override TypedLobby getLobby()
        {
            return new TypedLobby(BattleFormat.Free.ToString() + "Trial", LobbyType.SqlLobby);
        }

        /// <summary>
        /// 基底メソッドの実装 : ルーム作成/参加に必要となるルーム情報を取得
        /// </summary>
        /// <returns></returns>
        protected override RoomOptions getRoomOptions()
        {
            var roomOptions = new RoomOptions();
            roomOptions.isOpen = true;
            roomOptions.isVisible = true;
            roomOptions.maxPlayers = (byte)MatchingDataEntity.maxPlayers;
            roomOptions.customRoomProperties = new ExitGames.Client.Photon.Hashtable();
            // C0 and C1 follow Photon's naming for SQL-filterable lobby properties, and listing
            // them in customRoomPropertiesForLobby exposes them to the filter in JoinRoom.
            roomOptions.customRoomProperties.Add("C0", MatchingDataEntity.playerDivision);
            roomOptions.customRoomProperties.Add("C1", BattleFormat.Free.ToString());
            roomOptions.customRoomPropertiesForLobby = new string[] { "C0", "C1" };
            return roomOptions;
        }

        /// <summary>
        /// ルーム参加
        /// </summary>
        public void JoinRoom()
        {
            // 指定したルーム落ち着き先を指定して、その落ち着き先のロビーへ部屋名検索を行う
            string selectSql = string.Format("C0=\"{0}\" AND C1=\"{1}\"", MatchingDataEntity.playerDivision, BattleFormat.Free.ToString());
            // The filter compares C0 with the division and C1 with "Free", for example C0="3" AND
            // C1="Free" for division 3. FillRoom fills the oldest matching room first.
            PhotonNetwork.JoinRandomRoom(null, (byte)MatchingDataEntity.maxPlayers, MatchmakingMode.FillRoom, getLobby(), selectSql);
        }

        /// <summary>
        /// ルーム作成
        /// ※ルームNo払い出し処理付き
        /// </summary>
        public void CreateRoom()
        {
            GroupMatchingService.PublishRoomNo(
                BattleFormat.Free,
                0, // quick は部屋単位の管理をしない
                (int)MatchingDataEntity.RuleType,
                (res) =>
                {
                    // The published room number becomes the Photon room name, and the room gets
                    // the same options and lobby so that later searches can find it.
                    PhotonNetwork.CreateRoom(res.roomNo, getRoomOptions(), getLobby());
                });
        }

        /// <summary>
        /// ルーム名指定してルームに参加
        /// </summary>
        /// <param name="roomName">指定するルーム名</param>
        public void JoinRoom(string roomName)
        {
            PhotonNetwork.JoinOrCreateRoom(roomName, getRoomOptions(), getLobby());
        }

        /// <summary>
        /// photon イベントハンドラ : マスターサーバーへの接続が成功した時
        /// </summary>
        public void CbOnConnectedToMaster()
        {
            PhotonNetwork.JoinLobby(getLobby());
        }

        /// <summary>
        /// photon イベントハンドラ : maintanance 未実装
        /// </summary>
        public void CbOnJoinedLobby()
        {
        }

        /// <summary>
        /// photon イベントハンドラ : maintanance 未実装
        /// </summary>
        public void CbOnJoinedRoom()
        {
        }

        /// <summary>
        /// photon イベントハンドラ : ランダムなルームへの参加の失敗
        /// </summary>
        public void CbOnPhotonRandomJoinFailed()
        {
            // 制限回数を満たしてない場合はリトライ
            if (retryCount > 0)
            { // リトライ : クイック部屋取得
                // A retryCount of 2 gives two more random joins (2 to 1, 1 to 0) and then, at 0, a
                // room creation. The decrement below runs after the call is issued.
                JoinRoom();
            }
            else
            { // リトライ不可 : ルーム取得に失敗したのでクイック部屋作成
                CreateRoom();
            }
            retryCount = retryCount - 1;
        }

        /// <summary>
        /// photon イベントハンドラ : maintanance 未実装
        /// </summary>
        public void CbOnLeftRoom()
        {
        }

        /// <summary>
        /// photon イベントハンドラ : プレイヤ接続イベント
        /// </summary>
        public void CbOnPhotonPlayerConnected(PhotonPlayer newPlayer)
        {
            if (!PhotonNetwork.isMasterClient)
            {
                return;
            }

            // RTT values are read from custom properties through ToString and int.Parse, so they
            // must hold text that parses as an integer.
            var masterRtt = int.Parse(PhotonNetwork.player.customProperties[PhotonPlayerContext.IndexPlayer.RTT.ToString()].ToString());
            var newPlayerRtt = int.Parse(newPlayer.customProperties[PhotonPlayerContext.IndexPlayer.RTT.ToString()].ToString());
            // 新しく接続されたプレイヤーがマスターの RTT 値より小さい値だったら, マスタークライアントを交換する
            if (masterRtt > 10 && newPlayerRtt < masterRtt)
            {
                // Handover needs the master's RTT above 10 and the newcomer's RTT lower than it. A
                // master at 40 with a newcomer at 25 switches; a master at 8 never hands over.
                PhotonNetwork.SetMasterClient(newPlayer);
            }
        }

        /// <summary>
        /// photon イベントハンドラ : maintanance 未実装
        /// </summary>
        public void CbOnMasterClientSwitched(PhotonPlayer newMasterClient)
        {
        }
    }
}
