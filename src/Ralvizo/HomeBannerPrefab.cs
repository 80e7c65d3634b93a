/*
 * One tile of the home banner carousel, created and filled by HomeBannerView through SetUI and
 * SetData. Drag start and end are forwarded to that view so its auto-advance pauses while the
 * player swipes. A tap either opens a notice popup or jumps to another page.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Ralvizo
{
  public class HomeBannerPrefab : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IPointerClickHandler
  {
    #region editer field
    [SerializeField] private Image imageBanner; // 画像
    [SerializeField] private NoticeButtonController noticeButtonCon;    // お知らせ内でポップアップを表示 
    #endregion

    #region private field
    /// <summary>
    /// Set by SetData and called by the drag handlers, so SetData must run before any drag reaches
    /// this tile.
    /// </summary>
    private HomeBannerView listView;
    string strScene;
    string strPage;
    int noticeMstId;
    GameObject canvas;
    #endregion

    #region public method
    /// <summary>
    /// 各データ入れるよう
    /// </summary>
    /// <param name="sprite"></param>
    public void SetUI(Sprite sprite)
    {
      imageBanner.sprite = sprite;
    }

    /// <summary>
    /// 受け取るようのデータ
    /// </summary>
    /// <param name="strScene"></param>
    /// <param name="strPage"></param>
    /// <param name="noticeMstId"></param>
    /// <param name="canvas"></param>
    /// <param name="listView"></param>
    public void SetData(string strScene, string strPage, int noticeMstId, GameObject canvas ,  HomeBannerView listView)
    {
      this.strScene = strScene;
      this.strPage = strPage;
      this.noticeMstId = noticeMstId;
      this.canvas = canvas;
      this.listView = listView;
    }
    #endregion

    #region IDragDragHandler Member
    public void OnBeginDrag(PointerEventData eventData)
    {
      ValbeTec.StaticUnityLoggerT<Debug>.Log("IN");

      // Only sets the view's drag flag, which pauses its automatic banner changes.
      listView.OnPointerDown(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
      ValbeTec.StaticUnityLoggerT<Debug>.Log("IN   out");
      // Releasing also restarts the view's full wait before the next automatic change.
      listView.OnPointerUp(eventData);
    }
    #endregion

    #region IPointerClickHandler Member
    public void OnPointerClick(PointerEventData eventData)
    {
      // A positive notice id opens that notice in a popup on the stored canvas. Zero or below
      // instead plays the decide sound and loads the page made of the general page path plus
      // strScene, with strPage.
      if (noticeMstId > 0)
      {
        this.noticeButtonCon.SetNoticeMstId(noticeMstId);
        this.noticeButtonCon.SetCommonObject(this.canvas);
        this.noticeButtonCon.OnButtonClicked();
      }
      else
      {
        SoundManager.Instance.Play(Sound.Main.Se_Ui_Decide);
        PageSwitcher.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH + this.strScene, this.strPage, null, LoadingWindow.LoadEffectType.FullScreenLoading);
      }
    }
    #endregion
  }
}
