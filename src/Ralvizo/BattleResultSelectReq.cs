/*
 * Request selecting a battle result, identified solely by one battleDataId.
 */
using Lorroren.Http;

namespace Ralvizo
{
    public class BattleResultSelectReq : ReqBase, TelvonexReqBase, AppReqBase
    {
		public int						battleDataId;
	}
}
