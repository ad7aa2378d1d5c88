namespace GARVIDEX.GARVIRA.Data.Manager
{
    /// <summary>
    /// Kinds of local records queued for upload; the value is the sync request's RecordTypeID.
    /// CardSettle and CardSettleTransaction name one kind, as do CoilConfigChange and
    /// PlanogramChange.
    /// </summary>
    public enum TransactionType
    {
        SalesTransaction = 1,
        CardTransaction = 2,
        CardSettleTransaction = 3,
        CardSettle = CardSettleTransaction,
        Event = 4,
        PlanogramChange = 5,
        CoilConfigChange = PlanogramChange,
        CoilQty = 6
    }
}
