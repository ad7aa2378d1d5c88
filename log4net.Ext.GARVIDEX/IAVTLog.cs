namespace log4net.Ext.GARVIDEX
{
    /// <summary>
    /// log4net's ILog with entry and exit tracing of methods.
    /// </summary>
    public interface IAVTLog : ILog
    {
        void Enter(string message);
        void Exit(string message);
    }
}
