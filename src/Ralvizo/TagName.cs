/*
 * Unity tag strings for finding and telling apart scene objects: beds, head colliders, units,
 * enemies, walls and the dead line, item pickups, trap kinds and the unit manager. Each value must
 * match a tag defined in the project exactly, because Unity tag comparisons are case-sensitive.
 */
using UnityEngine;

namespace Ralvizo {
public class TagName
{
    public static readonly string BED = "Bed";
    public static readonly string HEAD_COLLIDER = "HeadCollider";
    public static readonly string UNIT = "Unit";
    public static readonly string ENEMY = "Enemy";
    public static readonly string WALL = "Wall";
    public static readonly string DEAD_LINE = "DeadLine";

    public static readonly string ITEM_HEART = "ItemHeart";
    public static readonly string ITEM_SUPERMUSHROOMS = "ItemSuperMushrooms";
    public static readonly string ITEM_MAGICSHOES = "ItemMagicShoes";
    public static readonly string ITEM_SUPERSTAR = "ItemSuperStar";
    public static readonly string TRAP_BOMB = "TrapBomb";
    public static readonly string TRAP_ICE = "TrapIce";
    public static readonly string TRAP_BURN = "TrapBurn";
    public static readonly string TRAP_DARK = "TrapDark";
    public static readonly string TRAP_SLOW = "TrapSlow";
    public static readonly string TRAP_MINIMUM = "TrapMinimum";
    public static readonly string TRAP_DAMAGE_LASER = "TrapDamageLaser";
    /// <summary>
    /// Unlike the other tags, this one starts with a lowercase letter.
    /// </summary>
    public static readonly string UNIT_ALL_MANAGER = "unitAllManager";
}
}
