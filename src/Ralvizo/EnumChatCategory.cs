/*
 * Chat categories numbered 0 to 3, each tagged with a display label through EnumLabelAttribute.
 */
namespace Ralvizo {
    public enum EnumChatCategory : int {
        [EnumLabelAttribute("ワイワイ")]
        Waiwai = 0,
        [EnumLabelAttribute("ギルド")]
        Guild = 1,
        [EnumLabelAttribute("グループ")]
        Group = 2,
        [EnumLabelAttribute("プライベート")]
        Private = 3,
    }
}
