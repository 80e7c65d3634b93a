namespace Ralvizo
{
    /// <summary>
    /// Effect pool component; the type names the pool reached through EffectController&lt;EffectUnitJumpFootFire&gt;.
    /// </summary>
    public class EffectUnitJumpFootFire : EffectController<EffectUnitJumpFootFire>
    {
    }
}
