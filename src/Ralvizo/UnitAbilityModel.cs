/*
 * Builds a unit's ability objects from its ability-set records. For each ability family, the set
 * records of that type give a list of master IDs, and the matching Create method passes those IDs
 * with the family's master records to the ability class. Each ability field stays null until its
 * Create method runs, and calling a Create method again replaces the earlier object. The
 * properties hand out those objects directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ralvizo
{
	/// <summary>
	///	ユニットのアビリティ情報モデル
	/// </summary>
	[Serializable]
	public class UnitAbilityModel
	{

		//自分のユニットのセットアビリティリスト
		List<UnitAbilitySetMstRecord> myAbilitySetMstList;

		//罠耐久系アビリティ
		[SerializeField]
		AbilityTrapDurability trapDurability = null;
		//罠攻撃系アビリティ
		[SerializeField]
		AbilityTrapAttack trapAttack = null;
		//属性攻撃系アビリティ
		[SerializeField]
		AbilityElementAttack elementAttack = null;
		//属性耐性系アビリティ
		[SerializeField]
		AbilityElementDefense elementDefense = null;
		//ブレイク系アビリティ
		[SerializeField]
		AbilityBreak breaks = null;
		//アイテム効果系アビリティ
		[SerializeField]
		AbilityItemEffect itemEffect = null;
		//パラメータ上昇系アビリティ
		[SerializeField]
		AbilityParameterUp parameterUp = null;

		/// <summary>
		/// Only stores the set list; no ability object is built here, so each Create method must be
		/// called before its property is read.
		/// </summary>
		public UnitAbilityModel( List<UnitAbilitySetMstRecord> myAbilitySetMstList )
		{
			this.myAbilitySetMstList = myAbilitySetMstList;
		}

		/// <summary>
		/// 罠耐性系アビリティの取得
		/// </summary>
		/// <value>The trap durability.</value>
		public AbilityTrapDurability TrapDurability{ get{ return trapDurability;} }
		/// <summary>
		/// 罠攻撃系アビリティの取得
		/// </summary>
		/// <value>The trap attack.</value>
		public AbilityTrapAttack TrapAttack{ get{ return trapAttack;} }
		/// <summary>
		/// 属性攻撃系アビリティの取得
		/// </summary>
		/// <value>The element attack.</value>
		public AbilityElementAttack ElementAttack{ get{ return elementAttack;} }
		/// <summary>
		/// 属性耐性系アビリティの取得
		/// </summary>
		/// <value>The element defense.</value>
		public AbilityElementDefense ElementDefense{ get{ return elementDefense;} }
		/// <summary>
		/// ブレイク系アビリティの取得
		/// </summary>
		/// <value>The break.</value>
		public AbilityBreak Break{ get{ return breaks;} }
		/// <summary>
		/// アイテム効果系アビリティの取得
		/// </summary>
		/// <value>The item effect.</value>
		public AbilityItemEffect ItemEffect{ get{ return itemEffect;} }
		/// <summary>
		/// パラメータ上昇系アビリティの取得 
		/// </summary>
		/// <value>The parameter up.</value>
		public AbilityParameterUp ParameterUp{ get{ return parameterUp;} }


		/// <summary>
		/// Selects the master IDs of set records whose abilityType matches, in set order;
		/// duplicates stay. No match gives an empty list, which AbilityTrapDurability,
		/// AbilityTrapAttack and AbilityParameterUp turn into an empty record list.
		/// </summary>
		private List<int> getAbilityMstIdList( AbilityType type )
		{
			var abilityMstIdList = myAbilitySetMstList.Where( (record) => record.abilityType == (int)type )
																								.Select( record => record.abilityMstId )
																								.ToList();

			return abilityMstIdList;
		}


		/// <summary>
		//	罠耐久系アビリティのセット
		/// </summary>
		public void CreateTrapDurability( List<UnitAbilityTrapDurabilityMstRecord> abilityMstList )
		{
			// For example, trap-durability set records with IDs 3 and 7 give [3, 7], and
			// AbilityTrapDurability keeps the master records with those IDs.
			var idList = getAbilityMstIdList( AbilityType.TrapDurability );
			trapDurability = new AbilityTrapDurability( idList, abilityMstList );
		}

		/// <summary>
		//	罠攻撃系アビリティのセット
		/// </summary>
		public void CreateTrapAttack( List<UnitAbilityTrapAttackMstRecord> abilityMstList )
		{
			var idList = getAbilityMstIdList( AbilityType.TrapAttack );
			trapAttack = new AbilityTrapAttack( idList, abilityMstList );
		}

		/// <summary>
		//	属性攻撃系アビリティのセット
		/// </summary>
		public void CreateElementAttack( List<UnitAbilityElementAttackMstRecord> abilityMstList, List<BattleUserUnitDataRecord> allUserUnitList )
		{
			// Also passes every user unit record in the battle to the ability class.
			var idList = getAbilityMstIdList( AbilityType.ElementAttack );
			elementAttack = new AbilityElementAttack( idList, abilityMstList, allUserUnitList );
		}

		/// <summary>
		//	属性耐性系アビリティのセット
		/// </summary>
		public void CreateElementDefense( List<UnitAbilityElementDefenseMstRecord> abilityMstList, List<BattleUserUnitDataRecord> allUserUnitList )
		{
			var idList = getAbilityMstIdList( AbilityType.ElementDefense );
			elementDefense = new AbilityElementDefense( idList, abilityMstList, allUserUnitList );
		}

		/// <summary>
		//	ブレイク系アビリティのセット
		/// </summary>
		public void CreateBreak( List<UnitAbilityBreakMstRecord> abilityMstList, BattleUserUnitDataRecord myUserUnit )
		{
			// Passes this unit's own user unit record instead of the full list.
			var idList = getAbilityMstIdList( AbilityType.Break );
			breaks = new AbilityBreak( idList, abilityMstList, myUserUnit );
		}

		/// <summary>
		//	アイテム効果系アビリティのセット
		/// </summary>
		public void CreateItemEffect( List<UnitAbilityItemEffectMstRecord> abilityMstList )
		{
			var idList = getAbilityMstIdList( AbilityType.ItemEffect);
			itemEffect = new AbilityItemEffect( idList, abilityMstList );
		}

		/// <summary>
		//	パラメータ上昇系アビリティのセット
		/// </summary>
		public void CreateParameterUp( List<UnitAbilityParameterUpMstRecord> abilityMstList )
		{
			var idList = getAbilityMstIdList( AbilityType.ParameterUp );
			// Replaces any earlier parameter-up object; GetAddValue then reads only the records
			// matching this unit's parameter-up IDs.
			parameterUp = new AbilityParameterUp( idList, abilityMstList );
		}

	}

}
