namespace Syrerio.Genesys.Logging
{
    /// <summary>
    /// The part of the product a log entry comes from.
    /// </summary>
    public enum LogCategory
    {
        General,
        License,
        Debugger,
        Debug
    }
}
