/*
 * Holds the error popup's content. SetUI fills the title and comment and shows either the OK-only
 * or the OK/NO button group. The button handlers call the delegates that PopupManager.OpenError
 * stored. Start records the starting heights so Resize can grow the content area by the comment
 * area's growth.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
	public class PopupError : MonoBehaviour
	{
		public Text			 textTitle;
		public Text			 textComment;
		public RectTransform rectComment;
		public RectTransform rectContent;

		public GameObject	 objButtonsOk;
		public GameObject    objButtonsOkNo;

		public delegate void OnClickOK();
		public delegate void OnClickNO();

		public OnClickOK     onClickOK;
		public OnClickNO     onClickNO;
		float fContentHeight;
		float fCommentHeight;
		void Start()
		{
			fContentHeight = rectContent.sizeDelta.y;
			fCommentHeight = rectComment.sizeDelta.y;
		}

		public void Resize()
		{
			// コメント欄の高さが元々のものより増えていたら、
			// 内容欄の高さを大きくする
			float fDiff = rectComment.sizeDelta.y - fCommentHeight;
			Vector2 v = rectContent.sizeDelta;
			// For example, if the comment was 40 high at Start and is now 100, a content height of
			// 200 becomes 260. A shorter comment shrinks the content by the same amount.
			v.y = fContentHeight + fDiff;
			rectContent.sizeDelta = v;
		}

		// タイトル、本文の設定
		// OKボタンだけか、OKとNOになるかは
		// enumPatern引数で設定
		public void SetUI(string strComment,string strTitle, EnumButtonPatern enumPatern)
		{
			textComment.text = strComment;
			textTitle.text   = strTitle;

			switch(enumPatern)
			{
			case EnumButtonPatern.OK:
				objButtonsOk.SetActive(true);
				objButtonsOkNo.SetActive(false);
				break;
			case EnumButtonPatern.OKNO:
				objButtonsOk.SetActive(false);
				objButtonsOkNo.SetActive(true);
				break;
			}
		}

		public enum EnumButtonPatern
		{
			OK,
			OKNO,
		}

		public void OnClickOKButton()
		{
			// A null delegate is skipped, so pressing a button that has no handler does nothing.
			if(onClickOK != null)
			{
				onClickOK();
			}
		}

		public void OnClickNOButton()
		{
			if(onClickNO != null)
			{
				onClickNO();
			}
		}
	}
}
