namespace Ralvizo
{
    /// <summary>
    /// Effect pool component; the type names the pool reached through EffectController&lt;EffectItemWarp&gt;.
    /// </summary>
    public class EffectItemWarp : EffectController<EffectItemWarp>
    {
    }
}
