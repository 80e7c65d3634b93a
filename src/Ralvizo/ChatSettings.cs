/*
 * Holds a user's chat and notification settings with a device token. A new instance sets osType to
 * 2 and all four allow and accept flags to 1.
 */
using UnityEngine;

namespace Ralvizo{
[MsgpackTypemap]
public class ChatSettings {

	public ChatSettings() {
		osType = 2;
		allowChat = 1;
		allowNotification = 1;
		acceptGroup = 1;
		acceptDirect = 1;
	}

	public int userDeviceTokenId { get; set; }
	public int userId { get; set; }
	public string deviceToken { get; set; }
	public int osType { get; set; }
	public int allowChat { get; set; }
	public int allowNotification { get; set; }
	public int acceptGroup { get; set; }
	public int acceptDirect { get; set; }
}
}
