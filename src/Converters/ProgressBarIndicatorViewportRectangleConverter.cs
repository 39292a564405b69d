/*
 * Turns a height into a rectangle anchored at the origin that is twice as wide as it is tall, and
 * turns such a rectangle back into its height.
 */
using System;
using System.Windows;
using System.Globalization;
using System.Windows.Data;

namespace GalviRa.Converters
{
    /// <summary>
    /// Converter class for the progress bar indicator's brush's viewport rectangle
    /// </summary>
    internal class ProgressBarIndicatorViewportRectangleConverter : IValueConverter
    {
        #region <Public Methods>

        public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
        {
            double height = System.Convert.ToDouble(value, culture);

            // A height of 10 gives Rect(0, 0, 20, 10).
            return new Rect(0.0, 0.0, 2.0 * height, height);
        }

        public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The width is not read, so a rectangle of any width gives back its height.
            return ((Rect)value).Height;
        }

        #endregion
    }
}
