/*
 * Keeps inspector-tuned UI tween settings in one component that derives from
 * RalvizoSingletonMonoBehaviour over its own type. These cover button click duration, colour and
 * curve, press and release scale timings with their curves, and two nested groups for subtitle and
 * vertical list animations. Fields start at zero or null, so real values come from serialized
 * data.
 */
using UnityEngine;

namespace Ralvizo
{
	public class UITweenEntity : RalvizoSingletonMonoBehaviour<UITweenEntity
	>
	{
		[FloatLabelAttribute("ボタンクリック時間")]
		public float fClickButtonDuration = 0f;
		public Color colorClickButtonTo = new Color();
		public AnimationCurve animCurveClickButton;

		[FloatLabelAttribute("ボタンクリックサイズ")]
		public float fButtonClickScale = 0f;
		[FloatLabelAttribute("ボタンクリックサイズ押すアニメーション時間")]
		public float fButtonClickScaleTimeDown = 0f;
		[FloatLabelAttribute("ボタンクリックサイズ離すアニメーション時間")]
		public float fButtonClickScaleTimeUp = 0f;

		public AnimationCurve animCurveClickButtonScaleDown;
		public AnimationCurve animCurveClickButtonScaleUp;

		/// <summary>
		/// 副題演出設定
		/// </summary>
		public SubTitleAnimationDetail SubTitleAnimation = null;

		/// <summary>
		/// リスト演出設定
		/// </summary>
		public VerticalListAnimationDetail VerticalListAnimation = null;

		/// <summary>
		/// Serializable so that the nested groups are shown and saved in the inspector as part of
		/// this component.
		/// </summary>
		[System.Serializable]
		public class SubTitleAnimationDetail
		{
			[FloatLabelAttribute("遅延時間")]
			public float fSubTitleDelay;
			[FloatLabelAttribute("時間")]
			public float fSubTitleDuration;
			public AnimationCurve AnimationCurve;
		}

		[System.Serializable]
		public class VerticalListAnimationDetail
		{
			[FloatLabelAttribute("遅延時間")]
			public float fListScaleDelay = 0f;
			[FloatLabelAttribute("時間")]
			public float fListScaleDuration = 0f;
			public AnimationCurve animCurveListScale = null;
		}
	}
}
