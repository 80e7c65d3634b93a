namespace Ralvizo
{
    /// <summary>
    /// Effect pool component; the type names the pool reached through EffectController&lt;EffectUnitContact3&gt;.
    /// </summary>
    public class EffectUnitContact3 : EffectController<EffectUnitContact3>
    {
    }
}
