using System;
using Lorroren;
using UnityEngine;

namespace Ralvizo
{
	/// <summary>
	/// バトル中のアイテム情報モデル
	/// </summary>
	[Serializable]
	public class BattleItemModel
	{
		private PlayerModel player;
		
		/// <summary>
		/// 持っているアイテムの種類
		/// </summary>
		[SerializeField]
		BattleItemType heldItem;

		public BattleItemModel( PlayerModel player )
		{
			this.player = player;
		}

		/// <summary>
		/// 持っているアイテムの取得
		/// </summary>
		/// <value>The type of the held item.</value>
		public BattleItemType HeldItem{ get{ return heldItem;} }

		/// <summary>
		/// アイテムを獲得した時の処理
		/// </summary>
		/// <param name="itemType">Item type.</param>
		public void Get( BattleItemType itemType )
		{
			// isNew is decided before the item is overwritten. Picking up the same type again
			// leaves the icon button disabled.
			var isNew = ( heldItem != itemType );
			
			heldItem = itemType;

			//自分の場合
			if( player.Myself )
			{
				SoundManager.Instance.Play( Sound.Battle.Se_Unit_GetItem );
				BattleUIMyUnit.Instance.SetUIItemIcon( (int)itemType );
				BattleUIMyUnit.Instance.SetActiveItemIcon( true );
				BattleUIMyUnit.Instance.SetEnableItemIconButton( isNew );
				BattleUIMyUnit.Instance.SetStartItemRandomAnim();
			}

		}

		/// <summary>
		/// アイテムを持っていない状態にクリアする
		/// </summary>
		public void Clear()
		{
			// Resets the held item before the UI check that follows.
			heldItem = BattleItemType.None;


			//自分の場合
			if( player.Myself )
			{
				if( heldItem != BattleItemType.Skill )
				{
					BattleUIMyUnit.Instance.SetActiveItemIcon( false );
					BattleUIMyUnit.Instance.SetEnableItemIconButton( false );
				}

			}

		}

		/// <summary>
		/// アイテムを持っているかどうか
		/// </summary>
		/// <returns><c>true</c>, if have item was checked, <c>false</c> otherwise.</returns>
		public bool CheckHaveItem()
		{
			// Any item other than None counts as held.
			return ( heldItem != BattleItemType.None );
		}
	}

}
