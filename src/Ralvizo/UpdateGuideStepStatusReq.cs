/*
 * Request carrying one integer guide step status.
 */
using Lorroren.Http;

namespace Ralvizo {
    public class UpdateGuideStepStatusReq : ReqBase {
        public int status;
    }
}
