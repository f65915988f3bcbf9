/*
 * Reads, replaces and applies a terminal's product display order within one category and
 * subcategory, and picks the products to show from SdlCache. GetDisplaySequence loads the saved
 * rows for that exact group, sorted by DisplayIndex. SaveDisplaySequences deletes the group and
 * inserts each item again, and OrderBySequence sorts a product list by the loaded order.
 * GetProducts filters the cached active products through the five category and subcategory slots
 * that each product carries.
 */
using System;
using System.Collections.Generic;
using DatabaseHandlers.DatabaseInterface;
using SdlUtils;
using System.Linq;

namespace StockDisplaySequences
{
    public class ProductSequences
    {

        public static List<ProductSequence> GetDisplaySequence(int pTerminalID, int pCategoryID, int pSubCategoryID)
        {
            List<ProductSequence> rList = new List<ProductSequence>();
            try
            {
                // Category and subcategory must match exactly, so a list saved under a given
                // SubCategoryID is only found by passing that same value, including -1 or 0.
                string SQL = " SELECT DisplaySequenceProductID,TerminalID,CategoryID,SubCategoryID,ProductID,DisplayIndex FROM SdlDisplaySequenceProduct WHERE TerminalID=@TerminalID AND (CategoryID=@CategoryID AND SubCategoryID=@SubCategoryID) ORDER BY DisplayIndex ASC";
                using (IDatabase dBase = DatabaseHandlers.DatabaseHandler.GetDatabaseHandler())
                {
                    dBase.CreateCommand(SQL);
                    dBase.AddParameter("@TerminalID", System.Data.DbType.Int32, pTerminalID, System.Data.ParameterDirection.Input);
                    dBase.AddParameter("@CategoryID", System.Data.DbType.Int32, pCategoryID, System.Data.ParameterDirection.Input);
                    dBase.AddParameter("@SubCategoryID", System.Data.DbType.Int32, pSubCategoryID, System.Data.ParameterDirection.Input);
                    dBase.SetCommandTimeout(0);
                    using (System.Data.Common.DbDataReader reader = dBase.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Columns are read by position: idx runs from 0 to 5 through ID,
                            // TerminalID, CategoryID, SubCategoryID, ProductID and DisplayIndex,
                            // matching the order of the SELECT list.
                            int idx = 0;
                            ProductSequence item = new ProductSequence()
                            {
                                DisplaySequenceProductID = dBase.SQLGetId(reader, idx),
                                TerminalID = dBase.SQLGetId(reader, ++idx),
                                CategoryID = dBase.SQLGetId(reader, ++idx),
                                SubCategoryID = dBase.SQLGetId(reader, ++idx),
                                ProductID = dBase.SQLGetId(reader, ++idx),
                                DisplayIndex = dBase.SQLGetId(reader, ++idx),
                            };
                            rList.Add(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Could not load Products Display Sequences", ex);
            }
            return rList;
        }

        public static bool SaveDisplaySequences(List<ProductSequence> pProducts)
        {
            try
            {
                // Null or empty input returns false without touching the database.
                if (pProducts == null || pProducts.Count <= 0)
                    return false;
                // The delete group comes from the first item only, while each item is then
                // inserted with its own TerminalID, CategoryID and SubCategoryID.
                int terminalId = pProducts[0].TerminalID;
                int categoryId = pProducts[0].CategoryID;
                int subCategoryId = pProducts[0].SubCategoryID;
                DeleteDisplaySequences(terminalId, categoryId, subCategoryId);
                foreach (var item in pProducts)
                {
                    // Setting the key to -1 makes each Save insert a fresh row after the delete.
                    // Save's return value is ignored, so true only means no exception was raised.
                    item.DisplaySequenceProductID = -1;
                    item.Save();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Could not save Product Display Sequences", ex);
            }
            return true;
        }

        public static bool DeleteDisplaySequences(int pTerminalID, int pCategoryID, int pSubCategoryID)
        {
            bool rval = false;
            try
            {
                string SQL = " DELETE FROM SdlDisplaySequenceProduct WHERE TerminalID=@TerminalID AND CategoryID=@CategoryID  AND SubCategoryID=@SubCategoryID";
                using (IDatabase dBase = DatabaseHandlers.DatabaseHandler.GetDatabaseHandler())
                {
                    dBase.CreateCommand(SQL);
                    dBase.AddParameter("@TerminalID", System.Data.DbType.Int32, pTerminalID, System.Data.ParameterDirection.Input);
                    dBase.AddParameter("@CategoryID", System.Data.DbType.Int32, pCategoryID, System.Data.ParameterDirection.Input);
                    dBase.AddParameter("@SubCategoryID", System.Data.DbType.Int32, pSubCategoryID, System.Data.ParameterDirection.Input);
                    rval = dBase.ExecuteNonQuery() > 0;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return rval;
        }

        public static List<SdhProduct> GetProducts(int pTerminalID, int pCategoryID, int pSubCategoryID)
        {
            // A terminal ID of zero or less is an error rather than an empty result. Past this
            // check the terminal ID plays no part in the filtering.
            if (pTerminalID <= 0)
                throw new InvalidOperationException("pTerminalID must be specified");
            List<SdhProduct> rList = SdlUtils.SdlCache.Products.Where(P=>P.IsActive).ToList();
            // When both IDs are positive, a product matches if any of its five category slots
            // pairs with the subcategory slot of the same number. For example, CategoryID3 = 4
            // with SubCategoryID3 = 9 matches category 4, subcategory 9, even when ProductTypeID
            // differs. A category of zero or less, with or without a subcategory, returns an empty
            // list.
            if (pCategoryID > 0 && pSubCategoryID > 0)
            {
                rList = rList.Where(P => (P.ProductTypeID == pCategoryID && P.SubCategoryID == pSubCategoryID )
                                    || (P.CategoryID2 == pCategoryID && P.SubCategoryID2 == pSubCategoryID)
                                    || (P.CategoryID3 == pCategoryID && P.SubCategoryID3 == pSubCategoryID)
                                    || (P.CategoryID4 == pCategoryID && P.SubCategoryID4 == pSubCategoryID)
                                    || (P.CategoryID5 == pCategoryID && P.SubCategoryID5 == pSubCategoryID)).ToList();
            }
            else if (pCategoryID > 0)
            {
                // When only the category is given, this first keeps products that have the
                // category in any slot. It then drops those also placed in one of that category's
                // subcategories, leaving only products that sit in the category directly.
                rList = rList.Where(P => P.ProductTypeID == pCategoryID
                                    || P.CategoryID2 == pCategoryID
                                    || P.CategoryID3 == pCategoryID
                                    || P.CategoryID4 == pCategoryID
                                    || P.CategoryID5 == pCategoryID).ToList();

                // The loop runs over a copy because removing items from rList while enumerating it
                // would throw.
                foreach (SdhProduct P in rList.ToList())
                {
                    // A subcategory slot counts only when it is positive. Its parent category is
                    // looked up in SdlCache.SubCategories and compared with pCategoryID. For
                    // example, a product in category 4 with SubCategoryID2 = 9 is removed if
                    // subcategory 9 belongs to category 4, and kept if it belongs to category 6.
                    if ((P.SubCategoryID > 0                    && (SdlCache.SubCategories.First(SC => SC.SubCategoryID == P.SubCategoryID).ProductTypeID == pCategoryID))
                        || (P.SubCategoryID2 > 0                && (SdlCache.SubCategories.First(SC => SC.SubCategoryID == P.SubCategoryID2).ProductTypeID == pCategoryID))
                        || (P.SubCategoryID3 > 0                && (SdlCache.SubCategories.First(SC => SC.SubCategoryID == P.SubCategoryID3).ProductTypeID == pCategoryID))
                        || (P.SubCategoryID4 > 0                && (SdlCache.SubCategories.First(SC => SC.SubCategoryID == P.SubCategoryID4).ProductTypeID == pCategoryID))
                        || (P.SubCategoryID5 > 0                && (SdlCache.SubCategories.First(SC => SC.SubCategoryID == P.SubCategoryID5).ProductTypeID == pCategoryID)))
                        rList.Remove(P);
                }
            }
            else
                return new List<SdhProduct>();
            return rList;
        }

        public static List<SdhProduct> OrderBySequence(int pTerminalID, int pCategoryID, int pSubCategoryID, List<SdhProduct> pProducts)
        {
            List<ProductSequence> Sequence = GetDisplaySequence(pTerminalID, pCategoryID, pSubCategoryID);
            return pProducts.OrderBy(P => 
                                {
                                    // Products missing from the saved sequence get Sequence.Count,
                                    // so they follow the listed ones and keep their input order
                                    // because OrderBy is stable. For example, saved [12, 8] with
                                    // input [8, 30, 12] gives keys 1, 2, 0 and the result [12, 8,
                                    // 30].
                                    int Index = Sequence.FindIndex(S => S.ProductID == P.ProductID);
                                    if (Index == -1)
                                        Index = Sequence.Count;
                                    return Index;
                                }).ToList();
        }
    }
}
