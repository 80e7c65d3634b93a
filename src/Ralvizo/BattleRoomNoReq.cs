/*
 * Request with a room number, battle format, stage id and rule id.
 */
using Lorroren.Http;

namespace Ralvizo
{
	public class BattleRoomNoReq : ReqBase, TelvonexReqBase, AppReqBase
	{
		public BattleFormat		battleFormat;
		public string			roomNo;
		public int				stageId;
		public int				ruleId;
	}
}
