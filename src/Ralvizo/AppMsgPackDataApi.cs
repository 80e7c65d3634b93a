/*
 * Sends MessagePack API requests through TelvonexMsgPackDataAPI and routes their results into
 * app-level handling. Each typed Post forwards to a private post. That post resolves the URL with
 * GlobalDefine.GetApiUrl, registers the returned Connection with ApiConnectionManager, and wraps
 * both callbacks. On success the payload may be stored in the local database before onSuccess
 * runs. On error the response passes a pre-check, optional popups and then onError. Overloads that
 * take a runtime Type build the matching generic post by reflection and adapt the success callback
 * to that type.
 */
namespace Ralvizo
{
    using Lorroren.Common;
    using Lorroren.Http; // TelvonexMsgPackDataAPI uses.
    using System;
    using System.Linq;
    using System.Reflection;
    using UnityEngine;
    
    public class AppMsgPackDataApi
    {
        /// <summary>
        /// APIをコールする．
        /// </summary>
        /// <typeparam name="Req">AppReqBaseを継承したリクエスト型</typeparam>
        /// <typeparam name="Res">AppResBaseを継承したレスポンス型</typeparam>
        /// <param name="url">アクセスするURL</param>
        /// <param name="req">リクエスト</param>
        /// <param name="onSuccess">正常終了だった際に実行する処理</param>
        /// <param name="onError">エラーが起こった際の処理</param>
        /// <param name="setLocalDB">localDBに残すか(盤面枚数APIなどは残すべきでない)</param>
        public static Lorroren.Http.Connection Post<Req, Res>(
            string url,
            Req req,
            Action<Res> onSuccess,
            Action<AppResErrorContainer> onError = null,
            AppErrorHandler.ErrorPopupMode errorPopupMode = AppErrorHandler.ErrorPopupMode.Auto,
            bool setLocalDB = true, bool cachable = false, bool enableIndicator = false)
            where Req : TelvonexReqBase
            where Res : AppResBase
        {
            return post<Req, Res>(url, req, onSuccess, onError, errorPopupMode, setLocalDB);
        }

        /// <summary>
        /// Shared body for the typed Post above and the reflection-based Post&lt;Req&gt;, which
        /// finds it by name and by its two type parameters named Req and Res, so renaming either
        /// breaks that lookup.
        /// </summary>
        private static Lorroren.Http.Connection post<Req, Res>(
            string url,
            Req req,
            Action<Res> onSuccess,
            Action<AppResErrorContainer> onError,
            AppErrorHandler.ErrorPopupMode popupMode,
            bool setLocalDB)
            where Req : TelvonexReqBase
            where Res : AppResBase
        {
            // The caller's url goes through GlobalDefine.GetApiUrl before sending; the error
            // lambda forwards both the container's payload and its error array.
            Connection connection = TelvonexMsgPackDataAPI.Post<Req, Res>(
                GlobalDefine.GetApiUrl(url),
                req,
                (res) =>
                {
                    onSuccessFunc(res, onSuccess, setLocalDB);
                },
                (res) =>
                {
                    onErrorFunc(res.payload, res.errors, onError, popupMode);
                }
            );

            // 管理配列に追加
            ApiConnectionManager.AddConnection(connection);

            // The same Connection added to ApiConnectionManager is handed back to the caller.
            return connection;
        }

        /// <summary> 
        /// Post api whose request param has no payload. 
        /// </summary>
        /// <typeparam name="Res">AppResBaseを継承したレスポンス型</typeparam>
        /// <param name="url">アクセスするURL</param>
        /// <param name="onSuccess">正常終了だった際に実行する処理</param>
        /// <param name="onError">エラーが起こった際の処理</param>
        /// <param name="setLocalDB">localDBに残すか(盤面枚数APIなどは残すべきでない)</param>
        public static Connection Post<Res>(
            string url,
            Action<Res> onSuccess,
            Action<AppResErrorContainer> onError = null,
            AppErrorHandler.ErrorPopupMode errorPopupMode = AppErrorHandler.ErrorPopupMode.Auto,
            bool setLocalDB = true, bool cachable = false, bool enableIndicator = false)
            where Res : AppResBase
        {
            return post(url, onSuccess, onError, errorPopupMode, setLocalDB);
        }

        /// <summary>
        /// Payload-less counterpart, located by the reflection Post through its single type
        /// parameter named Res; the argument array built there must follow this parameter order.
        /// </summary>
        private static Connection post<Res>(
            string url,
            Action<Res> onSuccess,
            Action<AppResErrorContainer> onError,
            AppErrorHandler.ErrorPopupMode popupMode,
            bool setLocalDB)
            where Res : AppResBase
        {
            Connection connection = TelvonexMsgPackDataAPI.Post<Res>(
                GlobalDefine.GetApiUrl(url),
                (res) =>
                {
                    onSuccessFunc(res, onSuccess, setLocalDB);
                },
                (res) =>
                {
                    onErrorFunc(res.payload, res.errors, onError, popupMode);
                }
            );

            // 管理配列に追加
            ApiConnectionManager.AddConnection(connection);

            return connection;
        }

        /// <summary>
        /// Runs for each successful response. When setLocalDB is true, the payload is registered in
        /// LocalDBManager under its runtime type rather than Res, and only then is onSuccess called
        /// with the same payload. A null onSuccess is skipped.
        /// </summary>
        private static void onSuccessFunc<Res>(
            TelvonexResContainer<Res> res,
            Action<Res> onSuccess,
            bool setLocalDB)
            where Res : AppResBase
        {
            TelvonexResContainer<Res> resData = new TelvonexResContainer<Res>();

            resData = res;

            // 正常終了メッセージがきた際にローカルDBへ保存する
            // apiの設計として，参照したDBのレコードのみを返却しているため，
            // ローカルDBから参照された可能性のあるレコードを変更リストに入れる必要がある
            // 同じレコードが返ってきた際には上書きで問題がない
            if (setLocalDB == true)
            {
                LocalDBManager.Instance.registrationDataAtLocalDB(resData.payload, resData.payload.GetType());
            }

            if (onSuccess != null) onSuccess(resData.payload);
        }

        /// <summary>
        /// The payload may be null here; then the pre-check receives null key-value data.
        /// </summary>
        private static void onErrorFunc<Res>(
            Res payload,
            TelvonexResError[] errors,
            Action<AppResErrorContainer> onError,
            AppErrorHandler.ErrorPopupMode popupMode) where Res : AppResBase
        {
            AppResErrorContainer resDataErr = new AppResErrorContainer(payload, errors);

            // 返りのpayloadにエラーのみのデータとかで返ってきた時のチェック(バージョンアップデート時のimageUrlClearとかみたいなやつで)
            AppCommonKeyValueDataRes keyValues = payload == null ? null : payload.appCommonKeyValueData;
            // A false result from AppPreErrorChecker ends handling: no popup opens and onError is
            // not called.
            if (SingletonMonoBehaviour<AppPreErrorChecker>.Instance.Check(keyValues, errors) == false)
            {
                return;
            }

            // 通信エラーなら共通ポップアップ開く
            if (popupMode == AppErrorHandler.ErrorPopupMode.Auto)
            {
                // In Auto mode each error in the array gets its own popup, typed as a logical
                // error, with one Cancel-style button; other modes open none.
                resDataErr.errors.ToList().ForEach(e =>
                {
                    // Cancelボタンを生成
                    var buttons = new[] {
                        SingletonMonoBehaviour<AppErrorHandler>.Instance.CreateButton(AppErrorHandler.PopupButtonStyle.Cancel, "了解")
                    };

                    // エラーポップアップを生成・オープン
                    SingletonMonoBehaviour<AppErrorHandler>.Instance.CreateAndOpenPopup(e, buttons, AppErrorHandler.ErrorType.LogicalError);
                });
            }

            // onError runs after any popups in every popup mode once the pre-check passes; a null
            // onError is skipped.
            if (onError != null)
            {
                onError(resDataErr);
            }
        }

        /// <summary>
        /// APIをコールする．
        /// resTypeを動的に指定できる．
        /// </summary>
        /// <typeparam name="Req">AppReqBaseを継承したリクエスト型</typeparam>
        /// <param name="url">アクセスするURL</param>
        /// <param name="req">リクエスト</param>
        /// <param name="resType">レスポンスの方</param>
        /// <param name="onSuccess">正常終了だった際に実行する処理</param>
        /// <param name="onError">エラーが起こった際の処理</param>
        /// <param name="setLocalDB">localDBに残すか(盤面枚数APIなどは残すべきでない)</param>
        public static Connection Post<Req>(
            string url,
            Req req,
            Type resType,
            Action<AppResBase> onSuccess,
            Action<AppResErrorContainer> onError,
            AppErrorHandler.ErrorPopupMode errorPopupMode = AppErrorHandler.ErrorPopupMode.Auto,
            bool setLocalDB = true)
            where Req : TelvonexReqBase
        {
            // Builds post<Req, resType> at run time for callers that know the response type only
            // as a Type. resType must derive from AppResBase or MakeGenericMethod throws. If no
            // private post with type parameters named Req and Res exists, FirstOrDefault yields
            // null and the next call throws.
            MethodInfo[] postMethods = typeof(AppMsgPackDataApi).GetMethods(BindingFlags.NonPublic | BindingFlags.Static);
            
            // AppMsgPackDataApi.post<Req, Res>の定義を取得
            // postメソッドのジェネリック引数が2つあるもの(post<Req, Res>)
            // 引数の型名がReqかResのもの
            MethodInfo methodOriginal = postMethods.Where(m => m.Name == "post" && m.GetGenericArguments().Length == 2)
                                                   .Where(m => m.GetGenericArguments().All(t => t.Name == "Req" || t.Name == "Res"))
                                                   .FirstOrDefault();

            // postの引数にReqとresTypeにコンクリートを指定
            // postの戻り値はConnectionなので指定しない
            MethodInfo methodGenerated = methodOriginal.MakeGenericMethod(new Type[] { typeof(Req), resType });

            // もしonSuccessがnull以外なら、onSuccessのデリゲートをAction<resType>の形に変換し直することで、resTypeで動作可能なデリゲートに変換
            // 引数はオブジェクトなので、resTypeの形に別途変換しなくてもエラーにならない
            Delegate onSucessConvert = null;
            if (onSuccess != null)
            {
                Type actionTypeConvert = typeof(Action<>).MakeGenericType(new Type[] { resType });
                // Rebinds the same method and target as Action<resType>; binding succeeds because
                // the method's AppResBase parameter accepts any resType deriving from it.
                onSucessConvert = Delegate.CreateDelegate(actionTypeConvert, onSuccess.Target, onSuccess.Method);
            }

            // 引数の作成
            object[] args = { url, req, onSucessConvert, onError, errorPopupMode, setLocalDB };

            // 実行
            Connection connection = (Connection)methodGenerated.Invoke(methodOriginal, args);

            // Invoke ignores its instance argument because post is static; the args array follows
            // post's order url, req, onSuccess, onError, popupMode, setLocalDB.
            return connection;
        }

        /// <summary> 
        /// Post api whose request param has no payload. 
        /// resTypeを動的に指定可能
        /// </summary>
        /// <param name="url">アクセスするURL</param>
        /// <param name="resType">レスポンスの方</param>
        /// <param name="onSuccess">正常終了だった際に実行する処理</param>
        /// <param name="onError">エラーが起こった際の処理</param>
        /// <param name="setLocalDB">localDBに残すか(盤面枚数APIなどは残すべきでない)</param>
        public static Connection Post(
            string url,
            Type resType,
            Action<AppResBase> onSuccess,
            Action<AppResErrorContainer> onError,
            AppErrorHandler.ErrorPopupMode errorPopupMode = AppErrorHandler.ErrorPopupMode.Auto,
            bool setLocalDB = true)
        {
            // Same reflection scheme for the payload-less post<Res>, found through one type
            // parameter named Res.
            MethodInfo[] postMethods = typeof(AppMsgPackDataApi).GetMethods(BindingFlags.NonPublic | BindingFlags.Static);

            // AppMsgPackDataApi.post<Res>の定義を取得
            // postメソッドのジェネリック引数が1つあるもの(post<Res>)
            // 引数の型名がResのもの
            MethodInfo methodOriginal = postMethods.Where(m => m.Name == "post" && m.GetGenericArguments().Length == 1)
                                                   .Where(m => m.GetGenericArguments().All(t => t.Name == "Res"))
                                                   .FirstOrDefault();

            // postの引数にresTypeのコンクリートを指定
            // postの戻り値はConnectionなので指定しない
            MethodInfo methodGenerated = methodOriginal.MakeGenericMethod(new Type[] { resType });

            // もしonSuccessがnull以外なら、onSuccessのデリゲートをAction<resType>の形に変換し直することで、resTypeで動作可能なデリゲートに変換
            // 引数はオブジェクトなので、resTypeの形に別途変換しなくてもエラーにならない
            Delegate onSucessConvert = null;
            if (onSuccess != null)
            {
                Type actionTypeConvert = typeof(Action<>).MakeGenericType(new Type[] { resType });
                // A null onSuccess stays null and is passed on, so onSuccessFunc skips the
                // callback.
                onSucessConvert = Delegate.CreateDelegate(actionTypeConvert, onSuccess.Target, onSuccess.Method);
            }

            // 引数の作成
            object[] args = { url, onSucessConvert, onError, errorPopupMode, setLocalDB };

            // 実行
            Connection connection = (Connection)methodGenerated.Invoke(methodOriginal, args);

            // The argument array here has no req, matching post<Res>'s order url, onSuccess,
            // onError, popupMode, setLocalDB.
            return connection;
        }
    }
}
