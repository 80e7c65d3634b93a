using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
	/// <summary>
	/// チームの勝利演出
	/// </summary>
	public class BattleDirectionTeamWin : MonoBehaviour
	{
		/// <summary>
		/// the animation
		/// </summary>
		[SerializeField]
		Animation anim;

		System.Action callback;



		/// <summary>
		/// チーム勝利演出開始
		/// </summary>
		public void StartAnim()
		{
			this.gameObject.SetActive(true);
			anim.Play();
			// The win sound starts with the animation.
			Lorroren.Common.SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Battle.Se_Battle_Win);
		}

		//************************************
		// the following functions are called with animation event
		//************************************ 

		/// <summary>
		/// 演出終了.
		/// </summary>
		public void EndAnim()
		{
			// Run from an animation event at the end of the win animation; BattleController is
			// told first.
			PhotonSingletonMonoBehaviour<BattleController>.Instance.OnEndAnimation();

			// The wait block comes back after the result animation.
			RalvizoSingletonMonoBehaviour<BattleDirection>.Instance.SetActiveWaitContect(true);
		}
	}
}
