/// <summary>
/// Sync modes numbered 0 to 3; Off is 0, the value of an unset field.
/// </summary>
public enum ViewSynchronization : int {
    Off = 0,
    ReliableDeltaCompressed = 1,
    Unreliable = 2,
    UnreliableOnChange = 3,
}
