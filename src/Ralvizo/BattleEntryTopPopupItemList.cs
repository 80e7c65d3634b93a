/*
 * Builds the rows of a stamina-recovery popup: one row for each held item whose count is above
 * zero, in ascending itemMstId order, then a diamond row last. Start launches two coroutines that
 * fill the diamond-sprite and item-icon caches. InitializeView clears the grid and builds rows
 * from BattleEntryTopLogic.userDataStaminaUpdateRes. Each row calls back into OnClickUseItem,
 * OnClickUseCoin or OnClickBuy. onClickFlg holds off further use clicks until the server coroutine
 * ends and afterRecoveryStamina unlocks it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lorroren.Common;
using UnityEngine;

namespace Ralvizo
{
	public partial class BattleEntryTopPopupItemList : MonoBehaviour
	{
		[SerializeField]
		private Transform transGrid;
		[SerializeField]
		private GameObject objListPrefab;
		[SerializeField]
		private PopupButton popupUseConfirm;
		[SerializeField]
		private PopupInner popupInner;
		/// <summary>
		/// Set on the first use click and cleared only in afterRecoveryStamina, so taps made while
		/// a recovery request is running are ignored.
		/// </summary>
		bool onClickFlg = false;

		void Start()
		{
			// Both loaders run side by side and only fill caches; nothing in this class waits for
			// them before InitializeView runs.
			StartCoroutine(generateCoinClassViewSync());
			StartCoroutine(generateItemViewSync());
		}
		
		public IEnumerator InitializeView()
		{
			// Clearing first keeps rows from an earlier opening from piling up under the new ones.
			ResetData();
			setUIListData();
			yield return null;
		}
		
		private void setUIListData()
		{
			List<UserItemDataRecord> userItemDataList = BattleEntryTopLogic.userDataStaminaUpdateRes.userItemDataList.ToList();
			int coinNum = BattleEntryTopLogic.userDataStaminaUpdateRes.holdCoinNum;
			int needCoinNum = BattleEntryTopLogic.userDataStaminaUpdateRes.needCoinNum;
			
			makeList(userItemDataList,coinNum,needCoinNum);
		}
		
		/// <summary>
		/// Filled by instantiatePrefab with each row's transform and emptied by ResetData.
		/// </summary>
		List<Transform> transListItem = new List<Transform>();
		
		private IEnumerator generateCoinClassViewSync()
		{
			Sprite spriteDia = RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.GetCommonSprite(CommonConst.COMMON_RESOURCE_MST_ID_DIA);
			// The server is asked only when the sprite is not already cached.
			if(spriteDia == null)
			{
				yield return StartCoroutine(RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.LoadCommonResourceFromServer(CommonConst.COMMON_RESOURCE_MST_ID_DIA));
			}
		}
		
		private IEnumerator generateItemViewSync()
		{
			// Loads the icons of the held items listed in the last stamina check, so setItemData
			// finds them in the icon cache.
			if(BattleEntryTopLogic.userDataStaminaUpdateRes == null || BattleEntryTopLogic.userDataStaminaUpdateRes.userItemDataList == null)
			{
				yield break;
			}
			foreach(UserItemDataRecord record in BattleEntryTopLogic.userDataStaminaUpdateRes.userItemDataList)
			{
				yield return StartCoroutine(RalvizoSingletonMonoBehaviour<ItemIconLoader>.Instance.LoadItemSpriteFromServer(record.itemMstId));
			}
		}
		
		private void makeList(List<UserItemDataRecord> userItemDataList, int coinNum,int needCoinNum)
		{
			// For example, held ids 30 and 10 give rows 10 then 30; the coin row always comes last
			// because setCoinData runs after this loop.
			foreach(UserItemDataRecord record in userItemDataList.OrderBy(o => o.itemMstId).ToList())
			{
				setItemData(record);
			}
			
			setCoinData(coinNum,needCoinNum);
			
		}
		
		private BattleEntryTopPopupItemListPrefab instantiatePrefab()
		{
			var obj = UnityEngine.Object.Instantiate(objListPrefab);
			var tran = obj.transform;
			// SetParent keeps the world position by default, so local position and scale are reset
			// afterward to put the row at the grid origin at unit scale.
			tran.SetParent(transGrid);
			tran.localPosition = Vector3.zero;
			tran.localScale = Vector3.one;

			var prefab = obj.GetComponent<BattleEntryTopPopupItemListPrefab>();
			// The back-reference lets the row's buttons call this list's click handlers.
			prefab.SetData(this);
			transListItem.Add(tran);
			
			return prefab;
		}
		
		private void setItemData(UserItemDataRecord record)
		{
			// Items with a zero or negative count get no row.
			if(record.itemNum <= 0)
				return;
			
			BattleEntryTopPopupItemListPrefab component = instantiatePrefab();

			// Reads the icon cache filled by generateItemViewSync.
			ItemIconLoader.ItemSpriteClass itemSpriteClass = RalvizoSingletonMonoBehaviour<ItemIconLoader>.Instance.GetItemSpriteClass(record.itemMstId);
			component.SetUI(
				itemSpriteClass.sprite,
				record.itemNum.ToString(),
				itemSpriteClass.itemMstRecord.description
			);
			component.SetItemData(true,record.itemMstId);
			
			if(record.itemNum <= 0)
				component.SetActiveButtonBuy(true);
		}
		
		private void setCoinData(int coinNum,int needCoinNum)
		{
			BattleEntryTopPopupItemListPrefab component = instantiatePrefab();

			Sprite spriteCoin = RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.GetCommonSprite(CommonConst.COMMON_RESOURCE_MST_ID_DIA);
			component.SetUI(
				spriteCoin,
				coinNum.ToString(),
				string.Concat("ダイヤを",needCoinNum,"個消費します。スタミナ残量に関わらずスタミナ最大値分回復します。")
			);
			component.SetItemData(false,0);
			
			// For example, holding 3 diamonds when 5 are needed shows the buy button in place of
			// the use button, which leads to OnClickBuy.
			if(coinNum < needCoinNum)
				component.SetActiveButtonBuy(true);
			
		}
		
		public void OnClickUseItem(int itemId)
		{
			if(onClickFlg)
				return;
			onClickFlg = true;
			StartCoroutine(onClickUseItem(itemId));
		}
		
		private IEnumerator onClickUseItem(int itemId)
		{
			// Post-processing waits until the server request has finished.
			yield return StartCoroutine(BattleEntryTopLogic.UseStaminaRecoveryItem(itemId));
			afterRecoveryStamina();
		}
		
		public void OnClickUseCoin()
		{
			if(onClickFlg)
				return;
			onClickFlg = true;
			StartCoroutine(onClickUseCoin());
		}
		
		private IEnumerator onClickUseCoin()
		{
			yield return StartCoroutine(BattleEntryTopLogic.UseCoinRecoveryStamina());
			afterRecoveryStamina();
		}
		
		private void afterRecoveryStamina()
		{
			// Order: the confirmation popup opens, the rows are cleared, the header is refreshed,
			// this popup closes and clicks are unlocked.
			this.popupUseConfirm.PopupOpen();
			
			ResetData();
			RalvizoSingletonMonoBehaviour<HeaderManager>.Instance.SetHeaderDataFromServer();
			
			popupInner.ClosePopup();
			onClickFlg = false;
		}
		
		public void OnClickBuy()
		{
			SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(
				CommonConst.GENERAL_PAGE_PATH+ "DiamondBuyScene"	// path
				, "PurchasePage", null //key:value
				, LoadingWindow.LoadEffectType.FullScreenLoading
			);
		}
		
		public void ResetData()
		{
			transListItem.Clear();
			// Unity's Destroy is deferred to the end of the frame, so childCount and the GetChild
			// indices stay valid during the loop.
			for(int i=0,max=transGrid.transform.childCount;i<max;i++)
			{
				UnityEngine.Object.Destroy(transGrid.transform.GetChild(i).gameObject);
			}
		}
		
	}
}
