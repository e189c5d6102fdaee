/*
 * Tests an integer state against one fixed value for each parameter, so a single three-way state
 * can drive separate boolean bindings.
 */
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Media;
using System;
using System.Globalization;

namespace CylaBex.Mvvm
{
    public class IntToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is int && targetType.IsAssignableFrom(typeof(bool)))
            {
                int val = (int)value;

                // Example: -1 gives true only for NOSEUP, 0 only for STOP and 1 only for NOSEDOWN,
                // while any other number is false for all three. An unknown parameter falls
                // through to the error notification.
                switch (parameter as string)
                {
                    case "STOP":
                        return val == 0;
                    case "NOSEDOWN":
                        return val == 1;
                    case "NOSEUP":
                        return val == -1;
                }
            }
            return new BindingNotification(new InvalidCastException(), BindingErrorType.Error);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
