namespace GARVIDEX.GARVIRA.CardSettler
{
    /// <summary>
    /// Production is the default when the setting is absent or unrecognised as "prod".
    /// </summary>
    public enum CCProcessorMode
    {
        Certification,
        Production
    }
}
