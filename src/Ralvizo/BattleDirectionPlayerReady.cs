using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
	/// <summary>
	/// プレイヤー接続状況
	/// </summary>
	public class BattleDirectionPlayerReady : MonoBehaviour
	{
		/// <summary>
		/// ロードブロック
		/// </summary>
		[SerializeField]
		GameObject objStatusBock;

		/// <summary>
		/// プレイヤー数を表示するテキスト
		/// </summary>
		[SerializeField]
		Text textPlayerNum;

		/// <summary>
		/// プレイヤー数を表示するスライダー
		/// </summary>
		[SerializeField]
		Slider sliderPlayerNum;

		/// <summary>
		/// スライダーの演出
		/// </summary>
		[SerializeField]
		uTools.uTweenSlider tweenSlider;

		/// <summary>
		/// ブロックを表示非表示の切り替え
		/// </summary>
		/// <param name="isActive">表示非表示</param>
		public void SetActivePlayerBlock(bool isActive)
		{
			objStatusBock.SetActive(isActive);
		}

		/// <summary>
		/// プレイヤー接続状況を表示
		/// </summary>
		/// <param name="iNum">接続中プレイヤー数.</param>
		/// <param name="iMaxNum">最大接続プレイヤー数.</param>
		public void SetUIPlayerNum(int iNum, int iMaxNum)
		{
			//プレイヤー数によって表示状態を変える
			textPlayerNum.text = iNum + "/" + iMaxNum;
			// The tween runs from the slider's current value, so repeated updates animate on from
			// where the bar is.
			tweenSlider.ResetBegin();
			tweenSlider.from = sliderPlayerNum.value;
			// Fraction of players connected; 3 of 4 gives 0.75. The float cast avoids integer
			// division to 0.
			tweenSlider.to = (float)iNum / iMaxNum;
			tweenSlider.Play(uTools.PlayDirection.Forward);
		}


	}
}
