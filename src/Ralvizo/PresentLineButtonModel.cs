/*
 * Holds one present row's icon objects and keeps its view up to date. Initialize and UpdateData
 * pass the record to the base class, then refresh PresentLineButtonView. The item icon and the
 * unit icon are each instantiated on first use under the unitIcon parent and reused after that.
 * Each setter hides the other kind of icon, so at most one of the two is shown. Gold, coin and
 * medal reuse the item icon object with a given sprite and zero values, while the item and unit
 * setters look up textures by path and return false when the master record is missing.
 */
namespace Ralvizo
{
	using Lorroren.Common;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	
	public class PresentLineButtonModel : BasePresentModel
	{
		public GameObject objItemIconBasePrefab; 						// アイテムアイコンのプレハブ
		public GameObject objUnitIconBasePrefab; 						// ユニットアイコンのプレハブ
		public GameObject unitIcon; 									// アイテム、ユニットアイコンの親オブジェクト
		/// <summary>
		/// Created on first use by the item, gold, coin or medal setters and reused after that.
		/// </summary>
		private GameObject objItemIconGameObject; 						// アイテムアイコンオブジェクト
		/// <summary>
		/// Created on first use by SetUnitIcon and hidden by every other setter.
		/// </summary>
		private GameObject objUnitIconGameObject; 						// ユニットアイコンオブジェクト
		public GameObject objPresentList; 								// プレゼントのリストオブジェクト

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="parent">親ゲームオブジェクト</param>
		/// <param name="keyRecord">キー情報</param>
		public override void Initialize(GameObject parent, PresentDataRecord keyRecord)
		{
			// The base class initializes first, then the view is refreshed with SetUI.
			base.Initialize(parent, keyRecord);
			GetComponent<PresentLineButtonView>().SetUI();
			
		}
		
		/// <summary>
		/// データ更新
		/// </summary>
		/// <param name="keyRecord">キー情報</param>
		public override void UpdateData(PresentDataRecord keyRecord)
		{
			base.UpdateData(keyRecord);
			GetComponent<PresentLineButtonView>().SetUI();
		}
		
		/// <summary>
		/// アイテムIcon設定
		/// </summary>
		/// <param name="iconTexture">アイテムIconテクスチャ(Dictionary型:キー値:アイテムIcon名、値:Texture2Dオブジェクト)</param>
		/// <returns>設定完了可否</returns>
		public bool SetItemIcon(IDictionary<string, Texture2D> iconTexture)
		{
			// Instantiated only once; SetIconPosition then places it under the unitIcon parent.
			if (objItemIconGameObject == null) {
				objItemIconGameObject = Instantiate(objItemIconBasePrefab);
				// 座標を設定
				this.SetIconPosition(objItemIconGameObject);
			}
			// Hides a unit icon left over from an earlier present shown in this row.
			if (objUnitIconGameObject != null)
			{
				objUnitIconGameObject.gameObject.SetActive(false);
			}

			// A missing item master hides the item icon and returns false, which leaves neither
			// icon visible.
			if (itemMst == null)
			{
				objItemIconGameObject.GetComponent<ItemIcon>().gameObject.SetActive(false);
				return false;
			}
			else
			{
				objItemIconGameObject.gameObject.SetActive(true);	
			}


			ItemIcon itemIcon = objItemIconGameObject.GetComponent<ItemIcon>();
			
			// The lookup key is the item icon path, then img, then ".png". A missing texture still
			// shows the icon, with zero rarity and element and no sprite, and still returns true.
			if (iconTexture.ContainsKey(ViewElementEintity.Instance.strItemIconImagePath + itemMst.img + ".png"))
			{
				Texture2D itemIconTexture = iconTexture[ViewElementEintity.Instance.strItemIconImagePath + itemMst.img + ".png"];
				var element = itemMst.element;
				
				// The sprite covers the whole texture, with its pivot at the bottom-left corner
				// (Vector2.zero).
				itemIcon.SetUI(itemMst.rarity, element
					, Sprite.Create(itemIconTexture, new Rect(0, 0, itemIconTexture.width, itemIconTexture.height), Vector2.zero));
			}
			else
			{
				itemIcon.SetUI(0, 0, null);
			}
			return true;
		}

		/// <summary>
		/// ユニットIcon設定
		/// </summary>
		/// <param name="iconTexture">ユニットIconテクスチャ(Dictionary型:キー値:ユニットIcon名、値:Texture2Dオブジェクト)</param>
		/// <returns>設定完了可否</returns>
		public bool SetUnitIcon(IDictionary<string, Texture2D> iconTexture)
		{
			if (objUnitIconGameObject == null) {
				objUnitIconGameObject = Instantiate(objUnitIconBasePrefab);
				// 座標を設定
				this.SetIconPosition(objUnitIconGameObject);
			}
			if (objItemIconGameObject != null)
			{
				objItemIconGameObject.gameObject.SetActive(false);
			}
			// A missing unit master hides the unit icon and returns false, as in the item path.
			if (unitMst == null)
			{
				objUnitIconGameObject.GetComponent<UnitIcon>().gameObject.SetActive(false);
				return false;
			}
			else
			{
				objUnitIconGameObject.gameObject.SetActive(true);	
			}
			

			UnitIcon unitIcon = objUnitIconGameObject.GetComponent<UnitIcon>();
			
			if (iconTexture.ContainsKey(ViewElementEintity.Instance.strUnitIconImagePath + unitMst.image + ".png"))
			{
				Texture2D unitIconTexture = iconTexture[ViewElementEintity.Instance.strUnitIconImagePath + unitMst.image + ".png"];
				UnitIcon.UnitIconData unitIconData = new UnitIcon.UnitIconData();
				// The level is fixed at 1 and then hidden below by SetActiveLv(false).
				unitIconData.iLv = 1;
				unitIconData.iStar = unitMst.rarity;
				unitIconData.iStarMax = unitMst.maxRarity;
				unitIconData.iElement = unitMst.element;
				unitIconData.spriteUnit = Sprite.Create(unitIconTexture, new Rect(0, 0, unitIconTexture.width, unitIconTexture.height), Vector2.zero);
				unitIcon.SetUI(unitIconData);
			}
			else
			{
				// A missing texture still shows the icon, using a default UnitIconData.
				UnitIcon.UnitIconData unitIconData = new UnitIcon.UnitIconData();
				unitIcon.SetUI(unitIconData);
			}
			// The level and "new" markers are hidden whether or not a texture was found.
			unitIcon.SetActiveLv(false);
			unitIcon.SetActiveNew(false);
			return true;
		}

		/// <summary>
		/// ゴールドアイコン
		/// </summary>
		/// <param name="spriteIcon">Sprite型アイコン画像</param>
		/// <returns>設定完了可否</returns>
		public bool SetGoldIcon(Sprite spriteIcon)
		{
			if (objItemIconGameObject == null) {
				objItemIconGameObject = Instantiate(objItemIconBasePrefab);
				// 座標を設定
				this.SetIconPosition(objItemIconGameObject);
			}
			if (objUnitIconGameObject != null)
			{
				objUnitIconGameObject.gameObject.SetActive(false);
			}
			objItemIconGameObject.gameObject.SetActive(true);
			ItemIcon itemIcon = objItemIconGameObject.GetComponent<ItemIcon>();
			// Rarity and element are 0 with the caller's sprite; the coin and medal setters do the
			// same.
			itemIcon.SetUI(0, 0, spriteIcon);
			return true;
		}

		/// <summary>
		/// コインアイコン
		/// </summary>
		/// <param name="spriteIcon">Sprite型アイコン画像</param>
		/// <returns>設定完了可否</returns>
		public bool SetCoinIcon(Sprite spriteIcon)
		{
			if (objItemIconGameObject == null) {
				objItemIconGameObject = Instantiate(objItemIconBasePrefab);
				// 座標を設定
				this.SetIconPosition(objItemIconGameObject);
			}
			if (objUnitIconGameObject != null)
			{
				objUnitIconGameObject.gameObject.SetActive(false);
			}
			objItemIconGameObject.gameObject.SetActive(true);
			ItemIcon itemIcon = objItemIconGameObject.GetComponent<ItemIcon>();
			itemIcon.SetUI(0, 0, spriteIcon);
			return true;
		}

		/// <summary>
		/// メダルアイコン
		/// </summary>
		/// <param name="spriteIcon">Sprite型アイコン画像</param>
		/// <returns>設定完了可否</returns>
		public bool SetMedalIcon(Sprite spriteIcon)
		{
			if (objItemIconGameObject == null ) {
				objItemIconGameObject = Instantiate(objItemIconBasePrefab);
				// 座標を設定
				this.SetIconPosition(objItemIconGameObject);
			}
			if (objUnitIconGameObject != null)
			{
				objUnitIconGameObject.gameObject.SetActive(false);
			}
			objItemIconGameObject.gameObject.SetActive(true);
			ItemIcon itemIcon = objItemIconGameObject.GetComponent<ItemIcon>();
			itemIcon.SetUI(0, 0, spriteIcon);
			return true;
		}

		/// <summary>
		/// アイコン座標設定
		/// </summary>
		/// <param name="obj">アイコンオブジェクト</param>
		public void SetIconPosition(GameObject obj)
		{
			// Passing false keeps the icon's local position, rotation and scale, so it takes its
			// layout from the parent.
			obj.transform.SetParent(unitIcon.transform, false);
		}

		/// <summary>
		/// 獲得演出設定
		/// </summary>
		/// <param name="iNum">ボタン番号(上から何個目か)</param>
		public void SetAnimationNum(int iNum)
		{
			// The row index is passed straight to the view's animation.
			GetComponent<PresentLineButtonView>().StartAnimation(iNum);
		}

	}
}
