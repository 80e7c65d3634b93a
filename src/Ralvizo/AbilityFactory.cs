/*
 * Assembles one unit's ability model. It gathers the ability set records for the unit's main and
 * two sub unit ids, then has the model create each ability kind from its own master list in
 * abilityMstEntity. Element attack and defense abilities are computed against every other player's
 * unit, while the break ability uses this unit's own record.
 */
using System.Collections.Generic;
using System.Linq;

namespace Ralvizo
{
    /// <summary>
    /// ユニットアビリティのファクトリークラス
    /// </summary>
    public static class AbilityFactory
    {
        public static UnitAbilityModel Create(BattleUserUnitDataRecord myUserUnit, List<BattleUserUnitDataRecord> allUnitList, List<UnitAbilitySetMstRecord> abilitySetMstList, AbilityMstEntity abilityMstEntity)
        {
            // 自分以外のユーザリストを作成
            var allOtherUserUnitList = allUnitList.Where(user => user.userId != myUserUnit.userId).ToList();
            // ユニット、スキルアビリティ数値情報を作成
            var setMstList = abilitySetMstList.Where(record => record.unitMstId == myUserUnit.unitMstId ||
                record.unitMstId == myUserUnit.subUnitMstId1 || record.unitMstId == myUserUnit.subUnitMstId2).ToList();
            // ユニットアビリティのモデルを作成
            var unitAbilityModel = new UnitAbilityModel(setMstList);
            
            // 各abilityを作る
            // 罠の耐久数
            unitAbilityModel.CreateTrapDurability(abilityMstEntity.UnitAbilityTrapDurabilityMstList);
            // 罠の威力
            unitAbilityModel.CreateTrapAttack(abilityMstEntity.UnitAbilityTrapAttackMstList);
            // 与：属性有利攻撃数値アップ情報
            unitAbilityModel.CreateElementAttack(abilityMstEntity.UnitAbilityElementAttackMstList, allOtherUserUnitList);
            // 与：属性有利防御数値ダウン情報
            unitAbilityModel.CreateElementDefense(abilityMstEntity.UnitAbilityElementDefenseMstList, allOtherUserUnitList);
            // 破壊本数アップ情報
            unitAbilityModel.CreateBreak(abilityMstEntity.UnitAbilityBreakMstList, myUserUnit);
            // アイテム効果アップ情報
            unitAbilityModel.CreateItemEffect(abilityMstEntity.UnitAbilityItemEffectMstList);
            // 罠の体力、威力上昇
            unitAbilityModel.CreateParameterUp(abilityMstEntity.UnitAbilityParameterUpMstList);

            return unitAbilityModel;
        }
    }
}
