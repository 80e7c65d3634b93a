namespace Ralvizo
{
    /// <summary>
    /// Effect pool component; the type names the pool reached through EffectController&lt;EffectUnitJumpFootLight&gt;.
    /// </summary>
    public class EffectUnitJumpFootLight : EffectController<EffectUnitJumpFootLight>
    {
    }
}
