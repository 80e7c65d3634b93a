/*
 * Shows the danger display and starts its sound effect; EndAnim, called from an animation event,
 * hides it again and stops that same sound.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
	public class BattleDirectionDenger : MonoBehaviour
	{


		public void StartAnim()
		{
			this.gameObject.SetActive(true);
			Lorroren.Common.SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Battle.Se_Battle_Danger);
		}


		//************************************
		// the following functions are called with animation event
		//************************************ 

		public void EndAnim()
		{
			this.gameObject.SetActive(false);
			// Stops the sound started in StartAnim.
			Lorroren.Common.SingletonMonoBehaviour<SoundManager>.Instance.Stop(Sound.Battle.Se_Battle_Danger);

		}
	}
}
