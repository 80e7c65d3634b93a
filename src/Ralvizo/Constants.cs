namespace Constants
{
    /// <summary>
    /// Chat room types; cast to EnumChatCategory (ギルド = 1).
    /// </summary>
    public enum ROOM_TYPE
    {
        GUILD = 1,
    }
}
