/*
 * Sets the visible state of the home menu: the battle button's comment, the chat, news and present
 * badges, the tutorial quest cursor, and whether the multiplayer button can be pressed. Each
 * method changes only its own elements and keeps no state of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Ralvizo
{
  public class HomeContensView : MonoBehaviour
  {
    #region serialize field
    [SerializeField] private Text textComment; // バトル部分コメント 

    [SerializeField] private Button buttonMulti; // マルチ用ボタン 
    [SerializeField]
    private Image imageButtonMultiIcon1;
    [SerializeField]
    private Image imageButtonMultiIcon2;
    [SerializeField] private GameObject objBadgeChat; // チャット用Badge
    [SerializeField] private GameObject objBadgeNews; // お知らせ用Badge
    [SerializeField] private GameObject objBadgePresent; // 受取ボックス用Badge

    [SerializeField] private GameObject objCursorQuest; // カーソルクエスト時にだす画像
    #endregion

    #region public method
    /// <summary>
    /// UI調整
    /// </summary>
    /// <param name="strComment"></param>
    /// <param name="isActieComment"></param>
    public void SetUIBattleButton(string strComment, bool isActieComment = true)
    {
      this.textComment.text = strComment;
      // The text is assigned even when hidden, so it is already in place when shown again; by
      // default the comment is shown.
      this.textComment.gameObject.SetActive(isActieComment);
    }

    /// <summary>
    /// チャットバッチ
    /// </summary>
    /// <param name="isActive"></param>
    public void SetActiveBadgeChat(bool isActive)
    {
      this.objBadgeChat.SetActive(isActive);
    }

    /// <summary>
    /// お知らせバッチ
    /// </summary>
    /// <param name="isActive"></param>
    public void SetActiveBadgeNews(bool isActive)
    {
      this.objBadgeNews.SetActive(isActive);
    }

    /// <summary>
    /// 受取ボタン
    /// </summary>
    /// <param name="isActive"></param>
    public void SetActiveBadgePresent(bool isActive)
    {
      this.objBadgePresent.SetActive(isActive);
    }

    /// <summary>
    /// カーソルクエスト時か
    /// </summary>
    /// <param name="isActive"></param>
    public void SetActiveTutorialCursorQuest(bool isActive)
    {
      // Only toggles the cursor image; nothing else about the quest button changes.
      this.objCursorQuest.SetActive(isActive);
    }

		public void SetActiveClickMulti(bool isActive)
		{
			// Disabling greys both icons along with the button. Enabling sets them to plain white,
			// replacing any other tint they had.
			this.buttonMulti.interactable = isActive;
			this.imageButtonMultiIcon1.color = !isActive ? Color.gray : Color.white;
			this.imageButtonMultiIcon2.color = !isActive ? Color.gray : Color.white;
		}
    #endregion
  }
}
