/// <summary>
/// Server kinds numbered 0 to 2: master, game and name server.
/// </summary>
public enum ServerConnection : int {
    MasterServer = 0,
    GameServer = 1,
    NameServer = 2,
}
