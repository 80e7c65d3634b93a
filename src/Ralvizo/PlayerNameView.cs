/*
 * Shows the player's name with a unit icon and opens popups from its buttons. SetUI destroys any
 * earlier icon and makes a fresh copy of the prefab under objUnitIcon. It fills the copy's level,
 * rarity and element from the given model, builds its sprite from the texture dictionary, and then
 * stores the model. The icon button later passes that stored model to the unit-detail resource
 * load, and the load's OnSuccess callback opens the detail popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Lorroren.Common;
using Lorroren.ResourceManager;

namespace Ralvizo
{
	/// <summary>
	/// プレイヤー名を管理するViewクラス
	/// </summary>
	public class PlayerNameView : BasePlayerInfoView {
		public Text 		TextPlayerName;				//!< プレイヤー名のテキストコンポーネント
		public GameObject	objUnitIcon;				//!< ユニットアイコンの親オブジェクト
		public GameObject	objUnitIconBasePrefab;		//!< ユニットアイコンのプレハブ
		public UnitIconButtonModel unitIconButtonModel;	//!< ユニットアイコンボタンモデル
		public UnitIcon		unitIcon;					//!< ユニットアイコン

	    /// <summary>
	    /// プレイヤーアイコンの更新ボタンを押した際の処理
	    /// </summary>
		public void OnClickUnitIconOpenPopUpButton(){
			// Uses the model stored by the most recent SetUI call. Before any call it holds
			// whatever reference was serialized on this component.
			UnitDetailGetResource.Instance.StartLoadResource (
				unitIconButtonModel,
				UnitDetailDesplay.Current,
				UnitDetailLayoutType.Normal,
				OnSuccess);
		}

		public void OnSuccess(UnitIconButtonModel res, UnitDetailDesplay desplay, UnitDetailLayoutType layoutType)
		{
			var param = UnitLogic.GetUnitDetailData (res, desplay, layoutType);
			PopupManager.Instance.OpenUnitDetail (param);
		}

	    /// <summary>
	    /// プレイヤー名更新ボタンを押した際の処理
	    /// </summary>
		public void OnClickOpenPopUpButton(){
			controller.OpenPopUpPlayerName();
		}

		/// <summary>
		/// プレイヤー名のUIを設定
		/// </summary>
		public void SetUI(string playerName, UnitIconButtonModel unitIconButtonModel, IDictionary<string,Texture2D> iconTexture){
			TextPlayerName.text  = playerName;
			// The previous icon is removed before a new one is instantiated under objUnitIcon.
			if (unitIcon != null) {
				Destroy (unitIcon.gameObject);
			}
			var _listItem = Instantiate(objUnitIconBasePrefab);
			Transform listItemTransform = _listItem.transform;
			listItemTransform.SetParent (objUnitIcon.transform, false);
			unitIcon = _listItem.GetComponent<UnitIcon>();
			UnitIcon.UnitIconData  unitIconData = new UnitIcon.UnitIconData() ;
			unitIconData.iLv =  unitIconButtonModel.UserUnitData.unitLevel;
			unitIconData.iLvMax= unitIconButtonModel.UnitMst.maxLevel;
			unitIconData.iStar= unitIconButtonModel.UnitMst.rarity;
			unitIconData.iStarMax= unitIconButtonModel.maxRarity;
			unitIconData.iElement= unitIconButtonModel.UnitMst.element;
			// The key must be built the same way PlayerNameModel built its load path: icon image
			// path, then the master's image name, then ".png". A key that is missing makes the
			// dictionary indexer throw.
			Texture2D iconTexture2d = iconTexture[RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.strUnitIconImagePath + unitIconButtonModel.UnitMst.image + ".png"];
			// The sprite covers the whole texture, and Vector2.zero puts its pivot at the
			// bottom-left corner.
			unitIconButtonModel.unitIconSprite = Sprite.Create(iconTexture2d, new Rect(0, 0, iconTexture2d.width, iconTexture2d.height), Vector2.zero);
			unitIconData.spriteUnit =  unitIconButtonModel.unitIconSprite;
			unitIcon.SetUI(unitIconData);

			//ユニットアイコンボタンモデルをセット
			this.unitIconButtonModel = unitIconButtonModel;
		}
	}
}
