/*
 * Response saying whether reconnection is possible, plus the lobby, room and scene names.
 */
namespace Ralvizo
{
    [MsgpackTypemapAttribute]
    public class BattleReconnectDataRes : AppResBase
	{
		public bool		canReconnect;		//	再接続待ち合わせ可能か
		public string	lobbyName;
		public string	roomName;
		public string	sceneName;
	}
}
