namespace Ralvizo
{
    /// <summary>
    /// Single or multiple draw: the slot type of GachaExecReq.
    /// </summary>
    public enum GachaExecType
    {
        Single = GachaCode.SingleType,
        Multiple = GachaCode.Multitype,
    }
}
