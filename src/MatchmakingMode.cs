/// <summary>
/// Byte-backed matchmaking modes numbered 0 to 2.
/// </summary>
public enum MatchmakingMode : byte {
    FillRoom = 0,
    SerialMatching = 1,
    RandomMatching = 2,
}
