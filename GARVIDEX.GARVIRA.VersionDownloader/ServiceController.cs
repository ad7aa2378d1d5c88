/*
 * Runs the whole lifetime of the downloader service inside the constructor. It logs and prints the
 * assembly and deployment versions, then calls the database wait with the test connection setting
 * and initializes the handler. After that it polls a MainProcessor in an endless loop. Exceptions
 * thrown during a poll are logged and swallowed, so polling continues. Between polls it sleeps one
 * minute while the handler is waiting to report a download result, and the configured interval
 * otherwise. The loop ends only when the processor reports IsRebooting, and startup exceptions are
 * logged without being rethrown, so construction returns normally either way.
 */
namespace GARVIDEX.GARVIRA.VersionDownloader
{
    using System;
    using System.Diagnostics;
    using System.Reflection;
    using System.Threading;

    using GARVIDEX.GARVIRA.Data.Manager;

    using log4net.Ext.GARVIDEX;
    using GARVIDEX.GARVIRA.VersionDownloader.Properties;

    public class ServiceController
    {
        #region  Static Fields
        private static readonly IAVTLog _log = GARVIDEXLogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion

        #region  Constructors and Destructors
        public ServiceController(DownloadHandler pHandler, string pDeploymentVersion)
        {
            _log.Enter("::ServiceController()");

            try
            {
                // Uses the assembly that defines the handler's runtime type, so a derived handler
                // from another assembly reports that assembly's version.
                string assemblyVersion = this.GetAssemblyVersion(pHandler.GetType());
                _log.Info("================================================================================");
                _log.Info("GARVIDEX.GARVIRA.VersionDownloader");
                _log.Info("Assembly Version: " + assemblyVersion);
                _log.Info("Deployment Version: " + pDeploymentVersion);
                _log.Info("================================================================================");


                Console.WriteLine("===========================================");
                Console.WriteLine("         GARVIDEX.GARVIRA.VersionDownloader");
                Console.WriteLine("         Assembly Version: " + assemblyVersion);
                Console.WriteLine("         Deployment Version: " + pDeploymentVersion);
                Console.WriteLine("===========================================");
                Console.WriteLine();

				// Runs before InitializeHandler and the first poll, so neither starts until this
				// call returns.
				DataManagerProxy.WaitForMySqlToStart(Settings.Default.TestConnection);

                // SleepInterval is read as minutes: a setting of 5 gives a pause of 00:05:00
                // between polls.
                TimeSpan sleepDuration = TimeSpan.FromMinutes(Settings.Default.SleepInterval);

                _log.Info("SleepDuration [" + sleepDuration + "]");

                pHandler.InitializeHandler();
                var processor = new MainProcessor(pHandler);

                while (true)
                {
                    try
                    {
                        processor.Process();

                        // Breaking here still runs the finally block, where the same IsRebooting
                        // check skips the sleep.
                        if (processor.IsRebooting)
                        {
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        _log.Error("Caught Exception on Poll: [" + ex.Message + "]");
                        // Concatenating a null inner exception yields empty brackets rather than
                        // throwing.
                        _log.Error("Inner Exception: [" + ex.InnerException + "]");
                    }
                    finally
                    {
                        if (!processor.IsRebooting)
                        {
                            _log.Info("Sleeping");
                            // Either reporting flag shortens the pause to one minute, whatever
                            // SleepInterval is set to.
                            if (pHandler.IsWaitingForReportingDownloadFailed ||
                                pHandler.IsWaitingForReportingDownloadCompleted)
                            {
                                _log.Info("     Waiting For Reporting");
                                _log.Info("         Sleeping for 1 Minute");
                                Thread.Sleep(TimeSpan.FromMinutes(1));
                            }
                            else
                                Thread.Sleep(sleepDuration);
                        }
                    }
                }

                _log.Info("     Process Finished");
                _log.Info("         Starting Application - " + Settings.Default.ApplicationToBeStartedOnExit);
                _log.Info("         Exiting");

            }
            catch (Exception ex)
            {
                _log.Error("Caught Exception on Startup: [" + ex.Message + "]");
                _log.Error("Inner Exception: [" + ex.InnerException + "]");
            }
            finally
            {
                _log.Exit("::ServiceController()");
            }
        }
        #endregion

        #region  Methods

        private string GetAssemblyVersion(Type pType)
        {
            // Returns the four-part version string, for example 1.2.0.0.
            return Assembly.GetAssembly(pType).GetName().Version.ToString();
        }
        #endregion
    }
}
