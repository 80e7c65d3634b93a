namespace ValbeTec
{
    /// <summary>
    /// Severity of an entry. The values follow Android's log priorities, which native entries
    /// carry as ints.
    /// </summary>
    public enum LogLevel
    {
        Debug     = 3,
        Warning   = 5,
        Error     = 6,
        Assert    = 7,
        Exception = 8,
    }
}
