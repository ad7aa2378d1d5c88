/*
 * Entry point that configures log4net from the application config, logs the start, hands a new
 * Settler to ServiceController, then logs the end.
 */
using log4net;
using log4net.Ext.GARVIDEX;
using System.Reflection;


namespace GARVIDEX.GARVIRA.CardSettler.Meritus
{
    class Program
    {
        static void Main(string[] args)
        {
            log4net.Config.XmlConfigurator.Configure();
            IAVTLog Log = log4net.Ext.GARVIDEX.GARVIDEXLogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

            Log.Enter("!!! Starting GARVIDEX.GARVIRA.CardSettler.Meritus !!!");

            // The end is logged only after this constructor returns.
            new ServiceController(new Settler());

            Log.Exit("!!! Ending GARVIDEX.GARVIRA.CardSettler.Meritus !!!");        
        }    
    }
}
