/*
 * Quits the application from the sub-account error popup's button.
 */
using UnityEngine;

using Lorroren.Common;

namespace Ralvizo
{
	public class TopPageSubAccountErrorPopupView : MonoBehaviour
	{
		public void OnClickAppQuitButton()
		{
			Application.Quit();
		}
	}
}
