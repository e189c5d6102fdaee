/*
 * Turns a string asset path bound in a view into an Avalonia Bitmap loaded from the application's
 * embedded resources. Paths that already use the avares scheme are opened as given, and plain
 * relative paths are resolved against the entry assembly's name.
 */
using Avalonia;
using Avalonia.Data.Converters;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using System;
using System.Globalization;
using System.Reflection;

namespace CylaBex.Mvvm
{
    public class BitmapAssetValueConverter : IValueConverter
    {
        /// <summary>
        /// Shared instance, so views can refer to the converter statically instead of creating
        /// their own.
        /// </summary>
        public static BitmapAssetValueConverter Instance = new BitmapAssetValueConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            // Only string input bound to a Bitmap-compatible target is handled. Null input has
            // already returned null above, and anything else ends in NotSupportedException.
            if (value is string rawUri && targetType.IsAssignableFrom(typeof(Bitmap)))
            {
                Uri uri;

                // Allow for assembly overrides
                if (rawUri.StartsWith("avares://"))
                {
                    uri = new Uri(rawUri);
                }
                else
                {
                    var assemblyName = Assembly.GetEntryAssembly().GetName().Name;
                    uri = new Uri($"avares://{assemblyName}/{rawUri}");
                }

                // Each conversion opens the asset and builds a new Bitmap from its stream, with
                // nothing cached between calls.
                var asset = AssetLoader.Open(uri);

                return new Bitmap(asset);
            }

            throw new NotSupportedException();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
