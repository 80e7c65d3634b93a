/*
 * Adds a progress bar, percentage, process label and remaining-time text to the tips loading
 * screen, driven through the public progress callbacks. prepare clears these before running the
 * tips setup. Hiding first shows the finished state for half a second. With ChainLoad set, it then
 * reports completion but leaves the screen up for the next load and clears the flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using ResourceManager = Lorroren.ResourceManager;
using System;

namespace Ralvizo
{
    public class LoadingEffectProgress : LoadingEffectTips
    {
        [SerializeField]
        private Slider progressSrider;

        [SerializeField]
        private Text progressText;

        [SerializeField]
        private Text processText;

        [SerializeField]
        private Text remainingTimeText;

        /// <summary>
        /// One-shot flag that hide reads and clears, so it must be set again before each chained
        /// load.
        /// </summary>
        public bool ChainLoad{get;set;}

        //----------------
        // ドリブン用パブリックメソッド
        //----------------
        public void OnProgress(float progressSliderVal, float progressTextNum, string processText, string remainingTime="")
        {
            progressSrider.value = progressSliderVal;
            progressText.text = progressTextNum.ToString("0");
            this.processText.text = processText;
            this.remainingTimeText.text = remainingTime;
        }

        //----------------
        // Override
        //----------------        
        protected override void prepare()
        {
            progressSrider.value = 0f;
            progressText.text = "0";
            processText.text = "読み込み準備中...";
            remainingTimeText.text = string.Empty;
            base.prepare();
        }


        protected override void hideInvoke ()
        {
            StartCoroutine(hide());
        }

        IEnumerator hide()
        {
            OnProgress(1f, 100f, "完了", string.Empty);

            yield return new WaitForSeconds(0.5f);

            if (ChainLoad) {
                ChainLoad = false;
                noticeCompleteTransition();
            } else {
                base.hideInvoke();
            }

        }

        //----------------
        // 各進捗をドリブンさせるためのラップ処理
        //----------------
        public void ResourcePrefetchProgress(ResourceManager.PrefetchProgress progress)
        {
            // プログレス
            var p = (float)progress.DownloadedCount / (float)progress.DownloadCount;
            // Fraction of files done, e.g. 3 of 12 gives 0.25 on the slider and 25 as the text.
            float s = p;
            float t = p * 100f;

            var iSec = progress.RemainingSeconds;
            // Zero or negative seconds are shown as a dash.
            var remainingSec = iSec <= 0 ? "-" : iSec.ToString();
            OnProgress(s, t, "リソースダウンロード中...", string.Format("残り{0}秒", remainingSec));
        }

        public void UserDataPrefetchProgress(DeltaDataEntryManager.DeltaDataFetchProgress progress)
        {
            OnProgress(progress.progress, progress.progress * 100f, "プレイヤーデータダウンロード中...", string.Empty);
        }

        public void SyncEntryProgress(ResourceManager.UpdateResourceEntryOperation.Progress progress)
        {
            // The progress value is read as an integer percent, e.g. 40 gives slider 0.4 and text
            // 40.
            OnProgress(((int)progress) / 100f, ((int)progress), "ファイルチェック中...", string.Empty);
        }
    }
}
