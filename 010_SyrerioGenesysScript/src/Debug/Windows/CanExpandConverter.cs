/*
 * WPF converter that shows an element when the bound bool is true and hides it otherwise; there is
 * no conversion back.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Syrerio.Genesys.Script.Debug.Windows
{
    public class CanExpandConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Hidden, not Collapsed, so a hidden element keeps its layout space; a value that is
            // not a bool fails the cast.
            if ((bool)value)
                return Visibility.Visible;
            else
                return Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
