/// <summary>
/// Ownership options numbered 0 to 2: fixed, takeover or request.
/// </summary>
public enum OwnershipOption : int {
    Fixed = 0,
    Takeover = 1,
    Request = 2,
}
