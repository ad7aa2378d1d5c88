/*
 * Writes product categories and their attribute lists into the shared data context. UpdateCategory
 * is an upsert keyed on ProductCategoryID. Attribute saving replaces a category's whole attribute
 * set by deleting the stored rows first and then inserting the given list. Both public methods log
 * failures and report them as false instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARVIDEX.GARVIRA.Data.Manager.IManagers;
using log4net.Ext.GARVIDEX;

namespace GARVIDEX.GARVIRA.Data.Manager.Managers
{
    internal class CategoryManager : ICategoryManager
    {
        public bool UpdateCategory(ProductCategory categoryData)
        {
            Log.Enter("                UpdateCategory()");

            try
            {
                // SingleOrDefault throws if more than one category has the ID, and the catch turns
                // that into a false return.
                var data =
                    ContextHelper.DataContext.ProductCategories.SingleOrDefault(p => p.ProductCategoryID == categoryData.ProductCategoryID);

                string logMsg;
                // A new category is inserted as the given object. An existing one only takes the
                // description, name and parent, so its other columns keep their stored values.
                if (data == null)
                {
                    ContextHelper.DataContext.ProductCategories.InsertOnSubmit(categoryData);
                    logMsg = "                 Record inserted into ProductCategory Table";
                }
                else
                {
                    data.CategoryDescription = categoryData.CategoryDescription;
                    data.CategoryName = categoryData.CategoryName;
                    data.ParentCategoryID = categoryData.ParentCategoryID;
                    logMsg = "                 [1] record updated in ProductCategory Table";
                }
                ContextHelper.SubmitChanges();

                Log.Info(logMsg);

                return true;
            }
            catch (Exception ex)
            {
                Log.Error("                    Caught Exception.");
                Log.Error("                    Message [" + ex.Message + "]", ex);
                Log.Error("                    InnerException [" + ex.InnerException + "]");

                return false;
            }
            finally
            {
                Log.Exit("             UpdateCategory()");
            }
        }


        public bool InsertOrUpdateCategoryAttributes(List<CategoryAttribute> listCategoryAttributes, int categoryId)
        {
            Log.Enter("                UpdateCategoryAttributes()");

            try
            {
                // The deletion is executed and the context reset before anything is inserted. A
                // failure while inserting or submitting therefore leaves the category with no
                // attributes and returns false.
                var deletedCount = DeleteCategoryAttributes(categoryId);
                Log.Info("                 [" + deletedCount + "] Record(s) deleted from Category Attribute Table");

                // Items are inserted as given, and categoryId only selects what is deleted, so
                // each item must already carry its own category. With three stored rows and a list
                // of two, the log reports three deleted and two inserted. An empty list just
                // clears the category.
                InsertCategoryAttributes(listCategoryAttributes);
                ContextHelper.SubmitChanges();

                Log.Info("                 [" + listCategoryAttributes.Count + "] Record(s) inserted into Category Attribute Table");

                return true;
            }
            catch (Exception ex)
            {
                Log.Error("                    Caught Exception.");
                Log.Error("                    Message [" + ex.Message + "]", ex);
                Log.Error("                    InnerException [" + ex.InnerException + "]");

                return false;
            }
            finally
            {
                Log.Exit("             UpdateCategoryAttributes()");
            }
        }


        private static void InsertCategoryAttributes(IEnumerable<CategoryAttribute> listCategoryAttributes )
        {
            ContextHelper.DataContext.CategoryAttributes.InsertAllOnSubmit(listCategoryAttributes);
        }

        private static int DeleteCategoryAttributes(int categoryId)
        {
            // The count is taken before the delete runs, so it is how many rows the delete is
            // expected to remove.
            var count = ContextHelper.DataContext.CategoryAttributes
                            .Count(p => p.CategoryID == categoryId);

            ContextHelper.DataContext.DeleteCategoryAttributes(categoryId);
            // Resetting afterwards drops any attribute entities the context cached before the
            // delete.
            ContextHelper.ReInitializeDataModel();

            return count;
        }

        private static readonly IAVTLog Log = GARVIDEXLogManager.GetLogger(typeof(CategoryManager));
    }
}
