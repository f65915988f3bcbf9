/*
 * Stores one row of SdlDisplaySequenceProduct, which places a product at a display position for a
 * terminal within a category and subcategory. A new object has every field at -1. Save inserts
 * when the key is zero or less, using a key drawn from SdlSequence that it keeps on the object;
 * otherwise it updates the row by key. Delete removes the row by key. Each call opens and disposes
 * its own database handler and lets exceptions through unchanged.
 */
using System;
using DatabaseHandlers.DatabaseInterface;
using SdlUtils;
using System.Data;


namespace StockDisplaySequences
{
    public class ProductSequence
    {

        /// <summary>
        /// This is the row key, and any value of zero or less means the object has not been
        /// inserted yet.
        /// </summary>
        private int mProductsDisplaySequenceID;
        private int mTerminalID;
        private int mCategoryID;
        /// <summary>
        /// Together with CategoryID and TerminalID, this forms the group that ProductSequences
        /// reads and replaces as a whole.
        /// </summary>
        private int mSubCategoryID;
        private int mProductID;
        private int mDisplayIndex;

        public int DisplaySequenceProductID
        {
            get { return mProductsDisplaySequenceID; }
            set { mProductsDisplaySequenceID = value; }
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
        public int ProductID
        {
            get { return mProductID; }
            set { mProductID = value; }
        }
        public int DisplayIndex
        {
            get { return mDisplayIndex; }
            set { mDisplayIndex = value; }
        }

        public ProductSequence()
        {
            initialise();
        }

        /// <summary>
        /// All fields start at -1, so a fresh object is treated as unsaved and any field left unset
        /// is written as -1 rather than 0.
        /// </summary>
        private void initialise()
        {
            mProductsDisplaySequenceID = -1;
            mTerminalID = -1;
            mCategoryID = -1;
            mSubCategoryID = -1;
            mProductID = -1;
            mDisplayIndex = -1;
        }

        public bool Save()
        {
            bool rval = false;
            try
            {
                string SQL = String.Empty;
                if (DisplaySequenceProductID <= 0)
                {
                    // The key is assigned before the INSERT so the parameter below and the object
                    // share it. After a successful insert, calling Save again runs the UPDATE.
                    mProductsDisplaySequenceID = SdlSequence.GetNextValue("SdlDisplaySequenceProduct");
                    SQL = "INSERT INTO SdlDisplaySequenceProduct ( DisplaySequenceProductID,TerminalID,CategoryID,SubCategoryID,ProductID,DisplayIndex) VALUES (  @DisplaySequenceProductID,@TerminalID,@CategoryID,@SubCategoryID,@ProductID,@DisplayIndex)";
                }
                else
                {
                    // Every column except the key is overwritten, so an object built with only
                    // some fields set writes its -1 defaults into the others.
                    SQL = "UPDATE SdlDisplaySequenceProduct SET TerminalID=@TerminalID,CategoryID=@CategoryID,SubCategoryID=@SubCategoryID,ProductID=@ProductID,DisplayIndex=@DisplayIndex WHERE DisplaySequenceProductID=@DisplaySequenceProductID";
                }

                using (IDatabase dBase = DatabaseHandlers.DatabaseHandler.GetDatabaseHandler())
                {
                    dBase.CreateCommand(SQL);
                    dBase.AddParameter("@DisplaySequenceProductID", DbType.Int32, mProductsDisplaySequenceID, ParameterDirection.Input);
                    dBase.AddParameter("@TerminalID", DbType.Int32, mTerminalID, ParameterDirection.Input);
                    dBase.AddParameter("@CategoryID", DbType.Int32, mCategoryID, ParameterDirection.Input);
                    dBase.AddParameter("@SubCategoryID", DbType.Int32, mSubCategoryID, ParameterDirection.Input);
                    dBase.AddParameter("@ProductID", DbType.Int32, mProductID, ParameterDirection.Input);
                    dBase.AddParameter("@DisplayIndex", DbType.Int32, mDisplayIndex, ParameterDirection.Input);
                    // The result is true when at least one row changed, and an UPDATE for a key
                    // with no matching row returns false.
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
                string SQL = "DELETE FROM SdlDisplaySequenceProduct WHERE DisplaySequenceProductID=@DisplaySequenceProductID";
                using (IDatabase dBase = DatabaseHandlers.DatabaseHandler.GetDatabaseHandler())
                {
                    dBase.CreateCommand(SQL);
                    // An object that was never saved still has -1 as its key here.
                    dBase.AddParameter("@DisplaySequenceProductID", DbType.Int32, mProductsDisplaySequenceID, ParameterDirection.Input);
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
