/*
 * Request pairing a battleDataId with one user data record and one unit data record.
 */
using Lorroren.Http;

namespace Ralvizo
{
    public class BattleUserDataSelectReq : ReqBase, TelvonexReqBase, AppReqBase
    {
		public int						battleDataId;
		public BattleUserDataRecord		battleUserDataRecord;
		public BattleUserUnitDataRecord	battleUserUnitDataRecord;
    }
}
