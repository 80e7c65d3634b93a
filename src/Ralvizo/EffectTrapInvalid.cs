namespace Ralvizo
{
    /// <summary>
    /// Effect pool component; the type names the pool reached through EffectController&lt;EffectTrapInvalid&gt;.
    /// </summary>
    public class EffectTrapInvalid : EffectController<EffectTrapInvalid>
    {
    }
}
