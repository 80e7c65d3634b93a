/*
 * Request carrying a single event info master id.
 */
namespace Ralvizo {
    public class EventInfoUserDataReq : Lorroren.Http.ReqBase {
        public int eventInfoMstId;
    }
}
