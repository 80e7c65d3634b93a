/*
 * Request whose only payload is an integer battle status code.
 */
using Lorroren.Http;

namespace Ralvizo
{
    public class BattleStatusUpdateReq : ReqBase, TelvonexReqBase, AppReqBase
    {
		public int		status;
    }
}
