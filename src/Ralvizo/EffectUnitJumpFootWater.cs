namespace Ralvizo
{
    /// <summary>
    /// Effect pool component; the type names the pool reached through EffectController&lt;EffectUnitJumpFootWater&gt;.
    /// </summary>
    public class EffectUnitJumpFootWater : EffectController<EffectUnitJumpFootWater>
    {
    }
}
