/*
 * The constructor runs the service for its whole lifetime. It logs the version, waits for MySQL,
 * initializes the handler, and then loops forever, calling MainProcessor.Process and sleeping
 * between polls. A failed poll is logged and the loop goes on. A startup failure is logged and the
 * constructor returns without polling.
 */
using System;
using System.Reflection;

using GARVIDEX.GARVIRA.Data;
using GARVIDEX.GARVIRA.Data.Manager;
using GARVIDEX.GARVIRA.DataDownloader.Properties;
using log4net.Ext.GARVIDEX;

namespace GARVIDEX.GARVIRA.DataDownloader
{
    #region public class ServiceController

    public class ServiceController
    {
        private static readonly IAVTLog
            Log = GARVIDEXLogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region public ServiceController(pDownloadHandler)

        public ServiceController(DownloadHandler pHandler)
        {
            Log.Enter("::ServiceController()");

            try
            {
                Log.Info("================================================================================");
                Log.Info("GARVIDEX.GARVIRA.DataDownloader");
                Log.Info("Version: " + this.GetVersion());
                Log.Info("================================================================================");

                // This runs before InitializeHandler, which queries settings and attributes
                // through a DataManagerProxy.
                DataManagerProxy.WaitForMySqlToStart(testConnection: Settings.Default.TestConnection);

                // SleepInterval is read as minutes, so a value of 5 gives 00:05:00.
                TimeSpan sleepDuration = TimeSpan.FromMinutes(value: Settings.Default.SleepInterval);

                Log.Info("SleepDuration [" + sleepDuration + "]");

                pHandler.InitializeHandler();

                MainProcessor mp = new MainProcessor(pHandler: pHandler);

                // The loop has no exit, so once startup succeeds the constructor never returns.
                while(true)
                {
                    try
                    {
                        mp.Process();
                    }
                    catch(Exception ex)
                    {
                        Log.Error("Caught Exception on Poll: [" + ex.Message + "]");
                        Log.Error("Inner Exception: [" + ex.InnerException + "]");
                    }
                    finally
                    {
                        Log.Info("Sleeping");
                        System.Threading.Thread.Sleep(sleepDuration);
                    }
                }
            }
            catch(Exception ex)
            {
                Log.Error("Caught Exception on Startup: [" + ex.Message + "]");
                Log.Error("Inner Exception: [" + ex.InnerException + "]");
            }
            finally
            {
                Log.Exit("::ServiceController()");
            }
        }

        #endregion

        private string GetVersion()
        {
            // This uses the runtime type, so a derived class reports the version of its own
            // assembly.
            return Assembly.GetAssembly(this.GetType()).GetName().Version.ToString();
        }
    }

    #endregion

}
