/*
 * Photon matchmaking for free-format quick matches. After connecting to the master server it joins
 * an SQL lobby whose name encodes the player group and the battle. It then tries random joins
 * filtered by division and format, and once the retry budget runs out it asks the server for a
 * room number and creates a room. Rooms expose the properties C0 and C1 to the lobby so the
 * random-join filter can match them.
 */
using UnityEngine;
using Ralvizo;
using Lorroren.Common;

namespace Ralvizo
{
	public class QuickMatchLogic : BasePhotonManager<QuickMatchLogic> {

		private int retryCount;

		/// <summary>
		/// Builds the name as idMarge + keyMarge + prefix + format + battle master id; e.g. a guide
		/// match for a flagged player starts with "GUIDE_", the user id, "_BK", so such players
		/// only meet rooms in their own lobby.
		/// </summary>
		private string getLobbyName()
		{
			string idMarge = string.Empty;
			string keyMarge = string.Empty;

			if(isDirtyPlayer())
			{
				keyMarge = "BK";
			}

			if(MatchingDataEntity.matchType == (int)BattleMatchType.Guide)
			{
				idMarge = "GUIDE_"+AppUtilty.UserId + "_";
			}

			return idMarge + keyMarge + GetLobbyNamePrefix() + BattleFormat.Free + MatchingDataEntity.battleScheduleDataEntity.battleTopBattleMstDataEntity.battleMstId;
		}

		protected override TypedLobby getLobby()
		{
			return new TypedLobby(getLobbyName(), LobbyType.SqlLobby);
		}

		/// <summary>
		/// In Conquest the room holds half of maxPlayers (CPUs fill the rest), so 4 players makes a room of 2.
		/// </summary>
		protected override RoomOptions getRoomOptions()
		{
			RoomOptions a = new RoomOptions();

			a.isOpen = true;
			a.isVisible = true;
			if(MatchingDataEntity.ruleId == (int)BattleRuleType.Conquest){
				a.maxPlayers = (byte)(MatchingDataEntity.maxPlayers / 2);
			}else{
				a.maxPlayers = (byte)MatchingDataEntity.maxPlayers;
			}

			a.customRoomProperties = new ExitGames.Client.Photon.Hashtable();
			a.customRoomProperties.Add("C0", MatchingDataEntity.playerDivision);
			a.customRoomProperties.Add("C1", BattleFormat.Free.ToString());

			// Listing these keys makes them visible to the lobby, which the SQL filter in JoinRoom
			// relies on.
			a.customRoomPropertiesForLobby = new string[] { "C0", "C1" ,};

			return a; 
		}

		public void CbOnConnectedToMaster()
		{
			// The retry budget is reset on every connection to the master server.
			retryCount = MatchingDataEntity.maxRetryCount;

			PhotonNetwork.JoinLobby(getLobby());
		}

		public void JoinRoom()
		{
			string sqlLobbyFilter = string.Format("C0=\"{0}\" AND C1=\"{1}\"", MatchingDataEntity.playerDivision, BattleFormat.Free);

			// The filter must use the same C0 and C1 values that getRoomOptions stores. It passes
			// maxPlayers from getRoomOptions, with the Conquest halving.
			PhotonNetwork.JoinRandomRoom(null, (byte)getRoomOptions().maxPlayers, MatchmakingMode.FillRoom, getLobby(), sqlLobbyFilter);
		}

		public void JoinRoom(string roomName)
		{
		 	PhotonNetwork.JoinOrCreateRoom(roomName, getRoomOptions(), getLobby());
		}

		public void CreateRoom()
		{
			// The room is created only when the service callback returns its room number, and is
			// created under that number.
			GroupMatchingService.PublishRoomNo(BattleFormat.Free, MatchingDataEntity.battleScheduleDataEntity.battleTopStageMstDataEntity.stageMstId, MatchingDataEntity.battleScheduleDataEntity.battleTopBattleMstDataEntity.ruleType, (BattleRoomNoRes res) => {
				
				PhotonNetwork.CreateRoom(res.roomNo, getRoomOptions(), getLobby());

			});
		}

		public void CbOnPhotonRandomJoinFailed()
		{
			// Retries while the budget is positive, then creates a room; e.g. maxRetryCount 2
			// gives two retries and a new room on the third failure, and every later failure also
			// creates, since the count keeps falling below zero.
			if(retryCount>0)
			{
				JoinRoom();
			}else
			{
				CreateRoom();
			}

			retryCount--;
		}
		
		public void CbOnLeftRoom()
		{

		}

		public void CbOnPhotonPlayerConnected(PhotonPlayer newPlayer)
		{
			// Every newly connected player is passed to SwitchMaster.
			SwitchMaster(newPlayer);
		}
	}
}
