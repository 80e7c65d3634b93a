/*
 * Exception for missing battle master data. Its constructors hide the loading overlay and open the
 * data error popup, so the popup appears as soon as the exception is created, whether or not it is
 * thrown.
 */
namespace Ralvizo{
	public class BattleMasterNotFoundException : System.Exception {
		protected BattleMasterNotFoundException (string message) : base(message)
		{
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);
			BattleEntryLogic.OpenErrorPopupData();
		}
		protected BattleMasterNotFoundException (string message, System.Exception inner) : base (message, inner)
		{
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);
			BattleEntryLogic.OpenErrorPopupData();
		}

		/// <summary>
		/// The message is "[userId]time", a tab, "Disconnect Status:" with the status, a tab, then
		/// the localized text for the message.
		/// </summary>
		public static BattleMasterNotFoundException New(string message)
		{
			return new BattleMasterNotFoundException(string.Format(
				"[{0}]{1}\tDisconnect Status:{2}\t{3}", 
				AppUtilty.UserId, 
				AppUtilty.Now,
				BattleDataEntity.Status,
				Lorroren.Localize.T.Get().GetString(message)));
		}
	}
}
