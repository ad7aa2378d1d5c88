/*
 * Starts the downloader by loading log4net settings, logging the start, building a
 * ServiceController around a new Downloader, and logging the end once that constructor returns.
 */
using System.Reflection;
using log4net;
using log4net.Appender;
using log4net.Ext.GARVIDEX;
using log4net.Layout;

namespace GARVIDEX.GARVIRA.DataDownloader.VmsWeb
{
    class Program
    {
        static void Main()
        {
            // Runs before GetLogger so the logger created below writes through the configured
            // appenders.
            log4net.Config.XmlConfigurator.Configure();

            IAVTLog _logger = GARVIDEXLogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
            _logger.Enter("!!! Starting GARVIDEX.GARVIRA.DataDownloader.VmsWeb !!!");

            new ServiceController(new Downloader());

            _logger.Exit("!!! Ending GARVIDEX.GARVIRA.DataDownloader.VmsWeb !!!");
        }
    }
}
