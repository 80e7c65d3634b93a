/*
 * Updates local user data entry by entry from the DeltaDataEntryMst master. IntegrityCheck starts
 * a coroutine that first loads the master's database file if it is missing. It then walks the
 * entries in entryId order, sends each entry's stored DeltaDataEntry record to that entry's API,
 * and waits for the call to return or fail before moving on. Progress is reported after every
 * entry; at the end OnFinished fires and both handler lists are reset.
 */
namespace Ralvizo
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Lorroren.Common;
    using Lorroren.ResourceManager;
    using SQLite4Unity3d;

    /// <summary>
    /// 差分DL管理テーブル (DeltaDataEntryMst / DeltaDataEntry) に従ってユーザデータの差分を取得する
    /// </summary>
    public class DeltaDataEntryManager : SingletonMonoBehaviour<DeltaDataEntryManager>
    {
        public class DeltaDataFetchProgress
        {
            /// <summary>0 から 1</summary>
            public float progress;

            public DeltaDataFetchProgress(float progress)
            {
                this.progress = progress;
            }
        }

        /// <summary>
        /// Both fields start as empty delegates, so they can be invoked without a null check, and
        /// they are reset to empty delegates when a check ends.
        /// </summary>
        private Action<DeltaDataFetchProgress> onProgress = delegate { };
        private Action onFinished = delegate { };

        /// <summary>
        /// 登録したハンドラは一回の IntegrityCheck が終わると外れる
        /// </summary>
        public event Action<DeltaDataFetchProgress> OnProgress
        {
            add { this.onProgress += value; }
            remove { this.onProgress -= value; }
        }

        public event Action OnFinished
        {
            add { this.onFinished += value; }
            remove { this.onFinished -= value; }
        }

        public bool HasEntryMstDBFile
        {
            get { return File.Exists(LocalDBManager.Instance.localCachePath(typeof(DeltaDataEntryMstRecord))); }
        }

        public void IntegrityCheck()
        {
            StartCoroutine(integrityCheck());
        }

        private IEnumerator integrityCheck()
        {
            // 管理マスタはサーバのDBファイルから取得する
            if (!this.HasEntryMstDBFile)
            {
                var resourceConf = DefaultContainer.Resolve<IResourceConfig>() as IAppExtensionResourceConfig;
                using (var loader = new ByteLoader())
                {
                    loader.Add(resourceConf.GetServerDBFilePath(typeof(DeltaDataEntryMstRecord), false));
                    yield return StartCoroutine(loader);
                }
            }

            // The file is tested again after the load, so if it is still absent the list is empty,
            // no progress is reported and only OnFinished fires.
            var entries = this.HasEntryMstDBFile
                ? this.GetData<DeltaDataEntryMstRecord>().OrderBy(o => o.entryId).ToList()
                : new List<DeltaDataEntryMstRecord>();

            for (int i = 0; i < entries.Count; i++)
            {
                var entry = entries[i];
                var checkData = this.getEntry(entry.entryId);
                var resType = findResType(entry);
                if (resType == null)
                {
                    Debug.LogWarningFormat("[{0}] {1} を持つレスポンスが見つからないため差分取得をスキップしました。", entry.tableName, entry.resName);
                }
                else
                {
                    var done = false;
                    // Success and error both just end the wait. The result is not checked and no
                    // entry is retried, so a failed call still counts toward progress.
                    AppMsgPackDataApi.Post(entry.api, new DeltaDataReq { checkData = checkData }, resType, res => { done = true; }, err => { done = true; });
                    while (!done)
                    {
                        yield return null;
                    }
                }
                // With 4 entries this reports 0.25, 0.5, 0.75 and 1; a skipped entry still counts.
                this.onProgress(new DeltaDataFetchProgress((float)(i + 1) / entries.Count));
            }

            // The handlers are copied and both fields cleared before the call, so a handler that
            // subscribes from inside OnFinished waits for the next IntegrityCheck.
            var finished = this.onFinished;
            this.onProgress = delegate { };
            this.onFinished = delegate { };
            finished();
        }

        /// <summary>
        /// エントリーの取得記録。無ければ未取得 (DateTime.MinValue) として作る
        /// </summary>
        private DeltaDataEntryRecord getEntry(int entryMstId)
        {
            if (File.Exists(LocalDBManager.Instance.localCachePath(typeof(DeltaDataEntryRecord))))
            {
                var record = this.GetData<DeltaDataEntryRecord>(w => w.entryMstId == entryMstId).FirstOrDefault();
                if (record != null)
                {
                    return record;
                }
            }
            // The new record is stored locally right away, before any request is sent, so it
            // exists on later runs whether or not that request succeeds.
            var newRecord = new DeltaDataEntryRecord { entryMstId = entryMstId, lastUpdatedTime = DateTime.MinValue };
            LocalDBManager.Instance.LocalInsertData<DeltaDataEntryRecord>(newRecord);
            return newRecord;
        }

        /// <summary>
        /// resName のフィールドに tableName のレコードを持つレスポンス型
        /// </summary>
        private static Type findResType(DeltaDataEntryMstRecord entry)
        {
            // Every type in AppResBase's assembly is scanned on each call. A match needs a public
            // field named resName whose type, or element type if it is an array, carries a Table
            // attribute equal to tableName. If several types match, the first one GetTypes returns
            // is used.
            return typeof(AppResBase).Assembly.GetTypes()
                .Where(t => typeof(AppResBase).IsAssignableFrom(t) && t.GetField(entry.resName) != null)
                .FirstOrDefault(t =>
                {
                    var fieldType = t.GetField(entry.resName).FieldType;
                    var recordType = fieldType.IsArray ? fieldType.GetElementType() : fieldType;
                    var attr = Attribute.GetCustomAttribute(recordType, typeof(TableAttribute)) as TableAttribute;
                    return attr != null && attr.Name == entry.tableName;
                });
        }
    }
}
