using Lorroren.Common;
using Lorroren.Http;

namespace Lorroren.Login
{
	/** Login情報 */
	public class LoginInfo : SingletonMonoBehaviour<LoginInfo>
	{
		/** UUID */
		public static string Uuid {
			get  { return uuid;             }
			// Mirrors the value into TelvonexUserInfo.Uuid so the HTTP layer sends the same UUID.
			set  { uuid = value; Lorroren.Http.TelvonexUserInfo.Uuid = Uuid; }
		}

		/** TTID */
		public static string Ttid { get; set; }

		/** インストールID */
		public static string InstallId { get; set; }

		/** セッションを持っているか */
		public static bool HasSessionId {
			// false for both null and the empty string.
			get { return !string.IsNullOrEmpty(SessionId); }
		}

		/** セッションID */
		public static string SessionId { 
			get { return sessionId; } 
			// Mirrored into TelvonexUserInfo like Uuid. The internal setter means only this
			// assembly can change the session.
			internal set { sessionId = value; Lorroren.Http.TelvonexUserInfo.SessionId = value; }
		}

		/** ユーザID */
		public static int UserId { 
			get { return userId; } 
			internal set { userId = value; }
		}

		/** ユーザステータス(ゲームのログイン状態ではない) */
		public static EUserStatus UserStatus {
			// Set both by the status check and by login, so it reflects whichever response arrived
			// last.
			get; internal set;
		}

		/** 新規ユーザなのか？ */
		public static bool IsNewUser {
			get { return UserStatus == EUserStatus.NewUserStatus; }
		}
		
		/** 登録済みユーザか？ */
		public static bool IsLoggedInUser {
			get { return UserStatus == EUserStatus.NormalUserStatus; }
		}

		/** バンしているユーザか？ */
		public static bool IsBannedUser {
			get { return UserStatus == EUserStatus.BannedUserStatus; }
		}

		/** 別端末にログインしたかどうか */
		public static bool IsMigratedByOtherGadget { get; set; }

		/** BANの理由 */
		public static BanType BanType { get; internal set; }

		private static string uuid;
		private static string installId;
		private static string sessionId;
		private static int    userId;
	}
}
