/*
 * Filters trap-durability master records to the unit's ability IDs and answers per trap type: the
 * highest reduction rate, whether any rate reaches 100 so the trap can be nullified, and an effect
 * duration shortened by a rate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ralvizo
{
	/// <summary>
	///	罠耐久系アビリティモデル
	/// </summary>
	[Serializable]
	public class AbilityTrapDurability
	{

		[SerializeField]
		List<UnitAbilityTrapDurabilityMstRecord> mstList;

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="MstList"></param>
		public AbilityTrapDurability( List<int> idList, List<UnitAbilityTrapDurabilityMstRecord> abilityMstList)
		{
			if( idList.Count > 0 )
			{
				var abilityList = abilityMstList.Where( ( record ) => idList.Contains( record.abilityMstId ) ).ToList();
				mstList = abilityList;
			}
			else
			{
				mstList = new List<UnitAbilityTrapDurabilityMstRecord>();
			}
		}

		/// <summary>
		/// 設定された罠種別の発動率を取得
		/// </summary>
		/// <returns>The rate.</returns>
		/// <param name="type">Type.</param>
		public int GetRate( BattleTrapType type)
		{
			// Highest rate among the records for the type, or 0 when none match.
			var trapRate = mstList
						.Where( ( record ) => record.trapType == (int)type )
						.OrderByDescending( (record) => record.rate )
						.Select( record => record.rate)
						.FirstOrDefault();

			return trapRate;
		}


		/// <summary>
		/// 無効化出来るかどうか
		/// </summary>
		/// <returns><c>true</c>, if invalidation was caned, <c>false</c> otherwise.</returns>
		/// <param name="type">Type.</param>
		public bool CanInvalidation( BattleTrapType type)
		{
			return mstList.Any( (record) => record.trapType == (int)type && record.rate >= 100 );
		}

		/// <summary>
		/// 効果時間を取得する
		/// </summary>
		/// <returns>The frame.</returns>
		/// <param name="type">Type.</param>
		/// <param name="frame">Frame.</param>
		public int GetTrapSeconds( BattleTrapType type, int seconds, bool isSkill = false )
		{
			var trapRate = 0;

			if( !isSkill )
			{
				// Uses the first matching record in master order, not the highest rate; for skills
				// the rate stays 0 and the duration is unchanged.
				trapRate = mstList
												 .Where( ( record ) => record.trapType == (int)type )
												 .Select( record => record.rate )
												 .FirstOrDefault();
			}
			else
			{
				trapRate = 0;
			}
			
			
			// Scales by the remaining percentage and truncates: 10 seconds with rate 30 gives 10 ×
			// 0.7 = 7, 7 seconds gives 4.9 and then 4, and rate 100 gives 0.
			return (int)( seconds * ( (100-trapRate)/100f));
		}

	}

}
