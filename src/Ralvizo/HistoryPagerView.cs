/*
 * Holds serialized references for a pager's page numbers and next/previous buttons, with no
 * behavior beyond the reparenting inherited from BaseHistoryView.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
	public class HistoryPagerView : BaseHistoryView
	{
		[SerializeField]
		private GameObject objPagerNum;
		[SerializeField]
		private GameObject objFirstPageCountNum;
		[SerializeField]
		private GameObject buttonNextPage;
		[SerializeField]
		private GameObject buttonPreviousPage;
		[SerializeField]
		private Text TextCurrentPageNum;
		[SerializeField]
		private Text TextTotalPageNum;

	}
}
