/*
 * Popup view for transfer screens: sets title and comment text, each passed through the
 * localizer's GetString first.
 */
using UnityEngine;
using UnityEngine.UI;
using Lorroren.Common;
using Lorroren.Localize;

namespace Ralvizo
{
	public class TransferCommonPopupView : MonoBehaviour
	{
		//タイトル
		[SerializeField]
		private Text textTitle;

		//コメント
		[SerializeField]
		private Text textComment;

		public void SetUI(string strTitle, string strComment)
		{
			textTitle.text = T.Get().GetString(strTitle);
			textComment.text = T.Get().GetString(strComment);
		}
	}
}
