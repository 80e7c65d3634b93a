/*
 * Filters the trap-attack master records down to those whose ability ID appears in the given ID
 * list, and exposes the filtered list as is.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ralvizo
{
	/// <summary>
	///	罠攻撃系アビリティモデル
	/// </summary>
	[Serializable]
	public class AbilityTrapAttack
	{

		[SerializeField]
		List<UnitAbilityTrapAttackMstRecord> list;

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="MstList"></param>
		public AbilityTrapAttack( List<int> idList, List<UnitAbilityTrapAttackMstRecord> abilityMstList)
		{
			if( idList.Count > 0 )
			{
				// Records keep master order; an ID listed twice still yields its record once.
				list = abilityMstList.Where( ( record ) => idList.Contains( record.abilityMstId ) ).ToList();
			}
			else
			{
				list = new List<UnitAbilityTrapAttackMstRecord>();
			}
		}

		/// <summary>
		/// リストの取得
		/// </summary>
		/// <value>The list.</value>
		public List<UnitAbilityTrapAttackMstRecord> List{ get{ return list;} }
	}
}
