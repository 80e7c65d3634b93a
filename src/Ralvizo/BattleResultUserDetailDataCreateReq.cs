/*
 * Request sending user detail result records, a battle id and checksum.
 */
namespace Ralvizo {
	public class BattleResultUserDetailDataCreateReq : Lorroren.Http.ReqBase {
		public BattleResultUserDetailDataRecord[] battleResultUserDetailDataList;
		public int battleDataId;
		public string checkSum;
	}
}
