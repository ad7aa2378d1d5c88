/*
 * Runs the updater's polling lifecycle inside a constructor. It logs a version banner, initializes
 * the supplied handler, and then repeatedly asks a MainProcessor built on that handler to process.
 * After each pass, the handler's reporting flags and the processor's failure flag decide between
 * two outcomes: sleep for the configured interval and retry, or launch the configured application
 * and end the process. An exception from a pass is logged and treated like a failed pass, while an
 * exception during setup is logged and the constructor returns.
 */
using log4net.Ext.GARVIDEX;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using GARVIDEX.GARVIRA.VersionUpdater.Properties;

namespace GARVIDEX.GARVIRA.VersionUpdater
{
    public class ServiceController
    {

        /// <summary>
        /// One logger is shared by all instances and named after the declaring type, which is found
        /// by reflection when the type initializes.
        /// </summary>
        private static readonly IAVTLog Log = GARVIDEXLogManager.GetLogger(MethodInfo.GetCurrentMethod()
            .DeclaringType);

        public ServiceController(NotifyHandler pHandler, string pDeploymentVersion)
        {
            Log.Enter("::ServiceController()");

            try
            {
                try
                {
                    // This is the version of the process's entry assembly, not of this class's
                    // assembly, and both banners show it beside the caller-supplied deployment
                    // version.
                    var assemblyVersion = Assembly.GetEntryAssembly().GetName().Version.ToString();
                    Log.Info("================================================================================");
                    Log.Info("GARVIDEX.GARVIRA.VersionUpdater");
                    Log.Info("Assembly Version: " + assemblyVersion);
                    Log.Info("Deployment Version: " + pDeploymentVersion);
                    Log.Info("================================================================================");

                    Console.WriteLine("===========================================");
                    Console.WriteLine("         GARVIDEX.GARVIRA.VersionUpdater");
                    Console.WriteLine("         Assembly Version: " + assemblyVersion);
                    Console.WriteLine("         Deployment Version: " + pDeploymentVersion);
                    Console.WriteLine("===========================================");
                    Console.WriteLine();

                    // SleepInterval is read as minutes, so a value of 5 becomes 00:05:00; that
                    // value is logged and reused for every retry sleep below.
                    var sleepDuration = TimeSpan.FromMinutes(Settings.Default.SleepInterval);
                    Log.Info("SleepDuration [" + sleepDuration + "]");

                    // The handler is initialized before the processor is built from it, and a
                    // failure here falls to the outer startup catch, so no polling happens.
                    pHandler.InitializeHandler();

                    var processor = new MainProcessor(pHandler);
                    while (true)
                    {
                        try
                        {
                            processor.Process();

                            // Pending reporting is checked before a failed pass, but both paths
                            // sleep the same duration and loop again, differing only in their log
                            // messages.
                            if (pHandler.IsWaitingForReportingUpdateFailed || pHandler.IsWaitingForReportingUpdateCompleted)
                            {
                                Log.Info("     Waiting For Reporting - Will Retry after sleeping");
                                Log.Info("         Sleeping");
                                Thread.Sleep(sleepDuration);
                            }
                            else if (processor.IsProcessFailed)
                            {
                                Log.Info("     Process Failed - Will Retry after sleeping");
                                Log.Info("         Sleeping");
                                Thread.Sleep(sleepDuration);
                            }
                            else
                            {
                                Log.Info("     Process Finished");
                                Log.Info("         Starting Application - " + Settings.Default.ApplicationToBeStartedOnExit);
                                try
                                {
                                    // A failed launch is only logged, so the process still exits
                                    // with code 0 afterward.
                                    Process.Start(Settings.Default.ApplicationToBeStartedOnExit);
                                }
                                catch (Exception e)
                                {
                                    Log.Error("Caught Exception on starting application: [" + e.Message + "]");
                                    Log.Error("Inner Exception: [" + e.InnerException + "]");
                                }
                                Log.Info("         Exiting");
                                Environment.Exit(0);
                            }
                        }
                        catch (Exception e)
                        {
                            // An exception from a pass is handled like a failed pass: it is
                            // logged, the loop sleeps, and then it polls again with the same
                            // processor.
                            Log.Error("Caught Exception on Poll: [" + e.Message + "]");
                            Log.Error("Inner Exception: [" + e.InnerException + "]");
                            Log.Info("     Will Retry after sleeping");
                            Log.Info("         Sleeping");
                            Thread.Sleep(sleepDuration);
                        }
                    }
                }
                catch (Exception e)
                {
                   // This is reached when setup before the loop throws; the constructor then
                   // returns after logging instead of polling.
                   Log.Error("Caught Exception on Startup: [" + e.Message + "]");
                   Log.Error("Inner Exception: [" + e.InnerException + "]");
                }
            }
            finally
            {
                Log.Exit("::ServiceController()");
            }
        }

        /// <summary>
        /// Returns the version of whichever assembly defines pType, unlike the entry-assembly
        /// version logged at startup.
        /// </summary>
        private string GetAssemblyVersion(Type pType)
        {
            return Assembly.GetAssembly(pType).GetName().Version.ToString();
        }
    }

    public enum ScriptExitCodes
    {
        OK = 0,
        SCRIPT_TIMEOUT = 1,
        SCRIPT_NOT_FOUND = 2
    }
}
