/*
 * Runs the party-matching countdown shown on a UI Text, starting from
 * MatchingDataEntity.timeLimit. StartCounter launches a coroutine that, once a second, decrements
 * count, redraws the text and calls the current page controller's synchronizeTimer. Along the way
 * the master client hides the room at one threshold, and ChangeRoomProperty is called once at
 * another. When count goes below zero the loop ends and the controller shows its popup.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Lorroren.Common;

namespace Ralvizo
{
	public class PartyCounterView : MonoBehaviour
	{
		Text counterText;
		bool running = false;
		Coroutine counterRoutine;

		public float count{get;set;}

		void Awake()
		{
			count = MatchingDataEntity.timeLimit; //制限時間
			counterText = gameObject.GetComponent<Text>();
			SetUI(count.ToString());
		}

		/// <summary>
		/// Casts whatever page PageSwitcher holds; if it is not a
		/// BattleEntryPartyMatchingController the cast throws.
		/// </summary>
		BattleEntryPartyMatchingController controller
		{
			get
			{
				return (BattleEntryPartyMatchingController)SingletonGameObjectComponent<PageSwitcher>.Instance.currentPageController;
			}
		}

		IEnumerator UpdateCounter()
		{
			running = true;
			// Local, so ChangeRoomProperty fires at most once per coroutine run but again after a
			// restart.
			var changedRoomProperty = false;

			while(running)
			{
				yield return new WaitForSeconds(1f);
				count--;
				// Zero is still displayed; the popup comes one tick later, at -1, so a limit of 30
				// gives 31 ticks.
				if(count < 0)
				{
					running = false;
					controller.ShowPopup();
				}
				else
				{
					if((int)count == MatchingDataEntity.matchingTimeLag -1 && PhotonNetwork.isMasterClient)
					{
						Debug.Log ("Room SetVisible false");
						PartyMatchLogic.Instance.setVisible( false );
					}
					SetUI(count.ToString());
					controller.synchronizeTimer();

					//規定の残り時間になったら
					if(count <= MatchingDataEntity.openToQuickMatchTimeLimit && !changedRoomProperty)
					{
						changedRoomProperty = true;

						Debug.Log("Open Room to Quick Match Player!");
						controller.ChangeRoomProperty();
					}
				}
			}
		}

		public void StartCounter()
		{
			// running is set before the coroutine's first yield, so a second call made right after
			// is ignored.
			if(running) return;
			counterRoutine = StartCoroutine( UpdateCounter() );
		}

		public void StopCounter()
		{
			// count is not reset, so StartCounter resumes from the remaining value.
			running = false;
			if(counterRoutine != null)
			{
				StopCoroutine(counterRoutine);
				counterRoutine = null;
			}
		}

		public bool IsRunning()
		{
			return running;
		}

		public void SetUI(string str)
		{
			counterText.text = string.Format("{0}",str);
		}

		public float GetCount()
		{
			return count;
		}
	}
}
