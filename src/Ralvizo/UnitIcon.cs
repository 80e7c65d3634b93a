/*
 * Fills a unit icon's level, star, element and portrait widgets from a UnitIconData and switches
 * which parts show. SetUI derives star counts, picks frame and element sprites from the
 * ViewElementEintity singleton's lists and sets the portrait. It then calls SetUnitStatus with
 * None, which settles final visibility. SetUnitStatus on its own changes what a sort column shows,
 * and CreateUnitIconData builds the data from a user unit record and its master record.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo {
	
	public class UnitIcon : MonoBehaviour {

		[SerializeField]
		private Text textLvNo;						// レベル値
		[SerializeField]
		private Text textLv;						// レベル表現
		[SerializeField]
		private Text textStatus;					// ステータス値表示
		[SerializeField]
		private Image imageAttrIcon;				//  属性アイコン
		[SerializeField]
		private Image imageAttrFrame;				//  属性フレーム
		[SerializeField]
		private Image imageUnit;					//  アイコン
		[SerializeField]
		private Image[] imageArrayStarIn;			// 星
		
		[SerializeField]
		private GameObject objNew;					// 新規取得マーク
		[SerializeField]
		private GameObject objStar;					//  星
		[SerializeField]
		private GameObject objElement;				//  属性
		[SerializeField]
		private GameObject objLv;					// LV
		[SerializeField]
		private GameObject objLvNormal;				//  通常LV
		[SerializeField]
		private GameObject objLvMax;				//  最大レベル
		[SerializeField]
		private GameObject objLvMax2;				//   LvMax（レベルソート時に使います）
		[SerializeField]
		private GameObject objFavo;					// お気に入り
		[SerializeField]
		private GameObject objSelect;				//  選択
		[SerializeField]
		private GameObject[] objArrayStarMax;		// 最大星数分の星枠オブジェクト

		[SerializeField]
		private Sprite spriteNullIcon;              // キャラクターアイコンなければ表示するスプライト（主に味方

		/// <summary>
		/// Plain data holder; iStar and iStarMax count in tens per star, since SetUI divides them
		/// by 10.
		/// </summary>
		public class UnitIconData {
			public int iStar;		// 星状態
			public int iStarMax;	//  最大星数
			public int iElement;	// 属性
			public int iLv;			// Lv
			public int iLvMax;		// LvMax
			public int iAtk;		// 攻撃値
			public int iDef;		// 防御値
			public int iPow;		// 攻撃速度
			public Sprite spriteUnit;
		}

		/// <summary>
		///  IconにUIを設定します
		/// </summary>
		public void SetUI(UnitIconData iconData)
		{
			// Example: iStar 30 and iStarMax 50 give 3 filled stars of 5 slots; any value below 10
			// gives 0.
			int iStarNumber = iconData.iStar / 10;
			int iStarMaxNum = iconData.iStarMax / 10;

			SetUILv(iconData.iLv, iconData.iLvMax);
			SetUIStar(iStarNumber, iStarMaxNum);

			// The frame sprite index is the star count; with no stars, the stars are hidden and
			// frame 0 is used.
			if (iconData.iStar > 0)
			{
				SetUIAttrFrame(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.spriteListElementFrame[iStarNumber]);
			}
			else
			{
				SetActiveStar(false);
				SetUIAttrFrame(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.spriteListElementFrame[0]);
			}
			SetActiveElement(true);
			// An element of 0 or below hides the element icon; ElementType.None maps to sprite 0,
			// and any other value indexes the sprite list directly.
			if (iconData.iElement <= 0)
			{
				SetActiveElement(false);
			}
			else if (iconData.iElement == (int)ElementType.None)
			{
				SetUIAttrIcon(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.spriteListElementIcon[0]);
			}
			else
			{
				SetUIAttrIcon(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.spriteListElementIcon[iconData.iElement]);
			}
			SetUIUnit(iconData.spriteUnit);
			// None has no case label of its own, so this takes the default branch: stars and level
			// show, status and LvMax2 hide. Because it runs last, it overrides the star hiding
			// above.
			SetUnitStatus(SortColumnTypeForUnit.None);
		}

		public void SetupUnitIcon(UnitIconData iconData)
		{
			SetUI(iconData);
		}

		public void ShowUnitLevel(bool isShow)
		{
			SetActiveLv(isShow);
		}

		public void ShowUnitStar(bool isShow)
		{
			SetActiveStar(isShow);
		}

		/// <summary>
		/// Icon data of a user unit from its record and its unit master; no sprite is set.
		/// </summary>
		public static UnitIconData CreateUnitIconData(UserUnitDataRecord unitData)
		{
			UnitMstRecord unitMst = new UnitMstAccess().GetDataByUnitMstId(unitData.unitMstId);
			UnitIconData iconData = new UnitIconData();
			iconData.iLv = unitData.unitLevel;
			iconData.iLvMax = unitMst.maxLevel;
			// These are raw rarity values; SetUI divides them by 10.
			iconData.iStar = unitMst.rarity;
			iconData.iStarMax = unitMst.maxRarity;
			iconData.iElement = unitMst.element;
			return iconData;
		}

		/// <summary>
		/// Sort状態でUnitIconの状態を変える
		/// </summary>
		/// <param name="type"></param>
		/// <param name="levelMax"></param>
		public void SetUnitStatus(SortColumnTypeForUnit type,bool levelMax = false)
		{
			// Every sort-dependent part is cleared first, so only the chosen type's parts end up
			// on.
			SetActiveStar(false);
			SetActiveStatus(false);
			SetActiveLv(false);
			SetActiveMax2(false);
			switch (type)
			{
				case SortColumnTypeForUnit.Atk:
				case SortColumnTypeForUnit.Def:
				case SortColumnTypeForUnit.Pow:
				case SortColumnTypeForUnit.Jump:
					SetActiveStatus(true);
					break;
				// For a level sort, LvMax2 shows at max level and the status text shows otherwise.
				case SortColumnTypeForUnit.Level:
					SetActiveMax2(levelMax);
					SetActiveStatus(!levelMax);
					break;
				case SortColumnTypeForUnit.Rarity:
					SetActiveStar(true);
					break;
				default:
					SetActiveStar(true);
					SetActiveLv(true);
					break;
			}
		}

		/// <summary>
		/// Lv値を設定
		/// </summary>
		/// <param name="iLv">現在LV</param>
		/// <param name="iLvMax">最大LV</param>
		public void SetUILv(int iLv, int iLvMax)
		{
			// MAXの場合
			if (iLv == iLvMax)
			{
				// Only exact equality shows the max marker; the level number text is set in both
				// cases.
				objLvMax.SetActive(true);
				objLvNormal.SetActive(false);
			}
			else
			{
				objLvMax.SetActive(false);
				objLvNormal.SetActive(true);
			}
			textLvNo.text = iLv.ToString();
		}

		/// <summary>
		/// アイコンの星の数を設定します
		/// </summary>
		/// <param name="iStar">星の数</param>
		/// <param name="iStarMax">最大星数</param>
		public void SetUIStar(int iStar, int iStarMax)
		{
			// Each slot below the maximum shows its frame, and slots below iStar also show a fill,
			// all using the sprite indexed by the total count. Example with 3 of 5 and 6 slots:
			// slots 0 to 2 are filled with sprite 3, slots 3 and 4 are empty frames, and slot 5 is
			// hidden.
			for (int i = 0, max = objArrayStarMax.Length; i < max; i++)
			{
				if (i < iStarMax)
				{
					objArrayStarMax[i].SetActive(true);
					if (i < iStar)
					{
						imageArrayStarIn[i].gameObject.SetActive(true);
						imageArrayStarIn[i].sprite = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.spriteListRareStar[iStar];
					}
					else
					{
						imageArrayStarIn[i].gameObject.SetActive(false);
					}
				}
				else
				{
					objArrayStarMax[i].SetActive(false);
				}
			}
		}

		/// <summary>
		///  Lv値の色を変更
		/// </summary>
		/// <param name="isChangeColor">色を変える</param>
		public void SetUILvColor(bool isChangeColor)
		{
			// Red marks the level when the flag is set, white otherwise, applied to both the
			// number and its label.
			Color c = isChangeColor ? Color.red : Color.white;
			textLvNo.color = c;
			textLv.color = c;
		}

		/// <summary>
		///  属性アイコンを設定
		/// </summary>
		/// <param name="sprite"> 設定アイコン</param>
		public void SetUIAttrIcon(Sprite sprite)
		{
			imageAttrIcon.sprite = sprite;
		}

		/// <summary>
		/// 属性フレームを設定
		/// </summary>
		/// <param name="sprite">設定アイコン</param>
		public void SetUIAttrFrame(Sprite sprite)
		{
			imageAttrFrame.sprite = sprite;
		}

		/// <summary>
		/// アイコンを設定
		/// </summary>
		/// <param name="sprite">設定アイコン</param>
		public void SetUIUnit(Sprite sprite)
		{
			// A null sprite falls back to spriteNullIcon.
			if (sprite != null)
			{
				imageUnit.sprite = sprite;
			}
			else
			{
				imageUnit.sprite = spriteNullIcon;
			}
		}

		/// <summary>
		/// UnitIconのステータス値を設定する
		/// </summary>
		/// <param name="value">ステータス値</param>
		public void SetStatusValue(string value)
		{
			textStatus.text = value;
		}


		/// <summary>
		/// 全てのエレメントのアクティブをまとめて制御します
		/// </summary>
		/// <param name="isActive">Is active.</param>
		public void SetActiveAll(bool isActive)
		{
			// Toggles seven parts; objLvMax2 is left alone, and only SetUnitStatus sets it.
			SetActiveNew(isActive);
			SetActiveStar(isActive);
			SetActiveElement(isActive);
			SetActiveLv(isActive);
			SetActiveFavo(isActive);
			SetActiveSelection(isActive);
			SetActiveStatus(isActive);
		}

		public void SetActiveNew(bool isActive)
		{
			objNew.SetActive(isActive);
		}

		public void SetActiveStar(bool isActive)
		{
			objStar.SetActive(isActive);
		}

		public void SetActiveElement(bool isActive)
		{
			objElement.SetActive(isActive);
		}

		public void SetActiveLv(bool isActive)
		{
			objLv.SetActive(isActive);
		}

		public void SetActiveFavo(bool isActive)
		{
			objFavo.SetActive(isActive);
		}

		public void SetActiveSelection(bool isActive)
		{
			objSelect.SetActive(isActive);
		}

		public void SetActiveMax2(bool isActive)
		{
			objLvMax2.SetActive(isActive);
		}

		public void SetActiveStatus(bool isActive)
		{
			// The status is hidden through its Text's GameObject.
			textStatus.gameObject.SetActive(isActive);
		}

	}
}
