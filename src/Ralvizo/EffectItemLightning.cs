namespace Ralvizo
{
    /// <summary>
    /// Effect pool component; the type names the pool reached through EffectController&lt;EffectItemLightning&gt;.
    /// </summary>
    public class EffectItemLightning : EffectController<EffectItemLightning>
    {
    }
}
