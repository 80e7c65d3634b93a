/*
 * Loading-screen effect that shows battle tips. On show it fetches the battle tips master if its
 * local cache file is missing, then loads every tip image into a texture cache. Tips with a
 * positive priority go first in descending order, followed by priority-zero tips in random order.
 * Each reflect shows the head of the queue and puts it back at the end, so taps cycle through all
 * tips without end. The invoke notification is sent only after loading and the first display; hide
 * clears the queue and the UI and then sends the complete notification.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lorroren.Common;
using UnityEngine.UI;
using Lorroren.ResourceManager;

namespace Ralvizo
{
    /// <summary>
    /// ロード画面Tips表示
    /// バトルTips(mst_pickup_tips)を利用
    /// </summary>
    public class LoadingEffectBattleTips : LoadingEffectBase
    {
        /// <summary>
        /// Tips本体
        /// </summary>
        [SerializeField]
        private Tips tips;

        /// <summary>
        /// mstList
        /// </summary>
        private List<BattleTipsMstRecord> mstList;

        /// <summary>
        /// 事前読み込みしたデータを格納するキュー
        /// cycle回りながらタップで更新するイメージ
        /// </summary>
        private Queue<BattleTipsMstRecord> dispQ = new Queue<BattleTipsMstRecord>();

        /// <summary>
        /// アクセッサ
        /// </summary>
        private BattleTipsMstAccess tipsMstAccess = new BattleTipsMstAccess();

        /// <summary>
        /// イメージリスト キャッシュ
        /// </summary>
        private Dictionary<string, Texture2D> cacheTextureList = new Dictionary<string, Texture2D>();
        
        //--------------------------------------------------
        // pre

        /// <summary>
        /// prepare tips
        /// </summary>
        protected override void prepare()
        {
            tips.img.gameObject.SetActive(false);
        }

        /// <summary>
        /// TIPSマスターのロード
        /// </summary>
        /// 
        /// <returns>The tips mst.</returns>
        private IEnumerator loadTipsMst()
        {
            // ローカルにデータがあるかどうか
            var exists = File.Exists(SingletonMonoBehaviour<LocalDBManager>.Instance.localCachePath(typeof(BattleTipsMstRecord)));
            // Downloads only when the local cache file is missing; an existing file is not
            // refreshed here.
            if (!exists)
            {
                var resourceConf = DefaultContainer.Resolve<IResourceConfig>() as IAppExtensionResourceConfig;

                string serverFilePath = resourceConf.GetServerDBFilePath(typeof(BattleTipsMstRecord), false);

                using (ByteLoader byteLoader = new ByteLoader())
                {
                    byteLoader.Add(serverFilePath);
                    // The loader runs to completion inside the using block, so it is disposed only
                    // after it has finished.
                    yield return StartCoroutine(byteLoader);
                }
            }
            // Runs on both branches, after any download has finished.
            mstList = tipsMstAccess.getTipsMst().ToList();
        }
        
        /// <summary>
        /// イメージ読み込み
        /// </summary>
        /// <returns>The image.</returns>
        private IEnumerator loadImage()
        {
            using (var textureLoader = new TextureLoader())
            {
                // Every record's img is added without filtering.
                mstList.ToList().ForEach(tips =>
                {
                    textureLoader.Add(tips.img);
                });

                yield return StartCoroutine(textureLoader);
                // Keyed by image path; reflect looks textures up by each tip's img string.
                cacheTextureList = textureLoader.textures;
            }
       }
       
        //--------------------------------------------------
        // show
        
        /// <summary>
        /// show tips
        /// 「TIPSマスターロード」→「画像データロード」→アプリ側通知
        /// </summary>
        protected override void showInvoke()
        {
            // setActive
            gameObject.SetActive(true);

            StartCoroutine(show());
        }
        
        /// <summary>
        /// display
        /// tips ラムダ事前埋め込み
        /// ここの内容がおかしくて、一周して表示する際は最初の表示がおかしいことがある
        /// </summary>
        /// 
        /// <returns></returns>
        private IEnumerator show()
        {
            //TIPSロード
            yield return StartCoroutine(loadTipsMst());
            
            //画像ロードと表示
            yield return StartCoroutine(loadImage());
            
            // 優先順位付きのTipsを先頭に
            var orderTips = mstList.Where(v => v.priority > 0).OrderByDescending(o => o.priority);
            // ランダムTipsを優先順位付きのTipsの後ろに
            var randomTips = mstList.Where(v => v.priority == 0).OrderBy(o => Guid.NewGuid());
            // dispQ is cleared only in hideInvoke, so a second show without a hide in between
            // queues every tip twice.
            orderTips.ToList().ForEach(tip =>
            {
                dispQ.Enqueue(tip);
            });
            randomTips.ToList().ForEach(tip =>
            {
                dispQ.Enqueue(tip);
            });
            
            // Shows the first tip before the invoke notification is sent.
            reflect();
            
            // 完了通知
            noticeInvokeTransition();
        }

        //--------------------------------------------------
        // hide

        /// <summary>
        /// hide
        /// </summary>
        protected override void hideInvoke()
        {
            // setActive
            gameObject.SetActive(false);

            // clear UI
            dispQ.Clear();
            tips.title.text = string.Empty;
            tips.body.text = string.Empty;
            tips.img.texture = null;

            // 通知
            noticeCompleteTransition();
        }

        //--------------------------------------------------
        // method

        /// <summary>
        /// onTips
        /// </summary>
        private void reflect()
        {
            // With no records the UI is left as it is.
            if (dispQ.Count == 0) return;

            var tips = dispQ.Dequeue();

            this.tips.title.text = tips.title;
            // ReplaceNewLine converts the body's newline markers, and Trim removes outer
            // whitespace.
            this.tips.body.text = AppUtilty.ReplaceNewLine(tips.body).Trim();

            Texture2D texture = null;
            cacheTextureList.TryGetValue(tips.img, out texture);
            // A missing texture hides the image, so the previous tip's picture does not stay on
            // screen.
            if (texture != null)
            {
                this.tips.img.texture = texture;
                if (!this.tips.img.gameObject.activeSelf) this.tips.img.gameObject.SetActive(true);
            }
            else
            {
                if (this.tips.img.gameObject.activeSelf) this.tips.img.gameObject.SetActive(false);
            }

            // Putting the tip back rotates the queue: showing A from A, B, C leaves B, C, A.
            dispQ.Enqueue(tips);
        }

        //--------------------------------------------------
        // UIEvent
        
        /// <summary>
        /// tap のイベント
        /// </summary>
        public void onTap()
        {
            reflect();
        }

        //--------------------------------------------------
        // serialize Instance

        /// <summary>
        /// Tips表示UI設定
        /// </summary>
        [System.Serializable]
        private class Tips
        {
            /// <summary>
            /// Serializable so the four UI references can be assigned in the inspector.
            /// </summary>
            [SerializeField]
            public Text title;
            [SerializeField]
            public Text body;
            [SerializeField]
            public RawImage img;
            [SerializeField]
            public Button tapArea;
        }
    }
}
