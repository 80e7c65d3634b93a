using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
	/// <summary>
	/// 演出一つのオブジェ
	/// </summary>
	public class BattleDirectionKillerPrefab : MonoBehaviour
	{
		/// <summary>
		/// 演出オブジェ
		/// </summary>
		[SerializeField]
		Transform transThis;

		/// <summary>
		/// 演出のアニメション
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
		/// 画面の大きさ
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
			// Re-projected each frame so the marker stays on its world point.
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
			// Set first so the pool treats this marker as taken at once.
			isPlaying = true;

			//場所をきめて表示をONにする
			gameObject.SetActive(true);
			// The vertical offset is applied once here to the stored point, unlike kill point,
			// which adds its offset each frame.
			v3Pos.y += RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fAttackUIDirectionPosY;
			v3TargetPos = v3Pos;

			//アニメションの呼出
			tweenScale.ResetBegin();
			// Reset first so a reused marker restarts its tween.
			tweenScale.Play(uTools.PlayDirection.Forward);
		}


		/// <summary>
		/// アニメション終了
		/// </summary>
		public void EndAnim()
		{
			// The tween end event must call this to return the marker to the pool.
			isPlaying = false;

			//表示OFFにして終わり
			gameObject.SetActive(false);
		}

		/// <summary>
		/// 演出中か
		/// </summary>
		/// <returns><c>true</c>, if is playing was gotten, <c>false</c> otherwise.</returns>
		public bool GetIsPlaying()
		{
			return isPlaying;
		}

	}
}
