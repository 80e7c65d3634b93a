/*
 * Friend meter status and reward type enums.
 */
namespace Ralvizo
{
    public class FriendConst
    {
        public enum FriendMeterDataStatusType
        {
            Normal,
            Achive,
            Full,
            Disconnect,
        }

        /// <summary>
        /// Compared as ints with rewardType, None 0 through Medal 5, so order matters.
        /// </summary>
        public enum FriendMeterRewardType
        {
            None,       // なんでもない
            Item,       // アイテム
            Unit,       // ユニット
            Gold,       // ゴールド
            Dia,        // ダイヤ
            Medal,      // メダル
        }
    }
}
