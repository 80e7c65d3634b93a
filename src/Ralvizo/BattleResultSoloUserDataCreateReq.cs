/*
 * Request sending one solo user result record, a battle id and checksum string.
 */
namespace Ralvizo {
	public class BattleResultSoloUserDataCreateReq : Lorroren.Http.ReqBase {
		public BattleResultSoloUserDataRecord battleResultSoloUserData;
	    public int battleDataId;
	    public string checkSum;
	}
}
