using SQLite4Unity3d;

namespace Lorroren.SQLite
{
    /// <summary>
    /// Open flags and encryption key of the app's SQLite files (@see SQLiteConfigDefault.cs).
    /// </summary>
    public interface ISQLiteConfig
    {
        SQLiteOpenFlags OpenFlagsForRead { get; }
        SQLiteOpenFlags OpenFlagsForReadWrite { get; }
        string CryptoKey { get; }
    }
}
