namespace Ralvizo
{
    /// <summary>
    /// Gacha type and slot type values sent in GachaExecReq; they are the GachaCode values.
    /// </summary>
    public static class GachaConst
    {
        public const int GACHA_TYPE_SPECIAL = GachaCode.SpecialType;
        public const int GACHA_TYPE_DIAMOND = GachaCode.DiamondType;
        public const int GACHA_TYPE_MEDAL = GachaCode.MedalType;
        public const int GACHA_TYPE_TICKET = GachaCode.TicketType;

        public const int SINGLE_SLOT_TYPE = GachaCode.SingleType;
        public const int MULTIPLE_SLOT_TYPE = GachaCode.Multitype;
    }
}
