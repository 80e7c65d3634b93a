/*
 * Request carrying a single integer maxEventInfoMstId value.
 */
namespace Ralvizo {
    public class NewEventInfoMstReq : Lorroren.Http.ReqBase {
        public int maxEventInfoMstId;
    }
}
