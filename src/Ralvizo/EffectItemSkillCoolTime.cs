namespace Ralvizo
{
    /// <summary>
    /// Effect pool component; the type names the pool reached through EffectController&lt;EffectItemSkillCoolTime&gt;.
    /// </summary>
    public class EffectItemSkillCoolTime : EffectController<EffectItemSkillCoolTime>
    {
    }
}
