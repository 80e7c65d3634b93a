/*
 * Sets up private battle rooms on Photon by asking the matching service for a room number, storing
 * the returned owner, room, stage and rule in MatchingDataEntity, then creating a hidden room
 * under that number. Creating, joining and lobby entry all use the same SQL-type lobby.
 */
using UnityEngine;
using System.Collections;

namespace Ralvizo
{
    public class BattleEntryPrivateMatchLogic : BasePhotonManager<BattleEntryPrivateMatchLogic>
    { 
        /// <summary>
        /// The lobby name is the shared prefix plus the Private match type name.
        /// </summary>
        string getLobbyName() { return GetLobbyNamePrefix() + BattleMatchType.Private.ToString(); }

        protected override TypedLobby getLobby()
        {
            return new TypedLobby (getLobbyName (), LobbyType.SqlLobby);
        }

        protected override RoomOptions getRoomOptions()
        {
            RoomOptions roomOptions = new RoomOptions ();
            roomOptions.isOpen = true;
            // An invisible room is left out of lobby listings, so other players can only enter it
            // by its room number through JoinOrCreateRoom.
            roomOptions.isVisible = false;
            roomOptions.maxPlayers = (byte) MatchingDataEntity.maxPlayers;
            roomOptions.customRoomProperties = new ExitGames.Client.Photon.Hashtable ();
            return roomOptions;
        }

        public void CbOnPhotonPlayerConnected(PhotonPlayer newPlayer) 
        {
            this.SwitchMaster (newPlayer);
        }

        public void CreateRoom()
        {
            // The room is created only in the callback, after the response fields have been
            // stored.
            GroupMatchingService.PublishRoomNo (BattleFormat.Private,
                MatchingDataEntity.battlePrivateSelectStageEntity.stageEntity.stageId,
                MatchingDataEntity.battlePrivateSelectStageEntity.battleRuleEntity.ruleId,
                (res) => {
                    MatchingDataEntity.roomOwner = res.userId;
                    MatchingDataEntity.roomName = res.roomNo;
                    MatchingDataEntity.stageId = res.stageId;
                    MatchingDataEntity.ruleId = res.ruleId;
                    CreateRoom (res.roomNo);
                }
            );
        }

        public void CreateRoom(string roomName)
        {
            PhotonNetwork.CreateRoom (roomName, getRoomOptions(), getLobby());
        }

        public void JoinOrCreateRoom(string roomName)
        {
            PhotonNetwork.JoinOrCreateRoom (roomName, getRoomOptions(), getLobby());
        }

        public void CbOnConnectedToMaster()
        {
            PhotonNetwork.JoinLobby (getLobby ());
        }

        public override void SwitchMaster(PhotonPlayer player)
        {

        }
    }
}
