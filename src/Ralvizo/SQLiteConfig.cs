/*
 * Uses the Lorroren SQLite default settings with nothing overridden.
 */
namespace Ralvizo
{
    public class SQLiteConfig : Lorroren.SQLite.SQLiteConfigDefault
    {
    }
}
