namespace Lorroren.SQLite
{
    /// <summary>
    /// What a storage is opened for; a storage for writing may be a file that does not exist yet.
    /// </summary>
    public enum StorageUsage
    {
        ForRead,
        ForWrite,
    }
}
