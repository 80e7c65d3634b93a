/*
 * Controls one entry in the party-edit unit list. It lazily creates a unit icon under its cover
 * frame, fills it from a button model, and toggles the main, sub, badge and skill-bonus markers.
 * SetUI prepares the entry's appearance animation and StartTween plays it, at most once until
 * Initialize clears the isAnimed flag. Each entry's start is delayed in proportion to its list
 * index. Taps are forwarded to the list set through SetData, so SetData must run first for taps to
 * have any effect.
 */
namespace Ralvizo
{
    using System;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.UI;
    using uTools;

    /// <summary>
    /// ユニットパーティ編集ユニット一覧コンポーネントのprefab操作クラス
    /// </summary>
    public class UnitPartyEditUnitListPrefab : UnitIconLongTapView
    {
        #region Enum
        #endregion Enum

        #region SeriaizeField
        #endregion SeriaizeField

        #region Serialize
        [SerializeField] private UnityEngine.GameObject objUnitIconPrefab = null; // unitIcon生成元
        [SerializeField] private GameObject objMainIcon = null;
        [SerializeField] private GameObject objSubIcon = null;
        [SerializeField] private GameObject objSubIcon2 = null;
        [SerializeField] private GameObject objTextSkillWhite = null;
        [SerializeField] private GameObject objTextSkillRed = null;
        [SerializeField] private Transform transCover = null; //ユニットアイコン格納フレーム
        [SerializeField] private uTools.uTweenScale tweenScale; //カバー表示のUIアニメーション用スクリプト
        #endregion Serialize

        #region PublicField
        public GameObject objBadge;
        public Text textBadgeNum;
        #endregion PublicField

        #region PrivateField
        private UnitPartyEditUnitList unitList; //ユニット一覧のオブジェクト
        public UnitIcon unitIcon;  //ユニットアイコンのオブジェクト
        public UnitIconButtonModel unitIconButtonModel;
        /// <summary>
        /// Set only by StartTween and cleared only by Initialize; while it is true, SetUITween and
        /// StartTween both return immediately.
        /// </summary>
        private bool isAnimed; //表示アニメーションを実行したか、する必要があるかどうか
        #endregion PrivateField

        #region UnityMethod

        #endregion UnityMethod

        #region PublicMethod

        /// <summary>
        /// 初期化処理
        /// </summary>
        public void Initialize()
        {
            //アニメーションを実行していない状態に初期化
            this.isAnimed = false;
        }

        /// <summary>
        /// ユニットアイコンの生成
        /// </summary>
        private void MakeIcon()
        {
            // The icon is created once and reused on later SetUI calls, so refreshing an entry
            // never adds a second icon.
            if (this.unitIcon == null)
            {
                GameObject obj = UnityEngine.Object.Instantiate(this.objUnitIconPrefab);
                Transform trans = obj.transform;
                // After parenting to the cover, the local position and scale are reset so the icon
                // sits centred at scale 1 inside the frame.
                trans.SetParent(this.transCover);
                trans.localPosition = Vector3.zero;
                trans.localScale = Vector3.one;
                this.unitIcon = obj.GetComponent<UnitIcon>();
            }
        }
        /// <summary>
        /// ユニットアイコンにユニット情報をセットする
        /// </summary>
        /// <param name="unitModel">ユニットのモデル</param>
        /// <param name="isMain">メインユニットかどうか</param>
        /// <param name="isSub">サブユニットかどうか</param>
        /// <param name="iNum">アニメーション差分を見るための通し番号</param>
        public void SetUI(UnitIconButtonModel unitModel, bool isMain, bool isSub, int iNum,
            UnitDeckSkillBonus bonus)
        {
            // With a null model the icon and the stored model are left as they were, but the main
            // and sub markers, the tween setup and the skill bonus are still applied.
            if (unitModel != null)
            {
                this.unitIconButtonModel = unitModel;
                this.MakeIcon();
                UnitIcon.UnitIconData iconData = new UnitIcon.UnitIconData();
                iconData.iLv = unitModel.UserUnitData.unitLevel;
                iconData.iLvMax = unitModel.UnitMst.maxLevel;
                iconData.iStar = unitModel.UnitMst.rarity;
                iconData.iStarMax = unitModel.maxRarity;
                iconData.iElement = unitModel.UnitMst.element;
                iconData.spriteUnit = unitModel.unitIconSprite;
                this.unitIcon.SetUI(iconData);
            }
            this.SetActiveMain(isMain);
            // Only the first sub marker is set here; objSubIcon2 changes only through
            // SetActiveSub2 or SetActiveSubIcon2.
            this.SetActiveSub(isSub);
            this.SetUITween(iNum);
            this.SetSkillBonus(bonus);
        }

        /// <summary>
        /// ユニットパーティリスト編集画面のコンポーネントをセットする
        /// </summary>
        /// <param name="unitList">setする該当のコンポーネント</param>
        public void SetData(UnitPartyEditUnitList unitList)
        {
            this.unitList = unitList;
        }

        /// <summary>
        /// 「メイン」表示のアクティブを操作
        /// </summary>
        /// <param name="isActive">trueでアクティブ、falseで非アクティブ</param>
        public void SetActiveMain(bool isActive)
        {
            this.objMainIcon.SetActive(isActive);
        }
        public bool GetActiveMain()
        {
            // Reads activeSelf, the marker's own flag, so it reports true even when a parent
            // object is inactive.
            return this.objMainIcon.activeSelf;
        }

        /// <summary>
        /// 「サブ」表示のアクティブを操作
        /// </summary>
        /// <param name="isActive">trueでアクティブ、falseで非アクティブ</param>
        public void SetActiveSub(bool isActive)
        {
            this.objSubIcon.SetActive(isActive);
        }

        /// <summary>
        /// 「サブ」表示のアクティブを操作
        /// </summary>
        /// <param name="isActive">trueでアクティブ、falseで非アクティブ</param>
        public void SetActiveSub2(bool isActive)
        {
            this.objSubIcon2.SetActive(isActive);
        }

        /// <summary>
        /// ユニットをタップして保持演出を行う関数
        /// </summary>
        public void OnClick()
        {
            ValbeTec.StaticUnityLoggerT<Debug>.Log("click unit icon: " + this.gameObject.name);
            // Taps that arrive before SetData has supplied the list are ignored.
            if (this.unitList == null) return;
            this.unitList.OnClickUnit(this.gameObject);
        }

        public void SetAnimBlockScale(Vector3 scale)
        {
            this.tweenScale.transform.localScale = scale;
        }

        /// <summary>
        /// tweenのデータセット
        /// </summary>
        /// <param name="iNum">通し番号（listの何番目かを渡す）</param>
        private void SetUITween(int iNum)
        {
            //一度アニメーションを実行したら、以降の表示では表示の更新は処理としては行うが、アニメーションは走らせない
            if (this.isAnimed)
                return;

            this.tweenScale.duration = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.fListScaleDuration;
            // The delay grows linearly with list position. With fListScaleDelay at 0.05 and iNum
            // at 4, this entry waits 0.2 seconds, so entries appear one after another.
            this.tweenScale.delay = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.fListScaleDelay * iNum;
            this.tweenScale.animationCurve = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.animCurveListScale;
            // Snapping to the tween's start scale holds the entry at that scale until StartTween
            // plays it.
            this.tweenScale.transform.localScale = this.tweenScale.from;
        }

        /// <summary>
        /// 表示tweenを再生
        /// </summary>
        public void StartTween()
        {
            if (this.isAnimed)
                return;

            // Plays forward once; after this, SetUI calls refresh the content without resetting
            // the scale or replaying the tween.
            this.tweenScale.Play(PlayDirection.Forward);
            this.isAnimed = true;
        }

        /// <summary>
        /// サブ表示のアクティブをセット
        /// </summary>
        /// <param name="isActive"></param>
        public void SetActiveSubIcon(bool isActive)
        {
            // Unlike SetActiveSub and SetActiveSub2, these setters skip a missing marker instead
            // of touching it.
            if (this.objSubIcon == null)
                return;

            this.objSubIcon.SetActive(isActive);
        }

        /// <summary>
        /// サブ表示のアクティブをセット
        /// </summary>
        /// <param name="isActive"></param>
        public void SetActiveSubIcon2(bool isActive)
        {
            if (this.objSubIcon2 == null)
                return;

            this.objSubIcon2.SetActive(isActive);
        }

        /// <summary>
        /// バッジ表示のアクティブをセット
        /// </summary>
        /// <param name="isActive"></param>
        public void SetActiveBadge(bool isActive, string strBadgeNum)
        {
            if (objBadge == null)
                return;

            objBadge.SetActive(isActive);
            // The count text is written only when the badge is shown; hiding the badge leaves the
            // old text in place.
            if(isActive)
                textBadgeNum.text = strBadgeNum;
        }

        /// <summary>
        /// グレーアウト表示するセット
        /// </summary>
        /// <param name="isActive"></param>
        public void SetGrayOut(bool isActive)
        {
            UnitLogic.SetUnitIconGrayOut(this.gameObject, isActive);
        }

        public void SetSkillBonus(UnitDeckSkillBonus bonus)
        {
            // For White or Red exactly one of the two skill texts is active, and for None neither
            // is; any other value leaves both as they were.
            switch (bonus)
            {
                case UnitDeckSkillBonus.None:
                    this.objTextSkillWhite.SetActive(false);
                    this.objTextSkillRed.SetActive(false);
                    break;
                case UnitDeckSkillBonus.White:
                    this.objTextSkillWhite.SetActive(true);
                    this.objTextSkillRed.SetActive(false);
                    break;
                case UnitDeckSkillBonus.Red:
                    this.objTextSkillWhite.SetActive(false);
                    this.objTextSkillRed.SetActive(true);
                    break;
            }
        }
        #endregion PublicMethod

        #region PrivateMethod
        #endregion PrivateMethod
    }
}
