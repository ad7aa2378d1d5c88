/*
 * Runs the uploader's service loop inside a constructor. It logs a version banner, waits on the
 * data manager's MySQL check and reads the poll interval from settings. It then initializes the
 * handler and calls MainProcessor.Process once per interval. An error in one poll is logged and
 * the loop goes on, while an error before the loop ends the constructor.
 */
using System;
using System.Reflection;

using GARVIDEX.GARVIRA.Data.Manager;
using GARVIDEX.GARVIRA.DataUploader.Properties;
using log4net.Ext.GARVIDEX;

namespace GARVIDEX.GARVIRA.DataUploader
{
    #region public class ServiceController

    public class ServiceController
    {
        /// <summary>
        /// Shared by every instance and named after this class, so all its log lines carry the same
        /// logger name.
        /// </summary>
        private static readonly IAVTLog
            Log = GARVIDEXLogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region public ServiceController(pHandler)

        /// <summary>
        /// Never returns normally: it uploads every SleepInterval minutes until the process ends,
        /// and returns only when startup throws.
        /// </summary>
        public ServiceController(UploadHandler pHandler)
        {
            Log.Enter("::ServiceController()");

            try
            {
                Log.Info("================================================================================");
                Log.Info("GARVIDEX.GARVIRA.DataUploader");
                Log.Info("Version: " + this.GetVersion());
                Log.Info("================================================================================");

                // Runs before the handler is initialized, so an exception here skips
                // initialization and the loop and goes straight to the startup catch.
                DataManagerProxy.WaitForMySqlToStart(Settings.Default.TestConnection);

                // SleepInterval counts minutes; for example, 5 gives 00:05:00 between the end of
                // one poll and the start of the next.
                TimeSpan sleepDuration = TimeSpan.FromMinutes(Settings.Default.SleepInterval);

                Log.Info("SleepDuration [" + sleepDuration + "]");

                // Initialized once, before MainProcessor is built around this handler and before
                // the first poll.
                pHandler.InitializeHandler();

                MainProcessor mp = new MainProcessor(pHandler);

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
                        // Sleeping in finally makes a failed poll wait the same interval as a
                        // successful one instead of retrying at once.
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
            return Assembly.GetAssembly(this.GetType()).GetName().Version.ToString();
        }
    }

    #endregion
}
