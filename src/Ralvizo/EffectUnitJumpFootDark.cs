namespace Ralvizo
{
    /// <summary>
    /// Effect pool component; the type names the pool reached through EffectController&lt;EffectUnitJumpFootDark&gt;.
    /// </summary>
    public class EffectUnitJumpFootDark : EffectController<EffectUnitJumpFootDark>
    {
    }
}
