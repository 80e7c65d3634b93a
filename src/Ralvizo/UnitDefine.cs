namespace Ralvizo
{
    public static class UnitDefine
    {
        /// <summary>
        /// GachaExecReq.gachaType (1:特別編成 2:ダイヤ 3:メダル).
        /// </summary>
        public enum GachaType
        {
            Special = GachaCode.SpecialType,
            Diamond = GachaCode.DiamondType,
            Medal = GachaCode.MedalType,
        }

        /// <summary>
        /// The multiple result page passes SPECIAL as the screen number of its confirmation popups,
        /// so it is GachaCode.MultiController.
        /// </summary>
        public enum GameMedalType
        {
            SPECIAL = GachaCode.MultiController,
        }
    }
}
