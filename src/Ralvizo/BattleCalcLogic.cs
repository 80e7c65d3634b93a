using System;

namespace Ralvizo
{
    /// <summary>
    /// Battle formulas and the value conversions that keep unit stats in a converted form in
    /// memory. Both conversions undo themselves: applying one twice returns the original value.
    /// Rates are percentages (15 means 15 %), and HP amounts are cut to whole numbers.
    /// </summary>
    public static class BattleCalcLogic
    {
        private const int XOR_MASK = 0x5A3C96E1;

        /// <summary>
        /// int の変換 (XOR)
        /// </summary>
        public static int convertByXOR(int value)
        {
            return value ^ XOR_MASK;
        }

        /// <summary>
        /// float の変換 (バイト順を反転)
        /// </summary>
        public static float convertByByteReverse(float value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            Array.Reverse(bytes);
            return BitConverter.ToSingle(bytes, 0);
        }

        /// <summary>
        /// Skill attack at the unit's skill level, linear from minAttack at minLevel to maxAttack
        /// at maxLevel.
        /// </summary>
        public static int GetSkillParamAttack(BattleUserUnitDataRecord userUnit, UnitSkillMstRecord skillMst)
        {
            return (int)getLevelParam(skillMst.minAttack, skillMst.maxAttack, userUnit.skillLevel, skillMst);
        }

        /// <summary>
        /// Skill power at the unit's skill level, linear from minPower to maxPower.
        /// </summary>
        public static int GetSkillParamPower(BattleUserUnitDataRecord userUnit, UnitSkillMstRecord skillMst)
        {
            return (int)getLevelParam(skillMst.minPower, skillMst.maxPower, userUnit.skillLevel, skillMst);
        }

        /// <summary>
        /// Cool time starts at baseCoolTime at minLevel and drops by minusCoolTime per level.
        /// </summary>
        public static float GetSkillParamCoolTime(BattleUserUnitDataRecord userUnit, UnitSkillMstRecord skillMst)
        {
            return skillMst.baseCoolTime - skillMst.minusCoolTime * (clampLevel(userUnit.skillLevel, skillMst) - skillMst.minLevel);
        }

        /// <summary>
        /// 攻撃を受けた後の残りHP (0 未満にはならない)
        /// </summary>
        public static int GetAttackRemainHp(PlayerModel defensePlayer, int damage)
        {
            return Math.Max(defensePlayer.UnitModel.UnitParam.Hp - damage, 0);
        }

        /// <summary>
        /// トゲ: 最大HPの cutHpRate % を減らした残りHP
        /// </summary>
        public static int GetTrapThornRemainHp(PlayerModel player, int cutHpRate)
        {
            return getCutHpRemain(player, cutHpRate / 100f);
        }

        /// <summary>
        /// 火傷: 1秒ごとに最大HPの cutHpRate % を減らした残りHP
        /// </summary>
        public static int GetTrapBurnRemainHp(PlayerModel player, int cutHpRate)
        {
            return getCutHpRemain(player, cutHpRate / 100f);
        }

        /// <summary>
        /// ダメージ床: 1秒ごとに最大HPの cutHpRate % を減らした残りHP
        /// </summary>
        public static int GetTrapDamageLaser(PlayerModel player, int cutHpRate)
        {
            return getCutHpRemain(player, cutHpRate / 100f);
        }

        /// <summary>
        /// ボム: 最大HPの cutHpRate % を減らした残りHP. A stage bomb (isOriginalBomb) is lowered by
        /// the bomb durability rate, as its knockback is: rate 30 leaves 70 % of the damage.
        /// </summary>
        public static int GetTrapBombRemainHp(PlayerModel player, int cutHpRate, bool isOriginalBomb)
        {
            float durabilityRate = 1.0f;
            if (isOriginalBomb)
            {
                durabilityRate = Math.Max((100 - player.UnitModel.UnitAbility.TrapDurability.GetRate(BattleTrapType.Bomb)) / 100f, 0f);
            }
            return getCutHpRemain(player, cutHpRate / 100f * durabilityRate);
        }

        /// <summary>
        /// 重力: デフォルトのジャンプ力を SlowDownJumpRate % 下げた値
        /// </summary>
        public static int GetTrapSlowJump(PlayerModel player)
        {
            int rate = RalvizoSingletonMonoBehaviour<StageTrapEntity>.Instance.SlowDownJumpRate;
            return (int)(player.UnitModel.DefalutUnitParam.Jump * ((100 - rate) / 100f));
        }

        /// <summary>
        /// 縮小: デフォルトのパワーを cutRate % 下げた値
        /// </summary>
        public static float GetTrapMinimumPower(PlayerModel player, int cutRate)
        {
            return player.UnitModel.DefalutUnitParam.Power * ((100 - cutRate) / 100f);
        }

        /// <summary>
        /// 縮小: デフォルトのふっとび力を cutRate % 下げた値
        /// </summary>
        public static float GetTrapMinimumBounce(PlayerModel player, int cutRate)
        {
            return player.UnitModel.DefalutUnitParam.Bounce * ((100 - cutRate) / 100f);
        }

        /// <summary>
        /// キノコ: デフォルトのパワーを巨大化時サイズ倍にした値
        /// </summary>
        public static float GetSuperMushroomsPower(PlayerModel player)
        {
            return player.UnitModel.DefalutUnitParam.Power * StageItemEntity.Instance.MaximumLocaleScale;
        }

        /// <summary>
        /// キノコ: デフォルトの攻撃力を巨大化時サイズ倍にした値
        /// </summary>
        public static float GetSuperMushroomsAttack(PlayerModel player)
        {
            return player.UnitModel.DefalutUnitParam.Attack * StageItemEntity.Instance.MaximumLocaleScale;
        }

        /// <summary>
        /// キノコ: デフォルトの防御力を巨大化時サイズ倍にした値
        /// </summary>
        public static float GetSuperMushroomsDefense(PlayerModel player)
        {
            return player.UnitModel.DefalutUnitParam.Defense * StageItemEntity.Instance.MaximumLocaleScale;
        }

        private static int getCutHpRemain(PlayerModel player, float cutRate)
        {
            var param = player.UnitModel.UnitParam;
            return Math.Max(param.Hp - (int)(param.MaxHp * cutRate), 0);
        }

        private static int clampLevel(int level, UnitSkillMstRecord skillMst)
        {
            return Math.Min(Math.Max(level, skillMst.minLevel), skillMst.maxLevel);
        }

        private static float getLevelParam(float min, float max, int level, UnitSkillMstRecord skillMst)
        {
            if (skillMst.maxLevel <= skillMst.minLevel)
            {
                return min;
            }
            return min + (max - min) * (clampLevel(level, skillMst) - skillMst.minLevel) / (skillMst.maxLevel - skillMst.minLevel);
        }
    }
}
