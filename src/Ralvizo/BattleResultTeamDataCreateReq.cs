/*
 * Request sending team result records with a battle id and checksum string.
 */
namespace Ralvizo {
	public class BattleResultTeamDataCreateReq : Lorroren.Http.ReqBase {
		public BattleResultTeamDataRecord[] battleResultTeamDataList;
		public int battleDataId;
		public string checkSum;
	}
}
