/*
 * Contract for raw SQL access: set a connection string, create a database file, run statements.
 */
using System.Data;

namespace SQLService
{
    public interface ISQLService
    {
        void Init(string connectionString);

        bool CreateNewDB(string path);

        bool ExecuteNonQuery(string sql);

        object ExecuteScalar(string sql);

        DataSet Query(string sql);
    }
}
