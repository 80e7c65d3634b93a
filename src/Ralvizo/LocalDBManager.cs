/*
 * Wraps per-record-type SQLite cache files behind generic read, count, write and delete calls.
 * Most calls get the file path for a record type from localCachePath, open a connection just for
 * that operation inside a using block, and wrap writes in a transaction. Writes create the file
 * and table when the file is missing. registrationDataAtLocalDB walks an object's public fields by
 * reflection to find records whose direct base type is AppRecordBase and passes them to
 * execRegistDataAtLocalDB, which reports any failure through a localized error popup. Public
 * Delete overloads funnel into private delete helpers that delete by key, delete every row, or
 * build a parameterized SQL delete from property expressions.
 */
namespace Ralvizo
{
    using Lorroren.Common;
    using Lorroren.ResourceManager;
    using Lorroren.SQLite;
    using ValbeTec;
    using System;
    using System.IO;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;

    using System.Collections.Generic;
    using SQLite4Unity3d;
    using Lorroren.Localize;
    using Lorroren.Http;
    using Lorroren.FileManager;

    /// <summary>
    /// モデルクラスへの書き込み、モデルクラスの取得規約を守る
    /// </summary>
    public class LocalDBManager : Lorroren.Common.SingletonMonoBehaviour<LocalDBManager>
    {
        /// <summary>
        /// ローカルデータベースのファイルパスを取得
        /// </summary>
        /// <returns>ローカルデータベースのファイルパス</returns>
        public string localCachePath(Type t)
        {
            // The resolved config must also implement IAppExtensionResourceConfig; otherwise the
            // as-cast yields null and the next line throws NullReferenceException.
            var resourceConfig = DefaultContainer.Resolve<IResourceConfig>() as IAppExtensionResourceConfig;
            // The path depends on the type passed in, so each record type can map to its own
            // database file.
            return resourceConfig.GetLocalDBFileCachePath(t);

        }

        /// <summary>
        /// ローカルデータベースからデータを同期的に取得
        /// </summary>
        /// <param name="predExpr">条件式</param>
        /// <returns>テーブルから取得したデータ</returns>
        public List<Rec> GetDataSync<Rec>(Expression<Func<Rec, bool>> predExpr) where Rec : AppRecordBase, new()
        {
            // ToList runs inside the using block because Table<Rec>() builds a lazy query; it must
            // be turned into a list while the connection is still open.
            using (var connection = SQLiteRepository.DirectOpenForRead(this.localCachePath(typeof(Rec))))
            {
                // A null predicate reads the whole table.
                if (predExpr != null)
                {
                    return connection.Table<Rec>().Where(predExpr).ToList();
                }
                else
                {
                    return connection.Table<Rec>().ToList();
                }
            }
        }

        /// <summary>
        /// ローカルデータベースからデータを非同期で取得
        /// </summary>
        /// <typeparam name="Rec">コンテナクラス</typeparam>
        /// <param name="predExpr">条件式</param>
        /// <param name="onSuccess">取得結果を返却するデリゲート</param>
        /// <param name="onError">エラーを返却するデリゲート</param>
        public void GetDataAsync<Rec>(
            Expression<Func<Rec, bool>> predExpr,
            Action<List<Rec>> onSuccess,
            Action<Exception> onError = null) where Rec : AppRecordBase, new()
        {
            // The query delegate is handed to SQLiteAsync with success and error callbacks; the
            // resulting list or the thrown exception is forwarded to the caller's delegates.
            SQLiteAsync.AddTaskAndMainThreadCallback(
                () =>
                {
                    using (var connection = SQLiteRepository.DirectOpenForRead(this.localCachePath(typeof(Rec))))
                    {
                        if (predExpr != null)
                        {
                            return connection.Table<Rec>().Where(predExpr).ToList();
                        }
                        else
                        {
                            return connection.Table<Rec>().ToList();
                        }
                    }
                },
                (List<Rec> ret) =>
                {
                    // A null onSuccess is skipped, so the result is simply dropped.
                    onSuccess?.Invoke(ret);
                },
                (Exception e) =>
                {
                    // onError defaults to null, so by default a failure is not reported to the
                    // caller.
                    onError?.Invoke(e);
                }
            );
        }

        /// <summary>
        /// レコードデータインサート
        /// </summary>
        /// <param name="obj">ローカルデータベースに登録するオブジェクト</param>
        public void LocalInsertData<Rec>(object obj) where Rec : AppRecordBase, new()
        {
            // オブジェクトがnull
            if (obj == null)
            {
                // 例外を投げて終了
                throw new NullReferenceException("オブジェクトがないよ。");
            }

            // ローカルデータベースのファイルパスを取得
            var storagePath = this.localCachePath(typeof(Rec));

            // On the first write for this type, the file is created and the Rec table is made
            // inside Create's callback; a failure there goes to the error popup.
            if (!FileManager.FileExists(storagePath))
            {
                SQLiteRepository.Create(storagePath, StorageUsage.ForWrite, (storage) =>
                {
                    using (var connection = SQLiteRepository.DirectOpenForWrite(storagePath))
                    {
                        connection.CreateTable<Rec>();
                    }

                }, (e) =>
                {
                    // データ登録失敗
                    this.registrationFailed(typeof(Rec), e);
                });
            }

            // ローカルデータベース登録
            using (SQLiteConnection connection = SQLiteRepository.DirectOpenForWrite(storagePath))
            {
                // InsertOrReplace overwrites a row with the same primary key instead of adding a
                // duplicate, and it maps obj by its own runtime type.
                connection.RunInTransaction(() =>
                {
                    connection.InsertOrReplace(obj);
                });
            }
        }

        /// <summary>
        /// レコードの指定データを削除
        /// </summary>
        /// <typeparam name="Rec">レコードクラス</typeparam>
        public void Delete<Rec>(object PK) where Rec : AppRecordBase
        {
            // A null key is refused here; DeleteAll is the only public path to the helper's
            // delete-everything branch.
            if (PK == null)
            {
                throw new Exception("pkを設定してね。");
            }
            // A single key binds to the object overload of the private delete.
            this.delete<Rec>(PK);
        }
        /// <summary>
        /// Deletes several rows by primary key in one transaction; a null array is refused so it
        /// cannot fall through to deleting every row.
        /// </summary>
        public void DeleteList<Rec>(object[] PKS) where Rec : AppRecordBase
        {
            if (PKS == null)
            {
                throw new Exception("pkリストを設定してね。");
            }
            // The array binds to the object[] overload, which deletes each key in turn.
            this.delete<Rec>(PKS);
        }

        /// <summary>
        /// レコードの全データを削除
        /// </summary>
        /// <typeparam name="Rec">レコードクラス</typeparam>
        public void DeleteAll<Rec>() where Rec : AppRecordBase
        {
            // The cast to object picks the single-key helper, whose null-key branch deletes every
            // row of the table.
            this.delete<Rec>((object)null);
        }

        /// <summary>
        /// タイプからテーブルを特定し、全データを削除する
        /// </summary>
        /// <param name="t">レコードクラス</param>
        public void DeleteAllTargetType(Type t)
        {
            // Non-generic variant for callers that only have a Type at run time.
            var storagePath = this.localCachePath(t);

            // A missing file means there is nothing to clear, so this returns silently without a
            // warning.
            if (FileManager.FileExists(storagePath))
            {
                using (var connection = SQLiteRepository.DirectOpenForWrite(storagePath))
                {
                    // The table name comes from SQLite-net's mapping for the type, so a
                    // TableAttribute name is used when present.
                    var tableMap = connection.GetMapping(t);

                    // Double quotes make the table name a quoted SQL identifier.
                    var deleteQuery = string.Format("delete from \"{0}\"", tableMap.TableName);
                    connection.Execute(deleteQuery);
                }
            }
        }

        /// <summary>
        /// レコードの指定データを削除
        /// </summary>
        /// <typeparam name="Rec">レコードクラス</typeparam>
        /// <param name="pk">プライマリキー</param>
        private void delete<Rec>(object pk) where Rec : AppRecordBase
        {
            // Shared by Delete and DeleteAll: a key deletes that row, and null deletes every row.
            var storagePath = this.localCachePath(typeof(Rec));

            if (!FileManager.FileExists(storagePath))
            {
                // The log swaps "Record" for "Table" in the type name, e.g. ItemRecord is reported
                // as ItemTable.
                Debug.LogWarning(
                    string.Format(
                        "{0}はローカルに存在しないため、Delete処理は実行されませんでした。",
                        typeof(Rec).Name.Replace("Record", "Table")
                    )
                );
                // A missing file is not an error; the delete is skipped after the warning.
                return;
            }

            using (SQLiteConnection connection = SQLiteRepository.DirectOpenForWrite(storagePath))
            {
                // The transaction commits the delete as a single unit.
                connection.RunInTransaction(() =>
                {
                    if (pk == null)
                    {
                        connection.DeleteAll<Rec>();
                    }
                    else
                    {
                        // Deletes by primary key; a key with no matching row deletes nothing.
                        connection.Delete<Rec>(pk);
                    }
                });
            }
        }

        /// <summary>
        /// レコードの指定複数データを削除
        /// </summary>
        /// <typeparam name="Rec">レコードクラス</typeparam>
        /// <param name="pks">プライマリキー</param>
        private void delete<Rec>(object[] pks) where Rec : AppRecordBase
        {
            var storagePath = this.localCachePath(typeof(Rec));

            if (!FileManager.FileExists(storagePath))
            {
                Debug.LogWarning(
                    string.Format(
                        "{0}はローカルに存在しないため、Delete処理は実行されませんでした。",
                        typeof(Rec).Name.Replace("Record", "Table")
                    )
                );
                return;
            }

            using (SQLiteConnection connection = SQLiteRepository.DirectOpenForWrite(storagePath))
            {
                connection.RunInTransaction(() =>
                {
                    if (pks == null)
                    {
                        connection.DeleteAll<Rec>();
                    }
                    else
                    {
                        // Every key is deleted inside the same transaction, so they commit
                        // together; an empty array deletes nothing.
                        for (int i = 0; i < pks.Length; i++)
                        {
                            connection.Delete<Rec>(pks[i]);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Deletes rows where both given properties equal their current values, joined with AND.
        /// </summary>
        public void Delete<Rec>(Expression<Func<object>> prop1, Expression<Func<object>> prop2) where Rec : AppRecordBase
        {
            var expressions = new List<Expression<Func<object>>>
            {
                prop1, prop2
            };
            this.delete<Rec>(expressions);
        }

        /// <summary>
        /// Same as the two-property overload, but with three AND conditions.
        /// </summary>
        public void Delete<Rec>(Expression<Func<object>> prop1, Expression<Func<object>> prop2, Expression<Func<object>> prop3) where Rec : AppRecordBase
        {
            var expressions = new List<Expression<Func<object>>>
            {
                prop1, prop2, prop3
            };
            this.delete<Rec>(expressions);
        }

        /// <summary>
        /// レコードの式を満たす条件のレコードを削除する
        /// </summary>
        /// <typeparam name="Rec">レコードクラス</typeparam>
        /// <param name="expressions">条件となる式</param>
        private void delete<Rec>(IEnumerable<Expression<Func<object>>> expressions) where Rec : AppRecordBase
        {
            // テーブル名取得
            var attr = Attribute.GetCustomAttribute(typeof(Rec), typeof(TableAttribute)) as TableAttribute;

            // Rec must carry a TableAttribute; otherwise attr is null and this line throws
            // NullReferenceException.
            var tableName = attr.Name;
            var query = string.Format("delete from \"{0}\" where ", tableName);
            // preds starts null so the first condition gets no leading " and ".
            string preds = null;
            var args = new List<object>();

            // 削除条件の設定
            expressions.ToList().ForEach(expr =>
            {
                var colInfo = this.getColumnInfo(expr);

                if (!string.IsNullOrEmpty(preds))
                {
                    preds += " and ";
                }

                // Example: expressions over userId = 5 and itemId = 7 build `"userId" = ? and
                // "itemId" = ?` with args [5, 7], so values are bound as parameters rather than
                // spliced into the SQL.
                preds += string.Format("\"{0}\" = ?", colInfo["colName"]);
                args.Add(colInfo["val"]);
            });

            // 削除条件無し
            if (string.IsNullOrEmpty(preds))
            {
                // An empty expression list would leave a bare "where"; throwing here also prevents
                // an unconditioned delete.
                throw new Exception("条件が設定されていないため削除できませんでした。");
            }

            query += preds;

            using (var connection = SQLiteRepository.DirectOpenForWrite(this.localCachePath(typeof(Rec))))
            {
                var command = connection.CreateCommand(query, args.ToArray());
                Debug.LogWarning(command);
                // ExecuteQuery runs the DELETE statement; the returned list is ignored.
                command.ExecuteQuery<Rec>();
            }
        }

        /// <summary>
        /// 式によって指定されたオブジェクトから、カラムの名前とその値を取得
        /// </summary>
        /// <param name="expr">カラム名取得を行うオブジェクトの式</param>
        private Dictionary<string, object> getColumnInfo(Expression<Func<object>> expr)
        {
            // The body must be a UnaryExpression wrapping a MemberExpression, as in the conversion
            // to object that the compiler adds for a boxed value-type member; any other shape
            // makes these casts throw InvalidCastException.
            var ubody = (UnaryExpression)expr.Body;
            var body = (MemberExpression)ubody.Operand;
            // Only the member name is used, so the property name must match the column name.
            var colName = body.Member.Name;

            // Wraps the member access in a new lambda and invokes it to read its current value,
            // e.g. () => rec.count with count 3 gives val 3.
            var valExpr = Expression.Lambda(body);
            var val = valExpr.Compile().DynamicInvoke();

            return new Dictionary<string, object>
            {
                { "colName", colName },
                { "val", val }
            };
        }

        /// <summary>
        /// Finds records to store: public array fields whose element type directly derives from
        /// AppRecordBase are written whole, other arrays are recursed element by element, and
        /// non-array fields that directly derive from AppRecordBase are written; an object with no
        /// public fields is written itself when t directly derives from AppRecordBase.
        /// </summary>
        public void registrationDataAtLocalDB(object o, Type t)
        {
            var fields = o.GetType().GetFields();

            if (fields.Length > 0)
            {
                fields.ToList().ForEach(field =>
                {
                    var crntFieldData = field.GetValue(o);
                    // Null and primitive fields are skipped; a string passes this test but then
                    // fails the base-type check below, so it is not written.
                    if (crntFieldData != null && !crntFieldData.GetType().IsPrimitive)
                    {
                        if (crntFieldData.GetType().IsArray)
                        {
                            // BaseType.Equals matches only direct subclasses; a record that
                            // derives from AppRecordBase through another class does not match.
                            if (crntFieldData.GetType().GetElementType().BaseType.Equals(typeof(AppRecordBase)))
                            {
                                // hoge[] fuga;の場合はelemType=hogeになる。
                                this.execRegistDataAtLocalDB(crntFieldData, crntFieldData.GetType().GetElementType());
                            }
                            else
                            {
                                // This cast succeeds only for arrays whose elements are reference
                                // types.
                                var recordObjs = (object[])crntFieldData;
                                recordObjs.ToList().ForEach(ro =>
                                {
                                    // 内部再帰
                                    this.registrationDataAtLocalDB(ro, crntFieldData.GetType());
                                });
                            }
                        }
                        else
                        {
                            if (crntFieldData.GetType().BaseType.Equals(typeof(AppRecordBase)))
                            {
                                this.execRegistDataAtLocalDB(crntFieldData, crntFieldData.GetType());
                            }
                        }
                    }
                });
            }
            else
            {
                if (t.BaseType.Equals(typeof(AppRecordBase)))
                {
                    this.execRegistDataAtLocalDB(o, t);
                }
            }
        }

        /// <summary>
        /// ローカルデータベースへの書き込み処理
        /// </summary>
        /// <param name="obj">登録するオブジェクト</param>
        /// <param name="t">ローカルデータベースを識別するためのタイプ</param>
        private void execRegistDataAtLocalDB(object obj, Type t)
        {
            // Every exception from file creation, table creation or insertion is caught and shown
            // as a popup, not rethrown to the caller.
            try
            {
                var localDBPath = LocalDBManager.Instance.localCachePath(t);

                if (!File.Exists(localDBPath))
                {
                    // 初回データ取得
                    SQLiteRepository.Create(localDBPath, StorageUsage.ForWrite, (storage) =>
                    {
                        using (var connection = storage.SQLiteOpenForWrite())
                        {
                            // SQLite.Netのテーブル作成処理を使用するだけです
                            connection.CreateTable(t);
                        }
                    }, (e) => { this.registrationFailed(t, e); });
                }
                else
                {
                    // テーブル作成(既に同じテーブルが存在したらスルーするのでホットフィックスも含めて一旦ここで作る)
                    using (var connection = SQLiteRepository.DirectOpenForWrite(localDBPath))
                    {
                        // SQLite.Netのテーブル作成処理を使用するだけです
                        connection.CreateTable(t);
                    }
                }

                // ※ ここで"using"をしておかないとAndroidでエラーが出る(原因不明)
                // キャッシュへ登録 or 更新
                using (var connection = SQLiteRepository.DirectOpenForWrite(localDBPath))
                {
                    // databaseでTransaction扱うの
                    connection.RunInTransaction(() =>
                    {
                        // An array is written element by element inside one transaction, e.g.
                        // three records mean three InsertOrReplace calls and one commit.
                        if (obj.GetType().IsArray)
                        {
                            var recordObjs = (object[])obj;
                            recordObjs.ToList().ForEach(o =>
                            {
                                connection.InsertOrReplace(o);
                            });
                        }
                        else
                        {
                            connection.InsertOrReplace(obj);
                        }
                    });
                }
            }
            catch (Exception e)
            {
                this.registrationFailed(t, e);
            }
        }

        /// <summary>
        /// データの登録に失敗
        /// </summary>
        /// <param name="e">データ登録用例外</param>
        private void registrationFailed(Type t, Exception e)
        {
            // Logs the raw message, then shows a localized popup with a single Cancel-style close
            // button.
            Debug.LogError(e.Message);

            var str = T.Get().GetString("データの登録に失敗しました。");
            var resError = new TelvonexResError()
            {
                domain = T.Get().GetString("データ登録エラー"),
                reason = str
            };

            var buttons = new[] { SingletonMonoBehaviour<AppErrorHandler>.Instance.CreateButton(AppErrorHandler.PopupButtonStyle.Cancel, T.Get().GetString("閉じる")) };
            // The popup is opened with the NetwokError error type.
            SingletonMonoBehaviour<AppErrorHandler>.Instance.CreateAndOpenPopup(resError, buttons, AppErrorHandler.ErrorType.NetwokError);
        }

        /// <summary>
        /// 差分Dl管理テーブルを参照し、最終更新日を上書きする。
        /// 存在しないデータの上書きは行われない。
        /// </summary>
        /// <param name="o">データベースへの登録データ</param>
        /// <param name="t">処理対象の型</param>
        private void deltaDataTableUpdate(object o, Type t)
        {
            // Does nothing when the delta-entry master database file is absent.
            if (!DeltaDataEntryManager.Instance.HasEntryMstDBFile)
            {
                return;
            }

            // The record's runtime type must have an "updatedTime" property holding a DateTime;
            // the unboxing cast below throws otherwise.
            var lastUpdatedTimePropertyName = "updatedTime";
            var attr = Attribute.GetCustomAttribute(t, typeof(TableAttribute)) as TableAttribute;
            // A TableAttribute with a non-empty Name is required, because that name is the lookup
            // key in the master table.
            if (attr == null || string.IsNullOrEmpty(attr.Name))
            {
                throw new NullReferenceException(string.Format("[{0}] テーブル名が設定されていません。Table属性を設定してね。", t.Name));
            }
            var tableName = attr.Name;
            // If several master rows share the table name, only the first one is used.
            var entryMstRecord = AppUtilty.GetData<DeltaDataEntryMstRecord>(this, w => w.tableName == tableName).FirstOrDefault();
            // Tables that are not listed in the master are skipped with a warning rather than an
            // error.
            if (entryMstRecord == null)
            {
                Debug.LogWarning(
                    string.Format(
                        "[{0}] 差分DL対象として管理されていないテーブルのため、DeltaDataEntryへの反映はスキップされました。",
                        t.Name
                    )
                );
                return;
            }

            // リフレクションで対象のプロパティを取得
            var lastUpdatedTimeProp = o.GetType().GetProperty(lastUpdatedTimePropertyName);
            if (lastUpdatedTimeProp == null)
            {
                throw new NullReferenceException(
                    string.Format("[{0}] レコードクラスに{1}プロパティが設定されていないよ。", t.Name, lastUpdatedTimePropertyName)
                );
            }
            var lastUpdatedTime = (DateTime)lastUpdatedTimeProp.GetValue(o, null);
            // The default DateTime value means the server sent no updatedTime, which is treated as
            // an error.
            if (lastUpdatedTime == default(DateTime))
            {
                throw new NullReferenceException(
                    string.Format("[{0}] サーバから{1}を返してね。", t.Name, lastUpdatedTimePropertyName)
                );
            }
            using (var connection = Lorroren.SQLite.SQLiteRepository.DirectOpenForWrite(localCachePath(typeof(DeltaDataEntryRecord))))
            {
                // Finds the entry row linked to the master row's entryId; Find returns null when
                // none matches.
                var record = connection.Find<DeltaDataEntryRecord>(w => w.entryMstId == entryMstRecord.entryId);

                if (record == null)
                {
                    throw new NullReferenceException(string.Format("[{0}] 該当するデータが見当たらないよ。", tableName));
                }

                // サーバから取得したレコードの方が新しい場合のみ更新する
                if (record.lastUpdatedTime < lastUpdatedTime)
                {
                    // For example, a stored time T1 and an incoming time T2 later than T1 store
                    // T2; an equal or earlier incoming time leaves the row untouched.
                    record.lastUpdatedTime = lastUpdatedTime;
                    connection.RunInTransaction(() =>
                    {
                        connection.InsertOrReplace(record);
                    });
                }
            }
        }

        /// <summary>
        /// ローカルデータベースからデータをカウントして返す
        /// </summary>
        /// <param name="predExpr">条件式</param>
        /// <returns>カウント結果</returns>
        public long GetCountSync<Rec>(Expression<Func<Rec, bool>> predExpr) where Rec : AppRecordBase, new()
        {
            // The count runs inside the using block so the lazy query is evaluated while the
            // connection is open; a null predicate counts every row.
            using (var connection = SQLiteRepository.DirectOpenForRead(this.localCachePath(typeof(Rec))))
            {
                if (predExpr != null)
                {
                    return connection.Table<Rec>().Where(predExpr).LongCount();
                }
                else
                {
                    return connection.Table<Rec>().LongCount();
                }
            }
        }

        /// <summary>
        /// ローカルデータベースに向けてSQLコマンドを実行
        /// </summary>
        /// <typeparam name="Rec">コンテナクラス</typeparam>
        /// <param name="query">Coomandクエリ</param>
        /// <param name="args">クエリに挿入するアーグメント</param>
        public void Execute<Rec>(string query, params object[] args) where Rec : AppRecordBase, new()
        {
            // Runs raw SQL against Rec's file with args bound to ? placeholders in order, without
            // a transaction; the SQL itself must name the table.
            using (var connection = SQLiteRepository.DirectOpenForWrite(localCachePath(typeof(Rec))))
            {
                connection.Execute(query, args);
            }
        }
    }
}
