/*
 * Holds, for one recycled piece, the callbacks ListScrollViewLoop invokes when it moves that
 * piece, and lets the piece send itself to the list's end.
 */
using System;
using UnityEngine;

namespace Ralvizo
{
	public class ListScrollViewLoopPiece : MonoBehaviour
	{
		public Action<GameObject> onScrollUp;
		public Action<GameObject> onScrollDown;
		private ListScrollViewLoop scrollViewLoop;
		public void SetScrollView(ListScrollViewLoop view)
		{
			scrollViewLoop = view;
		}
		/// <summary>
		/// 現在のコンポーネントを末尾に移動
		/// </summary>
		public void SetChildToBottom()
		{
			// Needs SetScrollView to have run first, as MakeUIObject does for every piece.
			scrollViewLoop.SetChildToBottom(gameObject.transform);
		}
	}
}
