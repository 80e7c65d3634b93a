/*
 * Drives one item in the multi-draw result grid. The list view stores the draw record with
 * SetModel, then calls SetUI, which sets the name, present and new markers and hands the icon to
 * GachaResultUnitIconView on the same GameObject. SetUI then starts a scale tween delayed by the
 * item's position. Taps reach the list view through OnClickIcon.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Lorroren.Localize;
using Lorroren.ResourceManager;
using UnityEngine;
using UnityEngine.UI;
using uTools;

namespace Ralvizo
{
    /// <summary>
    /// ガチャ結果マルチ用アイテムを制御する
    /// </summary>
	public class GachaMultipleResultUnitPrefabView : BaseGachaView
    {
		public Text textUnitName;
		public GameObject iconPresentBox;
		public GameObject iconNew;

		[SerializeField]
		private uTools.uTweenScale tweenScale;
        /// <summary>
        /// Assigned by the list view right after SetUI; OnClick passes this item's GameObject to
        /// it.
        /// </summary>
        public Action<GameObject> OnClickIcon;
        public ObjectRecord model;

        public ObjectRecord Model {
            get { return model; }
        }

        public GachaMultipleResultUnitPrefabView SetModel( ObjectRecord objectRecordModel ) {
            this.model = objectRecordModel;
            return this;
        }
        /// <summary>
        /// ユニットアイテムの表示
        /// </summary>
        /// <param name="resultObject">Result object.</param>
        public void SetUI( ObjectRecord resultObject , int iNum, IDictionary<string , Texture2D> ObjectIconTexture ) {

            //unit name
            textUnitName.text = T.Get().GetString( resultObject.objectName );

            //present
            SetActivePresentBox( resultObject.isPresent );
            //new
            SetActiveNew( isJuge( resultObject.isNew ) );
            //icon
            gameObject.GetComponent<GachaResultUnitIconView>().CreateUnitItemIcon( resultObject, ObjectIconTexture );
            //アニメーション
            SetUITween( iNum );
            // Plays forward from the start scale that SetUITween has just applied.
            StartTween();
        }

        /// <summary>
        /// flagの判別
        /// </summary>
        /// <returns><c>true</c>, if juge was ised, <c>false</c> otherwise.</returns>
        /// <param name="isFlg">Is flg.</param>
        private bool isJuge( int isFlg ) {
            // Only the value 1 counts as new; 0 or any other value hides the marker.
            bool isNew = ( isFlg == 1 );
            return isNew;
        }

        /// <summary>
        /// Tween開始
        /// </summary>
        public void StartTween() {
            tweenScale.Play( PlayDirection.Forward );
        }
        /// <summary>
        /// Tween定義
        /// </summary>
        private void SetUITween(int iNum) {
            tweenScale.duration = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.fListScaleDuration;
            // The delay grows linearly with position. With a step of 0.05 and iNum 4, the item
            // starts after 0.2 seconds, while index 0 starts at once.
            tweenScale.delay = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.fListScaleDelay * (float)iNum;
            tweenScale.animationCurve = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.animCurveListScale;
            // Snaps straight to the tween's start scale, so staggered items keep that scale until
            // their delay ends instead of appearing at full size.
            tweenScale.transform.localScale = tweenScale.from;
        }
        /// <summary>
        /// Unitのnew表示フラグ
        /// </summary>
        /// <param name="isActive">If set to <c>true</c> is active.</param>
        public void SetActiveNew( bool isActive ) {
            iconNew.SetActive( isActive );
        }
        /// <summary>
        /// プレゼントボックス表示フラグ
        /// </summary>
        /// <param name="isActive">If set to <c>true</c> is active.</param>
        public void SetActivePresentBox( bool isActive ) {
            iconPresentBox.SetActive( isActive );
        }

        public void OnClick() {
            // Does nothing when no callback has been assigned.
            if( OnClickIcon != null ) {
                OnClickIcon( gameObject );
            }
        }
    }
}
