/// <summary>
/// Bit-flag regions, each a distinct power of two so they combine with OR, for example eu | asia =
/// 5; no member is zero.
/// </summary>
[System.FlagsAttribute]
public enum CloudRegionFlag : int {
    eu = 1,
    us = 2,
    asia = 4,
    jp = 8,
    au = 16,
}
