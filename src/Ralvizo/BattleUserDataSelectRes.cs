/*
 * Response extending AppResBase with an array of battle user records.
 */
using UnityEngine;

namespace Ralvizo {
    [MsgpackTypemap]
    public class BattleUserDataSelectRes : AppResBase {
        public BattleUserDataRecord[] battleUserDataRecord;
    }
}
