/*
 * Runs raw SQL against SQLite through ISQLService, keeping the connection string in a static field
 * set by Init. CreateNewDB makes the database file and its folder. ExecuteNonQuery, ExecuteScalar
 * and Query each open a fresh connection per call, so Init must come first. Query and
 * ExecuteNonQuery log SQLite errors before rethrowing.
 */
using System;
using System.Data.SQLite;
using System.Data;
using System.IO;
using MToolkit.Log;

namespace SQLService
{
    public class SQLiteService:ISQLService
    {
        #region
        /// <summary>
        /// Because it is static, one Init call affects every instance; it stays null until Init
        /// runs.
        /// </summary>
        public static string ConnectionString;
        /// <summary>
        /// 创建数据库
        /// </summary>
        public bool CreateNewDB(string path)
        {
            try
            {
                if (!Directory.Exists(Path.GetDirectoryName(path)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                }
                // CreateFile writes an empty database file, replacing any file already at the
                // path.
                SQLiteConnection.CreateFile(path);
                return true;
            }
            catch (Exception e)
            {
                // Any failure reaches the caller as a plain Exception whose message is the
                // original stack trace text.
                throw new Exception(e.StackTrace);
            }
        }

        /// <summary>
        /// 初始化数据库
        /// </summary>
        /// <param name="connectionString"></param>
        public void Init(string connectionString)
        {
            ConnectionString = connectionString;
        }
        #endregion



        /// <summary>
        /// 执行非查询语句（insert、delete、update等）
        /// </summary>
        /// <param name="sql"></param>
        bool ISQLService.ExecuteNonQuery(string sql)
        {
            // Implemented explicitly, so it is callable only through an ISQLService reference.
            try
            {
                using (var conn = new SQLiteConnection(ConnectionString))
                {
                    conn.Open();
                    using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
                    {
                        // Returns true only when exactly one row changed, so an UPDATE matching
                        // three rows, or none, returns false.
                        return cmd.ExecuteNonQuery() == 1;
                    }
                }
            }
            catch (SQLiteException e)
            {
                LogHelper.LogInfo("sqlite execute:" + e.Message);
                // The exception is rethrown with only the message, so the original stack trace is
                // not carried along.
                throw new SQLiteException(e.Message);
            }
        }

        /// <summary>
        /// 查询返回第一行第一列
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        object ISQLService.ExecuteScalar(string sql)
        {
            try
            {
                using (var conn = new SQLiteConnection(ConnectionString))
                {
                    conn.Open();
                    using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
                    {
                        return cmd.ExecuteScalar();
                    }
                }
            }
            catch (SQLiteException e)
            {
                throw new SQLiteException(e.Message);
            }

        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        DataSet ISQLService.Query(string sql)
        {
            try
            {
                DataSet ds = new DataSet();
                using (var conn = new SQLiteConnection(ConnectionString))
                {
                    conn.Open();
                    SQLiteDataAdapter adapter = new SQLiteDataAdapter(sql, conn);
                    // Results land in a table named "ds". Fill reads everything before the
                    // connection closes, so the returned DataSet stays usable.
                    adapter.Fill(ds, "ds");
                    return ds;
                }
            }
            catch (SQLiteException e)
            {
                LogHelper.LogInfo("sqlite query:" + e.Message);
                throw new SQLiteException(e.Message);
            }
        }
    }
}
