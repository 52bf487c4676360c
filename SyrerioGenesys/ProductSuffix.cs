namespace Syrerio.Genesys
{
    /// <summary>
    /// The kind of licence, stored as one character: its value is that character's code.
    /// </summary>
    public enum ProductSuffix
    {
        Evaluation = 'E',
        Commercial = 'C'
    }
}
