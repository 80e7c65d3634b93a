/*
 * Runs a reservable resource prefetch as a small state machine: ReserveResourcePreFetch moves Idle
 * to Standby, ResolvPreFetchTaskStart moves it to Start and asks the server for the latest entry
 * version, and invokePrefetch moves it to Working and starts a PrefetchTask. The state returns to
 * Idle when that task finishes, when the version request fails, or on DisposePreFetchTask. Finish
 * callbacks pile up in onPreFetchFinish, including one that saves the server's entry version to
 * PlayerPrefs; that one runs whenever the task finishes, whatever Result ends up as. SyncEntry and
 * Restore work directly on the resource entry store.
 */
using System;
using System.IO;
using System.Linq;
using Lorroren.Common;
using Lorroren.FileManager;
using Lorroren.Http;
using Lorroren.ResourceManager;
using ValbeTec;

namespace Ralvizo
{
    /// <summary>
    /// Holds one prefetch at a time; the currentProcess field is the shared state that every public
    /// entry point checks or resets.
    /// </summary>
    public class ResourceEntryHelper : Lorroren.Common.SingletonMonoBehaviour<ResourceEntryHelper>
    {
        /// <summary>
        /// Subscribers are combined into the onProgress field; preFetchAll attaches the field's
        /// current value to the task, and the field is reset when the task finishes, which drops
        /// them.
        /// </summary>
        public event Action<PrefetchProgress> OnProgress
        {
            add { this.onProgress += value; }
            remove { this.onProgress -= value; }
        }

        /// <summary>
        /// 処理が終了した際に実行
        /// </summary>
        private event Action onPreFetchFinish;

        /// <summary>
        /// プリフェッチタスク
        /// </summary>
        private PrefetchTask prefetchTask;

        /// <summary>
        /// プリフェッチ終了時の結果
        /// </summary>
        private ResultState result;

        /// <summary>
        /// 現在の処理状態
        /// </summary>
        private ProcessState currentProcess;

        /// <summary>
        /// 実行モード
        /// </summary>
        private PreFetchMode preFetchMode;

        /// <summary>
        /// プリフェッチ進捗状況を返すデリゲート
        /// </summary>
        private Action<PrefetchProgress> onProgress = delegate { };

        /// <summary>
        /// リソースエントリーの現在のバージョンを返す
        /// </summary>
        public static float LocalResourceEntryVersion
        {
            get
            {
                // As with the local database path, the resolved config must implement
                // IAppExtensionResourceConfig, or this throws NullReferenceException.
                var resourceConfig = DefaultContainer.Resolve<IResourceConfig>() as IAppExtensionResourceConfig;
                return resourceConfig.GetLocalResourceEntryVersion();
            }
        }

        /// <summary>
        /// PreFetchのタスクが予約されているかどうか
        /// </summary>
        public bool HasReservedResourcePreFetch
        {
            get
            {
                // True only while reserved and not yet started; once the version request begins
                // this reads false.
                if (this.currentProcess == ProcessState.Standby)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// PreFetchの終了時の結果
        /// </summary>
        public ResultState Result
        {
            get
            {
                return this.result;
            }
        }

        /// <summary>
        /// プレイヤーが持っているゲームクライアントのエントリーバージョン格納用キー
        /// </summary>
        public static string ResourceEntryVersionKeyName
        {
            // The key includes the asset bundle folder name, e.g. if FolderName were "Android" the
            // key would be "ResourceEntryVersion_Android".
            get { return string.Format("ResourceEntryVersion_{0}", AssetBundleFolder.FolderName); }
        }

        /// <summary>
        /// リソースエントリーの更新
        /// </summary>
        private void setEntryVersion(float entryVersion)
        {
            UnityEngine.PlayerPrefs.SetFloat(ResourceEntryVersionKeyName, entryVersion);
        }

        /// <summary>
        /// リソースエントリーのクリア
        /// </summary>
        private void clearEntryVersion()
        {
            // Clearing writes 0 instead of deleting the key.
            UnityEngine.PlayerPrefs.SetFloat(ResourceEntryVersionKeyName, 0f);
        }

        /// <summary>
        /// タスクを予約する
        /// </summary>
        /// <param name="preFetchMode">実行モード</param>
        public bool ReserveResourcePreFetch(PreFetchMode preFetchMode = PreFetchMode.DLAll)
        {
            // 既にタスクが予約または実行されている
            if (this.currentProcess > ProcessState.Idle)
            {
                // This relies on enum order: Idle is the lowest value, so any reserved, started or
                // working state rejects a new reservation.
                return false;
            }

            this.currentProcess = ProcessState.Standby;
            // Result is reset to Failed so it stays Failed until the new run succeeds.
            this.result = ResultState.Failed;
            this.preFetchMode = preFetchMode;

            return true;
        }

        /// <summary>
        /// タスクの予約をキャンセルする
        /// </summary>
        public void CancelReservedResourcePreFetch()
        {
            // Only a reservation that has not started can be cancelled; a running task is
            // unaffected.
            if (this.currentProcess == ProcessState.Standby)
            {
                this.currentProcess = ProcessState.Idle;
            }
            else
            {
                Debug.LogWarning("キャンセル可能な予約がありません。");
            }
        }

        /// <summary>
        /// プリフェッチタスク破棄
        /// </summary>
        public void DisposePreFetchTask()
        {
            if (this.prefetchTask != null)
            {
                this.prefetchTask.Dispose();
            }

            // The stored callbacks are cleared, so a disposed run never calls them; later += on
            // the null fields still works.
            this.onPreFetchFinish = null;
            this.onProgress = null;
            this.currentProcess = ProcessState.Idle;
        }

        /// <summary>
        /// 予約されたタスクを実行する
        /// </summary>
        public void ResolvPreFetchTaskStart(Action onFinish = null)
        {
            //予約があるかどうか？
            if (this.currentProcess != ProcessState.Standby)
            {
                // With no reservation, onFinish is never called.
                Debug.LogWarning("タスクの予約がないためPreFetchは実行されませんでした。");
                return;
            }

            // タスク開始
            this.currentProcess = ProcessState.Start;

            // サーバよりエントリーバージョンを取得してからデータダウンロードする
            this.onPreFetchFinish += onFinish;
            // The caller's onFinish is added before the version-saving callback, so it runs first
            // when the finish delegates fire.
            TelvonexMsgPackDataAPI.Post<ResourceEntryVersionRes>(
                GlobalDefine.GetApiUrl("/api/resource_entry/get_resource_entry_latest_version"),
                (res) =>
                {
                    var serverEntryVersion = res.payload.entryVersion;
                    this.onPreFetchFinish += () =>
                    {
                        this.setEntryVersion(serverEntryVersion);
                    };
                    // The version is saved only after the prefetch task finishes, not when the
                    // request succeeds.
                    this.invokePrefetch();
                },
                (e) =>
                {
                    // On a failed request the version-saving callback was never added, so only the
                    // caller's callbacks run.
                    this.currentProcess = ProcessState.Idle;
                    this.result = ResultState.Failed;
                    // The callbacks are copied and cleared before they are invoked, so a callback
                    // that starts a new prefetch keeps the callbacks it adds.
                    var finish = this.onPreFetchFinish;
                    this.onPreFetchFinish = null;
                    if (finish != null) { finish(); }
                });
        }

        /// <summary>
        /// タスクを予約して実行開始する
        /// </summary>
        /// <param name="preFetchMode">実行モード</param>
        public void ReserveAndInvokeResourcePreFetch(PreFetchMode preFetchMode = PreFetchMode.DLAll, Action onFinish = null)
        {
            // The return value is ignored: if a run is already reserved, that reservation starts
            // with its earlier mode, and if one is running, the start call only logs a warning.
            this.ReserveResourcePreFetch(preFetchMode);
            this.ResolvPreFetchTaskStart(onFinish);
        }

        /// <summary>
        /// エントリー更新
        /// </summary>
        public void SyncEntry(Action<UpdateResourceEntryOperation.Progress> onProgress, Action onFinish)
        {
            // onFinish runs on both success and failure; only a failure resets the state to Idle.
            ResourceEntryManager.Sync(
                () =>
                {
                    if (onFinish != null) { onFinish(); }
                },
                (ex) =>
                {
                    this.currentProcess = ProcessState.Idle;
                    Debug.LogWarning(ex.ToString());
                    if (onFinish != null) { onFinish(); }
                },
                (progress) =>
                {
                    if (onProgress != null) { onProgress(progress); }
                });
        }

        /// <summary>
        /// レジューム
        /// </summary>
        public void Restore()
        {
            // databaseを終了
            ResourceEntryRepository.Close();

            // バージョンをリセット
            this.clearEntryVersion();

            // エントリーファイル削除
            var paths = Directory.GetFiles(Lorroren.FileManager.FileManager.PersistentDataPath);
            // Directory.GetFiles lists only the top-level files, so subfolders of the persistent
            // data path are left in place; the entry database is closed first so its file can be
            // deleted.
            paths.ToList().ForEach(path => { Lorroren.FileManager.FileManager.DeleteFile(path); });

            // 新しくデータベース作成
            ResourceEntryRepository.Open();
            // The database is reopened and the ResourceEntry table is recreated so later entry
            // lookups find an empty table.
            ResourceEntry.CreateTable(ResourceEntryRepository.GetConnection());
        }

        private void invokePrefetch()
        {
            // 処理開始
            this.currentProcess = ProcessState.Working;

            // Only DLAll is handled; any other mode throws after the state has already become
            // Working.
            switch (this.preFetchMode)
            {
                case PreFetchMode.DLAll:
                    this.preFetchAll();
                    break;
                default:
                    throw new Exception("対象のPreFetchModeが存在しません。");

            }
        }

        /// <summary>
        /// 全てのタスクを実行する。
        /// </summary>
        private void preFetchAll()
        {
            var task = new PrefetchTask();
            // This attaches the onProgress delegate as it is at this moment; subscribers added
            // through OnProgress later are not forwarded to this task.
            task.OnPrefetchProgress += this.onProgress;
            // Success depends only on the counts: 10 of 10 downloaded is Success, 9 of 10 is
            // Failed; isAllTaskCompleted and error are not checked.
            task.OnFinish += (isAllTaskCompleted, error) =>
            {
                // 全てのタスクが終了し、DL数が完了数ともになっていれば成功
                if (task.DownloadCount == task.DownloadedCount)
                {
                    this.result = ResultState.Success;
                }
                else
                {
                    this.result = ResultState.Failed;
                }

                // Going back to Idle before the callbacks run lets them reserve a new prefetch.
                this.currentProcess = ProcessState.Idle;
                this.onProgress = delegate { };

                if (this.onPreFetchFinish != null)
                {
                    // The finish callbacks, including the version save, run before the field is
                    // cleared.
                    this.onPreFetchFinish();
                    this.onPreFetchFinish = null;
                }

                task.Dispose();
            };
            this.prefetchTask = task;
            task.Start();
        }

        #region Enums

        /// <summary>
        /// モード
        /// </summary>
        public enum PreFetchMode
        {
            /// <summary>
            /// ゲームに必要なリソースをまとめてロードする
            /// </summary>
            DLAll,
        }

        /// <summary>
        /// 処理モード
        /// </summary>
        private enum ProcessState
        {
            /// <summary>
            /// アイドル状態
            /// </summary>
            Idle,

            /// <summary>
            /// 予約済み
            /// </summary>
            Standby,

            /// <summary>
            /// タスク開始
            /// </summary>
            Start,

            /// <summary>
            /// 作業中
            /// </summary>
            Working,
        }

        /// <summary>
        /// リザルト
        /// </summary>
        public enum ResultState
        {
            /// <summary>
            /// 成功した
            /// </summary>
            Success,

            /// <summary>
            /// 失敗した
            /// </summary>
            Failed,
        }

        #endregion
    }
}
