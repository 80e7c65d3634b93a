/*
 * Wires the login flow to a device-identity fetch and two server calls. Initialize runs
 * DaldatraIdentifierManager.Fetch as a coroutine and, once it has fetched, copies UUID, TTID and
 * install ID into LoginInfo and the logger setup before the callbacks run. Every RequestUserStatus
 * and RequestLoginRegister overload funnels into one two-type-parameter method that throws
 * InvalidOperationException while LoginInfo.Uuid is null, so Initialize must succeed first. Those
 * methods post through TelvonexMsgPackDataAPI.Post and write the response into LoginInfo's static
 * state before calling the caller's callback; a successful register also raises OnLoggedIn.
 */
using System;

using Lorroren.Coroutines;
using Lorroren.Common;
using Lorroren.Http;
using Lorroren.NativeInterfaces;
using Lorroren.Loggers.ConfigEditor;
using Lorroren.Loggers;

using UnityEngine;

namespace Lorroren.Login
{
	// Loginパッケージ利用時のAPI
	public static class LoginAPI
	{
		/** 初期化完了時 */
		public static event Action OnInitialized = () => {};

		/** ログイン完了時 */
		public static event Action OnLoggedIn = () => {};

		/** 
		 * 初期化
		 * @param onSucceeded 完了時のコールバック（省略可）
		 * @param onError 失敗時のコールバック（省略可）
		 */
		public static void Initialize(Action onSucceeded, Action<DaldatraIdentifierFetchErrorInfo> onError)
		{
			// The lambda runs after the fetch coroutine finishes; success or failure is read from
			// DaldatraIdentifierManager.Fetched rather than passed in.
			LorrorenCoroutine.Process(
				DaldatraIdentifierManager.Fetch(),
				() => {
					if (DaldatraIdentifierManager.Fetched) {
						// Setting Uuid also sets TelvonexUserInfo.Uuid. Every request method below
						// throws until this line has run.
						LoginInfo.Uuid      = DaldatraIdentifierManager.UUID;
						LoginInfo.Ttid      = DaldatraIdentifierManager.TTID;
						LoginInfo.InstallId = DaldatraIdentifierManager.IID;
						//
						LorrorenLoggerPrefs.DeviceId = DaldatraIdentifierManager.UUID;
						// The logger device ID is set from the same UUID, so log records and
						// LoginInfo.Uuid share one value.
						LoggerManager.SetDeviceId(DaldatraIdentifierManager.UUID);
						//
						LoginLogger.LogFormat("[login] uuid={0}, ttid={1}, iid={2}", DaldatraIdentifierManager.UUID, DaldatraIdentifierManager.TTID, DaldatraIdentifierManager.IID);
						//
						if (onSucceeded != null) {
							onSucceeded();
						}
						// Raised after onSucceeded; it starts with an empty handler, so invoking
						// it without subscribers does not throw.
						OnInitialized();
					} else {
						// On failure OnInitialized is not raised, and the error is logged only
						// when an onError callback was given; with onError null the failure is
						// silent and Uuid stays unset.
						if (onError != null) {
							LoginLogger.LogFormat("[login] {0}", DaldatraIdentifierManager.ErrorInfo);
							onError(DaldatraIdentifierManager.ErrorInfo);
						}
					}
				});
		}

		/** 
		 * ユーザ状況確認
	     * @param url URL
	     * @param onSucceeded 成功時のコールバック（省略可）
	     * @param onLogicalError 論理エラー時のコールバック（省略可）
		 */
		public static Connection RequestUserStatus(
			string url,
			Action<UserStatusResponse> onSucceeded,
			Action<TelvonexResError, UserStatusResponse> onLogicalError)
		{
			// Uses TelvonexReqBase as the request type with null request data, and
			// UserStatusResponse as the response type.
			return RequestUserStatus<TelvonexReqBase, UserStatusResponse>(url, null, onSucceeded, onLogicalError);
		}

		/** 
		 * ユーザ状況確認
	     * @param url URL
	     * @param onSucceeded 成功時のコールバック（省略可）
	     * @param onLogicalError 論理エラー時のコールバック（省略可）
		 */
		public static Connection RequestUserStatus<ResponseDataT>(
			string url,
			Action<ResponseDataT> onSucceeded,
			Action<TelvonexResError, ResponseDataT> onLogicalError)
			where ResponseDataT : UserStatusResponse
		{
			return RequestUserStatus<TelvonexReqBase, ResponseDataT>(url, null, onSucceeded, onLogicalError);
		}

		/** 
		 * ユーザ状況確認
	     * @param url URL
	     * @param requestData リクエスト
	     * @param onSucceeded 成功時のコールバック（省略可）
	     * @param onLogicalError 論理エラー時のコールバック（省略可）
		 */
		public static Connection RequestUserStatus<RequestDataT>(
			string url,
			RequestDataT requestData,
			Action<UserStatusResponse> onSucceeded,
			Action<TelvonexResError, UserStatusResponse> onLogicalError)
			where RequestDataT : TelvonexReqBase
		{
			return RequestUserStatus<RequestDataT, UserStatusResponse>(url, requestData, onSucceeded, onLogicalError);
		}

		/** 
		 * ユーザ状況確認（継続）
		 * @param LoginInfo.Uuidを登録する
	     * @param url URL
	     * @param onSucceeded 成功時のコールバック（省略可）
	     * @param onLogicalError 論理エラー時のコールバック（省略可）
		 */
		public static Connection RequestUserStatus<UserStatusRequestDataT, UserStatusResponseDataT>(
			string url,
			UserStatusRequestDataT requestData,
			Action<UserStatusResponseDataT> onSucceeded,
			Action<TelvonexResError, UserStatusResponseDataT> onLogicalError)
			where UserStatusRequestDataT  : TelvonexReqBase 
			where UserStatusResponseDataT : UserStatusResponse
		{
			// Guard shared with the register path: it runs before any post, so nothing is sent
			// until Uuid is set.
			if (LoginInfo.Uuid == null) {
				throw new System.InvalidOperationException("call LoginAPI.Initialize() first.");
			}
			return TelvonexMsgPackDataAPI.Post<UserStatusRequestDataT, UserStatusResponseDataT>(url, requestData, (res) => {
				// LoginInfo is updated before onSucceeded, so the callback already sees the new
				// IsNewUser, IsBannedUser and IsMigratedByOtherGadget values.
				LoginInfo.UserStatus           = res.loginStatus;
				LoginInfo.BanType              = res.banType;
				LoginInfo.IsMigratedByOtherGadget = res.migrated;
				if (onSucceeded != null) {
					onSucceeded(res);
				}
				
			}, (error, res) => {
				// A logical error leaves LoginInfo unchanged on this path, unlike the register
				// path, which still copies banType.
				if (onLogicalError != null) {
					onLogicalError(error, res);
				}
			});
		}

		/** 
		 * LR
		 * @param url URL
		 * @param appVersion アプリのバージョン
	     * @param onSucceeded 成功時のコールバック（省略可）
	     * @param onLogicalError 論理エラー時のコールバック（省略可）
		 */
		public static Connection RequestLoginRegister(
			string url,
			string appVersion,
			Action<LoginResponse> onSucceeded,
			Action<TelvonexResError, LoginResponse> onLogicalError)
		{
			return RequestLoginRegister<LoginResponse>(url, appVersion, onSucceeded, onLogicalError);
		}

		/** 
		 * LR
		 * @param url URL
		 * @param appVersion アプリのバージョン
	     * @param onSucceeded 成功時のコールバック（省略可）
	     * @param onLogicalError 論理エラー時のコールバック（省略可）
		 */
		public static Connection RequestLoginRegister<LoginResponseDataT>(
			string url,
			string appVersion,
			Action<LoginResponseDataT> onSucceeded,
			Action<TelvonexResError, LoginResponseDataT> onLogicalError)
			where LoginResponseDataT : LoginResponse
		{
			// The default request is built lazily: the factory, and with it the DefaultContainer
			// lookup of IConnectionConfig for the crypt key, runs only after the Uuid check
			// passes.
			return RequestLoginRegister<LoginRequest, LoginResponseDataT>(
				url,
				() => LoginRequest.CreateDefaultLoginRequest(url, DefaultContainer.Resolve<IConnectionConfig>().GetCryptKey(), appVersion),
				onSucceeded,
				onLogicalError);
		}

		/** 
		 * LR(継続)
		 * @param LoginInfo.Uuidを登録する
		 * @param appVersion アプリのバージョン
	     * @param url URL
	     * @param onSucceeded 成功時のコールバック（省略可）
	     * @param onLogicalError 論理エラー時のコールバック（省略可）
		 */
		public static Connection RequestLoginRegister<LoginRequestDataT>(
			string url, 
			LoginRequestDataT requestData,
			Action<LoginResponse> onSucceeded,
			Action<TelvonexResError, LoginResponse> onLogicalError)
			where LoginRequestDataT  : TelvonexReqBase 
		{
			// Wraps the ready request in a lambda so it reuses the factory-based path; the object
			// is sent as given.
			return RequestLoginRegister(
				url, 
				() => requestData, 
				onSucceeded, 
				onLogicalError);
		}

		/** 
		 * LR(継続)
		 * @param LoginInfo.Uuidを登録する
		 * @param appVersion アプリのバージョン
	     * @param url URL
	     * @param createRequestDataFunc リクエスト作成ファンクタ
	     * @param onSucceeded 成功時のコールバック（省略可）
	     * @param onLogicalError 論理エラー時のコールバック（省略可）
		 */
		public static Connection RequestLoginRegister<LoginRequestDataT>(
			string url, 
			Func<LoginRequestDataT> createRequestDataFunc,
			Action<LoginResponse> onSucceeded,
			Action<TelvonexResError, LoginResponse> onLogicalError) 
			where LoginRequestDataT  : TelvonexReqBase 
		{
			return RequestLoginRegister<LoginRequestDataT, LoginResponse>(
				url, 
				createRequestDataFunc, 
				onSucceeded, 
				onLogicalError);
		}

		/** 
		* LR(継続)
		* @param LoginInfo.Uuidを登録する
		* @param appVersion アプリのバージョン
	    * @param url URL
	    * @param createRequestDataFunc リクエスト作成ファンクタ
	    * @param onSucceeded 成功時のコールバック（省略可）
	    * @param onLogicalError 論理エラー時のコールバック（省略可）
		*/
		public static Connection RequestLoginRegister<LoginRequestDataT, LoginResponseDataT>(
			string url, 
			Func<LoginRequestDataT> createRequestDataFunc, 
			Action<LoginResponseDataT> onSucceeded, 
			Action<TelvonexResError, LoginResponseDataT> onLogicalError)
			where LoginRequestDataT  : TelvonexReqBase 
			where LoginResponseDataT : LoginResponse
		{
			if (LoginInfo.Uuid == null) {
				throw new System.InvalidOperationException("call LoginAPI.Initialize() first.");
			}

			// createRequestDataFunc is invoked once, synchronously, here; the Uuid check above
			// means it never runs when initialization is missing.
			return TelvonexMsgPackDataAPI.Post<LoginRequestDataT, LoginResponseDataT>(url, createRequestDataFunc(), (responseData) => {
				LoginInfo.SessionId = responseData.sessionId;
				LoginInfo.UserId    = responseData.userId;
				LoginInfo.BanType   = responseData.banType;
				// Status comes from banType alone: BanType.None gives NormalUserStatus and any
				// other value gives BannedUserStatus, so this path never sets NewUserStatus.
				LoginInfo.UserStatus =  responseData.banType == BanType.None ? EUserStatus.NormalUserStatus : EUserStatus.BannedUserStatus;
				LoginInfo.IsMigratedByOtherGadget = responseData.migrated;
				//
				LoginLogger.LogFormat("[login] userId={0}, banType={1}, sessinId={2}", responseData.userId, responseData.banType, responseData.sessionId);
				//
				if (onSucceeded != null) {
					onSucceeded(responseData);
				}
				// Raised after onSucceeded, so if that callback throws, OnLoggedIn is not raised.
				OnLoggedIn();
			}, (error, res) => {
				// The error response may be null; when present, only BanType and UserStatus are
				// updated with the same rule as above, leaving SessionId and UserId as they were.
				if (res != null) {
					LoginInfo.BanType   = res.banType;
					LoginInfo.UserStatus =  res.banType == BanType.None ? EUserStatus.NormalUserStatus : EUserStatus.BannedUserStatus;
				}
				//
				if(onLogicalError != null) {
					onLogicalError(error, res);
				}
			});
		}
	}
}
