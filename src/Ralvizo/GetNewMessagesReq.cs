/*
 * Request with no fields beyond ReqBase and an empty constructor.
 */
using Lorroren.Http;

namespace Ralvizo {
	public class GetNewMessagesReq : ReqBase {
        public GetNewMessagesReq() {}
	}
}
