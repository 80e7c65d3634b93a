/*
 * Request type for the unit data API, giving its endpoint path.
 */
using Lorroren.Http;

namespace Ralvizo {
    /// <summary>
    /// データを取得
    /// </summary>
    public class UnitDataReq : ReqBase, TelvonexReqBase, AppReqBase {
        public string Url
        {
            get { return "/api/unit_data/get_data"; }
        }
    }
}
