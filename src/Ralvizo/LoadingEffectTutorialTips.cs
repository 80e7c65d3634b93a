/*
 * Shows tutorial hint cards on a loading screen and moves to the next card on each tap of the tap
 * area. Showing makes sure the tips database file exists locally, reads every record and loads
 * their images. It then queues the positive-priority tips, highest first, followed by the
 * zero-priority tips in random order. reflect takes the head card, shows its text and cached
 * image, and moves it to the back of the queue. Hiding empties the queue and clears the card.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using ResourceManager = Lorroren.ResourceManager;
using Lorroren.Common;
using System;

namespace Ralvizo
{
    public class LoadingEffectTutorialTips : LoadingEffectBase 
    {
        [SerializeField]
        private Tips tips;

        private List<TutorialTipsMstRecord> mstList;
        private Queue<TutorialTipsMstRecord> dispQ = new Queue<TutorialTipsMstRecord>();
        private TutorialTipsMstAccess tipsMstAccess = new TutorialTipsMstAccess();
        private Dictionary<string, Texture2D> cacheTextureList = new Dictionary<string, Texture2D>();

        [Serializable]
        private class Tips 
        {
            [SerializeField]
            public Text title;
            [SerializeField]
            public Text body;
            [SerializeField]
            public RawImage img;
            [SerializeField]
            public Button tapArea;
        }


        protected override void prepare()
        {
            tips.img.gameObject.SetActive(false);
        }
        #region UpdateResource-LoadDB

        /// <summary>
        /// DBを直に参照しています。DBのパスは決定としています。
        /// オーサリング中はサーバ上のファイルを参照するようにしてあります。
        /// </summary>
        /// <returns></returns>
        private IEnumerator loadTipsMst()
        {
            var dbPath = LocalDBManager.Instance.localCachePath(typeof (TutorialTipsMstRecord));

            if (!System.IO.File.Exists(dbPath))
            {
                var resourceConf = DefaultContainer.Resolve<ResourceManager.IResourceConfig>() as IAppExtensionResourceConfig;
                var remoteFilePath = resourceConf.GetServerDBFilePath(typeof (TutorialTipsMstRecord), false);
                using (var ld = new ResourceManager.ByteLoader())
                {
                    ld.Add(remoteFilePath);
                    yield return StartCoroutine(ld);
                }
            }
            // The records are read from the local table after the file check, whether or not a
            // download ran.
            mstList = tipsMstAccess.getTipsMst().ToList();
        }

        private IEnumerator loadImage()
        {
            using (ResourceManager.TextureLoader imgLoader = new ResourceManager.TextureLoader())
            {
                mstList.ForEach((TutorialTipsMstRecord tips) =>
                {
                    imgLoader.Add(tips.img);
                });

                yield return StartCoroutine(imgLoader);
                // Textures are keyed by each record's img value for the lookup in reflect; a card
                // without a loaded texture hides the image object.
                cacheTextureList = imgLoader.textures;
            }
        }

        protected override void showInvoke()
        {
            gameObject.SetActive(true);
            StartCoroutine(show());
        }

        private IEnumerator show()
        {
            yield return StartCoroutine(loadTipsMst());
            yield return StartCoroutine(loadImage());

            // E.g. priorities 2, 5, 0, 0 queue as 5, then 2, then the two zero tips in either
            // order; negative priorities are dropped.
            var orderTips = mstList.Where(v => v.priority > 0).OrderByDescending(o => o.priority);
            // Sorting by a fresh Guid per record gives a new random order on each show.
            var randomTips = mstList.Where(v => v.priority == 0).OrderBy(o => Guid.NewGuid());

            orderTips.ToList().ForEach(tip => dispQ.Enqueue(tip));
            randomTips.ToList().ForEach(tip => dispQ.Enqueue(tip));

            // Removing first keeps repeated shows from stacking onTap listeners on the button.
            tips.tapArea.onClick.RemoveListener(onTap);
            tips.tapArea.onClick.AddListener(onTap);
            reflect();

            noticeInvokeTransition();
        }
        #endregion

        protected override void hideInvoke()
        {
            gameObject.SetActive(false);
            // Clearing dispQ keeps the next show from appending a second copy of every tip.
            dispQ.Clear();
            tips.title.text = string.Empty;
            tips.body.text = string.Empty;
            tips.img.texture = null;
            noticeCompleteTransition();
        }

        private void reflect()
        {
            // An empty queue leaves the card as it is.
            if (dispQ.Count == 0)
                return;

            var crntTipsData = dispQ.Dequeue(); 
            tips.title.text = crntTipsData.title;
            tips.body.text = AppUtilty.ReplaceNewLine(crntTipsData.body).Trim();

            Texture2D cachedTexture = null;
            cacheTextureList.TryGetValue(crntTipsData.img, out cachedTexture);
            if (cachedTexture != null) {
                tips.img.texture = cachedTexture;
                if (!tips.img.gameObject.activeSelf) {
                    tips.img.gameObject.SetActive(true);
                }
            } else {
                if (tips.img.gameObject.activeSelf) {
                    tips.img.gameObject.SetActive(false);
                }
            }

            // Re-enqueuing the shown card makes taps loop: with A, B, C queued, show displays A
            // and taps then show B, C, A and so on.
            dispQ.Enqueue(crntTipsData);
        }

        private void onTap()
        {
            reflect();
        }
    }

}
