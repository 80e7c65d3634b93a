using SQLite4Unity3d;


namespace Ralvizo
{
	/// <summary>ユーザー招待データ用データ構造</summary>
    [SQLite4Unity3d.Table("UserInviteData")]
    public class UserInviteDataRecord : AppRecordBase
    {
		///<summary>ユーザーID</summary>
        [SQLite4Unity3d.PrimaryKey]
		public int userId{get;set;}
		///<summary>招待ID</summary>
		public string inviteId{get;set;}
		///<summary>招待元ID</summary>
		public string inviterId{get;set;}
	}
}
