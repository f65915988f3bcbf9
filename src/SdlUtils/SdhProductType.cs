/*
 * Describes one category by ID and two flags; the tests expect GetCategories to list a type only
 * when IsActive is true and BlockPOS is false.
 */
namespace SdlUtils
{
    public class SdhProductType
    {
        private int mProductTypeID;
        private bool mIsActive;
        private bool mBlockPOS;

        public int ProductTypeID
        {
            get { return mProductTypeID; }
            set { mProductTypeID = value; }
        }
        public bool IsActive
        {
            get { return mIsActive; }
            set { mIsActive = value; }
        }
        public bool BlockPOS
        {
            get { return mBlockPOS; }
            set { mBlockPOS = value; }
        }
    }
}
