/*
 * Sends player-profile requests to four endpoint paths under /api/player through
 * AppMsgPackDataApi.Post and passes each response object to the caller's callback. The class keeps
 * no state, and each call builds its own request object and wrapper lambdas.
 */
using System;


namespace Ralvizo
{
	public static class PlayerService
	{
		#region Constant

		/// <summary>
		/// Static readonly initializers run in textual order, so this prefix must stay above the
		/// four paths built from it; if it were moved below them, they would concatenate a null
		/// prefix and lose "/api/player".
		/// </summary>
		private static readonly string BASE_URL = "/api/player";
		private static readonly string UPDATE_USER_COMMENT = BASE_URL + "/update_user_comment";
		private static readonly string UPDATE_USER_NAME = BASE_URL + "/update_user_name";
		private static readonly string GET_USER_RANDOM_NAME_UPDATE = BASE_URL + "/get_user_random_name_update";
		private static readonly string GET_PLAYER_INFO = BASE_URL + "/get_player_info";

		#endregion


		#region API

		/// <summary>
		/// Both outcomes go back to the caller: success goes to callback and failure to
		/// errorCallback, so the caller decides how to show an error.
		/// </summary>
		public static void UpdateUserName(string userName,Action<UserDataOwnRes> callback, Action< AppResErrorContainer > errorCallback)
		{

			UserDataNameUpdateReq req = new UserDataNameUpdateReq();
			req.name = userName;
			Action<UserDataOwnRes> successCallback = (UserDataOwnRes res) =>
			{
				callback(res);
			};
			Action<AppResErrorContainer> errorAction  = (AppResErrorContainer error) =>
			{
				errorCallback(error);
			};
			AppMsgPackDataApi.Post(UPDATE_USER_NAME, req, successCallback, errorAction);
		}
		/// <summary>
		/// There is no error parameter and the error lambda is empty, so on failure nothing reaches
		/// the caller from here and callback runs only on success.
		/// </summary>
		public static void UpdateUserComment(string userComment, Action<UserDataOwnRes> callback)
		{
			UserDataCommentUpdateReq req = new UserDataCommentUpdateReq();
			req.comment = userComment;
			Action<UserDataOwnRes> successCallback = (UserDataOwnRes res) =>
			{
				callback(res);
			};
			Action<AppResErrorContainer> errorAction  = (AppResErrorContainer error) =>
			{
			};
			AppMsgPackDataApi.Post(UPDATE_USER_COMMENT, req, successCallback, errorAction);
		}

		/// <summary>
		/// Sends no request body, so the only input is the endpoint path; the result comes back
		/// solely through callback.
		/// </summary>
		public static void GetUserRandomNameUpdate(Action<UserDataOwnRes> callback)
		{
			Action<UserDataOwnRes> successCallback = (UserDataOwnRes res) =>
			{
				callback(res);
			};
			AppMsgPackDataApi.Post(GET_USER_RANDOM_NAME_UPDATE, successCallback);
		}

		/// <summary>
		/// Same shape as GetUserRandomNameUpdate: no request body, the two-argument Post overload,
		/// and no local error handling.
		/// </summary>
		public static void GetPlayerInfo(Action<PlayerInfoRes> callback)
		{
			Action<PlayerInfoRes> successCallback = (PlayerInfoRes res) =>
			{
				callback(res);
			};
			AppMsgPackDataApi.Post(GET_PLAYER_INFO, successCallback);
		}
		#endregion
	}
}
