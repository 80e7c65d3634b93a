/*
 * Returns tutorial result tip records for a step, optionally narrowed to a single result page.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo
{
	public class TutorialResultTipsMstAccess
	{

		public IEnumerable<TutorialResultTipsMstRecord> getTipsMst(int tutorialStepId)
		{
			return AppUtilty.GetData<TutorialResultTipsMstRecord>(this, w => w.tutorialStepId == tutorialStepId);
		}

		public IEnumerable<TutorialResultTipsMstRecord> getTipsMst(int tutorialStepId, int resultPageNo)
		{
			// Both the step id and the page number must match; no ordering is applied here.
			return AppUtilty.GetData<TutorialResultTipsMstRecord>(this, w => w.tutorialStepId == tutorialStepId && w.resultPageNo == resultPageNo);
		}
	}
}
