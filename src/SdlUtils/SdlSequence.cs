/*
 * Hands out the next number of a named counter kept in the SdlSequence table, opening its own
 * connection per call. The upsert inserts 1 for a new name and otherwise adds 1, so three calls
 * for one name return 1, 2 and 3. The result is -1 if no row or a NULL is read.
 */
using System.Data;
using System.Data.Common;
using DatabaseHandlers.DatabaseInterface;

namespace SdlUtils
{
    public static class SdlSequence
    {
        public static int GetNextValue(string pSequenceName)
        {
            int rval = -1;
            string SQL = "INSERT INTO SdlSequence (SequenceName,CurrentValue) VALUES (@SequenceName,1) ON CONFLICT(SequenceName) DO UPDATE SET CurrentValue=CurrentValue+1 RETURNING CurrentValue";
            using (IDatabase dBase = DatabaseHandlers.DatabaseHandler.GetDatabaseHandler())
            {
                dBase.CreateCommand(SQL);
                dBase.AddParameter("@SequenceName", DbType.String, pSequenceName, ParameterDirection.Input);
                using (DbDataReader reader = dBase.ExecuteReader())
                {
                    if (reader.Read())
                        rval = dBase.SQLGetId(reader, 0);
                }
            }
            return rval;
        }
    }
}
