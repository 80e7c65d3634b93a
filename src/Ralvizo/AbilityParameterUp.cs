/*
 * Keeps the parameter-up master records whose ability ID is in the unit's ID list, and answers,
 * per battle parameter, the single largest bonus among them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ralvizo
{
	/// <summary>
	///	パラメータ上昇系アビリティモデル
	/// </summary>
	[Serializable]
	public class AbilityParameterUp
	{

		[SerializeField]
		List<UnitAbilityParameterUpMstRecord> mstList;

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="MstList"></param>
		public AbilityParameterUp( List<int> idList, List<UnitAbilityParameterUpMstRecord> abilityMstList)
		{
			if( idList.Count > 0 )
			{
				var abilityList = abilityMstList.Where( ( record ) => idList.Contains( record.abilityMstId ) ).ToList();
				mstList = abilityList;
			}
			else
			{
				mstList = new List<UnitAbilityParameterUpMstRecord>();
			}
		}

		/// <summary>
		/// 指定の値分増加させる
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public float GetAddValue( BattleParameterType type)
		{
			// Takes the largest addValue for the type rather than a sum: records of 5 and 12 give
			// 12f, and no matching record gives 0.
			var add = mstList
						.Where( ( record ) => record.paramType == (int)type )
						.OrderByDescending( (record) => record.addValue )
						.Select( record => (float)record.addValue)
						.FirstOrDefault();

			return add;
		}
		
	}

}
