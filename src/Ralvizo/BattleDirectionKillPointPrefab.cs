using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
	/// <summary>
	/// 演出一つのオブジェ
	/// </summary>
	public class BattleDirectionKillPointPrefab : MonoBehaviour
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
		/// 対象のトランスフォーム
		/// </summary>
		Transform transTarget;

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
			// The target's current position is read each frame, so a destroyed target while
			// playing would throw here.
			v3PosWtoP = transTarget.position;
			// The marker is raised above the target by a world-space offset before projection.
			v3PosWtoP.y += RalvizoSingletonMonoBehaviour<DataEntity>.Instance.fAttackUIDirectionPosYPoint;
			v3PosWtoP = RalvizoSingletonMonoBehaviour<CameraController>.Instance.cameraMain.WorldToScreenPoint(v3PosWtoP);
			v3PosWtoP.x /= fScreenWidth;
			v3PosWtoP.y /= fScreenHeight;
			transThis.position = v3PosWtoP;
		}

		/// <summary>
		/// 対象をいれてアニメションをスタートさせる
		/// </summary>
		/// <param name="transTarget">対象のトランスフォーム</param>
		public void SetUI(Transform transTarget)
		{
			// Set before activation so the pool treats this marker as taken at once.
			isPlaying = true;

			//場所をきめて表示をONにする
			gameObject.SetActive(true);

			this.transTarget = transTarget;

			//アニメションの呼出
			tweenScale.ResetBegin();
			// Reset first so a reused marker restarts its scale tween.
			tweenScale.Play(uTools.PlayDirection.Forward);
		}


		/// <summary>
		/// アニメション終了
		/// </summary>
		public void EndAnim()
		{
			// Returning the marker to the pool depends on the tween end event calling this.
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
