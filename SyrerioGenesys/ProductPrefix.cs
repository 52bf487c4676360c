namespace Syrerio.Genesys
{
    /// <summary>
    /// The licensed products. A product's name is its three-character code in activation records; 0 is no product.
    /// </summary>
    public enum ProductPrefix
    {
        /// <summary>Genesys.</summary>
        GEN = 1,
        /// <summary>Genesys Script.</summary>
        GSC = 2,
        /// <summary>Genesys Connectors.</summary>
        GCN = 3,
        /// <summary>The License Utility, which checks licences and holds no activation record of its own.</summary>
        LicenseManager = 99
    }
}
