/*
 * Fetches event info records, keeps the ones enabled and running now, and shows them one popup at
 * a time in sortOrder. Start fills the queue once and opens the first popup. Each later
 * OpenEventInfoPopup call takes the next record, and when the queue runs out it raises OnComplete
 * and destroys this object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lorroren.ResourceManager;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// お知らせ (イベント情報) のポップアップを一枚ずつ出す親.
    /// 開催中のイベント情報を取得し、ポップアップが閉じられるたびに次を出し、
    /// 全て閉じたら OnComplete を通知して自身を破棄する.
    /// </summary>
    public class EventInfoRootController : MonoBehaviour
    {
        public GameObject EventInfoPopupPrefab;

        public event Action OnComplete;

        private Queue<EventInfoMstRecord> eventInfoQueue = new Queue<EventInfoMstRecord>();

        void Start()
        {
            EventInfoService.GetNewEventInfoMst(res =>
            {
                var now = AppUtilty.Now;
                // The records are the ones the server says this user has not hidden.
                var records = res.eventInfoMstRecordList ?? new EventInfoMstRecord[0];
                // A record shows only when isEnabled is 1 and now lies in [startDate, endDate), so
                // one ending exactly now is left out. OrderBy is stable, so equal sortOrder values
                // keep the server's order; records with sortOrder 2 and 1 show the 1 first.
                records.Where(r => r.isEnabled == 1 && r.startDate <= now && now < r.endDate)
                    .OrderBy(r => r.sortOrder)
                    .ToList()
                    .ForEach(r => eventInfoQueue.Enqueue(r));
                OpenEventInfoPopup();
            }, null);
        }

        /// <summary>
        /// 次のイベント情報を開く. 残りが無ければ完了
        /// </summary>
        public void OpenEventInfoPopup()
        {
            // With no records this runs straight from Start, so OnComplete fires and the object is
            // destroyed without showing any popup.
            if (eventInfoQueue.Count == 0)
            {
                if (OnComplete != null) OnComplete();
                Destroy(gameObject);
                return;
            }
            StartCoroutine(openPopup(eventInfoQueue.Dequeue()));
        }

        private IEnumerator openPopup(EventInfoMstRecord record)
        {
            var imagePath = ViewElementEintity.Instance.strBannerImagePath + record.image;
            IDictionary<string, Texture2D> textures;
            using (var loader = new TextureLoader(new List<string> { imagePath }))
            {
                yield return StartCoroutine(loader);
                textures = loader.DetachContents();
            }

            Sprite banner = null;
            // If the banner texture did not load, banner stays null and the popup is still created
            // and given SetUI(null).
            if (textures.ContainsKey(imagePath))
            {
                var texture = textures[imagePath];
                banner = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), Vector2.zero);
            }

            var popup = Instantiate(EventInfoPopupPrefab);
            // Passing false keeps the prefab's local layout under this object rather than its
            // world position.
            popup.transform.SetParent(transform, false);
            var popupController = popup.GetComponent<EventInfoPopupController>();
            popupController.eventInfoMstRecord = record;
            popupController.SetUI(banner);
        }
    }
}
