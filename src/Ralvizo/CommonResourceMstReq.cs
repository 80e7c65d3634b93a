/*
 * Request selecting one common resource master entry by integer id.
 */
using Lorroren.Http;

namespace Ralvizo {
	public class CommonResourceMstReq : ReqBase {
		public int resourceMstId;
	}
}
