/*
 * Integer codes for gacha requests and popups: slot kinds, gacha kinds, the screen a popup belongs
 * to, and item types. Values repeat across groups (1 is SingleType, SpecialType and
 * TopController), so a code's meaning depends on the field that holds it.
 */
namespace Ralvizo
{
    public class GachaCode
    {
        //単発ボタン設定
        public const int SingleType = 1;
        //複数ボタン設定
        public const int Multitype = 2;
        //スペシャル設定
        public const int SpecialType = 1;
        //ダイヤ設定
        public const int DiamondType = 2;
        //メダル
        public const int MedalType = 3;
        //チケット
        public const int TicketType = 4;
        //トップ
        public const int TopController = 1;
        //結果単発
        public const int SingleController = 2;
        //結果複数
        public const int MultiController = 3;

        //精霊種別定
        public const int ItemType = 1;
        //ユニット種別定
        public const int UnitType = 2;
    }
}
