/*
 * Holds one category ID; a terminal lists these to name the categories it carries.
 */
namespace SdlUtils
{
    public class SdhCategoryStoragePrinter
    {
        private int mCategoryID;

        public int CategoryID
        {
            get { return mCategoryID; }
            set { mCategoryID = value; }
        }
    }
}
