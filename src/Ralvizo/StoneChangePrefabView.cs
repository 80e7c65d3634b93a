/*
 * Drives one row of the stone exchange list: Initialize binds a StoneChangeListModel, and SetUI
 * fills the texts, builds the prize icon through the sibling StoneChangeUnitIconView and starts a
 * staggered scale-in tween. The exchange button opens a confirmation popup through controller
 * after storing an onExchanged callback there. That callback sends the exchange request, refreshes
 * the model and this row through ChangeSetUI, then shows a completion popup. The button is
 * disabled whenever the model reports too few items or a reached exchange limit, and nothing in
 * this class enables it again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Lorroren.Localize;

namespace Ralvizo
{
    public class StoneChangePrefabView : BaseStoneChangeView
    {
        // Prefab.
        public GameObject objUnitIconBasePrefab;
        public GameObject objChangeBtn;
        public Text unitName;
        public Text stoneNeedNum;
        public Text stonePossessionNum;
        public Text exchangeText;
        public Text specialText;

        [SerializeField]
        private uTools.uTweenScale tweenScale;

        public StoneChangeListModel model;

        public event Action<GameObject> OnClickIcon;

        public StoneChangeListModel Model
        {
            get { return model; }
        }

        /// <summary>
        /// Returns this so creation and setup can be chained; the model is re-initialized from its
        /// own PrizeExchangeMst before any UI call reads it.
        /// </summary>
        public StoneChangePrefabView Initialize(StoneChangeListModel stoneChangeModel)
        {
            this.model = stoneChangeModel;

            // モデルに情報を格納.
            model.Initialize(stoneChangeModel.PrizeExchangeMst);

            return this;
        }

        /// <summary>
        /// Must run after Initialize, since every line reads model. container becomes the parent
        /// without keeping world position, and iNum is the row index that scales the tween delay.
        /// </summary>
        public void SetUI(GameObject container, int iNum)
        {
            this.stoneNeedNum.text = model.PrizeExchangeMst.requiredNum.ToString();
            this.stonePossessionNum.text = model.SourceData.itemNum.ToString();

            setActiveExchangeBtn();

            if (model.PrizeExchangeMst.HasLimitedCnt)
            {
                this.exchangeText.text = T.Get().GetString("交換回数　あと　<size=10>" + model.remainingChangeNum + "回</size>");
            }
            else
            {
                this.exchangeText.text = T.Get().GetString("交換回数は <size=10>無制限</size>");
            }

            // The limited-time text is written only for time-limited entries; other rows keep
            // whatever specialText already holds. The end time uses the ja-JP culture's general
            // date and short time pattern.
            if (model.PrizeExchangeMst.HasLimitedTime)
            {
                string strTime = model.PrizeExchangeMst.endTime.ToString("g", new System.Globalization.CultureInfo("ja-JP"));
                this.specialText.text = T.Get().GetString("限定!! " + strTime + "まで交換可");
            }

            // アイコンを取得して生成
            this.gameObject.GetComponent<StoneChangeUnitIconView>().CreateUnitIcon(model);

            this.unitName.text = model.PrizeMst.name;
            this.gameObject.transform.SetParent(container.transform, false);
            this.SetUITween(iNum);
            this.StartTween();
        }

        //交換可能になったら更新
        public void ChangeSetUI()
        {
            // Refreshes only what an exchange can change (possession count, button state and
            // remaining count); need count, name and icon stay as SetUI left them.
            this.stonePossessionNum.text = model.SourceData.itemNum.ToString();

            setActiveExchangeBtn();

            if (model.PrizeExchangeMst.HasLimitedCnt)
            {
                this.exchangeText.text = T.Get().GetString("交換回数　あと　<size=10>" + model.remainingChangeNum + "回</size>");
            }
        }

        /// <summary>
        /// 交換不可ボタンに変更
        /// </summary>
        public void SetBlackOutButton()
        {
            this.objChangeBtn.GetComponent<Button>().interactable = false;
        }

        public void OpenPopUpExchangeConfirmation()
        {
            // The id is read into a local before the closure so the later request uses this row's
            // exchange entry; onExchanged is stored on the controller and runs only when the
            // controller invokes it.
            int prizeExchangeMstId = model.PrizeExchangeMst.prizeExchangeMstId;
            controller.onExchanged = delegate ()
            {
                Action<ExecPrizeExchangeDataRes> execCallback = delegate (ExecPrizeExchangeDataRes res)
                {
                    model.UpdateData();
                    this.ChangeSetUI();

                    // Only the first received prize decides the popup: the max-exchange completion
                    // popup when it went to the present box, the normal one otherwise.
                    if (res.receivedPrizeDataList[0].isPresentBox)
                    {
                        controller.OpenPopUpMaxExchangeCompletion();
                    }
                    else {
                        controller.OpenPopUpExchangeCompletion();
                    }
                };

                // Each confirmation requests a quantity of 1.
                ShopService.ExecPrizeExchange(prizeExchangeMstId, 1, execCallback);
            };

            controller.OpenPopUpExchangeConfirmation(model, model.PrizeMst,
                model.SourceMst.name,
                model.SourceData.itemNum,
                model.PrizeExchangeMst.requiredNum
            );
        }

        /// <summary>
        /// 交換ボタン有効フラグ
        /// </summary>
        private void setActiveExchangeBtn()
        {
            //カケラが不足 or 制限を超えていたら交換不可
            if (!model.HasRequiredCnt || model.IsExchangeLimit)
            {
                this.SetBlackOutButton();
                // The possession count turns red only for a shortage, not when the exchange limit
                // is reached.
                if (!model.HasRequiredCnt)
                {
                    this.stonePossessionNum.color = new Color(255, 0, 0);
                }
            }
        }

        public void StartTween()
        {
            tweenScale.Play(uTools.PlayDirection.Forward);
        }

        /// <summary>
        /// The delay grows with the row index: with a per-row delay d, row 0 starts at once and row
        /// 3 waits 3d, giving a cascading entrance. Scale is set to the tween's start value so the
        /// row sits at that scale during the delay.
        /// </summary>
        private void SetUITween(int iNum)
        {
            //リストのアニメーション用
            tweenScale.duration = UITweenEntity.Instance.VerticalListAnimation.fListScaleDuration;
            tweenScale.delay = UITweenEntity.Instance.VerticalListAnimation.fListScaleDelay * iNum;
            tweenScale.animationCurve = UITweenEntity.Instance.VerticalListAnimation.animCurveListScale;
            tweenScale.transform.localScale = tweenScale.from;
        }

        public void OnClick()
        {
            // Passes this row's GameObject to subscribers; without subscribers the click does
            // nothing.
            if (OnClickIcon != null)
            {
                OnClickIcon(this.gameObject);
            }
        }
    }
}
