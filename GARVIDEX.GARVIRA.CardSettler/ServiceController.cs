/*
 * Logs and prints the version of the handler's assembly, waits for the database through
 * DataManagerProxy, then builds a MainProcessor and runs Process in an endless loop with a
 * configured sleep between passes. All the work happens inside the constructor, which never
 * returns normally. It ends only when an exception escapes, such as a missing required machine
 * setting while MainProcessor is built. That exception is logged before the constructor exits.
 */
namespace GARVIDEX.GARVIRA.CardSettler
{
    using System;
    using System.Reflection;
    using System.Threading;

    using log4net;
    using log4net.Ext.GARVIDEX;

    using GARVIDEX.GARVIRA.CardSettler.Properties;
    using GARVIDEX.GARVIRA.Data.Manager;

    public class ServiceController
    {
        private static readonly IAVTLog Log = GARVIDEXLogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod()
                                                                              .DeclaringType);

        public ServiceController(SettlementHandler pHandler)
        {
            Log.Enter("::ServiceController()");
            try
            {
                // The version comes from the assembly that defines the concrete handler type,
                // which may not be this assembly.
                string assVersion = GetAssemblyVersion(pHandler.GetType());
                Log.Info("================================================================================");
                Log.Info("GARVIDEX.GARVIRA.CardSettler");
                Log.Info("Assembly Version: " + assVersion);
                Log.Info("================================================================================");
                Console.WriteLine("===========================================");
                Console.WriteLine("         GARVIDEX.GARVIRA.CardSettler");
                Console.WriteLine("         Assembly Version: " + assVersion);
                Console.WriteLine("===========================================");
                Console.WriteLine();

                // Called before MainProcessor is built, because its constructor immediately reads
                // machine settings through the card manager proxy.
                DataManagerProxy.WaitForMySqlToStart(Settings.Default.TestConnection);

                // Periodicity of settlements in minutes
                TimeSpan sleepDuration = TimeSpan.FromMinutes(Settings.Default.SleepInterval);

                Log.Info("SleepDuration [" + sleepDuration + "]");
                MainProcessor processor = new MainProcessor(pHandler);
                // Process catches its own exceptions, so a failed pass only logs; the loop then
                // sleeps and runs again.
                do
                {
                    processor.Process();
                    Log.Info("Sleeping");
                    Thread.Sleep(sleepDuration);
                } while (true);
            }
            catch (Exception exc)
            {
                Log.Error("Caught Exception on Startup: [" + exc.Message + "]", exc);
                Log.Error("Inner Exception: [" + exc.InnerException + "]", exc);
            }
            finally
            {
                Log.Exit("::ServiceController()");
            }
        }

        private static string GetAssemblyVersion(Type pType)
        {
            return Assembly.GetAssembly(pType).GetName().Version.ToString();
        }
    }
}
