namespace Ralvizo
{
    /// <summary>
    /// Data of the player's own units, looked up by the id string a chat user carries as its
    /// leader id (userUnitDataId); another player's unit gives null.
    /// </summary>
    public class DataMng
    {
        private static DataMng instance;

        public static DataMng Instance()
        {
            return instance ?? (instance = new DataMng());
        }

        private UserUnitDataAccess userUnitDataAccess = new UserUnitDataAccess();

        public UserUnitDataRecord GetPetStatusWithOutParam(string guid)
        {
            long userUnitDataId;
            if (!long.TryParse(guid, out userUnitDataId))
            {
                return null;
            }
            return userUnitDataAccess.GetUserUnitData(userUnitDataId);
        }
    }
}
