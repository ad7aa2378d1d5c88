/*
 * Declares category updates and insert-or-update of one category's attribute list, each returning
 * a success flag.
 */
using System.Collections.Generic;

namespace GARVIDEX.GARVIRA.Data.Manager.IManagers
{
    internal interface ICategoryManager
    {
        bool UpdateCategory(ProductCategory categoryData);
        bool InsertOrUpdateCategoryAttributes(List<CategoryAttribute> listCategoryAttributes, int categoryId);
    }
}
