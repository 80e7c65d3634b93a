/*
 * Request carrying one integer guide step id.
 */
using Lorroren.Http;

namespace Ralvizo {
    public class SetUserGuideStepDataReq : ReqBase {
        public int stepId;
    }
}
