/*
 * Handles a terminal's whole category display order rather than single rows. GetDisplaySequence
 * reads the terminal's saved rows sorted by DisplayIndex. SaveDisplaySequences replaces them by
 * deleting the terminal's rows and inserting each item anew. OrderBySequence sorts product types
 * by the list it reads, and GetCategories picks the product types a terminal offers from the
 * in-memory SdlCache. Only the save and delete paths write to the database.
 */
using System;
using System.Collections.Generic;
using DatabaseHandlers.DatabaseInterface;
using SdlUtils;
using System.Linq;

namespace StockDisplaySequences
{
    public class CategorySequences
    {

        public static List<CategorySequence> GetDisplaySequence(int pTerminalID)
        {
            List<CategorySequence> rList = new List<CategorySequence>();
            try
            {
                string SQL = " SELECT DisplaySequenceCategoryID,TerminalID,CategoryID,DisplayIndex FROM SdlDisplaySequenceCategory WHERE TerminalID=@TerminalID ORDER BY DisplayIndex ASC";
                using (IDatabase dBase = DatabaseHandlers.DatabaseHandler.GetDatabaseHandler())
                {
                    dBase.CreateCommand(SQL);
                    dBase.AddParameter("@TerminalID", System.Data.DbType.Int32, pTerminalID, System.Data.ParameterDirection.Input);
                    dBase.SetCommandTimeout(0);
                    using (System.Data.Common.DbDataReader reader = dBase.ExecuteReader())
                    {
                        while(reader.Read())
                        {
                            // Columns are read by position. The initializer runs in order, so idx
                            // takes 0, 1, 2 and 3 for ID, TerminalID, CategoryID and DisplayIndex,
                            // and the SELECT list must keep that order.
                            int idx = 0;
                            CategorySequence item = new CategorySequence()
                            {
                                DisplaySequenceCategoryID = dBase.SQLGetId(reader, idx),
                                TerminalID = dBase.SQLGetId(reader,++idx),
                                CategoryID = dBase.SQLGetId(reader, ++idx),
                                DisplayIndex = dBase.SQLGetId(reader, ++idx),
                            };
                            rList.Add(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Could not load Category Display Sequences",ex);
            }
            return rList;
        }

        public static bool SaveDisplaySequences(List<CategorySequence> pCategories)
        {
            try
            {
                // A null or empty list writes nothing and returns false, because there is no first
                // item to take the terminal from.
                if (pCategories == null || pCategories.Count <= 0)
                    return false;
                // Only the first item's TerminalID decides which rows are removed, so the list is
                // expected to hold one terminal's categories.
                DeleteDisplaySequences(pCategories[0].TerminalID);
                foreach (var item in pCategories)
                {
                    // Resetting the key makes Save insert a new row with a fresh key, since the
                    // old rows were just deleted and an UPDATE would change nothing. DisplayIndex
                    // is stored as each item carries it. Save's result is ignored, so true only
                    // means no exception was raised.
                    item.DisplaySequenceCategoryID = -1;
                    item.Save();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Could not save Category Display Sequences",ex);
            }
            return true;
        }

        public static bool DeleteDisplaySequences(int pTerminalID)
        {
            bool rval = false;
            try
            {
                string SQL = " DELETE FROM SdlDisplaySequenceCategory WHERE TerminalID=@TerminalID";
                using (IDatabase dBase = DatabaseHandlers.DatabaseHandler.GetDatabaseHandler())
                {
                    dBase.CreateCommand(SQL);
                    dBase.AddParameter("@TerminalID", System.Data.DbType.Int32, pTerminalID, System.Data.ParameterDirection.Input);
                    rval = dBase.ExecuteNonQuery() > 0;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return rval;
        }

        public static List<SdhProductType> GetCategories(int pTerminalID)
        {
            List<SdhProductType> rList = new List<SdhProductType>();
            SdhTerminal Terminal = SdlCache.Terminals.FirstOrDefault(T => T.PosTerminalID == pTerminalID);
            // A terminal whose PosTerminalID is not positive yields an empty list.
            if (Terminal.PosTerminalID > 0)
            {
                // Keeps product types that are active, not BlockPOS, and listed in the terminal's
                // CategoryStoragePrinterList.
                rList = SdlCache.ProductTypes.Where(C => C.IsActive && !C.BlockPOS && Terminal.CategoryStoragePrinterList.Any(P => P.CategoryID == C.ProductTypeID)).ToList();
            }
            return rList;
        }

        public static List<SdhProductType> OrderBySequence(int pTerminalID, List<SdhProductType> pProductTypes)
        {
            List<CategorySequence> Sequence = GetDisplaySequence(pTerminalID);
            return pProductTypes.OrderBy(PT =>
                                {
                                    // The sort key is the category's position in the saved
                                    // sequence. Categories not in it get Sequence.Count, so they
                                    // come after all listed ones and keep their input order,
                                    // because OrderBy is stable. For example, sequence [7, 3] with
                                    // input [3, 5, 7] gives keys 1, 2, 0 and the result [7, 3, 5].
                                    int Index = Sequence.FindIndex(S => S.CategoryID == PT.ProductTypeID);
                                    if (Index == -1)
                                        Index = Sequence.Count;
                                    return Index;
                                }).ToList();
        }
    }
}
