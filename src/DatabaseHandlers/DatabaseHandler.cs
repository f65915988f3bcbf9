/*
 * Wraps one open SQLite connection and one current command behind IDatabase. GetDatabaseHandler
 * opens a new connection from the static connection string, so changing ConnectionString only
 * affects handlers made afterwards. Callers must call CreateCommand before AddParameter,
 * SetCommandTimeout or either Execute method, since those use the command it sets. Dispose then
 * closes the command and the connection.
 */
using System;
using System.Data;
using System.Data.Common;
using DatabaseHandlers.DatabaseInterface;
using Microsoft.Data.Sqlite;

namespace DatabaseHandlers
{
    public class DatabaseHandler : IDatabase
    {
        private static string mConnectionString = "Data Source=Sdl.db";
        private SqliteConnection mConnection;
        private SqliteCommand mCommand;

        public static string ConnectionString
        {
            get { return mConnectionString; }
            set { mConnectionString = value; }
        }

        public static IDatabase GetDatabaseHandler()
        {
            DatabaseHandler handler = new DatabaseHandler();
            handler.mConnection = new SqliteConnection(mConnectionString);
            handler.mConnection.Open();
            return handler;
        }

        public void CreateCommand(string pSQL)
        {
            // Each call replaces the current command, so parameters added earlier are not carried
            // over.
            mCommand = mConnection.CreateCommand();
            mCommand.CommandText = pSQL;
        }

        public void AddParameter(string pName, DbType pType, object pValue, ParameterDirection pDirection)
        {
            SqliteParameter param = mCommand.CreateParameter();
            param.ParameterName = pName;
            param.DbType = pType;
            param.Value = pValue;
            param.Direction = pDirection;
            mCommand.Parameters.Add(param);
        }

        public void SetCommandTimeout(int pSeconds)
        {
            mCommand.CommandTimeout = pSeconds;
        }

        public DbDataReader ExecuteReader()
        {
            return mCommand.ExecuteReader();
        }

        public int ExecuteNonQuery()
        {
            return mCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Returns -1 for a NULL column and otherwise converts the value. SQLite integers arrive as
        /// 64-bit, so a value above int.MaxValue makes Convert.ToInt32 throw OverflowException.
        /// </summary>
        public int SQLGetId(DbDataReader pReader, int pOrdinal)
        {
            if (pReader.IsDBNull(pOrdinal))
                return -1;
            return Convert.ToInt32(pReader.GetValue(pOrdinal));
        }

        public void Dispose()
        {
            if (mCommand != null)
                mCommand.Dispose();
            mConnection.Dispose();
        }
    }
}
