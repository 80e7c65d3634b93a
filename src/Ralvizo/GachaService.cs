/*
 * Holds the two gacha calls: fetching display data and executing a draw. execGachaRequest copies
 * the draw parameters into a new request and installs its own error handler. That handler turns
 * each returned error into a popup with a single button that switches back to the top page.
 */
using System;
using System.Linq;
using UnityEngine;
using Lorroren;
using Lorroren.Http;

namespace Ralvizo
{
    /// <summary>
    /// ガチャページで利用するwebapiに通信する関数を集約したクラス
    /// </summary>
    public static class GachaService
    {

        private static readonly string GET_GACHA_DISPLAY_DATA = "/api/gacha";
        private static readonly string GACHA_EXEC = "/api/gacha/exec";


        /// <summary>ガチャ表示用データ取得</summary>
        public static void GetGachaDisplayData(Action<GachaDisplayInfoRes> callback)
        {
            // No error callback is passed here, so failures never reach the caller.
            AppMsgPackDataApi.Post<GachaDisplayInfoRes>(GET_GACHA_DISPLAY_DATA, callback, null, AppErrorHandler.ErrorPopupMode.Auto, false);
        }

        /// <summary>ガチャ実行</summary>
        public static void execGachaRequest(GachaExecReq reqData, Action<GachaExecRes> callback)
        {
            // Only scheduleId, gachaType and slotType are copied, so any other field set on
            // reqData is not sent.
            var gachaExecReq = new GachaExecReq
            {
                scheduleId = reqData.scheduleId,
                gachaType = reqData.gachaType,
                slotType = reqData.slotType,
            };

            // 失敗時
            var errorAction = new Action<AppResErrorContainer>(err =>
            {
                // ToList throws if err.errors is null, so the container must carry an error array.
                var errors = err.errors.ToList();
                errors.ForEach(e =>
                {
                    // One popup is built per error, each with its own TOP button, so two errors
                    // produce two popups.
                    var extraError = Lorroren.Common.SingletonMonoBehaviour<AppErrorHandler>.Instance
                    .CreateButton(AppErrorHandler.PopupButtonStyle.Once, Lorroren.Localize.T.Get().GetString("TOP"), () =>
                    {
                        Lorroren.Common.SingletonGameObjectComponent<PageSwitcher>.Instance
                        .SwitchPage(CommonConst.GENERAL_PAGE_PATH + "TopScene", "TopPage", null, LoadingWindow.LoadEffectType.FullScreenLoading);
                    });


                    AppErrorButton[] buttons = { extraError };


                    Lorroren.Common.SingletonMonoBehaviour<AppErrorHandler>.Instance
                    .CreateAndOpenPopup(e, buttons, AppErrorHandler.ErrorType.LogicalError, null);

                });
            });

            // Manual mode is passed here because the handler above supplies its own popups, while
            // the other calls pass Auto.
            AppMsgPackDataApi.Post<GachaExecReq, GachaExecRes>(GACHA_EXEC, gachaExecReq, callback, errorAction, AppErrorHandler.ErrorPopupMode.Manual, true);
        }
    }
}
