using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
	public class BattleDirectionTeamLose : MonoBehaviour
	{
		/// <summary>
		/// The animation.
		/// </summary>
		[SerializeField]
		Animation anim;

		System.Action callback;

		/// <summary>
		/// チーム負けの演出開始
		/// </summary>
		public void StartAnim()
		{
			this.gameObject.SetActive(true);
			anim.Play();
			// The lose sound starts with the animation.
			Lorroren.Common.SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Battle.Se_Battle_Lose);

		}

		//************************************
		// the following functions are called with animation event
		//************************************ 

		/// <summary>
		/// 演出終了
		/// </summary>
		public void EndAnim()
		{
			// Run from an animation event at the end of the lose animation; BattleController is
			// told first.
			PhotonSingletonMonoBehaviour<BattleController>.Instance.OnEndAnimation();

			// The wait block comes back after the result animation.
			RalvizoSingletonMonoBehaviour<BattleDirection>.Instance.SetActiveWaitContect(true);

		}
	}
}
