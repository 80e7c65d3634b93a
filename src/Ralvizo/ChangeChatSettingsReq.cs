/*
 * Request carrying chat settings through an auto-property, with an empty public constructor.
 */
using Lorroren.Http;

namespace Ralvizo {
	public class ChangeChatSettingsReq : ReqBase {
		public ChangeChatSettingsReq() {
		}
		
		public ChatSettings settings { get; set; }
	}
}
