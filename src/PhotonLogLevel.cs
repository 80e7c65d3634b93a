/// <summary>
/// Log verbosity from 0 to 2, running from errors only to full.
/// </summary>
public enum PhotonLogLevel : int {
    ErrorsOnly = 0,
    Informational = 1,
    Full = 2,
}
