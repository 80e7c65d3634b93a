namespace Ralvizo
{
    /// <summary>
    /// Effect pool component; the type names the pool reached through EffectController&lt;EffectUnitJumpFootWind&gt;.
    /// </summary>
    public class EffectUnitJumpFootWind : EffectController<EffectUnitJumpFootWind>
    {
    }
}
