/*
 * Chat response carrying a single boolean result.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class SimpleChatRes : AppResBase {
        public bool result;
	}
}
