/*
 * Extension methods for battle rules. One maps a rule number to its Japanese label. The other
 * tells whether a rule is team-based: team battle, team stock or conquest.
 */
namespace Ralvizo {
public static class BattleRuleTypeExt {
    public static string DisplayName(this BattleRuleType ruleType){
        return DisplayName((int)ruleType);
    }

    public static string DisplayName(this int battleRuleType){
        // Any number above 4 gets an empty label, and 0 maps to the empty first entry; for
        // example, 3 gives the team stock label.
        if(battleRuleType > 4){
            return string.Empty;
        }
        string[] names = new string[]{string.Empty, "チームバトル", "バトルロイヤル", "チームストック", "討伐戦", string.Empty};
        return names[battleRuleType];
    }

    public static bool IsTeamBattleRule(this BattleRuleType ruleType){
        if(ruleType == BattleRuleType.TeamBattle){
            return true;
        }
        if(ruleType == BattleRuleType.TeamStock){
            return true;
        }
        if(ruleType == BattleRuleType.Conquest){
            return true;
        }

        return false;
    }
}
}
