namespace Ralvizo
{
    /// <summary>
    /// Effect pool component; the type names the pool reached through EffectController&lt;EffectHeartGet&gt;.
    /// </summary>
    public class EffectHeartGet : EffectController<EffectHeartGet>
    {
    }
}
