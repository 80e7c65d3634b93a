using System;
using UnityEngine;

namespace Ralvizo
{
	/// <summary>
	/// バトルミッション 達成条件等を処理する
	/// </summary>
	public class BaseBattleMission
	{
		/// <summary>
		/// ミッションの種類
		/// </summary>
		[SerializeField]
		protected BaseBattleMissionType type;

		/// <summary>
		/// 有効かどうか
		/// </summary>
		[SerializeField]
		protected bool enabled;

		/// <summary>
		/// クリアしたかどうか
		/// </summary>
		[SerializeField]
		protected bool cleared;

		/// <summary>
		/// 失敗したかどうか
		/// </summary>
		[SerializeField]
		protected bool failed;

		/// <summary>
		/// ミッションの種類
		/// </summary>
		/// <value>The type.</value>
		public BaseBattleMissionType Type{ get{ return type;} }

		/// <summary>
		/// 有効かどうか
		/// </summary>
		/// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
		public bool Enabled{ get{ return enabled;} }

		/// <summary>
		/// クリアしたかどうか
		/// </summary>
		/// <value><c>true</c> if cleared; otherwise, <c>false</c>.</value>
		public bool Cleared{ get{ return cleared;} }

		/// <summary>
		/// 失敗したかどうか
		/// </summary>
		/// <value><c>true</c> if failed; otherwise, <c>false</c>.</value>
		public bool Failed{ get{ return failed;} }
		
		

		/// <summary>
		/// クリアチェック
		/// </summary>
		/// <returns><c>true</c>, if cleared was checked, <c>false</c> otherwise.</returns>
		public virtual bool CheckCleared()
		{
			// The base type never clears or fails. Subclasses override these checks.
			return false;
		}

		/// <summary>
		/// 失敗チェック
		/// </summary>
		/// <returns><c>true</c>, if failed was checked, <c>false</c> otherwise.</returns>
		public virtual bool CheckFailed()
		{
			return false;
		}

	}


}
