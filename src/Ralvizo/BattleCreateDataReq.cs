/*
 * Request for creating battle data. It carries the lobby name, room id, battle master id and
 * settings as plain ints, and a CPU flag, plus two user lists marked for asset debugging.
 */
using Lorroren.Http;

namespace Ralvizo
{
    public class BattleCreateDataReq : ReqBase, TelvonexReqBase, AppReqBase
    {
		public string		lobbyName;

		public string		roomId;

		public int		    battleMstId;

		public int		    format;

        public int ruleType;

        public int matchType;

        public int stageId;

        public int cost;

		public bool isCpuExist;

        //以下アセットデバッグ用
        public DebugBattleUserEntity[] userEntitytList;
		public BattleUserDataRecord[] battleUserDataList;
    }
}
