/*
 * Exception for failed matching. Its constructors hide the loading overlay and open the disconnect
 * error popup when the exception is created, whether or not it is thrown.
 */
using System;
using Lorroren.Localize;

namespace Ralvizo{
	public class MatchingFailedException : Exception
	{
		protected MatchingFailedException (string message) : base(message)
		{
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);
			BattleEntryLogic.OpenErrorPopupDisconnect();
		}
		protected MatchingFailedException (string message, Exception inner) : base (message, inner)
		{
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);
			BattleEntryLogic.OpenErrorPopupDisconnect();
		}

		/// <summary>
		/// Builds a message from the user id, the time, the disconnect status and the localized
		/// text.
		/// </summary>
		public static MatchingFailedException New(string message)
		{
			return new MatchingFailedException(string.Format(
				"[{0}]{1}\tDisconnect Status:{2}\t{3}", 
				AppUtilty.UserId, 
				AppUtilty.Now,
				BattleDataEntity.Status,
				T.Get().GetString(message)));
		}
	}
}
