/*
 * Thin wrappers over the transfer endpoints under /api/transfer. Each method forwards its
 * arguments unchanged to AppMsgPackDataApi.Post with the matching path. Callers supply both
 * success and error callbacks for the four check, issue and execute calls. SetMigrated takes only
 * an optional success callback and passes no error handler. The calls that carry a request take a
 * request object already built by the caller.
 */
using System;
using Lorroren.Http;

namespace Ralvizo
{
    public static partial class TransferService
    {
        #region 引き継ぎ

        /// <summary>
        /// 移行ID生成状況チェック
        /// </summary>
        /// <param name="res"></param>
        /// <param name="error"></param>
        public static void CheckCreateTransferId(Action<CreateTransferIdCheckRes> res, Action<AppResErrorContainer> error)
        {
            // res and error are callbacks rather than values: res is the success action and error
            // the failure action, both handed to Post unchanged.
            AppMsgPackDataApi.Post<CreateTransferIdCheckRes>(CHECK_CREATE_TRANSFER_ID, res, error, AppErrorHandler.ErrorPopupMode.Auto, true);
        }

        /// <summary>
        /// 移行IDデータの存在チェック
        /// </summary>
        /// <param name="res"></param>
        /// <param name="error"></param>
        public static void CheckTransferData(Action<TransferStatusCheckRes> res, Action<AppResErrorContainer> error)
        {
            AppMsgPackDataApi.Post<TransferStatusCheckRes>(CHECK_TRANSFER_DATA, res, error, AppErrorHandler.ErrorPopupMode.Auto, true);
        }

        /// <summary>
        ///　移行ID発行
        /// </summary>
        /// <param name="res"></param>
        /// <param name="error"></param>
        public static void CreateTransferId(CreateTransferIdReq req, Action<CreateTransferIdRes> res, Action<AppResErrorContainer> error)
        {
            AppMsgPackDataApi.Post<CreateTransferIdReq, CreateTransferIdRes>(CREATE_TRANSFER_ID, req, res, error, AppErrorHandler.ErrorPopupMode.Auto, true);
        }

        /// <summary>
        /// 引き継ぎ実行
        /// </summary>
        /// <param name="res"></param>
        /// <param name="error"></param>
        public static void ExecuteTransfer(ExecuteTransferReq req, Action<ExecuteTransferRes> res, Action<AppResErrorContainer> error)
        {
            // Follows the same pattern as CreateTransferId: the caller-built request and both
            // callbacks are forwarded as they are, and the final Post flag is true.
            AppMsgPackDataApi.Post<ExecuteTransferReq, ExecuteTransferRes>(EXECUTE_TRANSFER, req, res, error, AppErrorHandler.ErrorPopupMode.Auto, true);
        }

        /// <summary>
        /// 引き継ぎ済みの設定
        /// </summary>
        /// <param name="req"></param>
        /// <param name="onSuccess"></param>
        public static void SetMigrated(MigratedSetReq req, Action<EmptyRes> onSuccess =null)
        {
            // Unlike the other transfer calls, this one passes no error handler and a false final
            // flag. onSuccess may be null when the caller does not need the result.
            AppMsgPackDataApi.Post<MigratedSetReq, EmptyRes>(SET_MIGRATED, req, onSuccess, null, AppErrorHandler.ErrorPopupMode.Auto, false);
        }

        #endregion
    }

    #region API HTTPリクエスト
    // 引き継ぎAPI関連リクエスト
    public static partial class TransferService
    {
        #region transfer

        /// <summary>
        /// All five paths share this prefix, which is initialised first within this declaration.
        /// </summary>
        private static readonly string BASE_URL = "/api/transfer";
        private static readonly string CHECK_CREATE_TRANSFER_ID = BASE_URL + "/check_create_transfer_id";
        private static readonly string CHECK_TRANSFER_DATA = BASE_URL + "/check_transfer_data";
        private static readonly string CREATE_TRANSFER_ID = BASE_URL + "/create_transfer_id";
        private static readonly string EXECUTE_TRANSFER = BASE_URL + "/execute_transfer";
        private static readonly string SET_MIGRATED = BASE_URL + "/set_migrated";
        #endregion
    }
    #endregion
}
