/*
 * Entry point: configures log4net from the application's configuration, logs start and end
 * markers, and builds a ServiceController around a new Settler between them.
 */
using log4net.Ext.GARVIDEX;
using GARVIDEX.GARVIRA.CardSettler;
namespace GARVIDEX.GARVIRA.CardSettler.Payflow
{
    class Program
    {
        static void Main(string[] args)
        {
            log4net.Config.XmlConfigurator.Configure();
            var log = GARVIDEXLogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

            log.Enter("!!! Starting GARVIDEX.GARVIRA.CardSettler.Payflow !!!");

            new ServiceController(new Settler());

            log.Exit("!!! Ending GARVIDEX.GARVIRA.CardSettler.Payflow !!!");
        }
    }
}
