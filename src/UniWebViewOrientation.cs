/// <summary>
/// Web view orientation: Portrait is 0 and LandScape is 1.
/// </summary>
public enum UniWebViewOrientation : int {
    Portrait = 0,
    LandScape = 1,
}
