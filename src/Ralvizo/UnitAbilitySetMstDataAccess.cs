/*
 * Reads unit ability master tables through AppUtilty.GetData, either whole or filtered by an
 * expression on the record type, and builds display data for a unit's abilities.
 * GetUnitAbilityData fetches the unit's ability-set rows sorted by set id. It then fills two fixed
 * slots, looking each row up in the detail table that its abilityType selects. The GetAllList
 * methods for each ability type return those detail tables whole.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Linq;

namespace Ralvizo
{
public class UnitAbilitySetMstDataAccess
{
	/// <summary>
	/// ユニット能力設定情報を全て取得
	/// </summary>
	/// <returns></returns>
	public List<UnitAbilitySetMstRecord> GetAllList()
	{
		return AppUtilty.GetData<UnitAbilitySetMstRecord>( this );
	}

	/// <summary>
	/// ユニット能力設定情報取得
	/// ユニット能力設定IDで指定
	/// </summary>
	/// <param name="unitAbilitySetMstId">ユニット能力設定ID</param>
	/// <returns>ユニット情報</returns>
	public List<UnitAbilitySetMstRecord> GetUnitAbilitySet( int unitAbilitySetMstId )
	{
		// The filter is passed as an expression tree, so AppUtilty.GetData receives the condition
		// itself rather than a compiled delegate.
		Expression<Func<UnitAbilitySetMstRecord, bool>> where = ( UnitAbilitySetMstRecord w ) => w.unitAbilitySetMstId == unitAbilitySetMstId;
		return AppUtilty.GetData<UnitAbilitySetMstRecord>( this, where );
	}

	/// <summary>
	/// ユニットマスタIDで能力を取得
	/// </summary>
	/// <param name="unitMstId">ユニットマスタID</param>
	/// <returns>ユニット情報</returns>
	public List<UnitAbilitySetMstRecord> GetAbilityDataByUnitMstId( int unitMstId )
	{
		Expression<Func<UnitAbilitySetMstRecord, bool>> where = ( UnitAbilitySetMstRecord w ) => w.unitMstId == unitMstId;
		// Sorting by unitAbilitySetMstId fixes which row becomes slot 0 and which becomes slot 1
		// in GetUnitAbilityData; rows with set ids 7 and 3 come back as 3, then 7.
		return AppUtilty.GetData<UnitAbilitySetMstRecord>( this, where ).OrderBy( o => o.unitAbilitySetMstId ).ToList();
	}

	/// <summary>
	/// ユニットマスタIDで能力を取得(一括)
	/// </summary>
	/// <param name="passList">ユニットマスタIDリスト</param>
	/// <returns>ユニット情報</returns>
	public List<UnitAbilitySetMstRecord> GetAbilityDataListByUnitMstId( List<int> passList )
	{
		// Loads the full table and filters it in memory, so a repeated id in passList does not
		// repeat rows. An empty passList yields an empty list.
		return GetAllList().Where( w => passList.Contains( w.unitMstId ) ).ToList();
	}

	/// <summary>
	/// ユニットマスタIDで能力を取得
	/// </summary>
	/// <param name="unitMstId">ユニットマスタID</param>
	/// <returns>ユニット情報</returns>
	public List<UnitLogic.UnitAbilityData> GetUnitAbilityData( int unitMstId )
	{
		UnitAbilitySetMstDataAccess unitAbilitySetDA = new UnitAbilitySetMstDataAccess();
		List<UnitAbilitySetMstRecord> adList = unitAbilitySetDA.GetAbilityDataByUnitMstId( unitMstId );

		List<UnitLogic.UnitAbilityData> unitAbilityDataList = new List<UnitLogic.UnitAbilityData>();

		// The result always holds exactly two entries, whatever the number of rows the unit has.
		for (int i = 0 ; i < 2 ; i++)
		{
			var aaData = new UnitLogic.UnitAbilityData();
			aaData.abilityName = string.Empty;
			aaData.description = string.Empty;
			unitAbilityDataList.Add(aaData);

			// With no ability rows, slot 0 shows "-" and slot 1 keeps empty strings.
			if (adList.Count == 0)
			{
				if (i == 0)
				{
					aaData.abilityName = "-";
				}
			}
			else
			{
				// With a single row, slot 1 keeps empty strings and default type values. With
				// three or more rows, any row past the second is ignored.
				if (i >= adList.Count)
				{
					continue;
				}

				UnitAbilitySetMstRecord aRec = adList[i];

				// abilityType and abilityMstId are copied for every row. A type matching none of
				// the branches below leaves name, description and comparison values at their
				// initial state.
				AbilityType aType = (AbilityType)( aRec.abilityType );

				aaData.abilityType = aRec.abilityType;
				aaData.abilityMstId = aRec.abilityMstId;

				if (aType == AbilityType.TrapDurability) // 特定の罠を無効化
				{
					// Each branch looks up the first detail row whose abilityMstId matches the set
					// row, in the table for that ability type.
					Expression<Func<UnitAbilityTrapDurabilityMstRecord, bool>> where = ( UnitAbilityTrapDurabilityMstRecord w ) => w.abilityMstId == aRec.abilityMstId;
					var mstData = AppUtilty.GetData<UnitAbilityTrapDurabilityMstRecord>(this,where).FirstOrDefault();
					aaData.abilityName = mstData.abilityName;
					aaData.description = mstData.description;
					// compareValue and compareType carry a type-specific number and category, here
					// the rate and trap type.
					aaData.compareValue = mstData.rate;
					aaData.compareType = mstData.trapType;
				}
				else if (aType == AbilityType.TrapAttack) // 特定の罠に攻撃する
				{
					Expression<Func<UnitAbilityTrapAttackMstRecord, bool>> where = ( UnitAbilityTrapAttackMstRecord w ) => w.abilityMstId == aRec.abilityMstId;
					var mstData = AppUtilty.GetData<UnitAbilityTrapAttackMstRecord>(this,where).FirstOrDefault();
					aaData.abilityName = mstData.abilityName;
					aaData.description = mstData.description;
					aaData.compareValue = mstData.probability;
					aaData.compareType = mstData.trapType;
				}
				else if (aType == AbilityType.ElementAttack) // 特定の属性に攻撃する
				{
					Expression<Func<UnitAbilityElementAttackMstRecord, bool>> where = ( UnitAbilityElementAttackMstRecord w ) => w.abilityMstId == aRec.abilityMstId;
					var mstData = AppUtilty.GetData<UnitAbilityElementAttackMstRecord>(this,where).FirstOrDefault();
					aaData.abilityName = mstData.abilityName;
					aaData.description = mstData.description;
					// The comparison value adds both rates: addRateAttack 10 and addRatePower 5
					// give 15.
					aaData.compareValue = mstData.addRateAttack + mstData.addRatePower;
					aaData.compareType = mstData.elementType;
				}
				else if (aType == AbilityType.ElementDefense) // 特定の属性から防御する
				{
					Expression<Func<UnitAbilityElementDefenseMstRecord, bool>> where = ( UnitAbilityElementDefenseMstRecord w ) => w.abilityMstId == aRec.abilityMstId;
					var mstData = AppUtilty.GetData<UnitAbilityElementDefenseMstRecord>(this,where).FirstOrDefault();
					aaData.abilityName = mstData.abilityName;
					aaData.description = mstData.description;
					// Mirrors the element-attack branch, summing the two subtraction rates
					// instead.
					aaData.compareValue = mstData.subRateAttack + mstData.subRatePower;
					aaData.compareType = mstData.elementType;
				}
				else if (aType == AbilityType.Break) // 解除の成功率を上昇させる
				{
					Expression<Func<UnitAbilityBreakMstRecord, bool>> where = ( UnitAbilityBreakMstRecord w ) => w.abilityMstId == aRec.abilityMstId;
					var mstData = AppUtilty.GetData<UnitAbilityBreakMstRecord>(this,where).FirstOrDefault();
					aaData.abilityName = mstData.abilityName;
					aaData.description = mstData.description;
					aaData.compareValue = mstData.addRate;
					// Break records carry no category, so compareType is set to 0.
					aaData.compareType = 0;
				}
				else if (aType == AbilityType.ItemEffect) // アイテム効果
				{
					Expression<Func<UnitAbilityItemEffectMstRecord, bool>> where = ( UnitAbilityItemEffectMstRecord w ) => w.abilityMstId == aRec.abilityMstId;
					var mstData = AppUtilty.GetData<UnitAbilityItemEffectMstRecord>(this,where).FirstOrDefault();
					aaData.abilityName = mstData.abilityName;
					aaData.description = mstData.description;
					aaData.compareValue = mstData.effectValue;
					aaData.compareType = mstData.effectType;
				}
				else if (aType == AbilityType.ParameterUp) // パラメータアップ系
				{
					Expression<Func<UnitAbilityParameterUpMstRecord, bool>> where = ( UnitAbilityParameterUpMstRecord w ) => w.abilityMstId == aRec.abilityMstId;
					var mstData = AppUtilty.GetData<UnitAbilityParameterUpMstRecord>(this,where).FirstOrDefault();
					aaData.abilityName = mstData.abilityName;
					aaData.description = mstData.description;
					// For parameter-up abilities, the added amount is the value and the parameter
					// kind is the category.
					aaData.compareValue = mstData.addValue;
					aaData.compareType = mstData.paramType;
				}
			}
		}

		return unitAbilityDataList;
	}

	/// <summary>
	/// ユニット罠キャラクター状態異常回復(半減率変更)情報を全て取得
	/// </summary>
	/// <returns></returns>
	public List<UnitAbilityTrapDurabilityMstRecord> GetAllListTrapDurability()
	{
		return AppUtilty.GetData<UnitAbilityTrapDurabilityMstRecord>( this );
	}

	/// <summary>
	/// ユニット罠キャラクター攻撃情報を全て取得
	/// </summary>
	/// <returns></returns>
	public List<UnitAbilityTrapAttackMstRecord> GetAllListTrapAttack()
	{
		return AppUtilty.GetData<UnitAbilityTrapAttackMstRecord>( this );
	}

	/// <summary>
	/// ユニット属性攻力向上情報を全て取得
	/// </summary>
	/// <returns></returns>
	public List<UnitAbilityElementAttackMstRecord> GetAllListElementAttack()
	{
		return AppUtilty.GetData<UnitAbilityElementAttackMstRecord>( this );
	}

	/// <summary>
	/// ユニット属性攻力防御力半減情報を全て取得
	/// </summary>
	/// <returns></returns>
	public List<UnitAbilityElementDefenseMstRecord> GetAllListElementDefense()
	{
		return AppUtilty.GetData<UnitAbilityElementDefenseMstRecord>( this );
	}

	/// <summary>
	/// ユニット解除成功率向上情報を全て取得
	/// </summary>
	/// <returns></returns>
	public List<UnitAbilityBreakMstRecord> GetAllListBreak()
	{
		return AppUtilty.GetData<UnitAbilityBreakMstRecord>( this );
	}

	/// <summary>
	/// ユニットアイテム効果情報を全て取得
	/// </summary>
	/// <returns></returns>
	public List<UnitAbilityItemEffectMstRecord> GetAllListItemEffect()
	{
		return AppUtilty.GetData<UnitAbilityItemEffectMstRecord>( this );
	}

	/// <summary>
	/// ユニットパラメータアップ情報を全て取得
	/// </summary>
	/// <returns></returns>
	public List<UnitAbilityParameterUpMstRecord> GetAllListParamerUp()
	{
		return AppUtilty.GetData<UnitAbilityParameterUpMstRecord>( this );
	}
}
}
