/*
 * Runs the home screen's banner carousel. OnLoad reads the home banner records, and the first Show
 * starts MakeList, which loads their textures and builds one HomeBannerPrefab tile per record.
 * Show also subscribes ChangeBanner to every fixed update until Hide or OnUnload disposes the
 * subscription. ChangeBanner counts fChangeTime down while no drag is active, then centers the
 * next banner, wrapping from the last to the first. Tiles report drags back through OnPointerDown
 * and OnPointerUp, and OnFinishedScroll moves the transOn marker to match the centered banner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Linq;
using Ralvizo;
using UniRx;
using Lorroren.ResourceManager;
using UnityEngine.EventSystems;

namespace Ralvizo
{
  public class HomeBannerView : MonoBehaviour, IEventSystemHandler, IPointerDownHandler, IPointerUpHandler, PageRoot.IPageMonoBehaviour
  {
    #region Serialize Fields
    [SerializeField] private Transform transOn; // ICONが点灯しタマになる場所
    [SerializeField] private Transform transGridBanner; // バナーを入れる場所
    [SerializeField] private Transform transGridIcon; // バナードットを入れる場所
    [SerializeField] private GameObject objOffIcon; // ドット
    [SerializeField] private GameObject objListPrefab; // バナー
    [SerializeField] private CenterOnChild centerOnChild; // 画像入れ替えに使用しているスクリプト
    [SerializeField] private GameObject canvas; // ポップアップ出す場合必要 
    [SerializeField] private float fChangeTime; // 何秒後かえるか
    #endregion
    #region private field
    /// <summary>
    /// Built in bannerMst order, so index i is the tile for record i.
    /// </summary>
    private List<Transform> transListBanner = new List<Transform>();
    private List<BannerMstRecord> bannerMst = new List<BannerMstRecord>();
    private bool isDrag = false;
    private bool isChange = false;

    /// <summary>
    /// Seconds left before the next automatic change; reset to fChangeTime on load, after each
    /// change and on pointer up.
    /// </summary>
    private float fTimeCounter;

    CompositeDisposable disposeEvents = new CompositeDisposable();
    #endregion

    void PageRoot.IPageMonoBehaviour.OnLoad()
    {
      this.bannerMst = new BannerMstAccess().GetDataByDisplayType(BannerMstAccess.EnumBannerDisplayType.Home);
      this.fTimeCounter = this.fChangeTime;
    }

    void PageRoot.IPageMonoBehaviour.Show()
    {
      // Without banner records, neither the list nor auto-advance is started.
      if (this.bannerMst == null)
      {
        return;
      }
      // Auto-advance is subscribed at once, but isChange stays false until MakeList has built at
      // least one banner, so ChangeBanner does nothing before then.
      // The list is built only while it is empty, so a later Show does not add the banners again.
      if (this.transListBanner.Count == 0)
      {
        StartCoroutine(this.MakeList());
      }
			Observable
				.EveryFixedUpdate()
				.Subscribe(_ => this.ChangeBanner())
				.AddTo(disposeEvents)
				.AddTo(this);
    }

    void PageRoot.IPageMonoBehaviour.Hide()
    {
      // Clear disposes the current subscription but leaves the CompositeDisposable usable, so the
      // subscription from a later Show lasts.
      this.disposeEvents.Clear();
    }

    void PageRoot.IPageMonoBehaviour.OnUnload()
    {
      this.disposeEvents.Dispose();
    }

    #region IEventSystemHander
    public void OnPointerDown(PointerEventData eventData)
    {
      this.isDrag = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
      this.isDrag = false;
      // Restarting the full wait keeps the carousel from moving on right after the player lets go.
      this.fTimeCounter = fChangeTime;
    }
    #endregion
    #region Private Method

    void ChangeBanner()
    {
      if (!this.isDrag && this.isChange)
      {
        // Inside a fixed-update callback, Unity's Time.deltaTime returns the fixed timestep, so
        // fChangeTime 5 with a 0.02 s step advances after 250 ticks.
        this.fTimeCounter -= Time.deltaTime;
        if (this.fTimeCounter <= 0)
        {
          var nextTarget = this.centerOnChild.targetObjTrans;
          // With three banners the order runs 0, 1, 2, and then CenterOn jumps back to 0 instead
          // of calling Next past the end.
          if (nextTarget == this.transListBanner[this.transListBanner.Count - 1])
          {
            nextTarget = this.transListBanner[0];
            this.centerOnChild.CenterOn(nextTarget);
          }
          else
          {
            this.centerOnChild.Next();
          }
          this.fTimeCounter = this.fChangeTime;
        }
      }
    }

    public IEnumerator MakeList()
    {
      // The same Path.Combine of directory and bannerImage builds both the load list and the later
      // dictionary key, so the two must match for each texture to be found.
      var targetImageDir = ViewElementEintity.Instance.strBannerImagePath;

      var images = this.bannerMst.Select(mst => Path.Combine(targetImageDir, mst.bannerImage));
      IDictionary<string, Texture2D> textures;
      using (var tLoader = new Lorroren.ResourceManager.TextureLoader(images.ToArray()))
      {
        // All textures finish loading before any tile is made, and the contents are detached
        // inside the using block, before the loader is disposed.
        yield return StartCoroutine(tLoader);
        textures = tLoader.DetachContents();
      }

      bannerMst.ForEach(mst =>
      {
        GameObject objListPrefab = Instantiate<GameObject>(this.objListPrefab);
        objListPrefab.name = "Banner" + mst.bannerMstId;
        //Parent設定 参照も
        Transform transListPrefab = objListPrefab.transform;
        // SetParent keeps world position by default, so local position and scale are reset
        // afterwards to place the tile at the grid origin with unit scale.
        transListPrefab.SetParent(this.transGridBanner);
        transListPrefab.localPosition = Vector3.zero;
        transListPrefab.localScale = Vector3.one;

        HomeBannerPrefab component = objListPrefab.GetComponent<HomeBannerPrefab>();
        Texture2D texture = textures[Path.Combine(targetImageDir, mst.bannerImage)];
        // The sprite covers the whole texture, with its pivot at the bottom-left corner.
        Sprite spriteBanner = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), Vector2.zero);
        component.SetUI(spriteBanner);
        // The view passes itself so the tile can forward drags, and passes the canvas for notice
        // popups.
        component.SetData(mst.jumpSceneName, mst.jumpPageName, mst.noticeMstId, this.canvas, this);
        this.transListBanner.Add(transListPrefab);
      });

      if (this.transListBanner.Count > 0)
      {
        // The first banner becomes the target before auto-advance is enabled, so ChangeBanner
        // always has a target to compare with the last tile.
        this.centerOnChild.targetObjTrans = transListBanner[0];
        this.isChange = true; 
      }
    }

    private void MakeListIcon()
    {

      // Makes one dot fewer than the number of banners: four banners give three dots, and zero or
      // one banner gives none.
      for (int i = 0; i < this.transListBanner.Count - 1; i++)
      {
        // 元を複製
        GameObject objListPrefabIcon = Instantiate(this.objOffIcon);
        // Each copy is switched on, whatever the template's own active state.
        objListPrefabIcon.SetActive(true);
        // 親
        //Parent設定 参照も
        Transform transListPrefabIcon = objListPrefabIcon.transform;
        transListPrefabIcon.SetParent(this.transGridIcon);
        transListPrefabIcon.localPosition = Vector3.zero;
        transListPrefabIcon.localScale = Vector3.one;
      }
    }

    public void OnFinishedScroll()
    {
      // Finds the index of the centered banner and moves transOn to that sibling index; if no tile
      // matches, transOn stays where it is.
      Transform targetTrans = this.centerOnChild.targetObjTrans;
      int TransListBannerCount = this.transListBanner.Count;
      for (int i = 0; i < TransListBannerCount; i++)
      {
        if (this.transListBanner[i] == targetTrans)
        {
          transOn.SetSiblingIndex(i);
          break;
        }
      }
    }

    #endregion
  }
}
