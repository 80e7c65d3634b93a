namespace Ralvizo
{
    /// <summary>
    /// Effect pool component; the type names the pool reached through EffectController&lt;EffectContactWall&gt;.
    /// </summary>
    public class EffectContactWall : EffectController<EffectContactWall>
    {
    }
}
