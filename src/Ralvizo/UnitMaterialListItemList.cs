/*
 * Builds the material item list, grouped into three categories. Each time the object is enabled it
 * clears the grids, reloads the user's merge items and hides empty category groups. A coroutine
 * then loads the icon textures, creates one cell per item and resizes the group layouts. The
 * dictionaries keyed by CategoryType share the three keys set in ResetData, and later steps index
 * them directly. InitData records the starting grid heights so that SetHeight can grow each group
 * by as much as its grid grew.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using ValbeTec;
using Lorroren.ResourceManager;

namespace Ralvizo
{
	public class UnitMaterialListItemList : RalvizoSingletonMonoBehaviour<UnitMaterialListItemList>
	{
		public GameObject objItemListPrefab;
		public GameObject objItemIconPrefab;
		// UI
		public GameObject objGridUnit;
		public GameObject objGridTas;
		public GameObject objGridSkill;
		public LayoutElement elementUnitGroup;
		public LayoutElement elementTasGroup;
		public LayoutElement elementSkillGroup;
		public UnitMaterialUnitStatus unitStatus;
		/// <summary>
		/// Baseline heights read in InitData; SetHeight adds each grid's growth to its group's
		/// baseline.
		/// </summary>
		private float fHeightUnitGrid = 0;
		private float fHeightTasGrid = 0;
		private float fHeightSkillGrid = 0;
		private float fHeightUnitGroup = 0;
		private float fHeightTasGroup = 0;
		private float fHeightSkillGroup = 0;

		// prefab
		public UnitMergeItemTotalView unitMergeItemTotalView;

		// 押下された素材アイテムArrayを管理
		public Dictionary<CategoryType, List<ItemIconButtonModel>> myMeterialItemModelList = new Dictionary<CategoryType, List<ItemIconButtonModel>>();

		public Dictionary<CategoryType, List<UnitMaterialListItemMaterialPrefab>> itemCellList = new Dictionary<CategoryType, List<UnitMaterialListItemMaterialPrefab>>();
		public Dictionary<CategoryType, GameObject> gridList = new Dictionary<CategoryType, GameObject>();
		public IDictionary<string, UnityEngine.Texture2D> IconTexture;


		void Start()
		{
		}

		// 画面が表示された時
		void OnEnable()
		{
			// Order matters: ResetData creates the per-category lists that the following calls
			// index, and InitData reads the heights before any new cells are added.
			ResetData();
			InitData();

			// The lists are filled in place, and the same dictionary is returned.
			myMeterialItemModelList = GetMyMaterialItemModelList(myMeterialItemModelList);

			CheckCategoryCount();

			// === GameObject（ViewItem）
			int iCountAllItmes = GetMaterialItemCount();
			unitMergeItemTotalView.SetActiveNoDataTile(iCountAllItmes);

			// 存在しないカテゴリがないアイテムを持っていたら
			if (iCountAllItmes >= 1)
			{
				StartCoroutine("GenerateViewSync", myMeterialItemModelList);
			}
		}

		public Dictionary<CategoryType, List<ItemIconButtonModel>> GetMyMaterialItemModelList(Dictionary<CategoryType, List<ItemIconButtonModel>> tempOriginalItemModelList)
		{
			UserItemDataAccess userItemDataAccess = new UserItemDataAccess();
			// gridList is passed in, so ResetData must have filled it before this call.
			var tempItemModelList = userItemDataAccess.GetMergeItemList(gridList);

			var itemMstModel = new ItemMstCashModel();
			itemMstModel.getMstData();

			foreach (var tempCategoryModel in tempItemModelList)
			{
				foreach (var tempItem in tempCategoryModel.Value)
				{
					ItemIconButtonModel tempButtonModel = new ItemIconButtonModel();
					tempButtonModel.Initialize(tempItem, itemMstModel);
					// Items whose master record is not resolved are dropped, so later steps read
					// ItemMst without a null check.
					if (tempButtonModel.ItemMst == null)
					{
						continue;
					}

					// Throws KeyNotFoundException if a returned category is not one of the three
					// keys created in ResetData.
					tempOriginalItemModelList[tempCategoryModel.Key].Add(tempButtonModel);
				}
			}

			return tempOriginalItemModelList;
		}

		IEnumerator GenerateViewSync(Dictionary<CategoryType, List<ItemIconButtonModel>> itemIconModelList)
		{

			// 取得アイテムファイル名一覧を作成ビューの作成
			List<string> fileNames = new List<string>();
			// The path is the icon folder, then img, then ".png". The same string is built again
			// below as the key into IconTexture, so both constructions must stay identical.
			foreach (var tempCategoryItemList in itemIconModelList)
			{
				foreach (var tempItem in tempCategoryItemList.Value)
				{
					string fileName = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strItemIconImagePath + tempItem.ItemMst.img + ".png";
					fileNames.Add(fileName);
				}
			}

			// テクスチャーを取得
			using (var textureLoader = new TextureLoader())
			{
				// All files load before the loader is disposed, and the texture dictionary is read
				// inside the using block.
				yield return textureLoader.Load(fileNames);
				IconTexture = textureLoader.GetTextures;
			}

			Texture2D texture2d;
			foreach (var tempCategoryItemList in itemIconModelList)
			{
				foreach (var tempItem in tempCategoryItemList.Value)
				{
					string fileName = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strItemIconImagePath + tempItem.ItemMst.img + ".png";
					// 画像生成
					texture2d = IconTexture[fileName];
					// The sprite covers the whole texture with a centred pivot at 100 pixels per
					// unit, so a 128x128 texture gives a sprite 1.28 units wide.
					Sprite itemIconSprite = Sprite.Create(texture2d, new Rect(0, 0, texture2d.width, texture2d.height), new Vector2(0.5f, 0.5f), 100);

					CreateItemCell(itemIconSprite, tempItem);
				}
			}

			// Runs only after every cell exists, so that the resize sees the filled grids.
			StartCoroutine(SetHeight());
		}

		public void CreateItemCell(Sprite itemIconSprite, ItemIconButtonModel itemIconButtonModel)
		{
			var itemList = GameObject.Instantiate(objItemListPrefab);
			Transform trans = itemList.gameObject.transform;					
			// The grid is chosen by the item's master category. After reparenting, the position
			// and scale are reset so that the cell fits the grid.
			trans.SetParent(gridList[(CategoryType)itemIconButtonModel.ItemMst.categoryType].transform, true);
			trans.localPosition = Vector3.zero;
			trans.localScale = Vector3.one;
			var cell = itemList.GetComponent<UnitMaterialListItemMaterialPrefab>();
			// 数を表示
			cell.SetUI(itemIconButtonModel, itemIconButtonModel.UserItemData.itemNum.ToString());
			itemCellList[(CategoryType)itemIconButtonModel.ItemMst.categoryType].Add(cell);

			var iconItem = GameObject.Instantiate(objItemIconPrefab);
			iconItem.transform.SetParent(cell.objIconCover.transform);
			iconItem.transform.localPosition = Vector3.zero;
			iconItem.transform.localScale = Vector3.one;
			var itemCell = iconItem.GetComponent<ItemIcon>();
			itemCell.SetUI(itemIconButtonModel.ItemMst.rarity, itemIconButtonModel.ItemMst.element, itemIconSprite);

		}

		private void ResetData()
		{
			itemCellList.Clear();
			gridList.Clear();
			myMeterialItemModelList.Clear();
			// Also clears the page manager's selected material units; item cells refuse clicks
			// while that list is not empty.
			RalvizoSingletonMonoBehaviour<UnitPageManager>.Instance.materialUnit.Clear();

			// These three assignments are the only keys the other dictionaries receive.
			gridList[CategoryType.Power] = objGridUnit;
			gridList[CategoryType.Tasu] = objGridTas;
			gridList[CategoryType.SpecialSkill] = objGridSkill;

			foreach (var gameObject in gridList)
			{
				itemCellList[gameObject.Key] = new List<UnitMaterialListItemMaterialPrefab>();
				myMeterialItemModelList[gameObject.Key] = new List<ItemIconButtonModel>();

				// The child count is captured first. Destroy is deferred to the end of the frame,
				// so the children do not shift while the loop runs.
				for (int i = 0, n = gameObject.Value.transform.childCount; i < n; i++)
				{
					Destroy(gameObject.Value.transform.GetChild(i).gameObject);
				}
			}
		}

		public void CheckCategoryCount()
		{
			SetCategoryActive(CategoryType.Power, elementUnitGroup.gameObject);
			SetCategoryActive(CategoryType.Tasu, elementTasGroup.gameObject);
			SetCategoryActive(CategoryType.SpecialSkill, elementSkillGroup.gameObject);
		}

		public void SetCategoryActive(CategoryType categoryType, GameObject group)
		{
			// A category with no items hides its whole group.
			if (myMeterialItemModelList[categoryType].Count == 0)
			{
				group.SetActive(false);
				return;
			}

			group.SetActive(true);
		}

		private void InitData()
		{
			fHeightUnitGrid = objGridUnit.GetComponent<RectTransform>().sizeDelta.y;
			fHeightTasGrid = objGridTas.GetComponent<RectTransform>().sizeDelta.y;
			fHeightSkillGrid = objGridSkill.GetComponent<RectTransform>().sizeDelta.y;
			fHeightUnitGroup = elementUnitGroup.preferredHeight;
			fHeightTasGroup = elementTasGroup.preferredHeight;
			fHeightSkillGroup = elementSkillGroup.preferredHeight;
		}

		private int GetMaterialItemCount()
		{
			int iCountAllItmes = 0;
			foreach (var gameObject in gridList)
			{
				iCountAllItmes += myMeterialItemModelList[gameObject.Key].Count;
			}

			return iCountAllItmes;
		}

		IEnumerator SetHeight()
		{
			// Waits one frame so the layout can resize the grids to their new children before the
			// sizes are read.
			yield return null;
			// unit
			Vector2 gridT = objGridUnit.GetComponent<RectTransform>().sizeDelta;
			// For example, if a grid grew from 200 to 520 and its group baseline is 260, the
			// preferredHeight becomes 580.
			float fDis = gridT.y - fHeightUnitGrid;
			elementUnitGroup.preferredHeight = fHeightUnitGroup + fDis;
			// tas
			gridT = objGridTas.GetComponent<RectTransform>().sizeDelta;
			fDis = gridT.y - fHeightTasGrid;
			elementTasGroup.preferredHeight = fHeightTasGroup + fDis;
			// skill
			fDis = objGridSkill.GetComponent<RectTransform>().sizeDelta.y - fHeightSkillGrid;
			elementSkillGroup.preferredHeight = fHeightSkillGroup + fDis;
		}

		public void OnClickReset()
		{
			// Both click handlers only write a log line.
			Debug.Log("reset item list material");
		}

		public void OnClickDecision()
		{
			Debug.Log("強化 item");
		}
	}
}
