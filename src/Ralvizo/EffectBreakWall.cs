namespace Ralvizo
{
    /// <summary>
    /// Effect pool component; the type names the pool reached through EffectController&lt;EffectBreakWall&gt;.
    /// </summary>
    public class EffectBreakWall : EffectController<EffectBreakWall>
    {
    }
}
