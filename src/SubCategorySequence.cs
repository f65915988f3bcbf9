/*
 * Stores one row of SdlDisplaySequenceSubCategory, which gives a subcategory a display position
 * for a terminal within a category. Save inserts when the key is zero or less: it first draws a
 * key from SdlSequence and keeps it on the object. Otherwise Save updates every column of the row
 * that has that key, and Delete removes the row by key. Each call opens and disposes its own
 * database handler and passes exceptions up unchanged.
 */
using System;
using DatabaseHandlers.DatabaseInterface;
using SdlUtils;
using System.Data;


namespace StockDisplaySequences
{
    public class SubCategorySequence
    {

        /// <summary>
        /// This is the row key, and values of zero or less mark an object that Save will insert
        /// rather than update.
        /// </summary>
        private int mSubCategoryDisplaySequenceID;
        private int mTerminalID;
        private int mCategoryID;
        private int mSubCategoryID;
        private int mDisplayIndex;

        public int DisplaySequenceSubCategoryID
        {
            get { return mSubCategoryDisplaySequenceID; }
            set { mSubCategoryDisplaySequenceID = value; }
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
        public int SubCategoryID
        {
            get { return mSubCategoryID; }
            set { mSubCategoryID = value; }
        }
        public int DisplayIndex
        {
            get { return mDisplayIndex; }
            set { mDisplayIndex = value; }
        }

        public SubCategorySequence()
        {
            initialise();
        }

        /// <summary>
        /// The -1 defaults make a new object count as unsaved and write -1 for any field left
        /// unset.
        /// </summary>
        private void initialise()
        {
            mSubCategoryDisplaySequenceID = -1;
            mTerminalID = -1;
            mCategoryID = -1;
            mSubCategoryID = -1;
            mDisplayIndex = -1;
        }

        public bool Save()
        {
            bool rval = false;
            try
            {
                string SQL = String.Empty;
                if (DisplaySequenceSubCategoryID <= 0)
                {
                    // The key is stored before the INSERT so the same value is bound below and
                    // kept on the object. For example, a returned 57 becomes both the row's key
                    // and this object's, and the next Save updates row 57.
                    mSubCategoryDisplaySequenceID = SdlSequence.GetNextValue("SdlDisplaySequenceSubCategory");
                    SQL = "INSERT INTO SdlDisplaySequenceSubCategory ( DisplaySequenceSubCategoryID,TerminalID,CategoryID,SubCategoryID,DisplayIndex) VALUES (  @DisplaySequenceSubCategoryID,@TerminalID,@CategoryID,@SubCategoryID,@DisplayIndex)";
                }
                else
                {
                    // All non-key columns are overwritten, so the object should hold the full row
                    // before saving.
                    SQL = "UPDATE SdlDisplaySequenceSubCategory SET TerminalID=@TerminalID,CategoryID=@CategoryID,SubCategoryID=@SubCategoryID,DisplayIndex=@DisplayIndex WHERE DisplaySequenceSubCategoryID=@DisplaySequenceSubCategoryID";
                }

                using (IDatabase dBase = DatabaseHandlers.DatabaseHandler.GetDatabaseHandler())
                {
                    dBase.CreateCommand(SQL);
                    dBase.AddParameter("@DisplaySequenceSubCategoryID", DbType.Int32, mSubCategoryDisplaySequenceID, ParameterDirection.Input);
                    dBase.AddParameter("@TerminalID", DbType.Int32, mTerminalID, ParameterDirection.Input);
                    dBase.AddParameter("@CategoryID", DbType.Int32, mCategoryID, ParameterDirection.Input);
                    dBase.AddParameter("@SubCategoryID", DbType.Int32, mSubCategoryID, ParameterDirection.Input);
                    dBase.AddParameter("@DisplayIndex", DbType.Int32, mDisplayIndex, ParameterDirection.Input);
                    // The result is true when at least one row was affected, and false when the
                    // key matches no row.
                    rval = dBase.ExecuteNonQuery() > 0;
                }
            }
            catch (Exception)
            {
                // The original exception is rethrown unchanged, so callers see the database error
                // itself.
                throw;
            }
            return rval;
        }

        public bool Delete()
        {
            bool rval = false;
            try
            {
                string SQL = "DELETE FROM SdlDisplaySequenceSubCategory WHERE DisplaySequenceSubCategoryID=@DisplaySequenceSubCategoryID";
                using (IDatabase dBase = DatabaseHandlers.DatabaseHandler.GetDatabaseHandler())
                {
                    dBase.CreateCommand(SQL);
                    // An object that was never saved still carries -1 as its key here.
                    dBase.AddParameter("@DisplaySequenceSubCategoryID", DbType.Int32, mSubCategoryDisplaySequenceID, ParameterDirection.Input);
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
