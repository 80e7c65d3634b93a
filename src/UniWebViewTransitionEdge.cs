/// <summary>
/// Transition edges numbered 1 to 4, None at 0.
/// </summary>
public enum UniWebViewTransitionEdge : int {
    None = 0,
    Top = 1,
    Left = 2,
    Bottom = 3,
    Right = 4,
}
