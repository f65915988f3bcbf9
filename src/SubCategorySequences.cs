/*
 * Reads, deletes and rewrites per-terminal sub-category display sequences held in the
 * SdlDisplaySequenceSubCategory table, and uses them to sort sub-category lists.
 * GetDisplaySequence returns the rows ordered by DisplayIndex. SaveDisplaySequences clears the
 * rows for the terminal and category of the first entry, then saves each entry. OrderBySequence
 * loads a sequence and sorts sub-categories by their position in it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using System.Data;
using DatabaseHandlers.DatabaseInterface;
using DatabaseHandlers;
using SdlUtils;

namespace StockDisplaySequences
{
    /// <summary>
    /// Helper class for dealing with Sub-Category Display Sequences
    /// </summary>
    public class SubCategorySequences
    {
        /// <summary>
        /// Get Sub-Category Display Sequence for a Terminal and optionally Filtered for a specific Category
        /// </summary>
        /// <param name="pTerminalID">ID of Terminal</param>
        /// <param name="pCategoryID">ID of Category</param>
        /// <returns></returns>
        public static List<SubCategorySequence> GetDisplaySequence(int pTerminalID, int pCategoryID = -1)
        {
            List<SubCategorySequence> DisplaySequence = new List<SubCategorySequence>();
            try
            {

                // The CategoryID filter is appended only when pCategoryID is positive, so the
                // default -1 (or 0) returns every category's rows for the terminal; for example 3
                // adds the filter, 0 does not.
                string selectSql = " SELECT DisplaySequenceSubCategoryID,TerminalID,CategoryID,SubCategoryID,DisplayIndex FROM SdlDisplaySequenceSubCategory WHERE TerminalID=@TerminalID" + (pCategoryID > 0 ? " AND CategoryID=@CategoryID" : "") + " ORDER BY DisplayIndex ASC";
                using (IDatabase sqlDb = DatabaseHandler.GetDatabaseHandler())
                {
                    sqlDb.CreateCommand(selectSql);
                    sqlDb.AddParameter("@TerminalID", DbType.Int32, pTerminalID, ParameterDirection.Input);
                    // @CategoryID is bound whether or not the filter text was added to the SQL.
                    sqlDb.AddParameter("@CategoryID", DbType.Int32, pCategoryID, ParameterDirection.Input);
                    sqlDb.SetCommandTimeout(0);
                    using (DbDataReader dbR = sqlDb.ExecuteReader())
                    {
                        while (dbR.Read())
                        {
                            // Columns are read by position: ord starts at 0 and is
                            // pre-incremented, so the fields take columns 0 to 4 in SELECT order,
                            // and reordering the SELECT list would misassign them.
                            int ord = 0;
                            SubCategorySequence scs = new SubCategorySequence() {
                                DisplaySequenceSubCategoryID = sqlDb.SQLGetId(dbR, ord),
                                TerminalID = sqlDb.SQLGetId(dbR, ++ord),
                                CategoryID = sqlDb.SQLGetId(dbR, ++ord),
                                SubCategoryID = sqlDb.SQLGetId(dbR, ++ord),
                                DisplayIndex = sqlDb.SQLGetId(dbR, ++ord)
                            };
                            DisplaySequence.Add(scs);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // Any failure is wrapped with the original as the inner exception, so callers get
                // an exception rather than a partial list.
                throw new Exception("Could not load Sub-Category Display Sequences", ex);
            }
            return DisplaySequence;
        }

        /// <summary>
        /// Clear Old Sub-Category Display Sequences and Save a New Set
        /// </summary>
        /// <param name="pSubCategories"></param>
        /// <returns></returns>
        public static bool SaveDisplaySequences(List<SubCategorySequence> pSubCategories)
        {
            try
            {
                // A null or empty list returns false before any database work.
                if (pSubCategories == null || pSubCategories.Count <= 0) return false;
                // Terminal and category come from the first entry only; entries with other values
                // are still saved, but their old rows are not cleared.
                int terminalID = pSubCategories[0].TerminalID; int catId = pSubCategories[0].CategoryID;
                // A first entry with a CategoryID of zero or less clears every row for that
                // terminal.
                DeleteDisplaySequences(terminalID, catId);
                pSubCategories.ForEach(SS => {
                    // The ID is reset to -1 before Save because the row it referred to was removed
                    // by the delete above.
                    SS.DisplaySequenceSubCategoryID = -1;
                    SS.Save();
                });
            }
            catch (Exception ex)
            {
                throw new Exception("Could not save Sub-Category Display Sequences",ex);
            }
            // True is returned only after every entry is saved; save failures throw rather than
            // return false.
            return true;
        }

        /// <summary>
        /// Deletes all Sub-Category Display Sequences for a Terminal that is optionally filtered on a Category
        /// </summary>
        /// <param name="pTerminalID"></param>
        /// <param name="pCategoryID"></param>
        /// <returns></returns>
        public static bool DeleteDisplaySequences(int pTerminalID, int pCategoryID = -1)
        {
            bool Deleted = false;
            try
            {
                string deleteSql = " DELETE FROM SdlDisplaySequenceSubCategory WHERE TerminalID=@TerminalID" + (pCategoryID > 0 ? " AND CategoryID=@CategoryID" : "");
                using (IDatabase sqlDb = DatabaseHandler.GetDatabaseHandler())
                {
                    sqlDb.CreateCommand(deleteSql);
                    sqlDb.AddParameter("@TerminalID", DbType.Int32, pTerminalID, ParameterDirection.Input);
                    sqlDb.AddParameter("@CategoryID", DbType.Int32, pCategoryID, ParameterDirection.Input);
                    // Matching no rows gives false, not an error.
                    Deleted = sqlDb.ExecuteNonQuery() > 0;
                }
            }
            catch (Exception)
            {
                // A bare rethrow keeps the original stack trace.
                throw;
            }
            return Deleted;
        }

        /// <summary>
        /// Returns all the Sub-Categories on a Terminal for a specific Category
        /// </summary>
        /// <param name="pTerminalID"></param>
        /// <param name="pCategoryID"></param>
        /// <returns></returns>
        public static List<SubCategory> GetSubCategories(int pTerminalID, int pCategoryID)
        {
            // The category ID is matched against each sub-category's ProductTypeID.
            return SubCategories.GetSubCategoriesOnTerminal(pTerminalID).Where(SC => SC.ProductTypeID == pCategoryID).ToList();
        }

        /// <summary>
        /// Orders a List of Sub-Categories by their Display Sequence
        /// </summary>
        /// <param name="pTerminalID"></param>
        /// <param name="pCategoryID"></param>
        /// <param name="pSubCategories"></param>
        /// <returns></returns>
        public static List<SubCategory> OrderBySequence(int pTerminalID, int pCategoryID, List<SubCategory> pSubCategories)
        {
            // If pCategoryID is zero or less, the sequence spans all categories on the terminal.
            List<SubCategorySequence> sequence = GetDisplaySequence(pTerminalID, pCategoryID);
            return pSubCategories.OrderBy(C => {
                int index = sequence.FindIndex(S => S.SubCategoryID == C.SubCategoryID);
                // Sub-categories missing from the sequence get Count as their key, so they sort
                // after all listed ones and, as OrderBy is stable, keep their input order; for
                // sequence [7,3] and input 3,9,7 the keys are 1,2,0, giving 7,3,9.
                if (index == -1) index = sequence.Count;
                return index;
            }).ToList();
        }
    }
}
