/*
 * Drives the tutorial popup. AdddTutorialPopupInner registers pages of titles, texts and images
 * for each step, SetUITutorialMode selects a step's pages, and each SetUI call shows one page and
 * advances iViewNum. Opening the popup pauses the tutorial through BattleTutorialController, and
 * closing resumes it unless the main battle canvas is open. A scale tween animates opening and
 * closing, and the side block reappears only when the closing tween finishes. A separate counter
 * display is shown or hidden with SetUICounter.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using uTools;
using Lorroren.Common;

namespace Ralvizo
{
    /// <summary>
    /// チュートリアルキャンバスのクラス
    /// </summary>
    public class BattleTutorailCanvas : MonoBehaviour
    {
        [SerializeField]
        Text textTitle;
        [SerializeField]
        Text textMainInfo;
        [SerializeField]
        Text textCounter;
        [SerializeField]
        Text textCounterMax;
        [SerializeField]
        Text textSubInfo;
        [SerializeField]
        Image imageTips;
        [SerializeField]
        uTweenScale tweenScale;
        [SerializeField]
        GameObject objContents;
        [SerializeField]
        GameObject objSubTutorialBlock;
        [SerializeField]
        GameObject objBg;
        [SerializeField]
        GameObject objButtonOk;
        [SerializeField]
        GameObject objButtonNext;
        [SerializeField]
        GameObject objTextCounterParent;

        /// <summary>
        /// isOpen follows PopupOpen and PopupClose. iViewNum is the next page SetUI will show,
        /// reset to 0 when a step is chosen or the popup closes.
        /// </summary>
        private bool isOpen;
        private int iViewNum;

        //各ステップ毎のweakinfo
        Dictionary<BattleTutorialStepType, TutorialPopupInner> dicTutorialPopupInner = new Dictionary<BattleTutorialStepType, TutorialPopupInner>();

        /// <summary>
        /// Holds one step's pages. SetUI reads all three arrays with the same index, and
        /// strTitle.Length decides the page count, so the other arrays need at least that many
        /// entries.
        /// </summary>
        [System.Serializable]
        public class TutorialPopupInner
        {
            public string[] strTitle;
            [Multiline]
            public string[] strInfo;
            public Sprite[] spriteImage;
        }

        //今表示中
        TutorialPopupInner innerViewing = new TutorialPopupInner();

        public void OnClickTest()
        {
           
        }

        /// <summary>
        /// 辞書に登録
        /// </summary>
        /// <param name="step"></param>
        /// <param name="titles"></param>
        /// <param name="infos"></param>
        /// <param name="sprites"></param>
        public void AdddTutorialPopupInner(BattleTutorialStepType step ,string[] titles,string[] infos,Sprite[] sprites)
        {
            TutorialPopupInner addObj = new TutorialPopupInner();
            addObj.strTitle = titles;
            addObj.strInfo = infos;
            addObj.spriteImage = sprites;
            // Dictionary.Add throws if the same step is registered twice.
            dicTutorialPopupInner.Add(step, addObj);
        }

        /// <summary>
        /// カウンター付きチュートリアル用のUIを表示する
        /// 0を設定すればテキストUIは非表示になる
        /// </summary>
        /// <param name="iCounter"></param>
        /// <param name="iCounterMax"></param>
        public void SetUICounter(int iCounter,int iCounterMax)
        {
            // A maximum of zero hides the counter, and any other value, negative ones included,
            // shows it.
            if (iCounterMax == 0)
            {
                objTextCounterParent.SetActive(false);
                return;
            }

            objTextCounterParent.SetActive(true);
            textCounter.text = iCounter.ToString();
            textCounterMax.text = iCounterMax.ToString();
        }

        /// <summary>
        /// 現在のカウント数だけ変化させたい時に指定(カウンタテキストが表示中のときのみ動く)
        /// </summary>
        /// <param name="iCounter"></param>
        public void SetUINowCounter(int iCounter)
        {
            // This checks activity in the hierarchy, so the update is also skipped while the whole
            // canvas is inactive.
            if (!objTextCounterParent.activeInHierarchy)
                return;

            textCounter.text = iCounter.ToString();
        }


        /// <summary>
        /// 各ステップ毎のUI表示を行う
        /// </summary>
        /// <param name="step"></param>
        public void SetUITutorialMode(BattleTutorialStepType step)
        {
            // This throws KeyNotFoundException if the step was never registered.
            innerViewing = dicTutorialPopupInner[step];
            iViewNum = 0;
            SetUI(innerViewing);
		}

        /// <summary>
        /// 与えられた情報をUIに設定する チュートリアルのステップ毎の指示、注意書き、画像を表示する
        /// </summary>
        /// <param name="inner"></param>
        void SetUI(TutorialPopupInner inner)
        {
            //上部のテキスト
            textTitle.text = inner.strTitle[iViewNum];
            //左サイドわきのテキスト
            textSubInfo.text = inner.strInfo[iViewNum];
            //メインのポップアップウインドウ内のテキスト
            textMainInfo.text = inner.strInfo[iViewNum];
            //メインのポップアップウインドウ内の画像
            imageTips.sprite = inner.spriteImage[iViewNum];

            // A single-page step opens the popup with only OK. The first page of a multi-page step
            // opens it with Next, and the last page swaps Next for OK. For example, with three
            // titles the first call opens with Next, the second only changes content, and the
            // third shows OK.
            if (inner.strTitle.Length <= 1)
            {
                PopupOpen();
                SetActiveNextButton(false);
            }
            else if (iViewNum == 0)
            {
                PopupOpen();
                SetActiveNextButton(true);
            }
            else if (iViewNum == inner.strTitle.Length - 1)
            {
                SetActiveNextButton(false);
            }

            // The index advances after displaying, so the next call shows the following page.
            iViewNum++;
        }

        void SetActiveNextButton(bool isActive)
        {
            objButtonNext.SetActive(isActive);
            objButtonOk.SetActive(!isActive);
        }

        //チュートリアルのポップアップ用のUIを操作するときに使う
        public void PopupOpen()
        {
            SoundManager.Instance.Play(Sound.Main.Se_Ui_Open);
            objBg.SetActive(true);
            objSubTutorialBlock.SetActive(false);
            // Removing the close callback stops the side block from being reactivated when the
            // forward tween ends.
            tweenScale.onFinished.RemoveAllListeners();
            tweenScale.Play(PlayDirection.Forward);
            RalvizoSingletonMonoBehaviour<BattleTutorialController>.Instance.Pause(true);
            isOpen = true;
        }

        //チュートリアルのポップアップ用のUIを操作するときに使う
        public void PopupClose()
        {
            SoundManager.Instance.Play(Sound.Main.Se_Ui_Close);
            iViewNum = 0;
            objBg.SetActive(false);
            // The side block reappears only after the reverse tween finishes, and PopupOpen
            // removes this listener again.
            tweenScale.onFinished.AddListener(SetActiveSubutorialBlock);
            tweenScale.Play(PlayDirection.Reverse);
            // The tutorial stays paused while the main canvas still has its own window open.
            if(!RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.GetIsOpen())
                RalvizoSingletonMonoBehaviour<BattleTutorialController>.Instance.Pause(false);
            isOpen = false;
        }

       public void OnClickNext()
        {
            SoundManager.Instance.Play(Sound.Main.Se_Ui_Select);
            SetUI(innerViewing);
        }

        public void OnClickMiniInfoButton()
        {
            // This advances a page just like OnClickNext, but without the select sound.
            SetUI(innerViewing);
        }

        public void SetActiveSubutorialBlock()
        {
            objSubTutorialBlock.SetActive(true);
        }

        public bool GetIsOpen()
        {
            return isOpen;
        }

        public void SetActiveContents(bool isActive)
        {
            objContents.SetActive(isActive);
        }
    }
}
