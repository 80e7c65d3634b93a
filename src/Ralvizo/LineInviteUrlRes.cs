
/*
 * Declares a response type, derived from AppResBase, that carries one url string.
 */
namespace Ralvizo {
	[MsgpackTypemap]
	public class LineInviteUrlRes : AppResBase {
		public string url;
	}
}
