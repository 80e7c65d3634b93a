/*
 * SQLite mapping for the UnitSkillMst table, keyed by unitSkillMstId. Each row holds a skill's id,
 * name, description and level range, plus base and added size, base and reduced cool time, attack
 * and power ranges, a count and an effect type.
 */
using SQLite4Unity3d;

namespace Ralvizo
{
    [Table("UnitSkillMst")]
    public class UnitSkillMstRecord : AppRecordBase
    {
        [PrimaryKey]
        public int unitSkillMstId { get; set; }

        public int skillId { get; set; }

        public string skillName { get; set; }

        public string skillDescription { get; set; }

        public int minLevel { get; set; }

        public int maxLevel { get; set; }

        public float baseSize { get; set; }

        public float addSize { get; set; }

        public float baseCoolTime { get; set; }

        public float minusCoolTime { get; set; }

        public int minAttack { get; set; }

        public int maxAttack { get; set; }

        public int minPower { get; set; }

        public int maxPower { get; set; }

        public int number { get; set; }

        public int addEffectType { get; set; }
    }
}
