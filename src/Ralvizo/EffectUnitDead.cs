namespace Ralvizo
{
    /// <summary>
    /// Effect pool component; the type names the pool reached through EffectController&lt;EffectUnitDead&gt;.
    /// </summary>
    public class EffectUnitDead : EffectController<EffectUnitDead>
    {
    }
}
