/*
 * Response returning chat settings as a public field.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class ChangeChatSettingsRes : AppResBase {
		public ChatSettings settings;
	}
}
