/*
 * Defines the two response bodies LoginAPI reads, tagged with MsgpackTypemap keys:
 * UserStatusResponse with "login/status" and LoginResponse with "login/register".
 */
using Lorroren.Login;
using Lorroren.Http;

namespace Lorroren.Login
{
    /// <summary> ドメイン共通レスポンス情報 </summary>
    [MsgpackTypemap("login/status", false)]
    public class UserStatusResponse : ResBase, TelvonexResBase
    {
        public EUserStatus loginStatus { get; set; }
		public BanType     banType     { get; set; }
		public bool        migrated;
    }

    /// <summary> ログイン共通レスポンス情報 </summary>
    [MsgpackTypemap("login/register", false)]
    public class LoginResponse : ResBase, TelvonexResBase
    {
        public bool    succeeded;
        public string  sessionId;
        public int     userId;
        /// <summary>
        /// LoginAPI derives LoginInfo.UserStatus from this field: None means normal, any other
        /// value means banned.
        /// </summary>
        public BanType banType;
		public bool    migrated;
    }
}
