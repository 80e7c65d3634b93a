/*
 * Runs the top page controller's restore coroutine from the cache-clear button.
 */
using UnityEngine;

namespace Ralvizo
{
	public class TopPageCacheClearView : BaseTopPageView
	{
		public void OnClickPopupCacheClear() 
		{
			StartCoroutine(topPageController.restore());
		}
	}
}
