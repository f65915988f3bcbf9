/*
 * Stores one row of SdlDisplaySequenceCategory, which gives a category a display position on a
 * terminal. A new object starts with every field at -1. Save inserts when the key is zero or
 * negative: it first draws a key from SdlSequence and keeps it on the object. Otherwise Save
 * updates the row that has that key, and Delete removes the row by key. Each call opens and
 * disposes its own database handler, and any exception reaches the caller unchanged.
 */
using System;
using DatabaseHandlers.DatabaseInterface;
using SdlUtils;
using System.Data;


namespace StockDisplaySequences
{
    public class CategorySequence
    {

        /// <summary>
        /// This is the row key, and any value of zero or less marks an object that has not been
        /// inserted yet.
        /// </summary>
        private int mCategoryDisplaySequenceID;
        private int mCategoryID;
        private int mTerminalID;
        private int mDisplayIndex;

        public int DisplaySequenceCategoryID
        {
            get { return mCategoryDisplaySequenceID; }
            set { mCategoryDisplaySequenceID = value; }
        }

        public int TerminalID
        {
            get { return mTerminalID; }
            set { mTerminalID = value; }
        }
        public int CategoryID
        {
            get { return mCategoryID; }
            set { mCategoryID = value; }
        }
        public int DisplayIndex
        {
            get { return mDisplayIndex; }
            set { mDisplayIndex = value; }
        }

        public CategorySequence()
        {
            initialise();
        }

        /// <summary>
        /// The -1 defaults make a fresh object count as unsaved, because Save only inserts when the
        /// key is zero or less.
        /// </summary>
        private void initialise()
        {
            mCategoryDisplaySequenceID = -1;
            mTerminalID = -1;
            mCategoryID = -1;
            mDisplayIndex = -1;
        }

        public bool Save()
        {
            bool rval = false;
            try
            {
                string SQL = String.Empty;
                if (DisplaySequenceCategoryID <= 0)
                {
                    // The key is stored before the INSERT so the same value is bound to
                    // @DisplaySequenceCategoryID and stays on the object. For example, if
                    // GetNextValue returns 42, the row is inserted with key 42 and a later Save
                    // runs the UPDATE for 42.
                    mCategoryDisplaySequenceID = SdlSequence.GetNextValue("SdlDisplaySequenceCategory");
                    SQL = "INSERT INTO SdlDisplaySequenceCategory ( DisplaySequenceCategoryID,TerminalID,CategoryID,DisplayIndex) VALUES (  @DisplaySequenceCategoryID,@TerminalID,@CategoryID,@DisplayIndex)";
                }
                else
                {
                    SQL = "UPDATE SdlDisplaySequenceCategory SET TerminalID=@TerminalID,CategoryID=@CategoryID,DisplayIndex=@DisplayIndex WHERE DisplaySequenceCategoryID=@DisplaySequenceCategoryID";
                }

                using (IDatabase dBase = DatabaseHandlers.DatabaseHandler.GetDatabaseHandler())
                {
                    dBase.CreateCommand(SQL);
                    dBase.AddParameter("@DisplaySequenceCategoryID", DbType.Int32, mCategoryDisplaySequenceID, ParameterDirection.Input);
                    dBase.AddParameter("@TerminalID", DbType.Int32, mTerminalID, ParameterDirection.Input);
                    dBase.AddParameter("@CategoryID", DbType.Int32, mCategoryID, ParameterDirection.Input);
                    dBase.AddParameter("@DisplayIndex", DbType.Int32, mDisplayIndex, ParameterDirection.Input);
                    // The result is true only when at least one row was affected, so an UPDATE
                    // whose key matches no row returns false rather than throwing.
                    rval = dBase.ExecuteNonQuery() > 0;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return rval;
        }

        public bool Delete()
        {
            bool rval = false;
            try
            {
                string SQL = "DELETE FROM SdlDisplaySequenceCategory WHERE DisplaySequenceCategoryID=@DisplaySequenceCategoryID";
                using (IDatabase dBase = DatabaseHandlers.DatabaseHandler.GetDatabaseHandler())
                {
                    dBase.CreateCommand(SQL);
                    // The row is deleted by key only, and an object that was never saved still
                    // carries -1 here.
                    dBase.AddParameter("@DisplaySequenceCategoryID", DbType.Int32, mCategoryDisplaySequenceID, ParameterDirection.Input);
                    rval = dBase.ExecuteNonQuery() > 0;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return rval;
        }
    }
}
