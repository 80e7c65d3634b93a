/*
 * Response extending AppResBase with a single user guide step record.
 */
namespace Ralvizo {
    [MsgpackTypemap]
    public class GetUserGuideStepDataRes : AppResBase {
        public UserGuideStepDataRecord userGuideStepData;
    }
}
