/*
 * Lights one side of an indicator pair in orange from a signed integer state, with the parameter
 * naming which side is asked about. The unlit side is gray, or dark gray for the nose pair. A
 * non-int value, a non-brush target or an unknown parameter returns an error BindingNotification.
 */
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Media;
using System;
using System.Globalization;

namespace CylaBex.Mvvm
{
    public class IntToBrushConverter : IValueConverter
    {
        IBrush VFOrange = (IBrush)new BrushConverter().ConvertFrom("#EE7700");

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is int && targetType.IsAssignableFrom(typeof(IBrush)))
            {
                int val = (int)value;

                switch (parameter as string)
                {
                    // The two gear cases mirror each other: a value of 1 lights GEARDOWN, and any
                    // other value, 0 and -1 included, lights GEARUP.
                    case "GEARUP":
                        return val != 1 ? VFOrange : Brushes.Gray;
                    case "GEARDOWN":
                        return val != 1 ? Brushes.Gray : VFOrange;
                    // The nose and roll cases need a nonzero sign. NOSEUP and RIGHT light on
                    // negative values and NOSEDOWN and LEFT on positive ones, so 0 lights none of
                    // them.
                    case "NOSEUP":
                        return val != 0 ? (val < 0 ? VFOrange : Brushes.DarkGray) : Brushes.DarkGray;
                    case "NOSEDOWN":
                        return val != 0 ? (val > 0 ? VFOrange : Brushes.DarkGray) : Brushes.DarkGray;
                    case "LEFT":
                        return val != 0 ? (val > 0 ? VFOrange : Brushes.Gray) : Brushes.Gray;
                    case "RIGHT":
                        return val != 0 ? (val < 0 ? VFOrange : Brushes.Gray) : Brushes.Gray;
                    // Rudder signs run the other way from LEFT and RIGHT: -1 lights LEFTRUDDER and
                    // 1 lights RIGHTRUDDER.
                    case "LEFTRUDDER":
                        return val != 0 ? (val < 0 ? VFOrange : Brushes.Gray) : Brushes.Gray;
                    case "RIGHTRUDDER":
                        return val != 0 ? (val > 0 ? VFOrange : Brushes.Gray) : Brushes.Gray;
                }
            }
            return new BindingNotification(new InvalidCastException(), BindingErrorType.Error);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
