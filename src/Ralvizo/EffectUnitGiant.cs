namespace Ralvizo
{
    /// <summary>
    /// Effect pool component; the type names the pool reached through EffectController&lt;EffectUnitGiant&gt;.
    /// </summary>
    public class EffectUnitGiant : EffectController<EffectUnitGiant>
    {
    }
}
