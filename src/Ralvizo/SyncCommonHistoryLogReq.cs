/*
 * Request carrying one integer latestlogId for common history log sync.
 */
using Lorroren.Http;

namespace Ralvizo {
    public class SyncCommonHistoryLogReq : ReqBase {
        public int latestlogId;
    }
}
