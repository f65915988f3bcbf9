namespace SdlUtils
{
    /// <summary>
    /// A sub-category is tied to a category only through ProductTypeID.
    /// </summary>
    public class SubCategory
    {
        private int mSubCategoryID;
        private int mProductTypeID;

        public int SubCategoryID
        {
            get { return mSubCategoryID; }
            set { mSubCategoryID = value; }
        }
        /// <summary>
        /// ID of the Category the Sub-Category belongs to
        /// </summary>
        public int ProductTypeID
        {
            get { return mProductTypeID; }
            set { mProductTypeID = value; }
        }
    }
}
