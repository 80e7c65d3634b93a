/*
 * Response with an empty constructor and a chat settings field.
 */
namespace Ralvizo {
    [MsgpackTypemap]
    public class RegisterDeviceRes : AppResBase {
        public RegisterDeviceRes() {}
        public ChatSettings settings;
    }
}
