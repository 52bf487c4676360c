/*
 * Turns a nesting level into a left-only margin so that deeper tree rows sit further right.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Syrerio.Genesys.Script.Debug.Windows
{
    public class LevelToIndentConverter : IValueConverter
    {
        private const double IndentSize = 19.0;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Each level adds 19 units, so level 2 gives Thickness(38,0,0,0); the value must be a
            // boxed int.
            return new Thickness((int)value * IndentSize, 0, 0, 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
