/*
 * Unity physics layer numbers for units, walls, pass-through floors and enemies, with separate
 * layers for downed units and for own, ally, enemy and other units.
 */
using UnityEngine;

namespace Ralvizo {
public class LayerName
{
    /// <summary>
    /// Each value is a layer index, not a bitmask, so a LayerMask check needs 1 &lt;&lt; value.
    /// </summary>
    public static readonly int UNIT = 8;
    public static readonly int NONE_BREAK_WALL = 9;
    public static readonly int BREAK_WALL = 10;
    public static readonly int PASS_FLOOR = 11;
    public static readonly int DOWN_UNIT = 12;
    public static readonly int ENEMY = 13;
    public static readonly int DOWN_ENEMY = 14;

    public static readonly int MY_UNIT = 16;
    public static readonly int ALLY_UNIT = 17;
    public static readonly int ENEMY_UNIT = 18;
    public static readonly int RECEIVE_ATTACK_UNIT = 20;

    public static readonly int OTHER_UNIT = 21;
    public static readonly int DOWN_OTHER_UNIT = 22;
}
}
