using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
	public class BattleDirectionClear : MonoBehaviour
	{

		/// <summary>
		/// 演出のアニメ.
		/// </summary>
		[SerializeField]
		Animation anim;

		System.Action callback;

		public void StartAnim(System.Action callback)
		{
			this.gameObject.SetActive(true);
			anim.Play();

			this.callback = callback;
		}

		//************************************
		// the following functions are called with animation event
		//************************************ 

		public void EndAnim()
		{
			// Run from an animation event; StartAnim must have set the callback, and a null
			// callback would throw here.
			callback();
		}
	}
}
