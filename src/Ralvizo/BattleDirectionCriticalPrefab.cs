using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
	/// <summary>
	/// 一つのクリティカル演出プレハブ
	/// </summary>
	public class BattleDirectionCriticalPrefab : MonoBehaviour
	{
		/// <summary>
		/// 演出オブジェのトランスフォーム.
		/// </summary>
		[SerializeField]
		Transform transThis;

		/// <summary>
		/// 演出アニメ
		/// </summary>
		[SerializeField]
		uTools.uTweenScale tweenScale;

		/// <summary>
		/// 目標座標
		/// </summary>
		Vector3 v3TargetPos;

		/// <summary>
		/// 演出中か
		/// </summary>
		bool isPlaying;

		/// <summary>
		/// スクリーン座標変更用
		/// </summary>
		private Vector3 v3PosWtoP;

		/// <summary>
		/// 画面のサイズ
		/// </summary>
		private float fScreenWidth;
		private float fScreenHeight;

		/// <summary>
		/// 初期化
		/// </summary>
		public void Init()
		{
			// Ratios to the 320x564 reference; a 640x1128 screen gives 2 and 2.
			fScreenWidth = Screen.width / 320f;
			fScreenHeight = Screen.height / 564f;
		}

		/// <summary>
		/// 座標を激しく動かしてもいいように更新処理に追加
		/// </summary>
		public void UpdatePosition()
		{
			// Re-projected every frame so the marker stays on the world point as the camera moves.
			v3PosWtoP = RalvizoSingletonMonoBehaviour<CameraController>.Instance.cameraMain.WorldToScreenPoint(v3TargetPos);
			v3PosWtoP.x /= fScreenWidth;
			v3PosWtoP.y /= fScreenHeight;
			transThis.position = v3PosWtoP;
		}

		/// <summary>
		/// 座標をいれてアニメションをスタートさせる
		/// </summary>
		/// <param name="v3Pos">V3 position.</param>
		public void SetUI(Vector3 v3Pos)
		{
			// Marked as playing before activation so the pool never hands out this marker twice in
			// one frame.
			isPlaying = true;

			gameObject.SetActive(true);

			v3TargetPos = v3Pos;

			// The tween is reset before playing so a reused marker starts from its initial scale.
			tweenScale.ResetBegin();
			tweenScale.Play(uTools.PlayDirection.Forward);
		}


		/// <summary>
		/// アニメション終了
		/// </summary>
		public void EndAnim()
		{
			isPlaying = false;

			// Clearing isPlaying and deactivating return the marker to the pool; the tween's end
			// event must call this or the marker stays taken.
			gameObject.SetActive(false);
		}

		/// <summary>
		/// 演出中かを伝える
		/// </summary>
		/// <returns><c>true</c>, if is playing was gotten, <c>false</c> otherwise.</returns>
		public bool GetIsPlaying()
		{
			return isPlaying;
		}

	}
}
