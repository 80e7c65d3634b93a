using System;
using UnityEngine;

namespace Ralvizo
{
	/// <summary>
	/// ボスのHP0クリア条件
	/// </summary>
	[Serializable]
	public class BattleMissionBossHpZero : BaseBattleMission
	{
		/// <summary>
		/// ボスのHPマックス値
		/// </summary>
		[SerializeField]
		int maxHp;
		
		/// <summary>
		/// ボスのHP
		/// </summary>
		[SerializeField]
		int hp;
		
		/// <summary>
		/// 対象のボス
		/// </summary>
		[SerializeField]
		PlayerModel boss;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="BattleMissionBossHpZero"/> class.
		/// </summary>
		/// <param name="boss">Boss.</param>
		public BattleMissionBossHpZero( bool enable, PlayerModel boss ) : base()
		{
			// The type is set even when the boss is null. In that case the mission stays disabled
			// with HP 0, so CheckCleared returns false.
			type = BaseBattleMissionType.Clear;

			if( boss == null )
			{
				return;
			}
			
			enabled = enable;
			this.boss = boss;
			
			// HP is a snapshot taken when the mission is created. It changes only when
			// UpdateBossHp is called.
			hp = boss.UnitModel.UnitParam.Hp;
			maxHp = boss.UnitModel.UnitParam.MaxHp;
			
			//敵が居てボスの場合はカメラのターゲットを設定する
			if( enabled )
			{
				// The boss camera is set up only for an enabled mission with a boss.
				CameraController.Instance.MakeBossCamera();
			}
		}

		/// <summary>
		/// 対象ボスのHPマックス値の取得
		/// </summary>
		/// <value>The max hp.</value>
		public int MaxHp { get { return maxHp; } }
		
		/// <summary>
		/// 対象ボスのHPの取得
		/// </summary>
		/// <value>The H.</value>
		public int HP { get { return hp; } }
		
		/// <summary>
		/// 対象ボスの取得
		/// </summary>
		/// <value>The boss.</value>
		public PlayerModel Boss { get { return boss; } }
		
		
		/// <summary>
		/// ボスのHPを更新
		/// </summary>
		public void UpdateBossHp()
		{
			if( !enabled )
			{
				return;
			}

			// The caller must refresh HP before CheckCleared, or the check sees stale HP.
			hp = boss.UnitModel.UnitParam.Hp;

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
			
			//ボスが戦闘不能の場合クリア
			cleared = ( this.hp <= 0 );
			return cleared;
		}

	}
}
