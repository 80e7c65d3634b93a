/*
 * Shows a paged series of hint cards on a battle result screen, picked by the current tutorial
 * step and result page number. Showing makes sure the tips database file exists locally, loads the
 * matching records and their images, then keeps only records with a positive priority, in
 * ascending order. The first card gets a Next button, or an OK button when it is the only one.
 * OnClickNext steps through the list, and setTipObject switches to OK on the last card. Hiding
 * clears the text and image and reports completion.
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
    public class LoadingEffectTutorialResultTips : LoadingEffectBase 
    {
        [SerializeField]
        private Tips tips;

        private List<TutorialResultTipsMstRecord> mstList;
        private TutorialResultTipsMstAccess tipsMstAccess = new TutorialResultTipsMstAccess();
        private Dictionary<string, Texture2D> cacheTextureList = new Dictionary<string, Texture2D>();

        /// <summary>
        /// OK and Next buttons, with exactly one of them made active by setTipObject.
        /// </summary>
        [SerializeField] GameObject objButtonOk;
        [SerializeField] GameObject objButtonNext;

        [Serializable]
        private class Tips 
        {
            [SerializeField]
            public int tipNo;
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

        protected override void showInvoke()
        {
            // With no tips for this step and page show hides the window again and no show
            // transition is reported.
            gameObject.SetActive(true);
            StartCoroutine(show());
        }

        #region UpdateResource-LoadDB
        private IEnumerator show()
        {
            yield return StartCoroutine(loadTipsMst());
            if (!isExist()) { gameObject.SetActive(false); yield break; }
            // Images are loaded for every record of the step and page, before the priority filter.
            yield return StartCoroutine(loadImage());

            // Priority gives the page order, e.g. priorities 3, 0, 1 give the pages with 1 then 3
            // and drop the 0.
            var work = mstList.Where(v => v.priority > 0).OrderBy(o => o.priority);
            mstList = work.ToList();

            // An all-zero set leaves the list empty and is handled like having no tips.
            if (mstList.Count == 0) { gameObject.SetActive(false); yield break; }
            setTipObject(mstList[0], 0);

            // Repeats the button choice setTipObject has just made for tip 0.
            setActiveNextButton(((mstList.Count <= 1) ? false : true));
            setActiveOkButton(((mstList.Count > 1) ? false : true));

            noticeInvokeTransition();
        }

        private bool isExist()
        {
            var type = BattleResultLogic.GetBattleTutorialStepType();
            // Loads the tips list for this step and page; show then refilters this list.
            mstList = tipsMstAccess.getTipsMst((int)type, BattleResultLogic.NowResultPageNo).ToList();
            if (mstList == null || mstList.Count == 0) return false;
            return true;
        }


        /// <summary>
        /// DBを直に参照しています。DBのパスは決定としています。
        /// オーサリング中はサーバ上のファイルを参照するようにしてあります。
        /// </summary>
        /// <returns></returns>
        private IEnumerator loadTipsMst()
        {
            // Only makes sure the database file is cached locally, downloading it when missing;
            // isExist reads the records later.
            var dbPath = LocalDBManager.Instance.localCachePath(typeof(TutorialResultTipsMstRecord));

            if (!System.IO.File.Exists(dbPath)) {
                var resourceConf = DefaultContainer.Resolve<ResourceManager.IResourceConfig>() as IAppExtensionResourceConfig;
                var remoteFilePath = resourceConf.GetServerDBFilePath(typeof(TutorialResultTipsMstRecord), false);
                using (var ld = new ResourceManager.ByteLoader()) {
                    ld.Add(remoteFilePath);
                    yield return StartCoroutine(ld);
                }
            }
        }

        private IEnumerator loadImage()
        {
            using (ResourceManager.TextureLoader imgLoader = new ResourceManager.TextureLoader()) {
                mstList.ForEach((TutorialResultTipsMstRecord tips) => {
                    imgLoader.Add(tips.img);
                });

                yield return StartCoroutine(imgLoader);
                // Textures are keyed by each record's img value for the lookup in setTipObject.
                cacheTextureList = imgLoader.textures;
            }
        }
        #endregion

        /// <summary>
        /// Leaves tipNo and the button states as they are; the next show sets them again when it
        /// finds tips.
        /// </summary>
        protected override void hideInvoke()
        {
            gameObject.SetActive(false);
            tips.title.text = string.Empty;
            tips.body.text = string.Empty;
            tips.img.texture = null;
            noticeCompleteTransition();
        }

        private void setTipObject(TutorialResultTipsMstRecord record, int tipNo)
        {
            tips.tipNo = tipNo;
            tips.title.text = record.title;
            tips.body.text = AppUtilty.ReplaceBackSpaceToBlank(record.body).Trim();

            Texture2D cachedTexture = null;
            cacheTextureList.TryGetValue(record.img, out cachedTexture);
            if (cachedTexture != null) {
                tips.img.texture = cachedTexture;
                tips.img.gameObject.SetActive(true);
            } else {
                tips.img.gameObject.SetActive(false);
            }

            // 一番最後だったら「ＯＫ」ボタンに切り替え
            if (tips.tipNo == (mstList.Count - 1)) {
                setActiveNextButton(false);
                setActiveOkButton(true);
            } else {
                setActiveNextButton(true);
                setActiveOkButton(false);
            }
                        
        }

        private void setActiveNextButton(bool isActive)
        {
            objButtonNext.SetActive(isActive);
        }

        private void setActiveOkButton(bool isActive)
        {
            objButtonOk.SetActive(isActive);
        }

        public void OnClickNext()
        {
            // Next is hidden on the last card, so through the buttons tipNo + 1 is at most the
            // last index.
            var nextTipNo = tips.tipNo + 1;
            if (tips.tipNo >= mstList.Count)
                nextTipNo = mstList.Count - 1;

            setTipObject(mstList[nextTipNo], nextTipNo);

        }

        /// <summary>
        /// Only deactivates the window; unlike hideInvoke it leaves text and image in place and
        /// reports no completion.
        /// </summary>
        public void OnClickPopupClose()
        {
            gameObject.SetActive(false);
        }



    }
}
