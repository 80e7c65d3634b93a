/*
 * Shows the empty-history message only for an empty list and the pager only for a non-empty one;
 * SetNoDataText builds the message from the tab's word plus a fixed suffix.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Ralvizo
{
	public class HistoryView : MonoBehaviour
	{
		public GameObject NoDataObject;
		public Text NoDataText;

		public void SetNoDataText (string text)
		{
			NoDataText.text = text + "した履歴はありません。";
		}

		public void SwitchNoDataObject(List<CommonHistoryLogRecord> historyList,PagerUtility pagerUtility){
			NoDataObject.SetActive(historyList.Count <= 0);
			pagerUtility.SwitchPager(historyList.Count > 0);
		}
	}
}
