/*
 * Drives the tutorial by step numbers that the server stores. Invoke starts from the saved step,
 * and NextStep moves one step past it. Each step is saved through TutorialService unless it equals
 * the step Invoke loaded. The page mapped to the step is then opened, and once the page switch
 * finishes the new page's ITutorial handler receives the step. Reaching Finish claims the rewards
 * if needed, prefetches user data, sets a local finished flag and opens the final page.
 */
using System.Collections;
using Lorroren.Common;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Ralvizo
{
    public class TutorialManager : SingletonMonoBehaviour<TutorialManager>
    {
        private const string KeyFinished = "TutorialFinished";

        private ITutorialConfig tutorialConfig;

        private TutorialConfig.Step beginningStep;

        private TutorialConfig.Step currentStep;

        /// <summary>
        ///     チュートリアル終了済み？
        /// </summary>
        public bool Finished
        {
            get
            {
                // Reads the flag that complete writes as 1. A missing key reads as 0, which counts
                // as not finished.
                return PlayerPrefs.GetInt(KeyFinished, 0) != 0;
            }
        }

        /// <summary>
        ///     現在のステップ
        /// </summary>
        public TutorialConfig.Step Step
        {
            get
            {
                return currentStep;
            }
        }

        /// <summary>
        ///     呼ばれたタイミングのステップを実行し、現在ステップをセーブ
        /// </summary>
        public void Invoke()
        {
            TutorialService.GetUserStep(delegate(int step)
            {
                // The step loaded here becomes both the beginning step and the current step.
                // saveAndInvokeStep then sees them as equal and skips the server update for this
                // first run.
                var s = (TutorialConfig.Step)step;
                beginningStep = s;
                currentStep = s;
                invoke();
            });
        }

        /// <summary>
        ///     現在ステップの次のステップを実行し、現在ステップをセーブ
        /// </summary>
        public void NextStep()
        {
            TutorialService.GetUserStep(delegate(int step)
            {
                // Adds one to the step the server holds, not to the local currentStep. Any value
                // past Finish is clamped to Finish in invoke.
                currentStep = (TutorialConfig.Step)(step + 1);
                invoke();
            });
        }

        /// <summary>
        ///     チュートリアル完了
        /// </summary>
        public void Complete()
        {
            complete();
        }

        protected override void Awake()
        {
            base.Awake();
            tutorialConfig = DefaultContainer.Resolve<ITutorialConfig>();
        }

        private void invoke()
        {
            // 最終ステップを超えたらFinish
            if (currentStep >= TutorialConfig.Step.Finish)
            {
                currentStep = TutorialConfig.Step.Finish;
            }

            if (currentStep == TutorialConfig.Step.Finish)
            {
                saveAndInvokeStep(finishInvoke);
                return;
            }

            System.Action execAction = delegate
            {
                switchNextPage(currentStep);
                StartCoroutine(noticeExecute());
            };
            saveAndInvokeStep(execAction);
        }

        private void switchNextPage(TutorialConfig.Step step)
        {
            var sceneInfo = tutorialConfig.GetSceneInfo(step);
            // Index 0 is the page id and index 1 is the URL. An empty array means no page switch
            // happens for that step.
            if (sceneInfo.Length > 0)
            {
                var pageId = sceneInfo[0];
                var url = sceneInfo[1];

                // バトルリザルト
                if (step == TutorialConfig.Step.BattleResult)
                {
                    var args = new object[]
                    {
                        BattleDataEntity.BattleDataId,
                    };
                    SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(pageId, url, args,
                        LoadingWindow.LoadEffectType.FullScreenLoading);
                }
                else
                {
                    SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(pageId, url, null,
                        LoadingWindow.LoadEffectType.FullScreenLoading);
                }
            }
        }

        private void complete()
        {
            PlayerPrefs.SetInt(KeyFinished, 1);
        }

        private void saveAndInvokeStep(System.Action invokeAction)
        {
            // Only a step that differs from the one Invoke loaded is sent to the server, and the
            // action runs once the update's callback fires.
            if (beginningStep == currentStep)
            {
                if (invokeAction != null) invokeAction.Invoke();
            }
            else
            {
                TutorialService.UpdateUserStep(delegate
                {
                    if (invokeAction != null) invokeAction.Invoke();
                });
            }
        }

        private IEnumerator noticeExecute()
        {
            // Waits until the page switch completes, so the event reaches the newly shown page's
            // controller. The step sent is whatever currentStep holds once the wait ends.
            while (SingletonGameObjectComponent<PageSwitcher>.Instance.IsSwitching)
            {
                yield return 0;
            }

            ExecuteEvents.Execute<ITutorial>(
                SingletonGameObjectComponent<PageSwitcher>.Instance.currentPageController.gameObject, null,
                (t, e) =>
                {
                    t.ExecTutorialFunc(currentStep);
                });
        }

        private void finishInvoke()
        {
            TutorialService.IsReceivedReward(delegate(bool received)
            {
                // Both branches prefetch user data before setting the finished flag and opening
                // the Finish page. The rewards are claimed first only when the server reports them
                // as not yet received.
                if (!received)
                {
                    TutorialService.ReceiveRewards(delegate
                    {
                        AppUtilty.InvokePreFetchUserData(null, delegate
                        {
                            Complete();
                            switchNextPage(TutorialConfig.Step.Finish);
                        });
                    });
                }
                else
                {
                    AppUtilty.InvokePreFetchUserData(null, delegate
                    {
                        Complete();
                        switchNextPage(TutorialConfig.Step.Finish);
                    });
                }
            });
        }

        /// <summary>
        ///     発火させたいページで実装を行う
        /// </summary>
        public interface ITutorial : IEventSystemHandler
        {
            void ExecTutorialFunc(TutorialConfig.Step tutorialStep);
        }
    }
}
