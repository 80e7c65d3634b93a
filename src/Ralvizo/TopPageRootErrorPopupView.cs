/*
 * Quits the application from the root error popup's button.
 */
using UnityEngine;

using Lorroren.Common;

namespace Ralvizo
{
	public class TopPageRootErrorPopupView : MonoBehaviour
	{
		public void OnClickAppQuitButton()
		{
			Application.Quit();
		}
	}
}
