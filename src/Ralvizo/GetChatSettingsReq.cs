/*
 * Request with no fields beyond ReqBase and an empty constructor.
 */
using Lorroren.Http;

namespace Ralvizo {
	public class GetChatSettingsReq : ReqBase {
		public GetChatSettingsReq() {}
	}
}
