/// <summary>
/// Byte-backed lobby kinds; no member uses 1, so Default is 0 and SqlLobby is 2.
/// </summary>
public enum LobbyType : byte {
    Default = 0,
    SqlLobby = 2,
}
