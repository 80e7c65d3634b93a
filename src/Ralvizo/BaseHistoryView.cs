/*
 * Shared base for history UI parts: it gives subclasses the current page controller cast to
 * HistoryController, and SetParent reparents while keeping world position and remembers the new
 * parent.
 */
using UnityEngine;
using UnityEngine.UI;
using Lorroren.Common;

namespace Ralvizo
{
	public class BaseHistoryView : MonoBehaviour
	{
		protected HistoryController controller
		{
			get
			{
				return (HistoryController)PageSwitcher.Instance.currentPageController;
			}
		}

		public GameObject Originalparent
		{
			get
			{
				return originalparent;
			}
		}

		private GameObject originalparent;
		public void SetParent(GameObject parent)
		{
			originalparent = parent;
			transform.SetParent(parent.transform, true);
		}
	}
}
