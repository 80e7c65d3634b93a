/*
 * Request sending battle format, stage name and room name strings.
 */
namespace Ralvizo {
    public class LineInviteUrlReq : Lorroren.Http.ReqBase {
		public BattleFormat battleFormat;
		public string stageName;
		public string roomName;
	}
}
