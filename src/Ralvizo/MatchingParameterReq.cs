/*
 * Request carrying a battle match type and four room and player counts, buildable empty or from
 * all five values at once.
 */
namespace Ralvizo {
    public class MatchingParameterReq : Lorroren.Http.ReqBase {
		public string battleMatchType;
		public int countOfRooms;
		public int countOfPlayers;
		public int countOfPlayersOnMaster;
		public int countOfPlayersInRooms;

		public MatchingParameterReq() {}
		/// <summary>
		/// Copies each argument to the field of the same name, in the same order.
		/// </summary>
		public MatchingParameterReq(string battleMatchType, int countOfRooms, int countOfPlayers, int countOfPlayersOnMaster, int countOfPlayersInRooms) {
			this.battleMatchType = battleMatchType;
			this.countOfRooms = countOfRooms;
			this.countOfPlayers = countOfPlayers;
			this.countOfPlayersOnMaster = countOfPlayersOnMaster;
			this.countOfPlayersInRooms = countOfPlayersInRooms;
		}
    }
}
