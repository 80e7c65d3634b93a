/*
 * MessagePack-mapped response that carries only a success flag.
 */
using System;

namespace Ralvizo {
    /// <summary>
    /// (ゲーム)バトル対戦相手を取得
    /// </summary>
    [MsgpackTypemap]
    public class BattleDebugRes : AppResBase {
        public Boolean isSuccess;
    }
}
