namespace Ralvizo
{
    /// <summary>
    /// Effect pool component; the type names the pool reached through EffectController&lt;EffectUnitArearance&gt;.
    /// </summary>
    public class EffectUnitArearance : EffectController<EffectUnitArearance>
    {
    }
}
