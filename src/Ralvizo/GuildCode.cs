/*
 * Enums the guild code shares for approval setting, join status and member role.
 */
namespace Ralvizo
{
    public class GuildCode
    {
        public enum ApprovalType
        {
            NotApproval,
            Approval
        }

        public enum JoinStatus
        {
            NotJoined = 1,
            JoinRequested = 2,
            Joined = 3
        }

        public enum RoleType
        {
            Master = 1,
            SubMaster,
            Member
        }
    }
}
