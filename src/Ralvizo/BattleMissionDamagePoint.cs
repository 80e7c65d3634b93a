using System;
using UnityEngine;

namespace Ralvizo
{
	/// <summary>
	/// 累積ポイントクリア条件
	/// </summary>
	[Serializable]
	public class BattleMissionDamagePoint : BaseBattleMission
	{

		/// <summary>
		/// クリアポイント
		/// </summary>
		[SerializeField]
		int clearPoint;
		/// <summary>
		/// 現在のポイント数
		/// </summary>
		[SerializeField]
		int nowPoint;

		/// <summary>
		/// Initializes a new instance of the <see cref="BattleMissionDamagePoint"/> class.
		/// </summary>
		/// <param name="point">Clear Point.</param>
		public BattleMissionDamagePoint( int point ) : base()
		{
			type = BaseBattleMissionType.Clear;
			// A clear point of 0 or less disables the mission, so it can never clear.
			enabled = ( point > 0 );
			clearPoint = point;
		}

		/// <summary>
		/// クリアポイントの取得
		/// </summary>
		/// <value>The point.</value>
		public int ClearPoint { get { return clearPoint; } }

		/// <summary>
		/// 現在のポイントの取得
		/// </summary>
		/// <value>The now point.</value>
		public int NowPoint { get { return nowPoint; } }

		/// <summary>
		/// 現在のポイントを加算する
		/// </summary>
		/// <param name="point">Point.</param>
		public void AddDamagePoint( int point)
		{
			// Points are not capped. Negative input lowers the total.
			nowPoint += point;
		}
		

	
		/// <summary>
		/// クリアチェック
		/// </summary>
		public override bool CheckCleared()
		{
			if( !enabled )
			{
				return false;
			}
			
			//クリア
			cleared = ( nowPoint >= clearPoint );
			return cleared;
		}
	}
}
