namespace Ralvizo
{
    /// <summary>
    /// Effect pool component; the type names the pool reached through EffectController&lt;EffectUnitContact1&gt;.
    /// </summary>
    public class EffectUnitContact1 : EffectController<EffectUnitContact1>
    {
    }
}
