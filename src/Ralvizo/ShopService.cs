/*
 * Client calls for the shop prize-exchange endpoints: one lists exchangeable prizes and one
 * performs an exchange. Both wrap an optional callback in a null-checked success lambda before
 * posting through AppMsgPackDataApi. The exchange call handles its own errors. It passes Manual
 * mode and opens one popup per returned error, offering navigation into the unit screens for code
 * 2007 and a single close button for any other code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lorroren.Http;
using Lorroren.Localize;
using UnityEngine;

namespace Ralvizo
{
    public partial class ShopService
    {
        /// <summary>
        /// ユーザー交換可能景品一覧取得
        /// </summary>
        /// <param name="callback"></param>
        public static void GetUserPrizeExchangeDataList(Action<UserPrizeExchangeDataRes> callback = null)
        {
            // callback defaults to null, in which case the response is simply dropped.
            Action<UserPrizeExchangeDataRes> responseSuccessAction = (UserPrizeExchangeDataRes res) =>
            {
                if (callback != null)
                {
                    callback(res);
                }
            };

            // The error handler takes no action, and callback is not called on failure.
            Action<AppResErrorContainer> responseErrorAction = (AppResErrorContainer err) => {
            };

            AppMsgPackDataApi.Post<UserPrizeExchangeDataRes>(GET_USER_PRIZE_EXCHANGE_DATA,
                responseSuccessAction, responseErrorAction,
                AppErrorHandler.ErrorPopupMode.Auto, true);
        }


        /// <summary>
        /// Sends prizeExchangeMstId and exchangeNum, which defaults to 1.
        /// </summary>
        public static void ExecPrizeExchange(int prizeExchangeMstId, int exchangeNum = 1, Action<ExecPrizeExchangeDataRes> callback = null)
        {

            PrizeExchangeReq reqData = new PrizeExchangeReq();
            reqData.prizeExchangeMstId = prizeExchangeMstId;
            reqData.exchangeNum = exchangeNum;

            Action<ExecPrizeExchangeDataRes> responseSuccessAction = (ExecPrizeExchangeDataRes res) =>
            {
                if (callback != null)
                {
                    callback(res);
                }
            };

            AppErrorHandler.ErrorPopupMode eMode = AppErrorHandler.ErrorPopupMode.Manual;
            // Every error entry in the container gets its own popup, so a response with two errors
            // opens two popups.
            Action<AppResErrorContainer> responseErrorAction = (AppResErrorContainer err) => {
                List<Lorroren.Http.TelvonexResError> errors = err.errors.ToList<TelvonexResError>();
                errors.ForEach(e => {
                    // Code 2007 gets three buttons, each switching to a page of UnitScene with
                    // full-screen loading: UnitTopPage with UnitBox, UnitListPage with MergePage,
                    // and UnitSellPage with no arguments. The button labels come from the
                    // localisation lookup on the Japanese keys.
                    if (e.code == 2007)
                    {
                        AppErrorButton[] btns = {
                        AppErrorHandler.Instance.CreateButton(AppErrorHandler.PopupButtonStyle.OK, T.Get().GetString("拡張"), () => {
                            Lorroren.Common.SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(
                            CommonConst.GENERAL_PAGE_PATH + "UnitScene"
                            , "UnitTopPage", new object[] { UnitPageCategory.UnitBox }, LoadingWindow.LoadEffectType.FullScreenLoading);
                        }),
                        AppErrorHandler.Instance.CreateButton(AppErrorHandler.PopupButtonStyle.OK, T.Get().GetString("合成"), () => {
                            Lorroren.Common.SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(
                            CommonConst.GENERAL_PAGE_PATH + "UnitScene"
                            , "UnitListPage", new object[] { UnitPageCategory.MergePage }, LoadingWindow.LoadEffectType.FullScreenLoading);
                        }),
                        AppErrorHandler.Instance.CreateButton(AppErrorHandler.PopupButtonStyle.OK, T.Get().GetString("売却"), () => {
                            Lorroren.Common.SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(
                            CommonConst.GENERAL_PAGE_PATH + "UnitScene"
                            , "UnitSellPage", null, LoadingWindow.LoadEffectType.FullScreenLoading);
                        }),
                    };

                        AppErrorHandler.Instance.CreateAndOpenPopup(
                            e,
                            btns,
                            AppErrorHandler.ErrorType.LogicalError
                        );
                    }
                    else
                    {
                        // Any other code shows a single Cancel-style close button with a null
                        // action, so dismissing the popup is the only outcome.
                        AppErrorButton[] btns = {
                        AppErrorHandler.Instance.CreateButton(AppErrorHandler.PopupButtonStyle.Cancel, T.Get().GetString("閉じる"), null),
                    };

                        AppErrorHandler.Instance.CreateAndOpenPopup(
                            e,
                            btns,
                            AppErrorHandler.ErrorType.LogicalError
                        );
                    }
                });
            };

            AppMsgPackDataApi.Post<PrizeExchangeReq, ExecPrizeExchangeDataRes>(EXEC_PRIZE_EXCHANGE,
                reqData, responseSuccessAction, responseErrorAction, eMode, true);
        }
    }

    #region API HTTPリクエスト
    // ショップ関連リクエスト
    public partial class ShopService
    {
        /// <summary>
        /// These private fields belong to ShopService alone, so sharing the BASE_URL name with
        /// other services causes no collision.
        /// </summary>
        private static readonly string BASE_URL = "/api/shop";
        private static readonly string GET_USER_PRIZE_EXCHANGE_DATA = BASE_URL + "/get_prize_exchange_data";
        private static readonly string EXEC_PRIZE_EXCHANGE = BASE_URL + "/exec_prize_exchange";
    }
    #endregion
}
