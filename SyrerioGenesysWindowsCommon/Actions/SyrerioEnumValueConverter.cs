using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;

namespace Syrerio.Genesys.Windows.Common.Actions
{
    /// <summary>
    /// The names that the user reads for enumeration values: the string TypeName_Value of EnumStrings.resx, in the
    /// current UI culture; a value without one shows its own name.
    /// </summary>
    public static class SyrerioEnumValueConverter
    {
        private static readonly ResourceManager EnumStrings = new ResourceManager("Syrerio.Genesys.Windows.Common.Actions.EnumStrings", typeof(SyrerioEnumValueConverter).Assembly);

        public static string GetGlobalizedName(Enum value)
        {
            return EnumStrings.GetString(value.GetType().Name + "_" + value) ?? value.ToString();
        }

        /// <summary>
        /// The values with their names, in the given order or, with sortByName, in the order of their names.
        /// </summary>
        public static List<LocalizedEnum<T>> GetLocalizedEnumListForSpecifiedType<T>(List<T> values, bool sortByName) where T : Enum
        {
            List<LocalizedEnum<T>> list = values.Select(value => new LocalizedEnum<T>(value, GetGlobalizedName(value))).ToList();
            return sortByName ? list.OrderBy(item => item.DisplayValue, StringComparer.CurrentCulture).ToList() : list;
        }
    }
}
