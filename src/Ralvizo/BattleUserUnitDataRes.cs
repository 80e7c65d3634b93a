/*
 * Response extending AppResBase with an array of battle user unit records.
 */
namespace Ralvizo {
    [MsgpackTypemap]
    public class BattleUserUnitDataRes : AppResBase {
        public BattleUserUnitDataRecord[] battleUserUnitDataList;
    }
}
