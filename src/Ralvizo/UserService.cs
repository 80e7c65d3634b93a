/*
 * Static wrappers for the user data API: each method builds a request object where the call needs
 * one, fills it from its arguments and posts it with AppMsgPackDataApi.Post to a fixed path under
 * BASE_URL. The response reaches the caller's callback. There is no state between calls, so the
 * methods can be called in any order. Error handling is left to Post's defaults unless a call
 * passes its own error callback or popup mode.
 */
using System;


namespace Ralvizo
{
	/// <summary>
	/// Static wrappers for the user data endpoints under BASE_URL.
	/// </summary>
	public static class UserService
	{
		#region Constant

		/// <summary>
		/// Static readonly initializers run in textual order, so BASE_URL must stay above the paths
		/// built from it. For example, GET_USER_DATA becomes "/api/user_data/get_user_data".
		/// </summary>
		private static readonly string BASE_URL = "/api/user_data";
		private static readonly string GET_USER_DATA_OWN = BASE_URL + "/get_user_data_own";
		private static readonly string GET_USER_DATA = BASE_URL + "/get_user_data";
		private static readonly string ADD_UNIT_MAX = BASE_URL + "/add_unit_max";
		private static readonly string UPDATE_STAMINA = BASE_URL + "/update_stamina";
		private static readonly string USE_STAMINA_ITEM = BASE_URL + "/use_stamina_item";
		private static readonly string USE_COIN_STAMINA = BASE_URL + "/use_coin_stamina";
		private static readonly string UPDATE_LAST_LOGIN_DATE = BASE_URL + "/update_last_login_date";

		#endregion


		#region API

		/// <summary>
		/// 自分のユーザデータ (ローカルDBにも保存される)
		/// </summary>
		public static void GetUserDataOwn(Action<UserDataOwnRes> callback)
		{
			AppMsgPackDataApi.Post(GET_USER_DATA_OWN, callback);
		}

		/// <summary>
		/// 他のユーザのデータ。ローカルDBには保存しない
		/// </summary>
		public static void GetUserDataNoSave(UserDataReq req, Action<UserDataRes> callback, Action<AppResErrorContainer> errorCallback = null)
		{
			// This is the only call here that forwards an error callback. It also passes the popup
			// mode and the final flag explicitly instead of taking Post's defaults.
			AppMsgPackDataApi.Post(GET_USER_DATA, req, callback, errorCallback, AppErrorHandler.ErrorPopupMode.Auto, false);
		}

		/// <summary>
		/// ユニット所持枠を拡張する
		/// </summary>
		public static void ExecAddUnitMax(Action<UserDataOwnRes> callback)
		{
			AppMsgPackDataApi.Post(ADD_UNIT_MAX, callback);
		}

		/// <summary>
		/// cost のスタミナを消費する。足りなければ result が false
		/// </summary>
		public static void IsEnoughStamina(int cost, Action<UserDataStaminaUpdateRes> callback)
		{
			// No local stamina check is made before posting. Whether cost could be paid is known
			// only from the response in the callback.
			UserDataStaminaUpdateReq req = new UserDataStaminaUpdateReq();
			req.useStamina = cost;
			AppMsgPackDataApi.Post(UPDATE_STAMINA, req, callback);
		}

		public static void useRecoveryStaminaItem(int itemMstId, Action<UserDataUseStaminaItemRes> callback)
		{
			UserDataUseStaminaItemReq req = new UserDataUseStaminaItemReq();
			// Only the item's master id is sent.
			req.useItemMstId = itemMstId;
			AppMsgPackDataApi.Post(USE_STAMINA_ITEM, req, callback);
		}

		public static void useCoinRecoveryStamina(Action<UserDataUseCoinStaminaRes> callback)
		{
			AppMsgPackDataApi.Post(USE_COIN_STAMINA, callback);
		}

		/// <summary>
		/// 最終ログイン日時を更新する。失敗してもポップアップは出さない
		/// </summary>
		public static void updateLastLoginDate()
		{
			// The type argument must be given because the null callback cannot supply it. There is
			// no request body and no callback, so the response is dropped.
			AppMsgPackDataApi.Post<EmptyRes>(UPDATE_LAST_LOGIN_DATE, null, null, AppErrorHandler.ErrorPopupMode.Manual);
		}

		#endregion
	}
}
