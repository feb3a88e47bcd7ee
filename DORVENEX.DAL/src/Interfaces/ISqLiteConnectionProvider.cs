/*
 * Supplies the sqlite-net connection that each Repository uses and creates its table on.
 */
using SQLite;

namespace DORVENEX.DAL.Interfaces
{
    public interface ISqLiteConnectionProvider
    {
        SQLiteConnection GetConnection();
    }
}
