/*
 * Lists the cached sub-categories whose category is on the given terminal, in cache order. An
 * unknown terminal gives the struct default with ID 0, so an empty list comes back; a terminal
 * that is found must have a non-null category list.
 */
using System.Collections.Generic;
using System.Linq;

namespace SdlUtils
{
    public static class SubCategories
    {
        public static List<SubCategory> GetSubCategoriesOnTerminal(int pTerminalID)
        {
            List<SubCategory> rList = new List<SubCategory>();
            SdhTerminal Terminal = SdlCache.Terminals.FirstOrDefault(T => T.PosTerminalID == pTerminalID);
            if (Terminal.PosTerminalID > 0)
            {
                rList = SdlCache.SubCategories.Where(SC => Terminal.CategoryStoragePrinterList.Any(P => P.CategoryID == SC.ProductTypeID)).ToList();
            }
            return rList;
        }
    }
}
