/*
 * Holds the one data context the managers share, and replaces it when it may be stale: after a
 * MySQL failure on submit and after running a script.
 */
using MySql.Data.MySqlClient;

namespace GARVIDEX.GARVIRA.Data.Manager
{
    internal class ContextHelper
    {
        internal static DataModelDataContext DataContext { get; private set; }

        static ContextHelper()
        {
            DataContext = new DataModelDataContext();
        }

        internal static void ReInitializeDataModel()
        {
            try
            {
                DataContext.Dispose();
            }
            catch
            {
            }
            DataContext = new DataModelDataContext();
        }

        internal static void SubmitChanges()
        {
            try
            {
                DataContext.SubmitChanges();
            }
            catch (MySqlException)
            {
                // Resetting before the rethrow discards the pending changes that failed, so the
                // next caller starts with an empty change set.
                ReInitializeDataModel();
                throw;
            }
        }

        internal static void ExecuteScript(string pFilePath, string pFileName)
        {
            DataContext.RunScript(pFilePath, pFileName);
            ReInitializeDataModel();
        }
    }
}
