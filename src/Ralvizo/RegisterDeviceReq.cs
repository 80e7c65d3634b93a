/*
 * Request registering a device with a chat settings field.
 */
using Lorroren.Http;

namespace Ralvizo {
	public class RegisterDeviceReq : ReqBase  {
		public ChatSettings settings;
	}
}
