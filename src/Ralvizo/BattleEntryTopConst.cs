/*
 * Date and time patterns for the arena schedule, formatted with the Japanese culture, plus the
 * rank that opens the arena.
 */
using System.Globalization;

namespace Ralvizo {
public class BattleEntryTopConst
{
    // 闘技場開催日表示用フォーマット
    public static readonly string BATTLE_SCHEDULE_MMDD_FORMAT = "MM月dd日(dddd)";
    public static readonly string BATTLE_SCHEDULE_HHMM_FORMAT = "HH:mm";
    public static readonly CultureInfo CULTURE_INFO = new CultureInfo("ja-JP");

    // 闘技場解放ランク
    public static readonly int COLOSSEUM_OPEN_RANK = 1;
}
}
