/*
 * Shows a three-digit battle countdown as digit sprites, drawn into three clock layouts (center,
 * left and top) at once. The SetActiveClock methods choose which of the three layouts is visible.
 * SetUI splits the time into digits and switches to red sprites with a scale pulse at or below
 * iRedTime. It also triggers the last-count-down effect for times 1 to 5. The last drawn value is
 * cached, so repeated calls with the same time do nothing, and GetTime reports it.
 */
using UnityEngine;
using UnityEngine.UI;
using uTools;

namespace Ralvizo
{
	public class BattleUIClock : PhotonSingletonMonoBehaviour<BattleUIClock>
	{
		#region inspector
		[SerializeField] GameObject objCenter;
		[SerializeField] GameObject objLeft;
		[SerializeField] GameObject objTop;
		[SerializeField] GameObject objStopButton;
		[SerializeField] GameObject objStopButtonLeft;
		[SerializeField] GameObject objStopButtonUp;
		[SerializeField] uTweenScale tweenScale;
		[SerializeField] Image[] imageArrayTime;
		[SerializeField] Image[] imageArrayTimeLeft;
		[SerializeField] Image[] imageArrayTimeUp;
		[SerializeField] Text textTime;
		[SerializeField] Sprite[] spriteArrayClockText;
		[SerializeField] Sprite[] spriteArrayClockTextRed;
		[SerializeField] int iRedTime;
		#endregion
		/// <summary>
		/// Starts at -1 so the first SetUI call always draws, even for a time of 0.
		/// </summary>
		private int iOldTime = -1;

		public void SetUI(int time)
		{
			if (iOldTime == time)
			{
				return;
			}
			// Splits the time into hundreds, tens and ones: 127 gives 1, 2 and 7. Each digit stays
			// within 0–9 only for times from 0 to 999.
			int x1 = time / 100;
            int x2 = (time - (x1 * 100)) / 10;
            int x3 = (time - (x1 * 100) - (x2 * 10));
			Sprite[] targetClockSprite;

			if (time <= iRedTime)
			{
				targetClockSprite = spriteArrayClockTextRed;
				// Only reached when the time has changed, so the pulse restarts once for each new
				// value in the red range.
				tweenScale.Play(PlayDirection.Forward);
			}
			else
			{
				targetClockSprite = spriteArrayClockText;
			}
			imageArrayTime[0].sprite = targetClockSprite[x1];
			imageArrayTime[1].sprite = targetClockSprite[x2];
			imageArrayTime[2].sprite = targetClockSprite[x3];
			imageArrayTimeLeft[0].sprite = targetClockSprite[x1];
			imageArrayTimeLeft[1].sprite = targetClockSprite[x2];
			imageArrayTimeLeft[2].sprite = targetClockSprite[x3];
			imageArrayTimeUp[0].sprite = targetClockSprite[x1];
			imageArrayTimeUp[1].sprite = targetClockSprite[x2];
			imageArrayTimeUp[2].sprite = targetClockSprite[x3];
			iOldTime = time;
			// Runs after iOldTime is updated, and only for a changed time, so each of the last
			// five seconds fires once.
			if (time > 0 && time <= 5)
			{
				BattleDirection.Instance.PlayLastCountDown(time);
			}
		}

		public int GetTime()
		{
			return iOldTime;
		}

		public void SetActiveStopButton(bool isActive)
		{
			objStopButton.SetActive(isActive);
			objStopButtonLeft.SetActive(isActive);
			objStopButtonUp.SetActive(isActive);
		}

		public void SetActiveClockCenter()
		{
			objCenter.SetActive(true);
			objLeft.SetActive(false);
			objTop.SetActive(false);
		}

		public void SetActiveClockLeft()
		{
			objCenter.SetActive(false);
			objLeft.SetActive(true);
			objTop.SetActive(false);
		}

		public void SetActiveClockTop()
		{
			objCenter.SetActive(false);
			objLeft.SetActive(false);
			objTop.SetActive(true);
		}
	}
}
