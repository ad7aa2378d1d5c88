/*
 * Entry point that configures log4net, then builds a ServiceController around a new Settler, with
 * entry and exit log lines around that step.
 */
using System.Reflection;
using log4net.Ext.GARVIDEX;

namespace GARVIDEX.GARVIRA.CardSettler.TransFirst
{
    class Program
    {
        static void Main(string[] args)
        {
            // Logging configuration loads before any logger is fetched or written to.
            log4net.Config.XmlConfigurator.Configure();
            IAVTLog Log = GARVIDEXLogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

            Log.Enter("!!! Starting GARVIDEX.GARVIRA.CardSettler.TransFirst !!!");
            new ServiceController(new Settler());
            Log.Exit("!!! Ending GARVIDEX.GARVIRA.CardSettler.TransFirst !!!");
        }
    }
}
