namespace Ralvizo
{
    /// <summary>
    /// Effect pool component; the type names the pool reached through EffectController&lt;EffectUnitInvisible&gt;.
    /// </summary>
    public class EffectUnitInvisible : EffectController<EffectUnitInvisible>
    {
    }
}
