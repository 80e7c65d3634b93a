/*
 * Handles clicks on one notice row: it plays a sound, then either toggles the row's text area
 * through its view or follows the record's link.
 */
namespace Ralvizo
{
	using Lorroren.Common;
	using UnityEngine;
	using UnityEngine.UI;

	public class NoticeListController : MonoBehaviour
	{
		public NoticeListView noticeListView;
		[HideInInspector]
		public NoticePopupController noticePopupCon;
		public NoticeMstRecord noticeMstRecord;

		public void OnClickButtonToggle()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);
			this.noticeListView.SwitchTextArea(this.noticeMstRecord.noticeMstId);
		}
		public void OnLinkButtonClicked()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);
			OpenTheLink();
		}

		public void SetUI(Sprite banner, bool isNew = false, bool isOpenTextArea = false)
		{
			this.noticeListView.SetUI(this.noticeMstRecord, banner, isNew, isOpenTextArea);
		}

		// リンクの画面に飛ぶ
		void OpenTheLink()
		{
			// A link starting with http opens in the browser, and a bare name switches page. For
			// "a/b" the link splits at the first slash into scene "a" under GENERAL_PAGE_PATH and
			// page "b". An empty link does nothing.
			string link = this.noticeMstRecord.link.Trim();

			if (link.IndexOf("http") == 0)
			{
				Application.OpenURL(link);
			}
			else if (link != string.Empty)
			{
				// a/b？のケースもある
				if (link.IndexOf('/') < 0)
				{
					PageSwitcher.Instance.SwitchPage(link);
				}
				else
				{
					string sceneName = link.Substring(0, link.IndexOf('/'));
					string pageName = link.Substring(link.IndexOf('/') + 1);

					PageSwitcher.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH + sceneName, pageName, null, LoadingWindow.LoadEffectType.FullScreenLoading);
				}
			}
		}
	}
}
