using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
	public class BattleDirectionFailed : MonoBehaviour
	{

		/// <summary>
		/// the animation
		/// </summary>
		[SerializeField]
		Animation anim;


		public void StartAnim()
		{
			this.gameObject.SetActive(true);
			anim.Play();
		}

		//************************************
		// the following functions are called with animation event
		//************************************ 

		public void EndAnim()
		{
			Debug.Log("end Failed animation");

			// Run from an animation event; it reports the end of the failed animation to
			// BattleController.
			PhotonSingletonMonoBehaviour<BattleController>.Instance.OnEndAnimation();
		}
	}
}
