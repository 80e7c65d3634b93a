namespace Ralvizo
{
    /// <summary>
    /// Effect pool component; the type names the pool reached through EffectController&lt;EffectUnitContact2&gt;.
    /// </summary>
    public class EffectUnitContact2 : EffectController<EffectUnitContact2>
    {
    }
}
