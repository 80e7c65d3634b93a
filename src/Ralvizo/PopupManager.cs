/*
 * Creates and tracks popup windows under objCanvas. MakePopup refuses content already listed in
 * objListViewingPopup, instantiates one of three frame prefabs, records the content and passes it
 * to PopupFrame. When the frame closes, InnerBack reparents the content under objInner and unlists
 * it, so it can be opened again. The manager also fills and opens the shared error popup, opens
 * unit details and toggles the loading overlay.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Lorroren.Common;

namespace Ralvizo
{
	public class PopupManager : RalvizoSingletonMonoBehaviour< PopupManager >
	{
		// ポップアップウインドウ等新しく描画するものの親オブジェクト
		// このオブジェクトの子としてポップアップウインドウが描画される
		public GameObject objCanvas;

		public enum EnumTitle
		{
			On,
			Off,
			HelpTutorial,		// チュートリアルヘルプ
		}
		public GameObject       objPopupFramePrefab;
		public GameObject       objPopupFrameTitleOffPrefab;
		public GameObject       objPopupFrameHelpPrefab;

		// エラーポップアップウインドウの呼び出しボタン
		public PopupButton      popupbButtonError;

		// ユニット情報ポップアップウインドウ
		public PopupUnitDetail  unitDetail;

		// ポップアップウインドウ実行時に裏の操作を不能にするマスク
		[SerializeField]
		private GameObject		objLoading;
		[SerializeField]
		private GameObject		objLoadingMask;

		/// <summary>
		/// Content objects currently shown in a frame; MakePopup adds to it and InnerBack removes
		/// from it.
		/// </summary>
		public List<GameObject> objListViewingPopup;

		// 大本のオブジェクト
		public Transform		transThis;

		// ポップアップで開く内容のオブジェクト
		[SerializeField]
		private GameObject      objInner;
		public GameObject		ObjInner
		{
			get
			{
				return objInner;
			}
		}

		private  void Start()
		{
			objListViewingPopup = new List<GameObject>();
		}

		public void SetObjInner(GameObject obj)
		{
			this.objInner = obj;
		}

		// ポップアップウインドウの作成＆描画
		// title				ポップアップウインドウのタイトル
		// objInner				ポップアップウインドウの内部描画オブジェクト
		// callback			ポップアップウインドウを閉じるまでに実行するもの
		public void MakePopup(string title, GameObject objInner, EnumTitle enumTitle, System.Action callback = null)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Open);
			// 指定した場所に描画重複防止のための同一オブジェクトチェック
			for(int i = 0,iMax = objListViewingPopup.Count;i < iMax;i++)
			{
				if(objListViewingPopup[i] == objInner)
				{
					return;
				}
			}

			GameObject objCopy = null;
			// On selects the titled frame, Off the untitled one, and HelpTutorial the help frame.
			if( enumTitle == EnumTitle.On)
			{
				objCopy = Instantiate(objPopupFramePrefab);
			}
			else if(enumTitle == EnumTitle.Off)
			{
				objCopy = Instantiate(objPopupFrameTitleOffPrefab);
			}
			else if(enumTitle == EnumTitle.HelpTutorial)
			{
				objCopy = Instantiate(objPopupFrameHelpPrefab);
			}
			objCopy.name = objInner.name + "Popup";

			Transform trans = objCopy.transform;
			trans.SetParent(objCanvas.transform);
			trans.localPosition = Vector3.zero;
			trans.localScale    = Vector3.one;
			RectTransform rt = objCopy.GetComponent< RectTransform >();
			rt.sizeDelta        = Vector2.zero;

			// Listed before SetInnerObj moves the content, so a repeated call for the same content
			// is already blocked.
			objListViewingPopup.Add(objInner);

			PopupFrame pf = objCopy.GetComponent< PopupFrame >();
			pf.SetInnerObj(title,objInner);

			// 閉じるボタンを押した後実行する処理
			if(callback != null)
			{
				pf.closeButtonOnClick = callback;
			}
		}

		// タイトル指定なし: タイトルがあればタイトル付きの枠で開く
		public void MakePopup(string title, GameObject objInner, System.Action callback = null)
		{
			// For example, null or "" selects EnumTitle.Off, while "Help" selects EnumTitle.On.
			MakePopup(title, objInner, string.IsNullOrEmpty(title) ? EnumTitle.Off : EnumTitle.On, callback);
		}

		// ポップアップウインドウの内部コンテンツを元の場所に移動
		// trans : 移動させたい描画オブジェクトのTransForm
		public void InnerBack(Transform trans)
		{
			// Returns the content to the holder stored in objInner and resets its position.
			// Unlisting it allows MakePopup to show it again.
			trans.SetParent(this.objInner.transform);
			trans.localPosition = Vector3.zero;
			objListViewingPopup.Remove(trans.gameObject);
		}

		// 通常のポップアップウインドウとは違い、
		// 予め決められた描画内容を設定、描画する
		public void OpenError(string strComment,string strTitle,PopupError.EnumButtonPatern enumPatern,PopupError.OnClickOK onOk,PopupError.OnClickNO onNo)
		{
			// Every call reuses the same error content. If the error popup is already shown, its
			// text and delegates are overwritten, but MakePopup's duplicate check prevents a
			// second frame.
			PopupError popupError = popupbButtonError.objPopupInner.GetComponent< PopupError >();
			// 内容の指定
            popupError.SetUI(strComment, strTitle, enumPatern);
			// OKのイベント実行関数の指定
			popupError.onClickOK = onOk;
			// NOのイベント実行関数の指定 NOが必要無さそうならnullでも◎
			popupError.onClickNO = onNo;
			popupbButtonError.PopupOpen();
		}

		// ユニットの情報を表示する
		public void OpenUnitDetail(PopupUnitDetail.UnitDetailData unitData)
		{
			// Returns without changes when CheckOpenDetail reports true.
			if(unitDetail.CheckOpenDetail())
			{
				return;
			}
			unitDetail.SetUI(unitData);
			unitDetail.SetInnerObj(base.gameObject);
		}

		public void SetActiveLoading(bool isActive,bool isActiveMask = false)
		{
			// The overlay and its mask are set independently; the mask is off unless isActiveMask
			// is passed as true.
			objLoading.SetActive(isActive);
			objLoadingMask.SetActive(isActiveMask);
		}
	}
}
