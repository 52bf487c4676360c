namespace Syrerio.Genesys.Windows.Common.Actions
{
    /// <summary>
    /// An enumeration value with the name the user reads, for lists that bind to Value and DisplayValue.
    /// </summary>
    public class LocalizedEnum<T>
    {
        public LocalizedEnum(T value, string displayValue)
        {
            Value = value;
            DisplayValue = displayValue;
        }

        public T Value { get; }

        public string DisplayValue { get; }

        public override string ToString()
        {
            return DisplayValue;
        }
    }
}
