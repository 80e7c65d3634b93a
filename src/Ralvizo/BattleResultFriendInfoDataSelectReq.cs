/*
 * Request identifying a battle, a user and a user unit (long id) for friend info.
 */
namespace Ralvizo {
	public class BattleResultFriendInfoDataSelectReq : Lorroren.Http.ReqBase {
		public int battleDataId;
		public int userId;
		public long userUnitId;
	}
}
