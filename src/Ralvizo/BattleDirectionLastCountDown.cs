using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
	public class BattleDirectionLastCountDown : MonoBehaviour
	{
		/// <summary>
		/// 表示したいスプライトが入りるリスト
		/// </summary>
		[SerializeField]
		List<Sprite> spriteListCount;

		/// <summary>
		/// 数字のスプライトイメージ.
		/// </summary>
		[SerializeField]
		Image imageCount;

		/// <summary>
		/// 演出のアニメ
		/// </summary>
		[SerializeField]
		uTools.uTweenScale tweenScale;

		/// <summary>
		/// 演出スタート
		/// </summary>
		/// <param name="iCount">スタートするカウントの数値</param>
		public void StartAnim(int iCount)
		{
			// iCount indexes the sprite list directly, so the list order must match the count
			// values and iCount must stay in range.
			imageCount.sprite = spriteListCount[iCount];
			// The tween is reset so each count replays the scale effect from the start.
			tweenScale.ResetBegin();
			tweenScale.Play(uTools.PlayDirection.Forward);

		}

	}
}
