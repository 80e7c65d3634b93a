/*
 * Response returning the guild join status after the appointment.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class GuildAppointRoleSubMasterRes : AppResBase {
		public GuildCode.JoinStatus guildJoinStatus;
	}
}
