/*
 * Pairs a terminal ID with the categories it carries. Because it is a struct, a FirstOrDefault
 * miss yields ID 0 and a null list, which SubCategories checks through the ID.
 */
using System.Collections.Generic;

namespace SdlUtils
{
    public struct SdhTerminal
    {
        private int mPosTerminalID;
        private List<SdhCategoryStoragePrinter> mCategoryStoragePrinterList;

        public int PosTerminalID
        {
            get { return mPosTerminalID; }
            set { mPosTerminalID = value; }
        }
        public List<SdhCategoryStoragePrinter> CategoryStoragePrinterList
        {
            get { return mCategoryStoragePrinterList; }
            set { mCategoryStoragePrinterList = value; }
        }
    }
}
