/*
 * Request sending user result records with a battle id and checksum string.
 */
namespace Ralvizo {
	public class BattleResultUserDataCreateReq : Lorroren.Http.ReqBase {
		public BattleResultUserDataRecord[] battleResultUserDataList;
		public int battleDataId;
		public string checkSum;
	}
}
