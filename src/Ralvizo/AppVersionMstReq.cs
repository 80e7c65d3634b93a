/*
 * Request body sending an app version string and an integer OS type.
 */
using Lorroren.Http;

namespace Ralvizo {
	public class AppVersionMstReq : ReqBase {
		public string appVersion;
		public int osType;
	}
}
