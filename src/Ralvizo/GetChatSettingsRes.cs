/*
 * Response returning chat settings as a public field.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class GetChatSettingsRes : AppResBase {
        public ChatSettings settings;
	}
}
