/*
 * Runs the whole flow once against the default database file. It rebuilds the tables, fills
 * SdlCache with one terminal and a small stock tree, saves one display order at each level, and
 * prints the terminal's categories, sub-categories and products nested in that order. The cache
 * must be filled before the listing, since GetCategories, GetSubCategories and GetProducts read
 * it, while the saved orders live in the database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DatabaseHandlers;
using DatabaseHandlers.DatabaseInterface;
using SdlUtils;
using StockDisplaySequences;

namespace Example
{
    /// <summary>
    /// Does a calling program's part: makes the tables, fills SdlCache, saves display orders and lists a terminal's stock in them
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            // Sdl.db is the file that the default connection string opens, so deleting it first
            // makes each run start from an empty file instead of rows left by an earlier run.
            // File.Delete does not throw when the file is absent.
            File.Delete("Sdl.db");
            using (IDatabase dBase = DatabaseHandler.GetDatabaseHandler())
            {
                // Runs the whole schema.sql script, read from the program's base directory, as one
                // command before anything reads or saves sequences.
                dBase.CreateCommand(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "schema.sql")));
                dBase.ExecuteNonQuery();
            }

            // Terminal 1 carries categories 1 and 2, but only category 1 gets sub-categories, 11
            // and 12, and both products sit in sub-category 12.
            SdlCache.Terminals.Add(new SdhTerminal() { PosTerminalID = 1, CategoryStoragePrinterList = new List<SdhCategoryStoragePrinter>() { new SdhCategoryStoragePrinter() { CategoryID = 1 }, new SdhCategoryStoragePrinter() { CategoryID = 2 } } });
            SdlCache.ProductTypes.Add(new SdhProductType() { ProductTypeID = 1, IsActive = true });
            SdlCache.ProductTypes.Add(new SdhProductType() { ProductTypeID = 2, IsActive = true });
            SdlCache.SubCategories.Add(new SubCategory() { SubCategoryID = 11, ProductTypeID = 1 });
            SdlCache.SubCategories.Add(new SubCategory() { SubCategoryID = 12, ProductTypeID = 1 });
            SdlCache.Products.Add(new SdhProduct() { ProductID = 101, IsActive = true, ProductTypeID = 1, SubCategoryID = 12 });
            SdlCache.Products.Add(new SdhProduct() { ProductID = 102, IsActive = true, ProductTypeID = 1, SubCategoryID = 12 });

            // Each level gets one saved row at DisplayIndex 0 for terminal 1: category 2,
            // sub-category 12 of category 1, and product 102 in that sub-category.
            CategorySequences.SaveDisplaySequences(new List<CategorySequence>() { new CategorySequence() { TerminalID = 1, CategoryID = 2, DisplayIndex = 0 } });
            SubCategorySequences.SaveDisplaySequences(new List<SubCategorySequence>() { new SubCategorySequence() { TerminalID = 1, CategoryID = 1, SubCategoryID = 12, DisplayIndex = 0 } });
            ProductSequences.SaveDisplaySequences(new List<ProductSequence>() { new ProductSequence() { TerminalID = 1, CategoryID = 1, SubCategoryID = 12, ProductID = 102, DisplayIndex = 0 } });

            foreach (SdhProductType category in CategorySequences.OrderBySequence(1, CategorySequences.GetCategories(1)))
            {
                Console.WriteLine("Category " + category.ProductTypeID);
                foreach (SubCategory subCategory in SubCategorySequences.OrderBySequence(1, category.ProductTypeID, SubCategorySequences.GetSubCategories(1, category.ProductTypeID)))
                {
                    Console.WriteLine("  Sub-Category " + subCategory.SubCategoryID);
                    foreach (SdhProduct product in ProductSequences.OrderBySequence(1, category.ProductTypeID, subCategory.SubCategoryID, ProductSequences.GetProducts(1, category.ProductTypeID, subCategory.SubCategoryID)))
                        Console.WriteLine("    Product " + product.ProductID);
                }
            }
        }
    }
}
