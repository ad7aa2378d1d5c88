/*
 * Declares recording one event of a given type with an exception message.
 */
namespace GARVIDEX.GARVIRA.Data.Manager.IManagers
{
    internal interface IEventManager
    {
        void AddEvent(DataModelDataContext.VMSEventType vmsEventType, string exceptionMessage);
    }
}
