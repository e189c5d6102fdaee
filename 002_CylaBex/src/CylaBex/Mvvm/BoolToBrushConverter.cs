/*
 * Maps a boolean device state to an on or off brush. The converter parameter names the kind of
 * indicator, a label or a red, green, orange or white LED, and that choice picks the colour pair.
 * Input that is not a bool bound to a brush target, or a parameter it does not know, gets an error
 * BindingNotification instead of an exception.
 */
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Media;
using System;
using System.Globalization;

namespace CylaBex.Mvvm
{
    public class BoolToBrushConverter : IValueConverter
    {
        /// <summary>
        /// Orange and dark grey are parsed once for each converter instance and reused. Orange is
        /// the lit colour for labels and orange LEDs, and grey is the unlit colour for orange and
        /// white LEDs.
        /// </summary>
        IBrush VFOrange = (IBrush)new BrushConverter().ConvertFrom("#EE7700");
        IBrush VFGrey = (IBrush)new BrushConverter().ConvertFrom("#333333");

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool && targetType.IsAssignableFrom(typeof(IBrush)))
            {
                bool val = (bool)value;

                // A null or non-string parameter matches no case and ends in the error result
                // below.
                switch (parameter as string) {
                    case "LABEL":
                        if (val) return VFOrange;
                        else return Brushes.Gray;
                    case "LEDRED":
                        if (val) return Brushes.Red;
                        else return Brushes.Brown;
                    case "LEDGREEN":
                        if (val) return Brushes.GreenYellow;
                        else return Brushes.DarkOliveGreen;
                    case "LEDORANGE":
                        if (val) return VFOrange;
                        else return VFGrey;
                    case "LEDWHITE":
                        if (val) return Brushes.White;
                        else return VFGrey;
                    default:
                        break;
                }
            }
            return new BindingNotification(new InvalidCastException(), BindingErrorType.Error);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
