/*
 * Shows one solo battle reward that scales in as part of a vertical list. SetUI creates the
 * ItemIcon on first use and fills it. SetUI then sets up the scale tween from the shared
 * UITweenEntity vertical list settings, with a delay staggered by the reward's order. The item is
 * snapped to the tween's start scale so it waits in that state until StartAnim plays the tween.
 */
using UnityEngine;
using UnityEngine.UI;
using uTools;

namespace Ralvizo
{
	/// <summary>
	/// バトル終了 ソロ リザルト : 報酬処理
	/// </summary>
	public class BattleResultSoloRewardPrefab : MonoBehaviour
	{
		[SerializeField]
		private GameObject objItemIconPrefab;

		[SerializeField]
		private Transform transCover;

		[SerializeField]
		private uTweenScale tweenScale;

		private ItemIcon itemIcon;


		/// <summary>
		/// 報酬UI反映
		/// </summary>
		/// <param name="spriteItem">報酬Sprite</param>
		/// <param name="iRare">報酬Rare</param>
		/// <param name="iElement">報酬Element</param>
		/// <param name="iObjCount">報酬順番</param>
		public void SetUI(Sprite spriteItem, int iRare, int iElement, int iObjCount)
		{
			makeIcon();
			itemIcon.SetUI(iRare, iElement, spriteItem);
			setTween(iObjCount);
		}


		/// <summary>
		/// 報酬Icon生成
		/// </summary>
		private void makeIcon()
		{
			// The null check on itemIcon itself serves as the first-call guard, so repeated SetUI
			// calls reuse one icon.
			if(itemIcon == null)
			{
				GameObject objItem = Instantiate(objItemIconPrefab);
				var transItem = objItem.transform;
				transItem.SetParent(transCover);
				transItem.localPosition = Vector3.zero;
				transItem.localScale = Vector3.one;

				itemIcon = objItem.GetComponent<ItemIcon>();
			}
		}


		/// <summary>
		/// UITween設定
		/// </summary>
		private void setTween(int iObjCount)
		{
			tweenScale.animationCurve = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.animCurveListScale;
			// The delay scales with order, for example fListScaleDelay 0.05 and iObjCount 3 give
			// 0.15, so list items appear in sequence.
			tweenScale.delay = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.fListScaleDelay * iObjCount;
			tweenScale.duration = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.VerticalListAnimation.fListScaleDuration;
			// The item is placed at the tween's start scale now, so it already sits there during
			// the delay before StartAnim plays it.
			tweenScale.transform.localScale = tweenScale.from;
		}


		/// <summary>
		/// アニメスタート
		/// </summary>
		public void StartAnim()
		{
			// Relies on SetUI having set the curve, delay and duration, otherwise the tween plays
			// with its serialized settings.
			tweenScale.Play(PlayDirection.Forward);
		}
	}
}
