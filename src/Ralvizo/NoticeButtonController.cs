/*
 * Opens a notice popup from a button and keeps a new-notice mark in step with unread notices. A
 * click disables the button, stores its object in NoticeRoot.staticNoticeButton, builds the popup
 * under CommonObject, then loads either the newest notices (home) or one notice by id (gacha).
 * LoadNewNoticeMstList asks the base class for new notice ids and toggles the mark in its
 * callback.
 */
namespace Ralvizo
{
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;

	public class NoticeButtonController : NoticeRoot
	{
		// 初期化前に定義する情報
		public Button NoticeButton;  // ボタン定義
		[SerializeField]
		public ButtonType buttonType;  // どこのボタンなのかを判別するもの

		public GameObject NoticePopup;  // 呼び出されるお知らせ画面のプレハブ
		public GameObject CommonObject;  // お知らせ画面を作るときにお知らせポップアップを置く親オブジェクトを変数化したもの
		public GameObject BikuriMark;  // お知らせポップアップを閉じても消えない！ってマーク

		[HideInInspector]
		public int noticeMstId;  // 特定データにジャンプする場合のID

		public enum ButtonType
		{
			homeButton,
			gachaButton,
		}


		public void OnButtonClicked()
		{
			NoticeButton.enabled = false;
			NoticeRoot.staticNoticeButton = NoticeButton.gameObject;

			GameObject NoticePopObj = Instantiate(NoticePopup);
			Transform t = NoticePopObj.transform;
			t.SetParent(CommonObject.transform);
			// 一部の環境で座標のオフセットが発生するのでリセット
			t.localPosition = Vector3.zero;
			t.localScale = Vector3.one;
		

			NoticePopupController NPC = NoticePopObj.GetComponent<NoticePopupController>();

			switch (buttonType)
			{
				case ButtonType.homeButton:
					this.BikuriMark.SetActive(false);
					NPC.GetNewNoticeMstByUpdateTime();
					break;

				case ButtonType.gachaButton:
					// An id of 0 means none was set, so the gacha popup opens without loading a
					// notice.
					if (noticeMstId != 0)
					{
						NPC.GetNoticeMstById(noticeMstId);
					}
					break;
			}


		}
		public void LoadNewNoticeMstList()
		{
			// Skipped when no mark is assigned, since the callback would toggle it.
			if (BikuriMark != null)
			{
				GetNewNoticeMstByUpdateTime((noticeMstRecordList, newNoticeMstIds) => GetNoticeMstListSuccess(noticeMstRecordList, newNoticeMstIds));
			}
		}
		private void GetNoticeMstListSuccess(List<NoticeMstRecord> noticeMstRecordList, List<int> newNoticeMstIds)
		{
			if (newNoticeMstIds.Count > 0)
			{
				BikuriMark.SetActive(true);
			}
			else
			{
				BikuriMark.SetActive(false);
			}
		}

		public void SetNoticeMstId(int noticeMstId)
		{
			this.noticeMstId = noticeMstId;
		}

		public void SetCommonObject(GameObject commObj)
		{
			this.CommonObject = commObj;
		}
	}

}
