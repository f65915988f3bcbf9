/*
 * Lists the calls a data layer makes on one connection: set a command, add parameters and a
 * timeout, run it, read ids, then dispose.
 */
using System;
using System.Data;
using System.Data.Common;

namespace DatabaseHandlers.DatabaseInterface
{
    public interface IDatabase : IDisposable
    {
        void CreateCommand(string pSQL);
        void AddParameter(string pName, DbType pType, object pValue, ParameterDirection pDirection);
        void SetCommandTimeout(int pSeconds);
        DbDataReader ExecuteReader();
        int ExecuteNonQuery();
        int SQLGetId(DbDataReader pReader, int pOrdinal);
    }
}
