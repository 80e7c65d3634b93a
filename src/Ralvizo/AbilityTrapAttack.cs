using System;
using System.Collections.Generic;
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
			// With any ID at all, the whole master list is kept, not a filtered subset.
			if( idList.Count > 0 )
			{
				list = abilityMstList;
			}
			else
			{
				// Keeps List non-null for units without this kind of ability.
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
