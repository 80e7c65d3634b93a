using System;
using UnityEngine;

namespace Ralvizo
{
	/// <summary>
	/// ゴールクリア条件
	/// </summary>
	[Serializable]
	public class BattleMissionGoal : BaseBattleMission
	{
		/// <summary>
		/// ゴールしたかどうか
		/// </summary>
		[SerializeField]
		bool isGoal;

		/// <summary>
		/// Initializes a new instance of the <see cref="BattleMissionGoal"/> class.
		/// </summary>
		/// <param name="enable">If set to <c>true</c> enable.</param>
		public BattleMissionGoal( bool enable ) : base()
		{
			type = BaseBattleMissionType.Clear;
			enabled = enable;
		}

		/// <summary>
		/// ゴールしているかどうか
		/// </summary>
		/// <value><c>true</c> if is goal; otherwise, <c>false</c>.</value>
		public bool IsGoal { get { return isGoal; } }

		/// <summary>
		/// クリア条件
		/// </summary>
		public void ReachGoal()
		{
			// Reaching the goal is permanent. Nothing resets isGoal.
			isGoal = true;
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
			
			//ゴールしてクリア
			cleared = ( enabled && isGoal );
			return cleared;
		}

	}
}
