/*
 * Shows or hides obj depending on whether this node's vertical extent, shifted by its parent
 * content's scroll position, overlaps the band between bottomLimitLine and topLimitLine. Start
 * caches both RectTransforms, and Update checks every frame.
 */
using UnityEngine;

namespace Ralvizo {
	public class VerticalScrollControl : MonoBehaviour {

		public GameObject obj;
		public int topLimitLine;
		public int bottomLimitLine;

		private RectTransform contentRt;
		private RectTransform nodeRt;
		// Use this for initialization
		void Start()
		{
			// The parent must be the moving content and have a RectTransform.
			contentRt = this.gameObject.transform.parent.GetComponent<RectTransform>();
			nodeRt = this.gameObject.GetComponent<RectTransform>();
			
		}

		// Update is called once per frame
		void Update()
		{
			float contentPosY = contentRt.anchoredPosition.y;
			float posY = nodeRt.anchoredPosition.y;
			float nodeHeight = nodeRt.sizeDelta.y;
			// Treats anchoredPosition as the node's centre. Example: content 300, node -150 and
			// height 100 give top 200 and bottom 100; with topLimitLine 50 the node is above the
			// band, so obj hides.
			float mostTopPosY = contentPosY + posY + nodeHeight / 2;
			float mostBottomPosY = contentPosY + posY - nodeHeight / 2;

			if (mostTopPosY < bottomLimitLine || mostBottomPosY > topLimitLine)
			{
				obj.SetActive(false);
			}
			else
			{
				obj.SetActive(true);
			}
		}
	}
}
