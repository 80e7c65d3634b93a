/*
 * Photon room and lobby handling for free-format party matches. Lobbies are SQL lobbies named from
 * a prefix, the Free format and the battle master id. The parameterless CreateRoom first asks
 * GroupMatchingService for a room number and stores the reply in MatchingDataEntity. Only then
 * does it create the Photon room, in a "BK"-prefixed lobby when isDirtyPlayer is true. Rooms start
 * hidden, with half the match's player count. When a player connects, the master client hands over
 * the master role if that player's role is 1.
 */
using UnityEngine;
using System.Collections;
using Lorroren.Common;

namespace Ralvizo
{
	public class PartyMatchLogic : BasePhotonManager<PartyMatchLogic>
	{
		public void JoinRoom(string roomName)
		{
			PhotonNetwork.JoinRoom(roomName);
		}

		string getLobbyName()
		{
			var s = GetLobbyNamePrefix() + BattleFormat.Free.ToString() + MatchingDataEntity.battleScheduleDataEntity.battleTopBattleMstDataEntity.battleMstId;
			return s;
		}

		protected override TypedLobby getLobby()
		{
			return new TypedLobby(getLobbyName(), LobbyType.SqlLobby);
		}

		protected TypedLobby getLobby(bool isDirty)
		{
			var prefix = string.Empty;
			if(isDirty)
			{
				// The prefix gives a separate lobby name, so these rooms are kept apart from the
				// plain lobby that JoinOrCreateRoom and CbOnConnectedToMaster use.
				prefix = "BK";
			}
			return new TypedLobby(prefix + getLobbyName(), LobbyType.SqlLobby);
		}

		protected override RoomOptions getRoomOptions()
		{
			var roomOption = new RoomOptions();
			roomOption.isOpen = true;
			roomOption.isVisible = false;
			// Integer division: 8 gives 4, 7 gives 3.
			roomOption.maxPlayers = (byte)(MatchingDataEntity.maxPlayers/2);
			roomOption.customRoomProperties = new ExitGames.Client.Photon.Hashtable();
			roomOption.customRoomProperties.Add("C0",MatchingDataEntity.playerDivision);
			roomOption.customRoomProperties.Add("C1",BattleFormat.Free.ToString());
			// Only keys listed here are sent to the lobby, so SQL lobby filters can match on C0
			// and C1.
			roomOption.customRoomPropertiesForLobby = new string[]{"C0","C1"};
			return roomOption;
		}

		public void JoinOrCreateRoom(string roomName)
		{
			PhotonNetwork.JoinOrCreateRoom(roomName, getRoomOptions(), getLobby());
		}

		public void CreateRoom()
		{
			GroupMatchingService.PublishRoomNo(BattleFormat.Free
				,MatchingDataEntity.battleScheduleDataEntity.battleTopStageMstDataEntity.stageMstId
				,MatchingDataEntity.battleScheduleDataEntity.battleTopBattleMstDataEntity.ruleType
			                                 , delegate(BattleRoomNoRes res)
			                                 {
				MatchingDataEntity.roomOwner = res.userId;
				MatchingDataEntity.roomName = res.roomNo;
				MatchingDataEntity.stageId = res.stageId;
				MatchingDataEntity.ruleId = res.ruleId;
				CreateRoom( res.roomNo );
			});
		}

		public void CreateRoom(string roomName)
		{
			PhotonNetwork.CreateRoom(roomName, getRoomOptions(), getLobby(isDirtyPlayer()));
		}

		public void CbOnConnectedToMaster()
		{
			PhotonNetwork.JoinLobby(getLobby());
		}

		public void CbOnPhotonPlayerConnected (PhotonPlayer newPlayer)
		{
			SwitchMaster(newPlayer);
		}

		//ルーム選定にDidFindRoomを使っていたがタイミングの問題上のおかげで不具合が出ることがあるので引数でルーム名を渡してJoinRoomするように変更
		public IEnumerator JoinPartyRoom( string roomName)
		{
			// CanJoinRoom is polled every half second. time passes 5 on the eleventh check (5.5),
			// so after about 5.5 seconds the coroutine ends without joining or reporting.
			var time = 0f;
			var wait = true;
			while(wait)
			{
				if(CanJoinRoom())
				{
					JoinRoom(roomName);
					yield break;
				}
				time += 0.5f;
				if(time > 5f) //5s wait
					wait = false;
				yield return new WaitForSeconds(0.5f);
			}
		}

		public override void SwitchMaster( PhotonPlayer player )
		{
			// Only the current master may reassign the master role; other clients do nothing.
			if (!PhotonNetwork.isMasterClient)
			{
				return;
			}

			var playerContext = new PhotonPlayerContext (player );
			// Players whose role is not 1 never receive the master role.
			if (playerContext.UserRole != 1) { //user
				return;
			}

			PhotonNetwork.SetMasterClient (player);
		}
	}
}
