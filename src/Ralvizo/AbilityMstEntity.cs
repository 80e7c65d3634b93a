/*
 * Holds the master-data record lists for each family of unit abilities, seven in all: trap
 * durability, trap attack, element attack, element defense, break, item effect and parameter up.
 * Each list property has a private setter, so it stays null until one of its two setter overloads
 * is called. The array overload builds a new list and copies the elements in. The list overload
 * keeps the caller's list object itself, so later changes made through that reference show up
 * here.
 */
using System;
using System.Collections.Generic;

namespace Ralvizo
{
	/// <summary>
	///	アビリティマスター情報エンティティ 
	/// </summary>
	[Serializable]
	public class AbilityMstEntity
	{
		/// <summary>
		/// Leaves every list null; callers fill them through the Set methods before reading them.
		/// </summary>
		public AbilityMstEntity()
		{
		}

		//罠耐久系アビリティリスト
		public List<UnitAbilityTrapDurabilityMstRecord> UnitAbilityTrapDurabilityMstList { get; private set; }
		//罠攻撃系アビリティリスト
		public List<UnitAbilityTrapAttackMstRecord> UnitAbilityTrapAttackMstList { get; private set; }
		//属性攻撃系アビリティリスト
		public List<UnitAbilityElementAttackMstRecord> UnitAbilityElementAttackMstList {get;private set;}
		//属性耐性系アビリティリスト
		public List<UnitAbilityElementDefenseMstRecord> UnitAbilityElementDefenseMstList { get; private set; }
		//ブレイク系アビリティリスト
		public List<UnitAbilityBreakMstRecord> UnitAbilityBreakMstList { get; private set; }
		//アイテム効果アビリティリスト
		public List<UnitAbilityItemEffectMstRecord> UnitAbilityItemEffectMstList { get; private set; }
		//パラメータアップ系アビリティリスト
		public List<UnitAbilityParameterUpMstRecord> UnitAbilityParameterUpMstList { get; private set; }

		/// <summary>
		/// Replaces any earlier list with a new one holding the array's elements in order; the
		/// array itself is not kept, so editing it afterwards has no effect here.
		/// </summary>
		public void SetUnitAbilityTrapDurabilityMst( UnitAbilityTrapDurabilityMstRecord[] array)
		{
			UnitAbilityTrapDurabilityMstList = new List<UnitAbilityTrapDurabilityMstRecord>();
			UnitAbilityTrapDurabilityMstList.AddRange( array );
		}

		/// <summary>
		/// Stores the given reference, not a copy: adds or removes on the caller's list change this
		/// property too, and passing null leaves the property null.
		/// </summary>
		public void SetUnitAbilityTrapDurabilityMst( List<UnitAbilityTrapDurabilityMstRecord> list )
		{
			UnitAbilityTrapDurabilityMstList = list;
		}
		
		public void SetUnitAbilityTrapAttackMst( UnitAbilityTrapAttackMstRecord[] array)
		{
			UnitAbilityTrapAttackMstList = new List<UnitAbilityTrapAttackMstRecord>();
			UnitAbilityTrapAttackMstList.AddRange( array );
		}
		
		public void SetUnitAbilityTrapAttackMst( List<UnitAbilityTrapAttackMstRecord> list )
		{
			UnitAbilityTrapAttackMstList = list;
		}
		
		public void SetUnitAbilityElementAttackMst( UnitAbilityElementAttackMstRecord[] array)
		{
			UnitAbilityElementAttackMstList = new List<UnitAbilityElementAttackMstRecord>();
			UnitAbilityElementAttackMstList.AddRange( array );
		}
		
		public void SetUnitAbilityElementAttackMst( List<UnitAbilityElementAttackMstRecord> list )
		{
			UnitAbilityElementAttackMstList = list;
		}
		
		public void SetUnitAbilityElementDefenseMst( UnitAbilityElementDefenseMstRecord[] array)
		{
			UnitAbilityElementDefenseMstList = new List<UnitAbilityElementDefenseMstRecord>();
			UnitAbilityElementDefenseMstList.AddRange( array );
		}
		
		public void SetUnitAbilityElementDefenseMst( List<UnitAbilityElementDefenseMstRecord> list )
		{
			UnitAbilityElementDefenseMstList = list;
		}
		
		public void SetUnitAbilityBreakMst( UnitAbilityBreakMstRecord[] array)
		{
			UnitAbilityBreakMstList = new List<UnitAbilityBreakMstRecord>();
			UnitAbilityBreakMstList.AddRange( array );
		}
		
		public void SetUnitAbilityBreakMst( List<UnitAbilityBreakMstRecord> list )
		{
			UnitAbilityBreakMstList = list;
		}
		
		/// <summary>
		/// Same copy-in pattern as the trap durability setter, for item-effect records.
		/// </summary>
		public void SetUnitAbilityItemEffectkMst( UnitAbilityItemEffectMstRecord[] array)
		{
			UnitAbilityItemEffectMstList = new List<UnitAbilityItemEffectMstRecord>();
			UnitAbilityItemEffectMstList.AddRange( array );
		}
		
		public void SetUnitAbilityItemEffectkMst( List<UnitAbilityItemEffectMstRecord> list )
		{
			UnitAbilityItemEffectMstList = list;
		}
		
		/// <summary>
		/// Same copy-in pattern, for parameter-up records; the list overload below shares the
		/// caller's list instead.
		/// </summary>
		public void SetUnitAbilityParameterUpkMst( UnitAbilityParameterUpMstRecord[] array)
		{
			UnitAbilityParameterUpMstList = new List<UnitAbilityParameterUpMstRecord>();
			UnitAbilityParameterUpMstList.AddRange( array );
		}
		
		public void SetUnitAbilityParameterUpkMst( List<UnitAbilityParameterUpMstRecord> list )
		{
			UnitAbilityParameterUpMstList = list;
		}

	}

}
