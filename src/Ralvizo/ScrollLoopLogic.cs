/*
 * Tracks which items of a data list are shown in a recycling scroll view. Initialize hands the
 * view two callbacks. Each scroll event moves the iTop/iBottom window and passes the list item for
 * that edge, together with the reused object, to OnScrollUp or OnScrollDown.
 */
namespace Ralvizo
{
	using UnityEngine;
	using System.Collections.Generic;

	public class ScrollLoopLogic<T>
	{
		ListScrollViewLoop scrolLoop;
		private List<T> dataList;
		private bool init = false;

		private int iTop = 0; // بەلگە، ئەڭ يۇقىرىدىكى ئىشياپنىڭ دەرىتىسى ئېلىندى
		private int iBottom = 0; // بەلگە، ئەڭ تۆۋەندىكى ئىشياپنىڭ دەرىتىسى ئېلىندى

		public System.Action<GameObject, T> OnScrollUp;
		public System.Action<GameObject, T> OnScrollDown;

		public void Initialize(GameObject prefab, ListScrollViewLoop scrolLoop, List<T> list)
		{
			// ئەگ بۇرۇن بىرەر نەرسىنىڭ قوزغىلىپ كەتسە، ئۇنى توختىتىۋېتىش
			if( init ) {
				Reset();
			}

			System.Action<GameObject> up = (GameObject obj) => onScrollUp( obj );
			System.Action<GameObject> down = (GameObject obj) => onScrollDown( obj );

			scrolLoop.InitScrollLoop( prefab, up, down );
			List<GameObject> objList = scrolLoop.GetObjList();
			this.scrolLoop = scrolLoop;
			dataList = list;

			init = true;
			iTop = 0;
			// iBottom is the last item the first batch of objects covers: 10 objects and 25 items
			// give 9, while 10 objects and 4 items give 3.
			iBottom = objList.Count >= list.Count ? list.Count - 1 : objList.Count - 1;

			this.scrolLoop.iDataNum = list.Count;
		}
		private void Reset()
		{
			scrolLoop.DeleteChild();
			scrolLoop.ResetScroll();
		}


		private void onScrollUp(GameObject obj)
		{
			// iTop still moves at the list's end, but past the last item the reused object gets no
			// data.
			iTop++;
			if( iBottom >= dataList.Count - 1 ) {
				return;
			}
			iBottom++;
			
			T data = dataList[iBottom];
			if( OnScrollUp != null ) {
				OnScrollUp.Invoke( obj, data );
			}
		}
		private void onScrollDown(GameObject obj)
		{
			iTop--;
			// Scrolling above the first item clamps iTop to 0 and skips the callback.
			if( iTop < 0 ) {
				iTop = 0;
				return;
			}

			// iBottom moves back only while the view's two counters still sum to at most the last
			// index.
			if (scrolLoop.iMakedObjNum + scrolLoop.iOffPieceCounter <= dataList.Count-1)
			{
				iBottom--;
			}
			T data = dataList[iTop];
			if( OnScrollDown != null ) {
				OnScrollDown.Invoke( obj, data );
			}
		}
	}
}
