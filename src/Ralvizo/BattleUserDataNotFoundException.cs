/*
 * Exception for missing battle user data. Its constructors hide the loading overlay and open the
 * data error popup when the exception is created, whether or not it is thrown.
 */
namespace Ralvizo{
	public class BattleUserDataNotFoundException : System.Exception {
		protected BattleUserDataNotFoundException (string message) : base(message)
		{
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);
			BattleEntryLogic.OpenErrorPopupData();
		}
		protected BattleUserDataNotFoundException (string message, System.Exception inner) : base (message, inner)
		{
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);
			BattleEntryLogic.OpenErrorPopupData();
		}

		/// <summary>
		/// The message joins the user id, the time, the disconnect status and the localized text,
		/// separated as in the format string.
		/// </summary>
		public static BattleUserDataNotFoundException New(string message)
		{
			return new BattleUserDataNotFoundException(string.Format(
				"[{0}]{1}\tDisconnect Status:{2}\t{3}", 
				AppUtilty.UserId, 
				AppUtilty.Now,
				BattleDataEntity.Status,
				Lorroren.Localize.T.Get().GetString(message)));
		}
	}
}
