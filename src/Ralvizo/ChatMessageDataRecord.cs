/*
 * Carries one chat message marked with MsgpackTypemap, and derives the sender category and the
 * text to show from userId and messageData.
 */
using UnityEngine;
using System;

namespace Ralvizo{
[MsgpackTypemap]
public class ChatMessageDataRecord {

	public int chatMessageDataId { get; set; }
	public int chatRoomDataId { get; set; }
	public int userId { get; set; }
	public string userName { get; set; }
	public int unitMstId { get; set; }
	public string messageData { get; set; }
	public int messageType { get; set; }
	public string parameter { get; set; }
	public DateTime createdTime { get; set; }

	/// <summary>
	/// userId 0 gives System, and the current InGameChat user's id gives Myself. Any other id gives
	/// Partner. A non-zero userId reads InGameChat.Instance.UserData, so that must be available.
	/// </summary>
	public ChatCommentList.EnumComment commentType {
		get {
			if (userId == 0) return ChatCommentList.EnumComment.System;
			if (userId != InGameChat.Instance.UserData.userId) return ChatCommentList.EnumComment.Partner;
			return ChatCommentList.EnumComment.Myself;
		}
	}

	public string GetFullMessageText() {
		return string.Format ( "[{0}] : {1}", userName, GetMessageText ());
	}
	public bool IsMessageEmpty() { return string.IsNullOrEmpty( GetMessageText() ); }
	/// <summary>
	/// System messages go through FormatMessage, which returns messageData as is. Every other
	/// category passes messageData through AppUtilty.ReplaceNewLine.
	/// </summary>
	public string GetMessageText () {
		switch (commentType) {
		case ChatCommentList.EnumComment.System:
			return FormatMessage();
		case ChatCommentList.EnumComment.Myself:
		case ChatCommentList.EnumComment.Partner:
		default:
			return AppUtilty.ReplaceNewLine(messageData);
		}
	}

	private string FormatMessage() {
		return messageData;
	}
}
}
