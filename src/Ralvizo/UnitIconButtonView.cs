/*
 * Unit icon button for lists. SetUI stores the model, builds or updates a child UnitIcon from the
 * model's level, rarity, element and sprite, and prepares a staggered scale-in tween that
 * StartTween plays later. A click plays one of two sound effects and passes the button's
 * GameObject to OnClickIcon, while long taps come from the UnitIconLongTapView base. The remaining
 * setters toggle a badge, gray-out, skill labels and an edit marker.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using uTools;
using Lorroren.Common;

namespace Ralvizo
{
    public class UnitIconButtonView : UnitIconLongTapView
    {
        public GameObject iconCoverRef;

        public UnitIconButtonModel unitIconButtonModel;

        public GameObject objBadge;

        public Text textBadgeNum;

        /// <summary>
        /// Invoked with this button's GameObject after the click sound; when it is left null, a
        /// click only plays the sound.
        /// </summary>
        public Action<GameObject> OnClickIcon;
        
        [SerializeField] uTweenScale tweenScale;
        [SerializeField] GameObject objEditIcon;

        public GameObject UnitIconPrefab;

        public UnitIcon unitIcon;

        public GameObject objTextSkill;
        public GameObject objTextSkill2;

        /// <summary>
        /// Set after the first SetUIIcon so that later calls reuse the same UnitIcon instead of
        /// instantiating another.
        /// </summary>
        private bool isMakeIcon;
        /// <summary>
        /// When true, a click plays the open sound instead of the select sound. SetUI resets it to
        /// false, so ChangeClickSound only takes effect if it is set after SetUI.
        /// </summary>
        private bool changeClickSound;

        public bool ChangeClickSound
        {
            set { changeClickSound = value; }
        }

        /// <summary>
        /// iNum is the item's position in the list and scales the tween delay.
        /// </summary>
        public void SetUI(UnitIconButtonModel unitIconButtonModel, int iNum)
        {
            this.unitIconButtonModel = unitIconButtonModel;
            changeClickSound = false;
            SetUIIcon(unitIconButtonModel);
            SetUITween(iNum);
        }

        public void SetUIIcon(UnitIconButtonModel unitIconButtonModel)
        {
            if (!isMakeIcon)
            {
                // ユニットアイコンの生成
                GameObject _prefab = Instantiate(UnitIconPrefab);
                Transform _prefabParentTransform = _prefab.transform;
                _prefabParentTransform.SetParent(iconCoverRef.transform);
                _prefabParentTransform.localPosition = Vector3.zero;
                _prefabParentTransform.localScale = Vector3.one;
                unitIcon = _prefab.GetComponent<UnitIcon>();
            }

            UnitIcon.UnitIconData iconData = new UnitIcon.UnitIconData();

            // メイン
            iconData.iLv = unitIconButtonModel.UserUnitData.unitLevel;
            // Current stars come from the master record, but the star maximum comes from the
            // model's maxRarity. Only the cache-based Initialize fills maxRarity; the other
            // overloads leave it at 0.
            iconData.iLvMax = unitIconButtonModel.UnitMst.maxLevel;
            iconData.iStar = unitIconButtonModel.UnitMst.rarity;
            iconData.iStarMax = unitIconButtonModel.maxRarity;
            iconData.iElement = unitIconButtonModel.UnitMst.element;
            iconData.spriteUnit = unitIconButtonModel.unitIconSprite;

            // ユニットアイコン
            unitIcon.SetUI(iconData);

            isMakeIcon = true;
        }

        /// <summary>
        /// バッジ表示を変更(存在しないときは呼ばない)
        /// </summary>
        public void SetActiveBadge(bool isActive, string strBadgeNum)
        {
            // Views without a badge object ignore this call.
            if (objBadge == null) return;
            
            objBadge.SetActive(isActive);
            if (isActive)
            {
                // The number is written only when the badge is shown, so hiding it keeps the
                // previous text.
                textBadgeNum.text = strBadgeNum;
            }
        }

        public void OnClick()
        {
            //SEを再生
            if (changeClickSound)
            {
                SoundManager.Instance.Play(Sound.Main.Se_Ui_Open);
            }
            else
            {
                SoundManager.Instance.Play(Sound.Main.Se_Ui_Select);
            }

            if (OnClickIcon != null)
            {
                OnClickIcon(gameObject);
            }
        }

        void SetUITween(int iNum)
        {
            // 開始時設定
            tweenScale.duration = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.
                                                                                 VerticalListAnimation.
                                                                                 fListScaleDuration;
            // The delay grows with position. With a delay step of 0.05 s, item 0 has no delay and
            // item 3 waits 0.15 s, so list items scale in one after another.
            tweenScale.delay = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.
                                                                       VerticalListAnimation.
                                                                       fListScaleDelay * iNum;
            tweenScale.animationCurve = (RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.
                                                                                VerticalListAnimation.
                                                                                animCurveListScale);
            // Starts the object at the tween's from scale so it does not appear at full size
            // before StartTween runs.
            tweenScale.transform.localScale = tweenScale.from;
        }

        /// <summary>
        /// Call this after SetUI, which sets the tween's timing. With reset true, ResetBegin is
        /// called right after the tween starts playing forward.
        /// </summary>
        public void StartTween(bool reset = false)
        {
            tweenScale.Play(PlayDirection.Forward);
            if (reset)
            {
                tweenScale.ResetBegin();
            }
        }

        /// <summary>
        /// アイコンのグレーアウト着脱設定
        /// </summary>
        /// <param name="isActive"></param>
        public void SetGrayOut(bool isActive)
        {
            UnitLogic.SetUnitIconGrayOut(this.gameObject, isActive);
        }

        /// <summary>
        /// 「スキル」テキスト
        /// </summary>
        /// <param name="isActive"></param>
        public void SetTextSkill(bool isActive)
        {
            objTextSkill.SetActive(isActive);
        }

        /// <summary>
        /// 「スキル2」テキスト
        /// </summary>
        /// <param name="isActive"></param>
        public void SetTextSkill2(bool isActive)
        {
            objTextSkill2.SetActive(isActive);
        }

        /// <summary>
        /// 編集アイコン
        /// </summary>
        /// <param name="isActive"></param>
        public void SetEditIcon(bool isActive)
        {
            objEditIcon.SetActive(isActive);
        }
    }
}
