/*
 * Shows rotating hint cards on a loading screen, read from a local tips table in its sorted order.
 * Showing loads the table, downloading the database file first when no local cache exists, then
 * loads every tip image, fills the display queue and shows the first tip before reporting the show
 * transition. pop cycles the queue so onTap loops through the tips, and reflect shows the cached
 * image or hides the image object when none was loaded. Hiding empties the queue and clears the
 * UI.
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
    public class LoadingEffectTips : LoadingEffectBase 
    {
        [Serializable]
        protected class Tips 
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

        [SerializeField]
        protected Tips tips;

        private List<TipsMstRecord> mstList;
        private Queue<TipsMstRecord> dispQ = new Queue<TipsMstRecord> ();
        private TipsMstAccess tipsMstAccess = new TipsMstAccess();
        private Dictionary<string, Texture2D> cacheTextureList = new Dictionary<string, Texture2D>();

        /// <summary>
        /// Tip currently on screen, set by pop and read by reflect and by subclasses.
        /// </summary>
        protected TipsMstRecord crntTipsData;

        protected override void prepare ()
        {
            tips.img.gameObject.SetActive(false);
        }

        protected override void showInvoke ()
        {
            gameObject.SetActive(true);
            StartCoroutine(show());
        }

        protected override void hideInvoke ()
        {
            gameObject.SetActive(false);
            reset();
            noticeCompleteTransition();
        }

        // ====================
        // コルーチンやこんのりステートマシン
        // ====================

        /// <summary>
        /// DBを直に参照しています。DBのパスは決定としています。
        /// オーサリング中はサーバ上のファイルを参照するようにしてあります。
        /// </summary>
        /// <returns></returns>
        protected IEnumerator loadTipsMst()
        {
            // When the cached database file is missing, it is downloaded from the server path
            // before the table is read.
            var dbPath = LocalDBManager.Instance.localCachePath(typeof(TipsMstRecord));
            if (!System.IO.File.Exists(dbPath)) {
                var resourceConf = DefaultContainer.Resolve<ResourceManager.IResourceConfig>() as IAppExtensionResourceConfig;
                var remoteFilePath = resourceConf.GetServerDBFilePath(typeof(TipsMstRecord), false);
                using (var ld = new ResourceManager.ByteLoader()) {
                    ld.Add(remoteFilePath);
                    yield return StartCoroutine(ld);
                }
            }

            // Each run appends the whole sorted list to dispQ, and the reset on hide is what keeps
            // repeated shows from holding each tip twice.
            mstList = tipsMstAccess.getSortedTipsMst().ToList();
            mstList.ForEach((mst) => {
                dispQ.Enqueue(mst);
            });
        }

        protected IEnumerator loadImage()
        {
            using (ResourceManager.TextureLoader imgLoader = new ResourceManager.TextureLoader()) {
                mstList.ForEach((TipsMstRecord tips)=> {
                    imgLoader.Add(tips.img);
                });

                yield return StartCoroutine(imgLoader);
                // Textures are keyed by each record's img value, which reflect uses to look them
                // up.
                cacheTextureList = imgLoader.textures;
            }
        }

        protected void reset()
        {
            dispQ.Clear();
            resetUI();
        }

        protected bool pop()
        {
            if (dispQ.Count == 0)
                return false;

            // The dequeued tip goes back to the end, so with tips A, B, C the calls show A, B, C,
            // A and so on.
            crntTipsData = dispQ.Dequeue();
            dispQ.Enqueue(crntTipsData);
            return true;
        }

        protected virtual void resetUI()
        {
            tips.tapArea.onClick.RemoveAllListeners();
            tips.title.text = string.Empty;
            tips.body.text = string.Empty;
            tips.img.texture = null;
        }
    
        // ====================
        // UI参照し読み込んだデータを反映する
        // ====================
        public void onTap()
        {
            if (!pop())
                return;
            
            reflect();
        }

        protected virtual void reflect()
        {
            tips.title.text = crntTipsData.title;
            tips.body.text = crntTipsData.body;

            Texture2D cachedTexture = null;
            cacheTextureList.TryGetValue(crntTipsData.img, out cachedTexture);
            // A tip whose image has no loaded texture shows no image object.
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
        }

        private IEnumerator show()
        {
            yield return StartCoroutine(loadTipsMst());
            yield return StartCoroutine(loadImage());

            // Takes the first tip into crntTipsData before reflect reads it.
            pop();
            reflect();

            noticeInvokeTransition();
        }
   }
}
