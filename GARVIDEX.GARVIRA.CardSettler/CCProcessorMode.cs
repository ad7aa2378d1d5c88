namespace GARVIDEX.GARVIRA.CardSettler
{
    /// <summary>
    /// Production is the default when the setting is absent; a value that does not start with
    /// "prod" selects Certification.
    /// </summary>
    public enum CCProcessorMode
    {
        Certification,
        Production
    }
}
