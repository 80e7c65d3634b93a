/*
 * Wraps the present endpoints under /api/present and keeps the local present store in step with
 * what the server reports. Each public method builds a request object if it needs one and wraps
 * the caller's callback in success and error lambdas. It then hands these to
 * AppMsgPackDataApi.Post together with an endpoint path from the second partial declaration. The
 * receive and oldest-ID calls also delete records through a new PresentDataAccess instance, so
 * local data shrinks as the server reports presents taken, expired or older than a given ID. The
 * error handlers that are supplied hide the loading indicator themselves.
 */
#define ENABLE_VALBETEC

using System;
using Lorroren.Http;

namespace Ralvizo
{
    /// <summary>
    /// プレゼント機能API Service
    /// </summary>
    public static partial class PresentService
    {
        /// <summary>
        /// Sends maxPresentDataId in the request and passes the response unchanged to callback;
        /// unlike receivePresentData, nothing is written to the local store here.
        /// </summary>
        public static void GetNewPresentData(
            Int64 maxPresentDataId,
            Action<NewPresentDataSelectRes> callback)
        {
            NewPresentDataReq reqData = new NewPresentDataReq();
            reqData.maxPresentDataId = maxPresentDataId;

            Action<NewPresentDataSelectRes> responseSuccessAction = (NewPresentDataSelectRes res) =>
            {
                callback(res);
            };

            // This handler does not call callback; it hides the loading indicator and shows an
            // OK/Cancel popup whose OK action only writes a log line.
            Action<AppResErrorContainer> responseErrorAction = (AppResErrorContainer error) =>
            {
                PopupManager.Instance.SetActiveLoading(false);

                Action okAction = () => {
                    ValbeTec.StaticUnityLoggerT<Debug>.Log("OK Action");
                };
                AppUtilty.ShowErrorPopupWithOkCancel(okAction, error);
            };

            AppMsgPackDataApi.Post<NewPresentDataReq, NewPresentDataSelectRes>(GET_NEW_PRESENT_DATA,
                reqData, responseSuccessAction, responseErrorAction,
                AppErrorHandler.ErrorPopupMode.Auto, true);
        }

        /// <summary>
        /// On success the caller's callback runs first and the local store is pruned afterwards. On
        /// failure a popup is opened and then errorCallback runs, with okAction1 or okAction2 wired
        /// to the popup's OK button depending on the error code.
        /// </summary>
        public static void receivePresentData(
            Int64[] presentDataIdList,
            Action<PresentDataReceiveRes> callback,
            Action<AppResErrorContainer> errorCallback,
            Action okAction1 = null,
            Action okAction2 = null)
        {
            PresentDataReceiveReq reqData = new PresentDataReceiveReq();
            reqData.presentDataIdList = presentDataIdList;

            Action<PresentDataReceiveRes> responseSuccessAction = (PresentDataReceiveRes res) =>
            {
                // callback runs before the local deletions below, so anything it reads through
                // PresentDataAccess still contains the received and expired records.
                callback(res);

                PresentDataAccess dataAccess = new PresentDataAccess();

                // 受け取ったプレゼント一覧を削除
                System.Collections.ArrayList presentDataIdArr = new System.Collections.ArrayList();

                // Collects boxed IDs because the delete call takes object[]. For example, received
                // records with IDs 5 and 9 give {5, 9}, and an empty list skips the delete call
                // entirely.
                foreach (PresentDataRecord pdRecord in res.receivedPresentDataRecordList)
                {
                    presentDataIdArr.Add(pdRecord.presentDataId);
                }

                if (presentDataIdArr.Count > 0)
                {
                    dataAccess.DeletePresentDataByPresentDataIdList((object[])presentDataIdArr.ToArray(typeof(object)));
                }

                // 受取期限切れプレゼント一覧を削除
                System.Collections.ArrayList receiveDeadlineOverPresentDataIdArr = new System.Collections.ArrayList();

                // Expired presents reported by the server are removed the same way, in a separate
                // delete call.
                foreach (PresentDataRecord pdRecord in res.receiveDeadlineOverPresentDataRecordList)
                {
                    receiveDeadlineOverPresentDataIdArr.Add(pdRecord.presentDataId);
                }

                if (receiveDeadlineOverPresentDataIdArr.Count > 0)
                {
                    dataAccess.DeletePresentDataByPresentDataIdList((object[])receiveDeadlineOverPresentDataIdArr.ToArray(typeof(object)));
                }
            };

            // Only errors[0] is inspected, so the container is expected to hold at least one
            // entry. Manual mode is passed to Post, and this handler opens the popup itself.
            Action<AppResErrorContainer> responseErrorAction = (AppResErrorContainer error) =>
            {
                // For code 2001, only presentDataIdList[0] is deleted locally, even when several
                // IDs were sent, and OK runs okAction1. Any other code leaves the store untouched
                // and runs okAction2. Both buttons use message 1015 as their label.
                if(error.errors[0].code == 2001)
                {
                    // 範囲外のプレゼントIDを指定している場合
                    PresentDataAccess dataAccess = new PresentDataAccess();
                    dataAccess.DeletePresentDataByPresentDataId(presentDataIdList[0]);
                    AppErrorButton[] buttons = {
                    AppErrorHandler.Instance.CreateButton(AppErrorHandler.PopupButtonStyle.OK, TextUtilty.GetMsgName(PresentController.PRESENT_DOMAIN, "1015"), okAction1),
                };

                    AppErrorHandler.Instance.CreateAndOpenPopup(
                        error.errors[0],
                        buttons,
                        AppErrorHandler.ErrorType.LogicalError);
                }
                else
                {
                    AppErrorButton[] buttons = {
                    AppErrorHandler.Instance.CreateButton(AppErrorHandler.PopupButtonStyle.OK, TextUtilty.GetMsgName(PresentController.PRESENT_DOMAIN, "1015"), okAction2),
                };

                    AppErrorHandler.Instance.CreateAndOpenPopup(
                        error.errors[0],
                        buttons,
                        AppErrorHandler.ErrorType.LogicalError);
                }

                // ローディングを閉じる
				errorCallback(error);
                // This runs after errorCallback, so the loading indicator has not yet been hidden
                // while the caller's error handling runs.
                PopupManager.Instance.SetActiveLoading(false);
            };
            AppMsgPackDataApi.Post<PresentDataReceiveReq, PresentDataReceiveRes>(RECEIVE_PRESENT_DATA,
                reqData, responseSuccessAction, responseErrorAction,
                AppErrorHandler.ErrorPopupMode.Manual, true);
        }

        /// <summary>
        /// Prunes the local store before calling callback, so the callback sees the already-pruned
        /// data.
        /// </summary>
        public static void getOldestPresentDataId(
            Action<OldestPresentDataIdSelectRes> callback)
        {
            Action<OldestPresentDataIdSelectRes> responseSuccessAction = (OldestPresentDataIdSelectRes res) =>
            {
                PresentDataAccess dataAccess = new PresentDataAccess();

                // A positive ID deletes by that ID, while 0 or a negative value wipes every local
                // present; for example, an oldestPresentDataId of 0 clears the store.
                if (res.oldestPresentDataId > 0)
                {
                    dataAccess.DeletePresentDataByOldestPresentDataId(res.oldestPresentDataId);
                }
                else
                {
                    dataAccess.DeleteAllPresentData();
                }

                callback(res);
            };

            // No error handler is supplied, so this method adds no failure handling of its own.
            AppMsgPackDataApi.Post<OldestPresentDataIdSelectRes>(GET_OLDEST_PRESENT_DATA_ID, responseSuccessAction,
                null, AppErrorHandler.ErrorPopupMode.Auto, true);
        }

        /// <summary>
        /// Posts with no request body and passes false as the final flag, unlike the other present
        /// calls.
        /// </summary>
        public static void deliveryDistribution(
            Action<EmptyRes> callback)
        {
            Action<EmptyRes> responseSuccessAction = (EmptyRes res) =>
            {
                callback(res);
            };

            Action<AppResErrorContainer> responseErrorAction = (AppResErrorContainer error) =>
            {
                PopupManager.Instance.SetActiveLoading(false);

                Action okAction = () => {
                    ValbeTec.StaticUnityLoggerT<Debug>.Log("OK Action");
                };
                AppUtilty.ShowErrorPopupWithOkCancel(okAction, error);
            };

            AppMsgPackDataApi.Post<EmptyRes>(DELIVERY_DISTRIBUTION,
                responseSuccessAction, responseErrorAction,
                AppErrorHandler.ErrorPopupMode.Auto, false);
        }
    }

    #region API HTTPリクエスト
    // プレゼント関連リクエスト
    public static partial class PresentService
    {
        /// <summary>
        /// Static initialisers run in textual order within this declaration, so BASE_URL must stay
        /// above the paths that concatenate it.
        /// </summary>
        private static readonly string BASE_URL = "/api/present";
        private static readonly string GET_NEW_PRESENT_DATA = BASE_URL + "/get_new_present_data";
        private static readonly string RECEIVE_PRESENT_DATA = BASE_URL + "/receive_present_data";
        private static readonly string GET_OLDEST_PRESENT_DATA_ID = BASE_URL + "/get_oldest_present_data_id";
        private static readonly string DELIVERY_DISTRIBUTION = BASE_URL + "/delivery_distribution";
    }
    #endregion
}
