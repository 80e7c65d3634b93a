/*
 * Fills the general item popup: SetUI shows the item's description and owned count, shows at most
 * one action button chosen by the item's category, and starts a coroutine that loads and sets the
 * item icon. The text and buttons change at once, while the icon is set only after its texture has
 * loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Lorroren.Common;
using Lorroren.ResourceManager;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
	public  class ItemInfoView :BaseItemView{

		//アイコンのクラス
		public ItemIcon itemIcon;

		//アイテム説明
		public Text TextItemInfo;

		//アイテム所有数
		public Text TextHaveNum;

		//転生に使用するユニットアイコンのプレハブ
		public GameObject objUnitIconReincarnationPrefab;

		//転生に使用するユニットアイコンのグリットオブジェクト
		public GameObject objGridReincarnation;

		public RectTransform rectContent;

		public RectTransform rectList;

		//転生させるユニットのアイコンを格納するリスト
		private List<GameObject> objReincarnationList;

		//使用できるボタンのオブジェクト
		[SerializeField]
		GameObject gachaButton;
		[SerializeField]
		GameObject unitMergeButton;
		[SerializeField]
		GameObject unitEvolutionButton;
		[SerializeField]
		GameObject unitReincarnationButton;
		[SerializeField]
		GameObject questButton;
		[SerializeField]
		GameObject drinkButton;

		//インスタンス生成
		void Start () {
		}

		/// <summary>
		/// dispButtonText runs first so every button from a previously shown item is hidden before
		/// the new one is shown; the icon coroutine runs on this component, so it stops if its
		/// GameObject is deactivated before loading ends.
		/// </summary>
		public void SetUI(ItemIconButtonModel model){

			dispButtonText(model.ItemMst.categoryType);
			TextItemInfo.text = model.ItemMst.description;
			TextHaveNum.text = model.UserItemData.itemNum.ToString();
			StartCoroutine(ItemIconSync(model));
		}

		/// <summary>
		/// リソース非同期処理
		/// ユニットアイコン
		/// </summary>
		private IEnumerator UnitIconSync(UnitMstRecord unitRecord , ItemPopupReincarntionListPrefab listPrefab)
		{
			var imageFilePaths = new List<string>();
			string strUnitImage = ViewElementEintity.Instance.strUnitIconImagePath + unitRecord.image + ".png";
			imageFilePaths.Add(strUnitImage);


			//TextureLoader は IDiposable インターフェイスを実装していますので using が利用可能です。
			IDictionary<string, Texture2D> UnitIconTexture;
			using (var loader = new TextureLoader(imageFilePaths))
			{
				yield return StartCoroutine(loader);
				UnitIconTexture = loader.DetachContents();
			}

			if (UnitIconTexture.ContainsKey(strUnitImage))
			{
				Texture2D texture = UnitIconTexture[strUnitImage];
				UnitIcon.UnitIconData data= new UnitIcon.UnitIconData();
				data.iLv = 1;
				data.iStar = unitRecord.rarity;
				data.iStarMax = 6;//ユニットは6属性
				data.iElement = unitRecord.element;
				data.spriteUnit = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);

				listPrefab.SetUI(data);
			}
			else
			{
				UnitIcon.UnitIconData data= new UnitIcon.UnitIconData();
				data.iLv = 1;
				data.iStar = unitRecord.rarity;
				data.iStarMax = 6;//ユニットは6属性
				data.iElement = unitRecord.element;
				data.spriteUnit = null;
				listPrefab.SetUI(data);
			}
		}


		/// <summary>
		/// リソース非同期処理
		/// ユニットアイコン
		/// </summary>
		private IEnumerator ItemIconSync(ItemIconButtonModel model)
		{

			var imageFilePaths = new List<string>();

			// The same string is used for the request and for reading the result, so the lookup
			// matches exactly.
			string strItemImagePath = ViewElementEintity.Instance.strItemIconImagePath +model.ItemMst.img + ".png";
			imageFilePaths.Add(strItemImagePath);


			//TextureLoader は IDiposable インターフェイスを実装していますので using が利用可能です。
			IDictionary<string, Texture2D> ItemIconTexture;
			using (var loader = new TextureLoader(imageFilePaths))
			{
				yield return StartCoroutine(loader);
				ItemIconTexture = loader.DetachContents();
			}



			// A missing texture still calls SetUI with the item's rarity and element and a null
			// sprite.
			if (ItemIconTexture.ContainsKey(strItemImagePath))
			{
				Texture2D texture = ItemIconTexture[strItemImagePath];

				//該当アイコン部分のみ差し替え
				//アイテム画像
				itemIcon.SetUI(model.ItemMst.rarity, model.ItemMst.element, Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero));

			}
			else
			{

				//該当アイコン部分のみ差し替え
				//アイテム画像
				itemIcon.SetUI(model.ItemMst.rarity, model.ItemMst.element, null);

			}



		}

		/// <summary>
		/// 転生用リストのリソース非同期処理
		/// </summary>
		private IEnumerator RebirthItemIconSync(List<string> imageFilePaths, Action<List<Sprite>> callback)
		{

			//TextureLoader は IDiposable インターフェイスを実装していますので using が利用可能です。
			IDictionary<string, Texture2D> output;
			using (var loader = new TextureLoader(imageFilePaths))
			{
				yield return StartCoroutine(loader);
				output = loader.DetachContents();
			}

			List<Sprite> sprites = new List<Sprite>();
			foreach (var path in imageFilePaths)
			{
				if (output.ContainsKey(path))
				{
					Texture2D texture = output[path];
					sprites.Add(Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero));
				}
				else
				{
					sprites.Add(null);
				}
			}
			if (callback != null)
			{
				callback(sprites);
			}
		}

		//使用できるボタン表示
		private void dispButtonText (int intitemCategoryType){

			// All six buttons are hidden first, so at most one is visible afterwards and
			// categories not listed below show none.
			gachaButton.SetActive(false);
			unitMergeButton.SetActive(false);
			unitEvolutionButton.SetActive(false);
			unitReincarnationButton.SetActive(false);
			questButton.SetActive(false);
			drinkButton.SetActive(false);

			// Category to button: 1, 3, 4 and 5 show merge; 2 evolution; 6 reincarnation; 7 gacha;
			// 8 and 99 quest; 9 drink. For example category 4 leaves only unitMergeButton active.
			switch ( intitemCategoryType )
			{
			case 1:
			case 3:
			case 4:
			case 5:
				unitMergeButton.SetActive(true);
				break;

			case 2:
				unitEvolutionButton.SetActive(true);
				break;

			case 6:
				unitReincarnationButton.SetActive(true);
				break;

			case 7:
				gachaButton.SetActive(true);
				break;

			case 8:
			case 99:
				questButton.SetActive(true);
				break;

			case 9:
				drinkButton.SetActive(true);
				break;

			default:
				break;
			}
		}

	}

}
