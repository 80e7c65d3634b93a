/*
 * Value type that groups one debug battle participant's ids, name, team, position, role and unit
 * data. Assigning it copies all six fields, and the constructor sets every one of them.
 */
namespace Ralvizo
{
    public struct DebugBattleUserEntity
    {
        public int UserId;
        public string UserName;
        public int TeamId;
        public int PositionId;
        public int UserRole;
        public BattleUserUnitDataRecord BattleUserUnitData;

        public DebugBattleUserEntity(
            int userId,
            string userName,
            int teamId,
            int positionId,
            int userRole,
            BattleUserUnitDataRecord record)
        {
            UserId = userId;
            UserName = userName;
            TeamId = teamId;
            PositionId = positionId;
            UserRole = userRole;
            BattleUserUnitData = record;
        }
    }
}
