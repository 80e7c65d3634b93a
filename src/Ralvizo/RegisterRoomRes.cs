/*
 * Response with user, room and guild ids, short room type and result flag.
 */
namespace Ralvizo {
    [MsgpackTypemap]
    public class RegisterRoomRes : AppResBase {
	    public int userId;
		public int roomId;
		public int guildDataId;
		public short roomType;
		public bool result;
	}
}
