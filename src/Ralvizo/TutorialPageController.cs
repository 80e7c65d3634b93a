/*
 * Runs the single-page tutorial. Showing the page posts exec_tutorial to the server. On success it
 * runs two prefetch stages in order, resources and then user data, and switches to the my page.
 * Each stage is a UniRx observable wrapped around a coroutine. The coroutine opens the progress
 * loading window and calls OnNext only from the final hide callback. SelectMany starts the
 * user-data stage on that value, and the outer Subscribe switches the page when the second OnNext
 * arrives.
 */
using System;
using System.Collections;
using System.Linq;
using Lorroren;
using Lorroren.Common;
using Lorroren.ResourceManager;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Ralvizo
{
    /// <summary>
    /// ペライチチュートリアル。
    /// </summary>
    public class TutorialPageController : PageRoot
    {
        /// <summary>
        /// 初期化。
        /// </summary>
        public override void Show(params object[] parameters)
        {
            // The base Show is called without the parameters passed to this method.
            base.Show();

            execTutorial();
        }

        /// <summary>
        /// チュートリアル実行をサーバーへ通知
        /// </summary>
        private void execTutorial()
        {
            // finishTutorial runs only from the success callback, so the prefetch and page switch
            // wait for the server response. Errors are left to AppErrorHandler in Auto popup mode.
            AppMsgPackDataApi.Post<TutorialRes>("/api/tutorial/exec_tutorial",
                res => { finishTutorial(); },
                null,
                AppErrorHandler.ErrorPopupMode.Auto
                );
        }

        /// <summary>
        /// プリフェッチ後にマイページへ遷移.
        /// </summary>
        private void finishTutorial()
        {
            // The order is fixed: user data is fetched only after the resource stage reports true,
            // and the page switch only after user data reports true.
            prefetchResources()
                .SelectMany(_ => prefetchUserData())
                .Subscribe(_ =>
                    {
                        SingletonGameObjectComponent<PageSwitcher>.Instance.
                            SwitchPage(CommonConst.GENERAL_PAGE_PATH + "MyPageScene", "MyPage", null, LoadingWindow.LoadEffectType.FullScreenLoading);
                    }
                );
        }



        /// <summary>
        /// リソースプリフェッチ.
        /// </summary>
        private IObservable<bool> prefetchResources()
        {
            // FromCoroutine hands the observer to the coroutine. The observable emits only when
            // the coroutine calls OnNext.
            return Observable.FromCoroutine<bool>(observer
                => invokePrefetchResources(observer));
        }

        /// <summary>
        /// ユーザデータプリフェッチ.
        /// </summary>
        private IObservable<bool> prefetchUserData()
        {
            return Observable.FromCoroutine<bool>(observer
                => invokePrefetchUserData(observer));
        }

        /// <summary>
        /// コルーチン実行.
        /// </summary>
        /// <param name="observer"></param>
        /// <returns></returns>
        private IEnumerator invokePrefetchResources(IObserver<bool> observer)
        {
            SingletonGameObjectComponent<LoadingWindow>.
                Instance.Show(LoadingWindow.LoadEffectType.Progress,
                    effect =>
                    {
                        var progressEffect = (LoadingEffectProgress) effect;
                        // ChainLoad is set only in the resource stage, on the same progress effect
                        // that later reports resource progress.
                        progressEffect.ChainLoad = true;

                        SingletonMonoBehaviour<ResourceEntryHelper>.Instance.OnProgress +=
                            progress => { progressEffect.ResourcePrefetchProgress(progress); };

                        SingletonMonoBehaviour<ResourceEntryHelper>.Instance.
                            ReserveAndInvokeResourcePreFetch(ResourceEntryHelper.PreFetchMode.DLAll, () =>
                            {
                                SingletonGameObjectComponent<LoadingWindow>.
                                    Instance.Hide(LoadingWindow.LoadEffectType.Progress, () =>
                                    {
                                        // true is emitted only after the loading window finishes
                                        // hiding, so the next stage never starts while this window
                                        // is still shown.
                                        observer.OnNext(true);
                                    });
                            });
                    });

            // The coroutine yields once and ends soon after starting the window. The wait for
            // completion happens in the callbacks, not in the coroutine.
            yield return 0;
        }

        /// <summary>
        /// ユーザーデータプリフェッチ.
        /// </summary>
        /// <param name="observer"></param>
        /// <returns></returns>
        private IEnumerator invokePrefetchUserData(IObserver<bool> observer)
        {
            SingletonGameObjectComponent<LoadingWindow>.
                Instance.Show(LoadingWindow.LoadEffectType.Progress,
                    effect =>
                    {
                        var progressEffect = (LoadingEffectProgress) effect;

                        SingletonMonoBehaviour<DeltaDataEntryManager>.Instance.OnProgress +=
                            progress => { progressEffect.UserDataPrefetchProgress(progress); };

                        SingletonMonoBehaviour<DeltaDataEntryManager>.Instance.OnFinished += () =>
                            {
                                SingletonGameObjectComponent<LoadingWindow>.Instance.Hide(LoadingWindow.LoadEffectType.Progress,
                                        () => { observer.OnNext(true); }
                                    );
                            };

                            // The integrity check starts after both handlers are attached, so
                            // progress and completion from this run reach them.
                            SingletonMonoBehaviour<DeltaDataEntryManager>.Instance.IntegrityCheck();

                    });

            yield return 0; 
        }


    }
}
