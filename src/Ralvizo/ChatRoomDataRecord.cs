/*
 * Describes one chat room for the joining user, with the unread count and a last-message preview,
 * and classifies the room by roomType.
 */
using UnityEngine;
using System;

namespace Ralvizo{
[MsgpackTypemap]
public class ChatRoomDataRecord {

	public int chatUserJoinedRoomDataId { get; set; }
	public int chatRoomDataId { get; set; }
	public int guildDataId { get; set; }
	public short roomType { get; set; }
	public string roomName { get; set; }
	public short protect { get; set; }
	public int statusType { get; set; }
	public int unreadCount { get; set; }
	public string lastMessage { get; set; }
	public int lastUnitMstId { get; set; }
	public string userName { get; set; }
	public DateTime createdTime { get; set; }
	public DateTime updatedTime { get; set; }
	public int otherUserId { get; set; }

	public int ownerId { get; set; }

	/// <summary>
	/// roomType 1 is guild, 2 is group and 3 is direct. An invitation is a group room whose
	/// statusType is 0, so isInvited true implies isGroupChat true.
	/// </summary>
	public bool isInvited { get { return statusType == 0 && roomType == 2; } }
	public bool isGuildChat { get { return roomType == 1; } }
	public bool isGroupChat { get { return roomType == 2; } }
	public bool isDirectChat { get { return roomType == 3; } }
}
}
