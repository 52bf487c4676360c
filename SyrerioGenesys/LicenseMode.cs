namespace Syrerio.Genesys
{
    /// <summary>
    /// Where the licence comes from. The value is written as a two-digit number into activation records.
    /// </summary>
    public enum LicenseMode
    {
        None = 0,
        /// <summary>A protection key or licence on this machine.</summary>
        Local = 10,
        /// <summary>A licence manager on another machine.</summary>
        Remote = 11
    }
}
