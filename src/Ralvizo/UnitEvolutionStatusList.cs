/*
 * Builds a panel showing how a unit changes through evolution, reincarnation or arousal: the base
 * unit icon, the resulting unit icon and the list of materials. Initialize stores the models, user
 * data and textures in fields. It then enables or disables the action button based on items, gold
 * and level, fills only the view that matches the type code, and hides the other two. Unit icons
 * are instantiated from a shared prefab under the base-unit cover, which OnEnable empties. A long
 * tap on an icon loads unit details into a popup, and the start click sends ExecEvolution to the
 * enclosing PageRoot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Lorroren.Common;

namespace Ralvizo
{
	/// <summary>
	/// ユニット進化・転生・覚醒ステータスの以外のView.
	/// </summary>
	public class UnitEvolutionStatusList : MonoBehaviour
	{
		/// <summary>
		/// 中央用データ挿入ビューの列挙.
		/// </summary>
		public enum EnumStatusCenter
		{
			Evolution = 0,
			Reincarnation = 1,
			Arousal = 2,
		}

		/// <summary>
		/// Type codes compared with the evolutionType given to Initialize. Initialize's switch
		/// fills the reincarnation view for 1 and the arousal view for 2. SetActiveEvolutionButton
		/// likewise toggles ButtonReincarnation for 1 and ButtonArousal for 2.
		/// </summary>
		private const int EVOLUTION_TYPE_EVO = 0;
		private const int EVOLUTION_TYPE_AROUSAL = 1;
		private const int EVOLUTION_TYPE_REIN = 2;
		//true：進化の場合、　false：転生、覚醒の場合
		private bool isEvolution;
		/// <summary>
		/// Read by SetViewTitle to decide which side titles and arrows appear; InitData sets only
		/// isEvolution to true.
		/// </summary>
		private bool isReicarnation;
		private bool isArousal;

		/// <summary>
		/// 進化先のビュー.
		/// </summary>
		[SerializeField]
		private UnitEvolutionStatusListPrefabView statusEvolution;

		/// <summary>
		/// 転生レイアウト.
		/// </summary>
		[SerializeField]
		private UnitEvolutionStatusListPrefabView statusReincarnation;

		/// <summary>
		/// 覚醒レイアウト.
		/// </summary>
		[SerializeField]
		private UnitEvolutionStatusListPrefabView statusArousal;

		/// <summary>
		/// ユニットのアイコンのプレハブ.
		/// </summary>
		[SerializeField]
		private GameObject objUnitIconCommonPrefab;

		/// <summary>
		/// 進化先のユニットアイコンの挿入部分.
		/// </summary>
		[SerializeField]
		private GameObject objEvolutionUnit;

		/// <summary>
		/// 進化元ユニットのアイコンオブジェクト.
		/// </summary>
		[SerializeField]
		private GameObject objBaseUnitCover;

		/// <summary>
		/// ユニットの星のオブジェクトリスト.
		/// </summary>
		[SerializeField]
		private List<GameObject> objListStar;

		/// <summary>
		/// 進化左側進化なのかの表示タイトル.
		/// </summary>
		[SerializeField]
		private Text textLeft;

		/// <summary>
		/// 中央の進化なのかの表示タイトル.
		/// </summary>
		[SerializeField]
		private Text textCenter;

		/// <summary>
		/// 進化、転生、覚醒タイトルのRight.
		/// </summary>
		[SerializeField]
		private Text textRight;

		/// <summary>
		/// 左矢印.
		/// </summary>
		[SerializeField]
		private GameObject objArrowLeft;

		/// <summary>
		/// 中央矢印.
		/// </summary>
		[SerializeField]
		private GameObject objArrowCenter;

		/// <summary>
		/// 右矢印.
		/// </summary>
		[SerializeField]
		private GameObject objArrowRight;

		/// <summary>
		/// 進化ボタン.
		/// </summary>
		[SerializeField]
		private Button ButtonEvolution;

		/// <summary>
		/// 覚醒ボタン.
		/// </summary>
		[SerializeField]
		private Button ButtonArousal;

		/// <summary>
		/// 転生ボタン.
		/// </summary>
		[SerializeField]
		private Button ButtonReincarnation;

		/// <summary>
		/// State shared by the methods below. Initialize sets it, and checkAction, setUIEvolution,
		/// setItemSprite and the long-tap handlers read it, so Initialize must run before any of
		/// them.
		/// </summary>
		private IDictionary<string, Texture2D> iconTexture;
		private int evolutionType;
		private UnitEvolutionModel unitStatus;
		private UnitIconButtonModel unitModel;
		private UserDataRecord myUserData;

		private void OnEnable()
		{
			// Runs every time the object is enabled, so icons created by makeUnitIcon during an
			// earlier showing do not pile up under the base-unit cover.
			removeBaseUnitIcon();


		}

		/// <summary>
		/// リストの再センタリング.
		/// </summary>
		/// <returns>何もなし.</returns>
		private System.Collections.IEnumerator ListRecenter()
		{
			// Waits one frame and ends; a caller has to start it with StartCoroutine for the yield
			// to take effect.
			yield return null;
		}

		/// <summary>
		/// 初期化.
		/// </summary>
		/// <param name="unitStatusModel">ユニットススタテータスのモデル</param>
		/// <param name="unitModel">ユニットのモデル</param>
		/// <param name="myUserData">ユーザーデータ</param>
		/// <param name="unitIconTexture">ユニットアイコンのテクスチャ</param>
		/// <param name="evolutionType">進化タイプ</param>
		public void Initialize(UnitEvolutionModel unitStatusModel, UnitIconButtonModel unitModel, UserDataRecord myUserData, IDictionary<string, Texture2D> unitIconTexture, int evolutionType)
		{
			// The fields are assigned before checkAction and the switch run, because both read
			// them rather than the parameters.
			iconTexture = unitIconTexture;
			this.evolutionType = evolutionType;
			unitStatus = unitStatusModel;
			this.unitModel = unitModel;
			this.myUserData = myUserData;
			
			// Decides button interactability before any view is built, then opens the evolution
			// status view when the type is 0.
			checkAction();

			// Only the chosen view is filled, and the other two are deactivated. A code outside 0
			// to 2 falls to default, which fills nothing and leaves all three views in their
			// existing active state.
			switch (this.evolutionType)
			{
				case 0:
					// The evolution view fills its unit icon, status bar and status from the
					// model, then its material list with real item counts.
					setUIEvolution(unitStatus, unitModel);
					setUIEvolMaterialItem(unitStatus);
					statusReincarnation.gameObject.SetActive(false);
					statusArousal.gameObject.SetActive(false);
					break;
				case 1:
					SetUIReincarnation();
					statusEvolution.gameObject.SetActive(false);
					statusArousal.gameObject.SetActive(false);
					break;
				case 2:
					SetUIArousal();
					statusReincarnation.gameObject.SetActive(false);
					statusEvolution.gameObject.SetActive(false);
					break;
				default:
					break;
			}

		}

		/// <summary>
		/// 素材足りないボタンの表示.
		/// </summary>
		public void InitDisplay()
		{
			statusEvolution.InitDisplay();
		}

		/// <summary>
		/// 現在選択しているタブ進化、転生、覚醒のビューの開閉.
		/// </summary>
		/// <param name="iEvolutionType">進化種類使用しているのは、進化元のみ.</param>
		/// <param name="isOn">ステータス開閉のBool.</param>
		public void ChangeDisplay(int iEvolutionType, bool isOn)
		{
			// Only code 0 reaches a view; codes 1 and 2 match branches that do nothing, and any
			// other value is ignored.
			if (iEvolutionType == EVOLUTION_TYPE_EVO)
			{
				statusEvolution.ChangeEvolutionDisplay(isOn);
			}
			else if (iEvolutionType == EVOLUTION_TYPE_AROUSAL)
			{

			}
			else if (iEvolutionType == EVOLUTION_TYPE_REIN)
			{

			}
		}

        /// <summary>
        /// 経験値増加時非表示にする
        /// </summary>
		public void NonDisplayStatus()
		{
			statusEvolution.NonDisplayStatus();
		}

		/// <summary>
		/// ボタンのアクティブの切り替え.
		/// </summary>
		private void checkAction() {
			// All returns true for an empty material list, so a unit with no required items passes
			// this check; otherwise every material must report HasRequiredCnt.
			bool checkItem = unitStatus.ItemMaterialList.All(x => {
				bool isFlag = true;
				return x.HasRequiredCnt == isFlag;
			});
			// The button is active only when all three checks hold. For example, 500 gold needed
			// with 500 held passes, and a level-39 unit with max level 40 fails.
			bool checkGold = this.checkGold(unitStatus.iUseGold, myUserData.gold);
			bool checkLvMax = this.checkUnitLvMax(unitModel);
			if (checkItem && checkGold && checkLvMax) {
				SetActiveEvolutionButton(evolutionType, true);
			} else {
				SetActiveEvolutionButton(evolutionType, false);
			}
			// Opens the status view for the current type; in practice this affects only type 0.
			ChangeDisplay(evolutionType, true);
		}

		/// <summary>
		/// 進化先ボタンのアクティブ切り替え.
		/// </summary>
		/// <param name="iEvolutionType">0が進化、1が転生、2が覚醒.</param>
		/// <param name="isActive">Is active.</param>
		public void SetActiveEvolutionButton(int iEvolutionType, bool isActive)
		{
			if (iEvolutionType == EVOLUTION_TYPE_EVO)
			{
				ButtonEvolution.interactable = isActive;
			}
			else if (iEvolutionType == EVOLUTION_TYPE_AROUSAL)
			{
				// Value 1 maps to the reincarnation button and value 2 to the arousal button,
				// matching Initialize's switch.
				ButtonReincarnation.interactable = isActive;
			}
			else if (iEvolutionType == EVOLUTION_TYPE_REIN)
			{
				ButtonArousal.interactable = isActive;
			}
		}

		/// <summary>
		/// 進化、転生、覚醒に必要なゴールドの判定.
		/// </summary>
		/// <param name="useGold">Use gold.</param>
		/// <param name="hasGold">Has gold.</param>
		private bool checkGold(int useGold, int hasGold) {
			// Equality counts as enough, so spending the last gold is allowed.
			return useGold <= hasGold;
		}

		/// <summary>
		/// ユニットが最大レベルかどうかの判定.
		/// </summary>
		/// <param name="uniIconModel">Uni icon model.</param>
		private bool checkUnitLvMax(UnitIconButtonModel uniIconModel) {
			int unitLv = uniIconModel.UserUnitData.unitLevel;
			int unitMaxLv = uniIconModel.UnitMst.maxLevel;
			// Requires an exact match, so the unit must sit at its master max level; a level above
			// the max would also fail.
			return unitLv == unitMaxLv;
		}

		///<summary>
		/// 今、進化、転生、覚醒のどれが選択されていているか.
		/// </summary>
		private void InitData()
		{
			isEvolution = true;
			isReicarnation = false;
			isArousal = false;

			// The flags are fixed just above, so only the first branch can be reached, and all
			// three branches are empty.
			if (isEvolution) {
				
			} else if (isReicarnation) {
				
			} else if (isArousal) {
				
			}

			//Tabの表示.
			ChangeView();
		}

		/// <summary>
		/// Displays the view title.
		/// </summary>
		/// <param name="enumCenter">Enum center.</param>
		public void SetViewTitle(EnumStatusCenter enumCenter)
		{
			// The center arrow is always shown, and both side arrows are hidden first so that only
			// the flags checked below can turn them back on.
			objArrowCenter.SetActive(true);
			objArrowLeft.SetActive(false);
			objArrowRight.SetActive(false);
			// With the flags InitData sets, an Evolution center shows no side labels, while a
			// Reincarnation center gets "進化" on the left and an Arousal center gets "進化" on the
			// right.
			if (enumCenter == EnumStatusCenter.Evolution)
			{
				textCenter.text = "進化";
				if (isReicarnation)
				{
					textRight.text = "転生";
					objArrowRight.SetActive(true);
				}
				if (isArousal)
				{
					textLeft.text = "覚醒";
					objArrowLeft.SetActive(true);
				}
			}
			else if (enumCenter == EnumStatusCenter.Reincarnation)
			{
				textCenter.text = "転生";
				if (isEvolution)
				{
					textLeft.text = "進化";
					objArrowLeft.SetActive(true);
				}
				else if (isArousal)
				{
					textLeft.text = "覚醒";
					objArrowLeft.SetActive(true);
				}
			}
			else if (enumCenter == EnumStatusCenter.Arousal)
			{
				textCenter.text = "覚醒";
				if (isEvolution)
				{
					textRight.text = "進化";
					objArrowRight.SetActive(true);
				}
				else if (isReicarnation)
				{
					textRight.text = "転生";
					objArrowRight.SetActive(true);
				}
			}

		}

		/// <summary>
		/// ボタンのView表示切り替え.
		/// </summary>
		/// <param name="enumCenter">Enum center.</param>
		private void SetViewButtons(EnumStatusCenter enumCenter)
		{
			// Only ever turns a button on; it never disables the others, so earlier interactable
			// states persist.
			if (enumCenter == EnumStatusCenter.Evolution)
			{
				ButtonEvolution.interactable = true;
			}
			else if (enumCenter == EnumStatusCenter.Reincarnation)
			{
				ButtonReincarnation.interactable = true;
			}
			else if (enumCenter == EnumStatusCenter.Arousal)
			{
				ButtonArousal.interactable = true;
			}
		}

		/// <summary>
		/// Tabの表示変更.
		/// </summary>
		private void ChangeView()
		{

		}



		/// <summary>
		/// 進化元のユニットの設定.
		/// </summary>
		/// <param name="unitIconModel">Unit icon model.</param>
		/// <param name="unitIconTexture">Unit icon texture.</param>
		public void SetUIBaseUnit(UnitIconButtonModel unitIconModel, IDictionary<string, Texture2D> unitIconTexture)
		{
			// The icon is created under objBaseUnitCover; OnEnable clears it again on the next
			// enable.
			UnitIcon unitIcon = makeUnitIcon();
			// Overwrites the model stored by Initialize, and ShowUnitDetailBefore and
			// ShowUnitDetailAfter read the user unit id from this new model.
			unitModel = unitIconModel;

			//画像設定
			Sprite spriteUnit = setUnitSprite(unitIconTexture, unitIconModel.UnitMst.image);

			//ユニットパラメータ取得
			UnitIcon.UnitIconData unitIconData = setUnitIconData(unitIconModel.UserUnitData.unitLevel, unitIconModel.UnitMst.maxLevel, unitIconModel.UnitMst.rarity, unitIconModel.UnitMst.maxRarity, unitIconModel.UnitMst.element, spriteUnit);

			unitIcon.SetUI(unitIconData);

			//レベルマックスの場合色を変えるのです。
			if (unitIconModel.UserUnitData.unitLevel == unitIconModel.UnitMst.maxLevel) {
				unitIcon.SetUILvColor(false);
			} else {
				unitIcon.SetUILvColor(true);
			}

			var baseView = objBaseUnitCover.GetComponent<UnitIconBaseView>();
			baseView.Initialize(unitIconModel);
			// Assigns (not adds) the handler, so repeated calls keep one long-tap action showing
			// the current unit's details.
			baseView.OnLongTapStart = ShowUnitDetailBefore;
		}

		/// <summary>
		/// Makes the unit icon.
		/// </summary>
		/// <returns>The unit icon.</returns>
		public UnitIcon makeUnitIcon()
		{
			GameObject copyObj = Instantiate(objUnitIconCommonPrefab);
			Transform myTransform = copyObj.transform;

			// The local position and scale are reset after parenting so the icon sits at the
			// cover's origin at its own size, whatever the parent's transform is.
			myTransform.SetParent(objBaseUnitCover.transform);
			myTransform.localPosition = Vector3.zero;
			myTransform.localScale = Vector3.one;
			copyObj.name = "UnitIconBase";

			return copyObj.GetComponent<UnitIcon>();
		}

		/// <summary>
		///　進化のプレフェブの設定.
		/// </summary>
		public void setUIEvolution(UnitEvolutionModel unitStatuModel, UnitIconButtonModel unitModel)
		{
			//進化先のユニットのアイコン生成
			statusEvolution.MakeUnitIcon();

			//画像設定
			Sprite spriteUnit = setUnitSprite(iconTexture, unitStatuModel.UnitStatus.unitMst.image);

			//ユニットパラメータ取得
			UnitIcon.UnitIconData unitIconData = setUnitIconData(1, unitStatuModel.UnitStatus.unitMst.maxLevel, unitStatuModel.UnitStatus.unitMst.rarity, unitStatuModel.UnitStatus.unitMst.maxRarity, unitStatuModel.UnitStatus.unitMst.element, spriteUnit);

			// The resulting unit is shown at level 1 while keeping the target master's max level,
			// rarity and element.
			statusEvolution.SetUIUnitIcon(unitIconData);
			statusEvolution.SetUIEvoStatusBar(unitStatuModel.UnitStatus, unitModel);
			// The gold cost is passed as text for display; the affordability check itself happens
			// in checkAction.
			statusEvolution.SetUIStatus(unitStatuModel.UnitStatus, unitModel, myUserData, unitStatuModel.iUseGold.ToString());

			var unitIconEvolution = objEvolutionUnit.GetComponent<UnitIconBaseView>();
			unitIconEvolution.Initialize(unitModel);
			// A long tap on the resulting-unit slot opens details for the evolved form rather than
			// the current unit.
			unitIconEvolution.OnLongTapStart = ShowUnitDetailAfter;
		}
		/// <summary>
		/// ユニット画像の設定.
		/// </summary>
		/// <returns>The unit sprite.</returns>
		/// <param name="unitIconTexture">Unit icon texture.</param>
		/// <param name="unitImage">Unit image.</param>
		private Sprite setUnitSprite(IDictionary<string, Texture2D> unitIconTexture, string unitImage)
		{
			Sprite spriteUnit = null;
			// The key is the unit icon path prefix, the image name and ".png". When no texture
			// matches, the method returns null, and that null sprite is passed on to the icon
			// data.
			if (unitIconTexture.ContainsKey(ViewElementEintity.Instance.strUnitIconImagePath + unitImage + ".png"))
			{
				Texture2D unitTexture = unitIconTexture[ViewElementEintity.Instance.strUnitIconImagePath + unitImage + ".png"];
				// The sprite covers the whole texture with its pivot at the bottom-left corner
				// (Vector2.zero).
				spriteUnit = Sprite.Create(unitTexture, new Rect(0, 0, unitTexture.width, unitTexture.height), Vector2.zero);
			}
			return spriteUnit;
		}

		/// <summary>
		/// アイテムの画像設定.
		/// </summary>
		/// <returns>The item sprite.</returns>
		/// <param name="itemImage">Item image.</param>
		private Sprite setItemSprite(string itemImage)
		{
			Sprite spriteUnit = null;
			// Uses the iconTexture field, so Initialize must have run; the key uses the item icon
			// prefix, and the method returns null when no entry matches.
			if (iconTexture.ContainsKey(ViewElementEintity.Instance.strItemIconImagePath + itemImage + ".png"))
			{
				Texture2D itemTexture = iconTexture[ViewElementEintity.Instance.strItemIconImagePath + itemImage + ".png"];
				spriteUnit = Sprite.Create(itemTexture, new Rect(0, 0, itemTexture.width, itemTexture.height), Vector2.zero);
			}
			return spriteUnit;
		}

		/// <summary>
		///  ユニットのパラメータ作成.
		/// </summary>
		/// <returns>The unit icon data.</returns>
		/// <param name="iLv">現在のレベル.</param>
		/// <param name="iLvMax">レベルの最大値.</param>
		/// <param name="iStar">現在のスター数値.</param>
		/// <param name="iStarMax">スター数値の最大値.</param>
		/// <param name="iElement">エレメントの数値.</param>
		/// <param name="sUnit">Unit の画像挿入.</param>
		private UnitIcon.UnitIconData setUnitIconData(int iLv, int iLvMax, int iStar, int iStarMax, int iElement, Sprite sUnit)
		{
			UnitIcon.UnitIconData unitIconData = new UnitIcon.UnitIconData();
			unitIconData.iLv = iLv;
			unitIconData.iLvMax = iLvMax;
			unitIconData.iStar = iStar;
			unitIconData.iStarMax = iStarMax;
			unitIconData.iElement = iElement;
			unitIconData.spriteUnit = sUnit;
			return unitIconData;
		}



		/// <summary>
		/// メインユニットを進化させるために必要なアイテム取得.
		/// </summary>
		public void setUIEvolMaterialItem(UnitEvolutionModel itemModelList)
		{
			// Five parallel lists: index n of each one describes the same material, in
			// ItemMaterialList order.
			List<Sprite> listItemImage = new List<Sprite>();
			List<int> listItemStár = new List<int>();
			List<int> listItemElement = new List<int>();
			List<string> listItemHave = new List<string>();
			List<string> listItemNeed = new List<string>();



			foreach (var itemModel in itemModelList.ItemMaterialList) {
				Sprite spriteItenImage = setItemSprite(itemModel.itemMst.img);
				listItemImage.Add(spriteItenImage);
				listItemStár.Add(itemModel.itemMst.rarity);
				listItemElement.Add(itemModel.itemMst.element);
				// A material with no user record is shown as held count "0" instead of failing.
				listItemHave.Add(itemModel.userItemData != null ? itemModel.userItemData.itemNum.ToString() : "0");
				listItemNeed.Add(itemModel.unitEvolutionMaterialMst.num.ToString());
			}

			statusEvolution.SetUIUnitEvolMaterialList(listItemImage, listItemStár, listItemElement, listItemHave, listItemNeed);
		}



		/// <summary>
		/// 覚醒ステータスの作成.
		/// </summary>
		public void SetUIArousal()
		{
			// Built from fixed sprites and values loaded through Resources instead of the stored
			// models.
			statusArousal.MakeUnitIcon();
			//画像設定
			Sprite spriteUnit = Resources.Load<Sprite>(ViewElementEintity.Instance.strUnitIconImagePath + "100001");

			//ユニットパラメータ取得
			UnitIcon.UnitIconData unitIconData = new UnitIcon.UnitIconData();
			unitIconData.iLv = 1;
			unitIconData.iStar = 1;
			unitIconData.iStarMax = 6;
			unitIconData.iElement = 1;
			unitIconData.spriteUnit = spriteUnit;
			statusArousal.SetUIUnitIcon(unitIconData);

			//ダミー作成
			List<Sprite> listItemImage = new List<Sprite>();
			List<int> listItemStár = new List<int>();
			List<int> listItemElement = new List<int>();
			List<string> listItemHave = new List<string>();
			List<string> listItemNeed = new List<string>();

			// Four entries are built. For i = 0 to 3, the image suffix becomes 1 to 4, the star
			// and element values are 1 to 4, the held count is "0" to "3", and the needed count is
			// "0", "10", "20", "30".
			for (int i = 0, iIconCnt = 4; i < iIconCnt; i++)
			{
				listItemImage.Add(Resources.Load<Sprite>(ViewElementEintity.Instance.strItemIconImagePath + "0000" + (i % 7 + 1)));
				listItemStár.Add(i % 5 + 1);
				listItemElement.Add(i % 5 + 1);
				listItemHave.Add(i.ToString());
				listItemNeed.Add((i * 10).ToString());
			}

			statusArousal.SetUIUnitEvolMaterialList(listItemImage, listItemStár, listItemElement, listItemHave, listItemNeed);
		}

		/// <summary>
		/// 転生ステータスの作成.
		/// </summary>
		public void SetUIReincarnation()
		{
			statusReincarnation.MakeUnitIcon();
			//画像設定
			Sprite spriteUnit = Resources.Load<Sprite>(ViewElementEintity.Instance.strUnitIconImagePath + "100001");

			//ユニットパラメータ取得
			UnitIcon.UnitIconData unitIconData = new UnitIcon.UnitIconData();
			unitIconData.iLv = 1;
			unitIconData.iStar = 1;
			// The star maximum here is 60, compared with 6 in SetUIArousal; the level and element
			// match the arousal view.
			unitIconData.iStarMax = 60;
			unitIconData.iElement = 1;
			unitIconData.spriteUnit = spriteUnit;
			statusReincarnation.SetUIUnitIcon(unitIconData);

			//ダミー作成
			List<Sprite> listItemImage = new List<Sprite>();
			List<int> listItemStár = new List<int>();
			List<int> listItemElement = new List<int>();
			List<string> listItemHave = new List<string>();
			List<string> listItemNeed = new List<string>();
			List<bool> listItemRare = new List<bool>();

			// Produces the same four entries as SetUIArousal, plus rarity flags alternating false,
			// true, false, true.
			for (int i = 0, iIconCnt = 4; i < iIconCnt; i++)
			{
				listItemImage.Add(Resources.Load<Sprite>(ViewElementEintity.Instance.strItemIconImagePath + "0000" + (i % 7 + 1)));
				listItemStár.Add(i % 5 + 1);
				listItemElement.Add(i % 5 + 1);
				listItemHave.Add(i.ToString());
				listItemNeed.Add((i * 10).ToString());
				listItemRare.Add(i % 2 == 1);
			}

			statusReincarnation.SetUIUnitEvolMaterialList(listItemImage, listItemStár, listItemElement, listItemHave, listItemNeed);
		}

		/// <summary>
		/// ベースユニットのビューの中身を削除.
		/// </summary>
		private void removeBaseUnitIcon()
		{
			// Indexing by i over the original count works because Destroy only takes effect after
			// the current frame, so the children stay in place while the loop runs.
			for (int i = 0, iCount = objBaseUnitCover.transform.childCount; i < iCount; i++)
			{
				Destroy(objBaseUnitCover.transform.GetChild(i).gameObject);
			}
		}

		/// <summary>
		/// 長押しタップ後ユニット詳細表示前.
		/// </summary>
		/// <param name="icon">Icon.</param>
		public void ShowUnitDetailBefore(GameObject icon)
		{
			var model = new UnitIconButtonModel();
			// A fresh model is built from the stored user unit id, and the detail is shown in the
			// current-form layout.
			model.Initialize(unitModel.UserUnitData.userUnitDataId);
			SingletonGameObjectComponent<UnitDetailGetResource>.Instance.StartLoadResource(model, UnitDetailDesplay.Current, UnitDetailLayoutType.Normal, OnSuccess);
		}

		/// <summary>
		/// 長押しタップ後、ユニット情報表示(更新後).
		/// </summary>
		/// <param name="icon">Icon.</param>
		public void ShowUnitDetailAfter(GameObject icon)
		{
			var model = new UnitIconButtonModel();
			// Adds the target unit master id and requests the Mix display with the Evolution
			// layout, so the detail describes the unit after the change.
			model.Initialize(unitModel.UserUnitData.userUnitDataId, unitStatus.UnitStatus.unitMst.unitMstId);
			SingletonGameObjectComponent<UnitDetailGetResource>.Instance.StartLoadResource(model, UnitDetailDesplay.Mix, UnitDetailLayoutType.Evolution, OnSuccess);
		}

		/// <summary>
		/// 詳細画面取得完了時かやることは、 詳細データを作成して、ポップアップを開く.
		/// </summary>
		/// <param name="res">Res.</param>
		/// <param name="desplay">Desplay.</param>
		/// <param name="layoutType">Layout type.</param>
		public void OnSuccess(UnitIconButtonModel res, UnitDetailDesplay desplay, UnitDetailLayoutType layoutType)
		{
			// Both long-tap paths end here: the loaded model is turned into detail data, which
			// then opens the popup.
			var detailData = UnitLogic.GetUnitDetailData(res, desplay, layoutType);
			PopupManager.Instance.OpenUnitDetail(detailData);
		}

		/// <summary>
		/// Raises the click button event.
		/// 進化の表示.
		/// </summary>
		public void OnClickStartEvolution()
		{
			// Searches upward for a PageRoot and sends ExecEvolution with the stored type code to
			// every handler on that object; if no PageRoot exists above this object, the
			// .gameObject access throws.
			ExecuteEvents.Execute<IUnitEvolutionExecEventHandler>(gameObject.GetComponentInParent<PageRoot>().gameObject, null, (controller, data) => {
				controller.ExecEvolution(evolutionType);
			});
		}
	}
}
