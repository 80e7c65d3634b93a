/*
 * Runs the game-start preload as a coroutine and reports progress as a percentage to OnProgress
 * subscribers at each milestone. The preload first loads the tips master bytes and then the images
 * those tips reference, while a separate pre-task runs alongside it. Loader callbacks and
 * coroutine ends set boolean flags, and the main coroutine polls these flags before it calls
 * onFinish. None of the flags is ever reset, so each instance runs its sequence only once.
 */
using System;
using Lorroren.ResourceManager;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Lorroren.Common;
using Lorroren.Coroutines;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// ゲーム開始時のプリタスククラス。
    /// ゲームのスタートで必要となる処理を、
    /// 読み込みながら実行するクラス
    /// </summary>
    public class GameStartPreTask
    {
        /// <summary>
        /// Completion flags set by loader callbacks and coroutine ends, and polled by the waiting
        /// loops. They start false and nothing clears them, so a second Start on the same instance
        /// would find them already true.
        /// </summary>
        private bool isFinishByte = false;
        private bool isFinishTexture = false;
        private bool isLoadResourceTaskDone = false;
        private bool isPreTaskDone = false;

        private static Action<float> dll;
        /// <summary>
        /// Forwards subscriptions to the private onProgress delegate; subscribers receive values
        /// from 0 to 100 computed in updateProgress.
        /// </summary>
        public event Action<float> OnProgress {
          add        {            onProgress += value;          }
          remove        {            onProgress -= value;          }
        }
        /// <summary>
        /// Starts as an empty delegate so updateProgress can invoke onProgress without a null check when
        /// nobody has subscribed.
        /// </summary>
        private Action<float> onProgress = new Action<float> ( (float a) => {

        });


        /// <summary>
        /// ゲーム開始時のプリタスク実施。
        /// </summary>
        /// <param name="onFinish">プリタスク終了後に走るコールバック</param>
        public void Start(Action onFinish = null)
        {
            LorrorenCoroutine.Process(invoke(onFinish));
        }

        /// <summary>
        /// プリタスク本体
        /// </summary>
        /// <param name="onFinish"></param>
        /// <returns></returns>
        private IEnumerator invoke(Action onFinish)
        {
            updateProgress(ProgressStatus.Start);

            // リソース読み込みタスク
            LorrorenCoroutine.Process(loadResourceTask(), () =>
            {
                updateProgress(ProgressStatus.LoadResources);
            });

            // 事前実行タスク
            LorrorenCoroutine.Process(preTask(), () =>
            {
                updateProgress(ProgressStatus.PreTask);
            });

            // Resumes and checks the flags until both tasks have set theirs; only then are Finish
            // and onFinish reached.
            while (!isLoadResourceTaskDone || !isPreTaskDone)
            {
                yield return 0;
            }

            updateProgress(ProgressStatus.Finish);

            // 完了通知
            if (onFinish != null) onFinish();

            yield break;
        }

        /// <summary>
        /// リソース読み込みタスク
        /// </summary>
        /// <returns></returns>
        private IEnumerator loadResourceTask()
        {
            loadByte();
            while (!isFinishByte) yield return 0;
            // Texture loading has to wait for the bytes, because loadTexture reads the tips
            // records to collect image paths.
            loadTexture();
            while (!isFinishTexture) yield return 0;
            isLoadResourceTaskDone = true;
            yield break;
        }

        /// <summary>
        /// バイトデータ読み込み
        /// </summary>
        private void loadByte()
        {
            List<string> byteList = new List<string>();
            var conf = DefaultContainer.Resolve<IResourceConfig>() as IAppExtensionResourceConfig;
            string tipsMst = conf.GetServerDBFilePath(typeof(TipsMstRecord), false);
            byteList.Add(tipsMst);
            var loader = new ByteLoader(byteList.ToArray());
            {
                // The loader is disposed in its own completion callback, after it has finished,
                // and the flag is set only then.
                LorrorenCoroutine.Process(loader, () => { loader.Dispose(); isFinishByte = true; });
            }
        }

        /// <summary>
        /// 画像テクスチャ事前読み込み
        /// </summary>
        private void loadTexture()
        {
            var paths = new List<string>();
            var tipsMstAccess = new TipsMstAccess();
            tipsMstAccess.getTipsMst().ToList().ForEach(tip =>
            {
                // Records with a null or empty img are skipped, so tips without images add no
                // texture requests.
                if (!string.IsNullOrEmpty(tip.img)) paths.Add(tip.img);
            });
            var loader = new TextureLoader(paths.ToArray());
            {
                LorrorenCoroutine.Process(loader, () => { loader.Dispose(); isFinishTexture = true; });
            }
        }

        /// <summary>
        /// 事前実行タスク
        /// </summary>
        /// <returns></returns>
        private IEnumerator preTask()
        {
            yield return 0;
            isPreTaskDone = true;
        }

        /// <summary>
        /// 進捗状態更新
        /// </summary>
        /// <param name="status"></param>
        private void updateProgress(ProgressStatus status)
        {
            // max is the number of enum members (4) and status runs from 1 to 4. LoadResources
            // gives 2 / 4 * 100 = 50 and Finish gives 100. Adding an enum member changes every
            // percentage.
            var max = Enum.GetNames(typeof(ProgressStatus)).Length;
            var cur = (int) status;

            var progress = (float)cur / max * 100;

            onProgress(progress);
        }

        /// <summary>
        /// 読み込み進捗状態
        /// </summary>
        private enum ProgressStatus
        {
            /// <summary>
            /// Numbering starts at 1, so Start already reports 25 and not 0.
            /// </summary>
            Start = 1,          // プリタスク開始
            LoadResources = 2,  // リソース読み込み終了
            PreTask = 3,        // その他プリタスク終了
            Finish = 4,         // プリタスク終了

        }
    }
}
