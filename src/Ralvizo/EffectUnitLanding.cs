namespace Ralvizo
{
    /// <summary>
    /// Effect pool component; the type names the pool reached through EffectController&lt;EffectUnitLanding&gt;.
    /// </summary>
    public class EffectUnitLanding : EffectController<EffectUnitLanding>
    {
    }
}
