/*
 * Gives a Color rather than a brush for a boolean state. Only the BUTTONGA parameter is
 * recognised: true gives the orange colour parsed once per instance, and false gives dark grey.
 */
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Media;
using System;
using System.Globalization;

namespace CylaBex.Mvvm
{
    public class BoolToColorConverter : IValueConverter
    {
        Color VFOrange = Color.Parse("#EE7700");

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any other input type, target type or parameter returns an error BindingNotification,
            // so the binding reports an error instead of throwing.
            if (value is bool && targetType.IsAssignableFrom(typeof(Color)))
            {
                bool val = (bool)value;

                switch (parameter as string)
                {
                    case "BUTTONGA":
                        if (val)
                            return VFOrange;
                        return Colors.DarkGray;
                    default:
                        break;
                }
            }
            return new BindingNotification(new InvalidCastException(), BindingErrorType.Error);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();

    }
}
