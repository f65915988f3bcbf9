/*
 * Holds a product's ID, its active flag, its main category in ProductTypeID and its sub-category,
 * plus further category and sub-category slots numbered 2 to 5. The tests expect
 * ProductSequences.GetProducts to match a product by any of these slots. For example, a product
 * with ProductTypeID 9 but CategoryID5 1 and SubCategoryID5 11 is listed under category 1,
 * sub-category 11.
 */
namespace SdlUtils
{
    public class SdhProduct
    {
        private int mProductID;
        private bool mIsActive;
        private int mProductTypeID;
        private int mSubCategoryID;
        /// <summary>
        /// Unset slots stay 0, and callers pass -1 rather than 0 for no sub-category. In the tests,
        /// a product is listed under category 1 with -1 only when its matching slot has no
        /// sub-category set.
        /// </summary>
        private int mCategoryID2;
        private int mCategoryID3;
        private int mCategoryID4;
        private int mCategoryID5;
        private int mSubCategoryID2;
        private int mSubCategoryID3;
        private int mSubCategoryID4;
        private int mSubCategoryID5;

        public int ProductID
        {
            get { return mProductID; }
            set { mProductID = value; }
        }
        public bool IsActive
        {
            get { return mIsActive; }
            set { mIsActive = value; }
        }
        public int ProductTypeID
        {
            get { return mProductTypeID; }
            set { mProductTypeID = value; }
        }
        public int SubCategoryID
        {
            get { return mSubCategoryID; }
            set { mSubCategoryID = value; }
        }
        public int CategoryID2
        {
            get { return mCategoryID2; }
            set { mCategoryID2 = value; }
        }
        public int CategoryID3
        {
            get { return mCategoryID3; }
            set { mCategoryID3 = value; }
        }
        public int CategoryID4
        {
            get { return mCategoryID4; }
            set { mCategoryID4 = value; }
        }
        public int CategoryID5
        {
            get { return mCategoryID5; }
            set { mCategoryID5 = value; }
        }
        public int SubCategoryID2
        {
            get { return mSubCategoryID2; }
            set { mSubCategoryID2 = value; }
        }
        public int SubCategoryID3
        {
            get { return mSubCategoryID3; }
            set { mSubCategoryID3 = value; }
        }
        public int SubCategoryID4
        {
            get { return mSubCategoryID4; }
            set { mSubCategoryID4 = value; }
        }
        public int SubCategoryID5
        {
            get { return mSubCategoryID5; }
            set { mSubCategoryID5 = value; }
        }
    }
}
