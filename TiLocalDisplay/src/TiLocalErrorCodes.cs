namespace calravia.TiLocalDisplay
{
    /// <summary>
    /// Error codes the program raises itself, above the ranges of the libraries and the protocol.
    /// </summary>
    public enum TiLocalErrorCodes
    {
        MissingServicePackFile = 4001
    }
}
