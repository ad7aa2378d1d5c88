/*
 * Outcomes a settlement attempt can report; negative values mark failures.
 */
namespace GARVIDEX.GARVIRA.CardSettler.Data
{
    public enum ResponseMessage
    {
        Approved = 1,
        Declined = 0,
        Error = -1,
        ProcessorFailure = -2
    }
}
