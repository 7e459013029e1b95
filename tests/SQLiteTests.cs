/*
 * Builds a new SQLite database file, runs every public static field of SQLiteConstString as a
 * statement, then inserts one row and reads it back.
 */
using System.IO;
using SQLService;
using Xunit;

namespace IxlaRix.Tests
{
    public class SQLiteTests
    {
        [Fact]
        public void LoginCreatesDatabaseAndTablesHoldRows()
        {
            // The random folder gives each run a new file.
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "SQLite", "BussinessCard.sqlite");
            var service = new SQLiteService();
            Assert.True(service.CreateNewDB(path));
            service.Init("Data Source=" + path + ";Version=3");
            ISQLService sql = service;
            // GetFields returns only public fields; GetValue(null) reads them as static. The
            // string cast fails if a non-string field is added.
            foreach (var field in typeof(SQLiteConstString).GetFields())
                sql.ExecuteNonQuery((string)field.GetValue(null));

            Assert.True(sql.ExecuteNonQuery("INSERT INTO ts_card_info (card_id, card_message, folder_id) VALUES (7, 'hello', 6)"));
            // Query results come back in a table named "ds".
            var rows = sql.Query("SELECT card_message, folder_id FROM ts_card_info WHERE card_id = 7").Tables["ds"].Rows;

            Assert.Single(rows);
            Assert.Equal("hello", rows[0]["card_message"]);
            // SQLite returns COUNT(*) as a boxed long, so 1L is needed; a boxed int would not be
            // equal.
            Assert.Equal(1L, sql.ExecuteScalar("SELECT COUNT(*) FROM ts_card_info"));
        }
    }
}
