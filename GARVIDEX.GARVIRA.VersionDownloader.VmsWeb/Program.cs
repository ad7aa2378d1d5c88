/*
 * Configures log4net from the application config and fetches this class's logger. It then hands a
 * new Downloader and the deploy version to ServiceController, logging entry and exit around it.
 */
using System.Reflection;
using log4net.Ext.GARVIDEX;

namespace GARVIDEX.GARVIRA.VersionDownloader.VmsWeb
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
            // Configured before the logger is fetched, so the first Enter call is written.
            log4net.Config.XmlConfigurator.Configure();

            _log = GARVIDEXLogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
            _log.Enter("!!! Starting GARVIDEX.GARVIRA.VersionDownloader.VmsWeb !!!");

            // All the work happens inside the controller's construction; it returns once the
            // machine is being restarted.
            new ServiceController(new Downloader(), _deployVersion);
            _log.Exit("!!! Ending GARVIDEX.GARVIRA.VersionDownloader.VmsWeb !!!");
        }

        #endregion
    }
}
