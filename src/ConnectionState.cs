/// <summary>
/// Connection states numbered 0 to 4 in declaration order.
/// </summary>
public enum ConnectionState : int {
    Disconnected = 0,
    Connecting = 1,
    Connected = 2,
    Disconnecting = 3,
    InitializingApplication = 4,
}
