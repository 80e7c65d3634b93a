/// <summary>
/// Byte-backed authentication kinds; None is 255 rather than 0, so a default value of 0 reads as
/// Custom.
/// </summary>
public enum CustomAuthenticationType : byte {
    Custom = 0,
    Steam = 1,
    Facebook = 2,
    None = 255,
}
