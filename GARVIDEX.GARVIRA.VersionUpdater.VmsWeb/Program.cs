using System;
using System.Reflection;
using log4net;
using log4net.Ext.GARVIDEX;
using System.Windows.Forms;

namespace GARVIDEX.GARVIRA.VersionUpdater.VmsWeb
{
    class Program
    {
        #region Member Data

        static IAVTLog _log;
        static readonly string _deployVersion = "";

        #endregion

        #region MainLine

        static void Main(string[] args)
        {
            // log4net must be configured before the logger is fetched, or the early Enter calls
            // are not written.
            log4net.Config.XmlConfigurator.Configure();

            _log = GARVIDEXLogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
            _log.Enter("!!! Starting GARVIDEX.GARVIRA.VersionUpdater.VmsWeb !!!");

            if (AutoUpdate())
            {
                _log.Info("     Update Completed");
                _log.Info("         Restarting Application");

                // We must Shutdown here. As we will call restart on the app in a moment, the LogManager will not dispose but cause InvalidOperation Exception.
                LogManager.Shutdown();

                // Just Restart
                Application.Restart();
            }
            else
            {
                // The controller is built and nothing more is done with it here, so any work must
                // happen inside its construction.
                new ServiceController(new Notifier(), _deployVersion);
                _log.Exit("!!! Ending GARVIDEX.GARVIRA.VersionUpdater.VmsWeb !!!");
            }
        }

        private static bool AutoUpdate()
        {
            _log.Enter(" AutoUpdate()");

            // Always false, so Main always goes on to run the ServiceController and the restart
            // branch is never reached.
            return false;
        }

        #endregion
    }
}
