/*
 * Unit sizes normal and big as the numbers 1 and 2, with their Japanese labels.
 */
namespace Ralvizo {
public class UnitSizeConst
{
    // 中
    public static readonly int NORMAL = 1;
    
    // 大
    public static readonly int BIG = 2;
}

public class UnitSizeConstTxt
{
    // 中
    public static readonly string NORMAL = "中";
    
    // 大
    public static readonly string BIG = "大";
}
}
