using UnityEngine;
using System;

namespace Ralvizo{
[MsgpackTypemap]
public class ChatUser {

	public int userId { get; set; }
	public int rank { get; set; }
	public DateTime lastLoginTime { get; set; }
	public int unitMstId { get; set; }
	public int unitLevel { get; set; }
	public string name { get; set; }
	public string comment { get; set; }
	public string relationship { get; set; }

	public int acceptGroup { get; set; }
	public int acceptDirect { get; set; }
	public int statusType { get; set; }
    public int colosseumClassMstId { get; set; }
	/// <summary>
	/// Icon image of the user's unit; null when not sent, then the unit master image is used.
	/// </summary>
	public string unit_icon_image { get; set; }
	/// <summary>
	/// Id of the user's leader unit, looked up in DataMng.
	/// </summary>
	public string leaderGuid { get; set; }

	/// <summary>
	/// Copies only the profile fields. acceptGroup, acceptDirect and statusType stay 0, and rec
	/// must not be null.
	/// </summary>
	public static ChatUser FromRelation(RelationshipDataRecord rec) {
		var usr = new ChatUser();
		usr.userId = rec.userId;
		usr.rank = rec.rank;
		usr.lastLoginTime = rec.lastLoginTime;
		usr.unitMstId = rec.unitMstId;
		usr.unitLevel = rec.unitLevel;
		usr.name = rec.name;
		usr.comment = rec.comment;
		usr.relationship = rec.relationship;
        usr.colosseumClassMstId = rec.colosseumClassMstId;
		return usr;
	}

	/// <summary>
	/// Same field copy as FromRelation, taken from a search result. The accept flags and statusType
	/// stay 0 here as well.
	/// </summary>
	public static ChatUser FromSearchUser(SearchUserDataRecord rec) {
		var usr = new ChatUser();
		usr.userId = rec.userId;
		usr.rank = rec.rank;
		usr.lastLoginTime = rec.lastLoginTime;
		usr.unitMstId = rec.unitMstId;
		usr.unitLevel = rec.unitLevel;
		usr.name = rec.name;
		usr.comment = rec.comment;
		usr.relationship = rec.relationship;
        usr.colosseumClassMstId = rec.colosseumClassMstId;
		return usr;
	}
}
}
