/*
 * Quits the application from the back-button popup's quit button.
 */
using UnityEngine;

using Lorroren.Common;

namespace Ralvizo
{
	public class TopPageBackButtonPopupView : MonoBehaviour
	{
		public void OnClickAppQuitButton()
		{
			Application.Quit();
		}
	}
}
