/*
 * Starts the uploader as a console program: it loads log4net settings from the XML configuration,
 * logs a start message, and builds a ServiceController around a new Uploader.
 */
using GARVIDEX.GARVIRA.DataUploader.VmsWeb.UploaderWebSvc;
using GARVIDEX.GARVIRA.Data;
using GARVIDEX.GARVIRA.DataUploader.Entities;

namespace GARVIDEX.GARVIRA.DataUploader.VmsWeb
{
    using System.Reflection;
    using log4net.Config;
    using log4net.Ext.GARVIDEX;
    using GARVIDEX.GARVIRA.DataUploader;

    /// <summary>
    /// CLI entry point.
    /// </summary>
    class Program
    {
        static void Main()
        {
            XmlConfigurator.Configure();
            IAVTLog log = GARVIDEXLogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);                        
            log.Enter("!!! Starting GARVIDEX.GARVIRA.DataUploader.VmsWeb !!!");
            // The controller is never stored or called again, so Main relies on its construction
            // alone; once the constructor returns, the exit message is logged.
            new ServiceController(new Uploader());
            log.Exit("!!! Ending GARVIDEX.GARVIRA.DataUploader.VmsWeb !!!");            
        }
    }
}
