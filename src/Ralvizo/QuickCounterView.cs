/*
 * Counts down the quick-match wait once per second and shows the value in a Text on the same
 * object. When the count drops below zero it starts the battle through the current page
 * controller. One tick before the time lag, the master client hides the room from matching.
 * StartCounter and StopCounter control the coroutine, and running is the flag that both the loop
 * and callers check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo{
public class QuickCounterView : MonoBehaviour {

	public float count{get; private set;}
	private Text counterText;
	private bool running = false;
	private Coroutine counterRoutine;

	/// <summary>
	/// The cast throws InvalidCastException if another page's controller is current when the
	/// countdown ends.
	/// </summary>
	private BattleEntryQuickMatchController controller
	{
		get{return (BattleEntryQuickMatchController)Lorroren.Common.SingletonGameObjectComponent<PageSwitcher>.Instance.currentPageController;}
	}

	// Use this for initialization
	void Awake () {
		count = MatchingDataEntity.timeLimit;
		counterText = gameObject.GetComponent<Text>();

		SetUI(count.ToString());
	}

	/// <summary>
	/// Uses WaitForSeconds, so ticks are scaled game time. A stop ends the loop at once.
	/// </summary>
	IEnumerator UpdateCounter()
	{
		running = true;

		while(running)
		{
			yield return new WaitForSeconds(1);

			count--;

			// E.g. with timeLimit 10 the label shows 10, then 9 down to 0; the eleventh tick
			// reaches -1 and starts the battle without updating the label.
			if(count < 0)
			{
				running = false;

				controller.StartBattle();
			}else
			{
				// Only the master hides the room, on the tick where the count equals
				// matchingTimeLag - 1; e.g. a lag of 3 hides it when 2 is shown.
				if((int)count == MatchingDataEntity.matchingTimeLag - 1 && PhotonNetwork.isMasterClient)
				{
					ValbeTec.StaticUnityLoggerT<Debug>.Log("Room SetVisible false");

					RalvizoSingletonMonoBehaviour<QuickMatchLogic>.Instance.setVisible(false);
				}

				SetUI(count.ToString());
			}
		}
	}

	public void StartCounter()
	{
		// A second start while the counter is running is ignored and does not reset the count.
		if(running)
		{
			return;
		}

		count = MatchingDataEntity.timeLimit;

		counterRoutine = StartCoroutine(UpdateCounter());
		
	}

	public void StopCounter()
	{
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
		counterText.text = string.Format("{0}", str);

	}
}
}
