/*
 * Request with own room number, skill, battle format, rule type and guide flag.
 */
namespace Ralvizo {
    public class GroupMatchingReq : Lorroren.Http.ReqBase {
		public string ownRoomNo;
		public int playerSkill;
		public BattleFormat battleFormat;
		public BattleRuleType battleRuleType;
		public bool isGuideBattle;
    }
}
