/*
 * Request carrying a user name search string through an auto-property.
 */
using Lorroren.Http;

namespace Ralvizo {
	public class FindUsersReq : ReqBase {
		public FindUsersReq() {
		}
		
		public string searchUserName { get; set; }
	}
}
