/*
 * Response extending AppResBase with a success flag for the status update.
 */
namespace Ralvizo {
    [MsgpackTypemap]
    public class UpdateGuideStepStatusRes : AppResBase {
        public bool isSuccess;
    }
}
