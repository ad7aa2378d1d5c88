/*
 * Records an event of a given type with a message by passing both straight to the shared data
 * context's AddEvent, without logging or catching errors.
 */
using GARVIDEX.GARVIRA.Data.Manager.IManagers;
using log4net.Ext.GARVIDEX;

namespace GARVIDEX.GARVIRA.Data.Manager.Managers
{
    internal class EventManager : IEventManager
    {
        public void AddEvent(DataModelDataContext.VMSEventType vmsEventType, string exceptionMessage)
        {
          ContextHelper.DataContext.AddEvent(vmsEventType, exceptionMessage);
        }


        private static readonly IAVTLog Log = GARVIDEXLogManager.GetLogger(typeof(EventManager));
    }
}
