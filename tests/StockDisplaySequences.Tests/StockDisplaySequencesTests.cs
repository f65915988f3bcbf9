/*
 * Checks the display-order classes end to end against a real SQLite file. The tests cover saving,
 * reading, updating and deleting orders for categories, sub-categories and products, the
 * cache-driven GetCategories, GetSubCategories and GetProducts, and OrderBySequence. xUnit builds
 * a new instance per test, so the constructor gives each case its own temporary database with the
 * schema loaded. It also resets SdlCache to one terminal carrying categories 1 to 4, with no
 * product types, products or sub-categories.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DatabaseHandlers;
using DatabaseHandlers.DatabaseInterface;
using SdlUtils;
using StockDisplaySequences;
using Xunit;

// SdlCache and DatabaseHandler.ConnectionString are static
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace StockDisplaySequences.Tests
{
    public class StockDisplaySequencesTests : IDisposable
    {
        private string mDbFile;

        public StockDisplaySequencesTests()
        {
            // The connection string must point at the new file before the handler opens; otherwise
            // the schema would go into whichever file was set before.
            mDbFile = UseFreshDatabase();
            using (IDatabase dBase = DatabaseHandler.GetDatabaseHandler())
            {
                dBase.CreateCommand(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "schema.sql")));
                dBase.ExecuteNonQuery();
            }
            SdlCache.Terminals = new List<SdhTerminal>
            {
                new SdhTerminal() { PosTerminalID = 1, CategoryStoragePrinterList = new[] { 1, 2, 3, 4 }.Select(C => new SdhCategoryStoragePrinter() { CategoryID = C }).ToList() }
            };
            SdlCache.ProductTypes = new List<SdhProductType>();
            SdlCache.Products = new List<SdhProduct>();
            SdlCache.SubCategories = new List<SubCategory>();
        }

        public void Dispose()
        {
            // Deletes only the constructor's file; a test that switches to another file removes
            // that file itself.
            File.Delete(mDbFile);
        }

        private static string UseFreshDatabase()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
            // Pooling=False lets disposing a handler close the file, so File.Delete can remove it
            // afterwards, and the GUID name keeps the files of different tests apart.
            DatabaseHandler.ConnectionString = "Data Source=" + file + ";Pooling=False";
            return file;
        }

        private static void SaveProducts(int pTerminalID, int pCategoryID, int pSubCategoryID, params int[] pProductIDs)
        {
            // DisplayIndex is each ID's position in the argument list, so SaveProducts(1, 1, 11,
            // 9, 8) saves 9 at index 0 and 8 at index 1.
            ProductSequences.SaveDisplaySequences(pProductIDs.Select((P, I) => new ProductSequence() { TerminalID = pTerminalID, CategoryID = pCategoryID, SubCategoryID = pSubCategoryID, ProductID = P, DisplayIndex = I }).ToList());
        }

        [Fact]
        public void CategoryOrderIsSavedReadAndDeletedPerTerminal()
        {
            // Rows get IDs in save order: 9 gets 1, 7 gets 2, and then 3 and 1 get 3 and 4. The
            // assertions expect the third save to leave only categories 1 and 3 for terminal 1,
            // replacing the earlier 7, while terminal 2 keeps 9.
            CategorySequences.SaveDisplaySequences(new List<CategorySequence> { new CategorySequence() { TerminalID = 2, CategoryID = 9, DisplayIndex = 0 } });
            CategorySequences.SaveDisplaySequences(new List<CategorySequence> { new CategorySequence() { TerminalID = 1, CategoryID = 7, DisplayIndex = 0 } });
            CategorySequences.SaveDisplaySequences(new List<CategorySequence>
            {
                new CategorySequence() { TerminalID = 1, CategoryID = 3, DisplayIndex = 1 },
                new CategorySequence() { TerminalID = 1, CategoryID = 1, DisplayIndex = 0 },
            });

            List<CategorySequence> saved = CategorySequences.GetDisplaySequence(1);
            Assert.Equal(new[] { 1, 3 }, saved.Select(S => S.CategoryID));
            // Rows come back by DisplayIndex, so category 1 (index 0, id 4) comes before category
            // 3 (index 1, id 3).
            Assert.Equal(new[] { 4, 3 }, saved.Select(S => S.DisplaySequenceCategoryID));
            // Saving the list just read must keep the same two rows in the same order, with no
            // duplicates added.
            Assert.True(CategorySequences.SaveDisplaySequences(saved));
            saved = CategorySequences.GetDisplaySequence(1);
            Assert.Equal(new[] { 1, 3 }, saved.Select(S => S.CategoryID));

            // Deleting one row leaves the other, and DeleteDisplaySequences(1) then clears
            // terminal 1 only.
            Assert.True(saved[0].Delete());
            Assert.Equal(new[] { 3 }, CategorySequences.GetDisplaySequence(1).Select(S => S.CategoryID));
            Assert.True(CategorySequences.DeleteDisplaySequences(1));
            Assert.Empty(CategorySequences.GetDisplaySequence(1));
            Assert.Equal(new[] { 9 }, CategorySequences.GetDisplaySequence(2).Select(S => S.CategoryID));
        }

        [Fact]
        public void SaveWithAnIdUpdatesThatRow()
        {
            // The first Save inserts the row and gives the item its DisplaySequenceCategoryID. The
            // second Save, with that ID set, must change the same row rather than add a new one.
            CategorySequence item = new CategorySequence() { TerminalID = 1, CategoryID = 3, DisplayIndex = 0 };
            Assert.True(item.Save());
            item.CategoryID = 4;
            Assert.True(item.Save());

            List<CategorySequence> saved = CategorySequences.GetDisplaySequence(1);
            Assert.Single(saved);
            Assert.Equal(4, saved[0].CategoryID);
            Assert.Equal(item.DisplaySequenceCategoryID, saved[0].DisplaySequenceCategoryID);
        }

        [Fact]
        public void SubCategoryOrderIsSavedReadAndDeletedPerTerminalAndCategory()
        {
            // Orders are kept per terminal and category: GetDisplaySequence(1, 1) returns 12 then
            // 11, while GetDisplaySequence(1) returns all three rows across both categories.
            SubCategorySequences.SaveDisplaySequences(new List<SubCategorySequence>
            {
                new SubCategorySequence() { TerminalID = 1, CategoryID = 1, SubCategoryID = 12, DisplayIndex = 0 },
                new SubCategorySequence() { TerminalID = 1, CategoryID = 1, SubCategoryID = 11, DisplayIndex = 1 },
            });
            SubCategorySequences.SaveDisplaySequences(new List<SubCategorySequence> { new SubCategorySequence() { TerminalID = 1, CategoryID = 2, SubCategoryID = 21, DisplayIndex = 0 } });

            List<SubCategorySequence> saved = SubCategorySequences.GetDisplaySequence(1, 1);
            Assert.Equal(new[] { 12, 11 }, saved.Select(S => S.SubCategoryID));
            Assert.Equal(3, SubCategorySequences.GetDisplaySequence(1).Count);
            // Moving 12 to index 2 puts it after 11 at index 1, so the reread order is 11, 12 and
            // saved[0] becomes 11.
            saved[0].DisplayIndex = 2;
            Assert.True(SubCategorySequences.SaveDisplaySequences(saved));
            saved = SubCategorySequences.GetDisplaySequence(1, 1);
            Assert.Equal(new[] { 11, 12 }, saved.Select(S => S.SubCategoryID));

            Assert.True(saved[0].Delete());
            Assert.Equal(new[] { 12 }, SubCategorySequences.GetDisplaySequence(1, 1).Select(S => S.SubCategoryID));
            Assert.True(SubCategorySequences.DeleteDisplaySequences(1, 1));
            Assert.Equal(new[] { 21 }, SubCategorySequences.GetDisplaySequence(1).Select(S => S.SubCategoryID));
        }

        [Fact]
        public void ProductOrderIsSavedReadAndDeletedPerTerminalCategoryAndSubCategory()
        {
            // Sub-categories 11 and 12 of category 1 hold separate orders, so deleting 11's rows
            // leaves 7 under 12.
            SaveProducts(1, 1, 11, 9, 8);
            SaveProducts(1, 1, 12, 7);

            List<ProductSequence> saved = ProductSequences.GetDisplaySequence(1, 1, 11);
            Assert.Equal(new[] { 9, 8 }, saved.Select(S => S.ProductID));
            Assert.True(ProductSequences.SaveDisplaySequences(saved));
            saved = ProductSequences.GetDisplaySequence(1, 1, 11);
            Assert.Equal(new[] { 9, 8 }, saved.Select(S => S.ProductID));

            Assert.True(saved[0].Delete());
            Assert.Equal(new[] { 8 }, ProductSequences.GetDisplaySequence(1, 1, 11).Select(S => S.ProductID));
            Assert.True(ProductSequences.DeleteDisplaySequences(1, 1, 11));
            Assert.Empty(ProductSequences.GetDisplaySequence(1, 1, 11));
            Assert.Equal(new[] { 7 }, ProductSequences.GetDisplaySequence(1, 1, 12).Select(S => S.ProductID));
        }

        [Fact]
        public void CategoryLevelProductOrderIsUntouchedByAnotherCategory()
        {
            // Category 2 is saved first with product 3. Category 1 must still read back 5, 2, 3,
            // 1, and OrderBySequence must turn the list 1, 2, 3, 5 into that order.
            SaveProducts(1, 2, -1, 3);
            SaveProducts(1, 1, -1, 5, 2, 3, 1);

            Assert.Equal(new[] { 5, 2, 3, 1 }, ProductSequences.GetDisplaySequence(1, 1, -1).Select(S => S.ProductID));
            List<SdhProduct> products = new[] { 1, 2, 3, 5 }.Select(P => new SdhProduct() { ProductID = P }).ToList();
            Assert.Equal(new[] { 5, 2, 3, 1 }, ProductSequences.OrderBySequence(1, 1, -1, products).Select(P => P.ProductID));
        }

        [Fact]
        public void GetCategoriesListsActiveUnblockedCategoriesOnTheTerminal()
        {
            // Of types 1 to 5, type 2 is inactive, type 3 is blocked and type 5 is not on terminal
            // 1, which leaves 1 and 4. The unknown terminal 9 gives an empty list.
            SdlCache.ProductTypes = new List<SdhProductType>
            {
                new SdhProductType() { ProductTypeID = 1, IsActive = true },
                new SdhProductType() { ProductTypeID = 2, IsActive = false },
                new SdhProductType() { ProductTypeID = 3, IsActive = true, BlockPOS = true },
                new SdhProductType() { ProductTypeID = 4, IsActive = true },
                new SdhProductType() { ProductTypeID = 5, IsActive = true },
            };

            Assert.Equal(new[] { 1, 4 }, CategorySequences.GetCategories(1).Select(C => C.ProductTypeID));
            Assert.Empty(CategorySequences.GetCategories(9));
        }

        [Fact]
        public void GetSubCategoriesListsTheCategorysSubCategoriesOnTheTerminal()
        {
            // Sub-categories come back in cache order, 11 before 12. Category 5 is not on terminal
            // 1 and terminal 9 does not exist, so both give empty lists.
            SdlCache.SubCategories = new List<SubCategory>
            {
                new SubCategory() { SubCategoryID = 11, ProductTypeID = 1 },
                new SubCategory() { SubCategoryID = 51, ProductTypeID = 5 },
                new SubCategory() { SubCategoryID = 12, ProductTypeID = 1 },
            };

            Assert.Equal(new[] { 11, 12 }, SubCategorySequences.GetSubCategories(1, 1).Select(SC => SC.SubCategoryID));
            Assert.Empty(SubCategorySequences.GetSubCategories(1, 5));
            Assert.Empty(SubCategorySequences.GetSubCategories(9, 1));
        }

        [Fact]
        public void GetProductsListsActiveProductsOfACategoryOrSubCategory()
        {
            SdlCache.SubCategories = new List<SubCategory> { new SubCategory() { SubCategoryID = 11, ProductTypeID = 1 } };
            // With sub-category 11, product 1 matches by its main slots and product 5 by slot 5,
            // while product 6 is left out as inactive. With -1, products 2 to 4 match through
            // slots 2 to 4 that have no sub-category, while products 1 and 5 are left out because
            // they have one. Category -1 gives nothing, and terminal 0 must throw
            // InvalidOperationException.
            SdlCache.Products = new List<SdhProduct>
            {
                new SdhProduct() { ProductID = 1, IsActive = true, ProductTypeID = 1, SubCategoryID = 11 },
                new SdhProduct() { ProductID = 2, IsActive = true, ProductTypeID = 9, CategoryID2 = 1 },
                new SdhProduct() { ProductID = 3, IsActive = true, ProductTypeID = 9, CategoryID3 = 1 },
                new SdhProduct() { ProductID = 4, IsActive = true, ProductTypeID = 9, CategoryID4 = 1 },
                new SdhProduct() { ProductID = 5, IsActive = true, ProductTypeID = 9, CategoryID5 = 1, SubCategoryID5 = 11 },
                new SdhProduct() { ProductID = 6, IsActive = false, ProductTypeID = 1, SubCategoryID = 11 },
                new SdhProduct() { ProductID = 7, IsActive = true, ProductTypeID = 2 },
            };

            Assert.Equal(new[] { 1, 5 }, ProductSequences.GetProducts(1, 1, 11).Select(P => P.ProductID));
            Assert.Equal(new[] { 2, 3, 4 }, ProductSequences.GetProducts(1, 1, -1).Select(P => P.ProductID));
            Assert.Empty(ProductSequences.GetProducts(1, -1, -1));
            Assert.Throws<InvalidOperationException>(() => ProductSequences.GetProducts(0, 1, -1));
        }

        [Fact]
        public void OrderBySequencePutsListsInTheSavedOrder()
        {
            // Saved items come first in saved order and the rest keep their input order.
            // Categories 1, 2, 4 become 4, 1, 2, sub-categories 11, 12 become 12, 11, and products
            // 1, 2, 3 become 3, 1, 2.
            CategorySequences.SaveDisplaySequences(new List<CategorySequence> { new CategorySequence() { TerminalID = 1, CategoryID = 4, DisplayIndex = 0 } });
            SubCategorySequences.SaveDisplaySequences(new List<SubCategorySequence> { new SubCategorySequence() { TerminalID = 1, CategoryID = 1, SubCategoryID = 12, DisplayIndex = 0 } });
            SaveProducts(1, 1, 12, 3, 1);

            List<SdhProductType> categories = new[] { 1, 2, 4 }.Select(C => new SdhProductType() { ProductTypeID = C }).ToList();
            Assert.Equal(new[] { 4, 1, 2 }, CategorySequences.OrderBySequence(1, categories).Select(C => C.ProductTypeID));
            List<SubCategory> subCategories = new[] { 11, 12 }.Select(SC => new SubCategory() { SubCategoryID = SC, ProductTypeID = 1 }).ToList();
            Assert.Equal(new[] { 12, 11 }, SubCategorySequences.OrderBySequence(1, 1, subCategories).Select(SC => SC.SubCategoryID));
            List<SdhProduct> products = new[] { 1, 2, 3 }.Select(P => new SdhProduct() { ProductID = P }).ToList();
            Assert.Equal(new[] { 3, 1, 2 }, ProductSequences.OrderBySequence(1, 1, 12, products).Select(P => P.ProductID));
        }

        [Fact]
        public void LoadingWithoutTheTablesThrows()
        {
            // Points the connection string at a new file without running the schema. Each load
            // then meets missing tables and must throw a plain Exception with its own message, and
            // the finally block removes that file even when an assertion fails.
            string emptyFile = UseFreshDatabase();
            try
            {
                Assert.Equal("Could not load Category Display Sequences", Assert.Throws<Exception>(() => CategorySequences.GetDisplaySequence(1)).Message);
                Assert.Equal("Could not load Sub-Category Display Sequences", Assert.Throws<Exception>(() => SubCategorySequences.GetDisplaySequence(1)).Message);
                Assert.Equal("Could not load Products Display Sequences", Assert.Throws<Exception>(() => ProductSequences.GetDisplaySequence(1, 1, -1)).Message);
            }
            finally
            {
                File.Delete(emptyFile);
            }
        }
    }
}
