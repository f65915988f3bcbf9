/*
 * Each list starts empty and is shared by the whole process, so every caller sees what the last
 * one put there. The setters swap in a new list, as the tests do before each case, while Add
 * through a getter grows the current list, as the example does.
 */
using System.Collections.Generic;

namespace SdlUtils
{
    /// <summary>
    /// In-memory cache that the calling program fills
    /// </summary>
    public static class SdlCache
    {
        private static List<SdhTerminal> mTerminals = new List<SdhTerminal>();
        private static List<SdhProductType> mProductTypes = new List<SdhProductType>();
        private static List<SdhProduct> mProducts = new List<SdhProduct>();
        private static List<SubCategory> mSubCategories = new List<SubCategory>();

        public static List<SdhTerminal> Terminals
        {
            get { return mTerminals; }
            set { mTerminals = value; }
        }
        public static List<SdhProductType> ProductTypes
        {
            get { return mProductTypes; }
            set { mProductTypes = value; }
        }
        public static List<SdhProduct> Products
        {
            get { return mProducts; }
            set { mProducts = value; }
        }
        public static List<SubCategory> SubCategories
        {
            get { return mSubCategories; }
            set { mSubCategories = value; }
        }
    }
}
