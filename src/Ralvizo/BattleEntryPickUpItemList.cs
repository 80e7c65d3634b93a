/*
 * Builds the reward item list shown before a battle. MakeList, run as a coroutine, first removes
 * old rows. It then adds one row under transGrid for each reward probability entry, finds the item
 * master record with the same id and fills the row's name, description and icon. After one frame
 * it returns the scroll view to the top.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Ralvizo
{
	public class BattleEntryPickUpItemList : MonoBehaviour
	{	
		[SerializeField]
		GameObject objListPrefab;			//アイテムリストPrefab.objListPrefab

		[SerializeField]
		Transform transGrid;				//自動でリストを生成するコンポーネントがついているGridの座標.transGrid
		
		[SerializeField]
		ScrollRect scrollRect;				//スクロールコントローラー

		/// <summary>
		/// If no master record matches an entry's itemId, FirstOrDefault gives null and
		/// setItemPrefab then throws when reading it.
		/// </summary>
		public IEnumerator MakeList( List<ItemMstRecord> itemMstList, List<BattleTopEntity.BattleRewardProbabilityEntity> battleRewardProbabilityList )
		{
			resetListObj();
			
			foreach( BattleTopEntity.BattleRewardProbabilityEntity entity in battleRewardProbabilityList )
			{
				GameObject obj = initializeItemPrefab();
				ItemMstRecord itemMstRecord = itemMstList.Where( item => entity.itemId == item.itemMstId ).FirstOrDefault();
				setItemPrefab( obj, itemMstRecord );
			}
			
			// Waiting one frame lets the new rows be laid out before the scroll position is set.
			yield return null;
			
			scrollRect.verticalNormalizedPosition = 1f;
			
			scrollRect.velocity = Vector2.zero;		// 慣性で動くので停止させる
		}
		
		private GameObject initializeItemPrefab()
		{
			GameObject obj = Object.Instantiate( objListPrefab );
			Transform trans = obj.transform;
			trans.SetParent( transGrid );
			trans.localPosition = Vector3.zero;
			trans.localScale = Vector3.one;
			
			return obj;
		}
		
		private void setItemPrefab( GameObject obj, ItemMstRecord itemMst )
		{
			ItemIcon.ItemIconData iconData = new ItemIcon.ItemIconData();
			iconData.iStar = itemMst.rarity;
			iconData.iElement = itemMst.element;
			iconData.spriteItem = RalvizoSingletonMonoBehaviour<ItemIconLoader>.Instance.GetItemSprite( itemMst.itemMstId );
			
			obj.GetComponent<BattleEntryPickUpItemListPrefab>().SetUI( itemMst.name, itemMst.description, iconData );
		}
		
		/// <summary>
		/// Starts at index 1, so the grid's first child is kept; Destroy takes effect at the end of
		/// the frame, so the old rows are still children while the new ones are added.
		/// </summary>
		private void resetListObj()
		{
			for (int i = 1; i < transGrid.childCount; i++ )
			{
				Destroy( transGrid.GetChild( i ).gameObject );
			}
		}
	}
}
