namespace Lorroren
{
    /// <summary>
    /// Values shared by the battle result screens; they match the int fields of the battle data
    /// and master records they are compared with.
    /// </summary>
    public static class Const
    {
        /// <summary>rarity shown by an empty unit icon.</summary>
        public const int EmptyValueIcon = 0;

        /// <summary>battle format (see Ralvizo.BattleFormat).</summary>
        public static class Format
        {
            public const int ONE = 1;
            public const int COLOSSEUM = 2;
        }

        /// <summary>battle rule (see Ralvizo.BattleRuleType).</summary>
        public static class RuleType
        {
            /// <summary>battle royal: the rule with a ranking reward.</summary>
            public const int GIGERISK = 2;
        }

        /// <summary>報酬種別 1:アイテム|3:ゴールド|4:ダイヤ|5:メダル</summary>
        public static class RewardType
        {
            public const int ITEM = 1;
            public const int COIN = 3;
            public const int DIA = 4;
            public const int MEDAL = 5;
        }

        public static class SoloResult
        {
            /// <summary>count shown on each solo clear reward icon.</summary>
            public const int CLEAR_REWARD_NUM = 1;
        }

        public static class BattleResultRank
        {
            public enum Mode
            {
                Soro,
                Online,
            }
        }
    }
}
