/*
 * Numbers 1 to 5 that identify the item lottery box types A to E.
 */
namespace Ralvizo {
public class ItemLotteryBoxType
{
    // A
    public static readonly int BOX_TYPE_A = 1;

    // B
    public static readonly int BOX_TYPE_B = 2;

    // C
    public static readonly int BOX_TYPE_C = 3;

    // D
    public static readonly int BOX_TYPE_D = 4;

    // E
    public static readonly int BOX_TYPE_E = 5;
}
}
