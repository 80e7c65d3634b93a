/*
 * Jump strengths small, medium and large as the numbers 1 to 3, with a parallel class holding
 * their Japanese labels.
 */
namespace Ralvizo {
public class UnitJumpConst
{
    // 小
    public static readonly int SMALL = 1;
    
    // 中
    public static readonly int MEDIUM = 2;
    
    // 大
    public static readonly int LARGE = 3;
}

public class UnitJumpConstTxt
{
    // 小
    public static readonly string SMALL = "小";
    
    // 中
    public static readonly string MEDIUM = "中";
    
    // 大
    public static readonly string LARGE = "大";
}
}
