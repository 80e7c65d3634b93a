/*
 * Gives a popup button a handler that quits the application.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Ralvizo
{
  public class HomeBackButtonPopupView : MonoBehaviour
  {
		public void OnClickAppQuitButton()
		{
			Application.Quit();
		}
  }
}
