/*
 * Computes a horizontal offset from a height and a skew angle in degrees passed as the converter
 * parameter, and recovers the height from such an offset.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace GalviRa.Converters
{
    /// <summary>
    /// Converter class for calculating the TranslateTransform for a progress bar's indicator to fix its alignment
    /// after it has been skewed.
    /// </summary>
    internal class SkewTranslationConverter : IValueConverter
    {
        #region <Public Methods>

        public Object Convert (Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            double height = System.Convert.ToDouble(value, culture);
            double angleInDegrees = System.Convert.ToDouble(parameter, culture);

            double angleInRadians = angleInDegrees * Math.PI / 180.0;

            // The offset is sin(-angle) times half the height: a height of 20 with a parameter of
            // 30 gives sin(-30°) * 10 = -5.
            return Math.Sin(-angleInRadians) * (height / 2.0);
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            double translationX = System.Convert.ToDouble(value, culture);
            double angleInDegrees = System.Convert.ToDouble(parameter, culture);

            double angleInRadians = angleInDegrees * Math.PI / 180.0;

            // Inverts the forward formula; an angle of 0 makes the sine zero, so the division
            // yields an infinite or NaN result.
            return 2.0 * (translationX / Math.Sin(-angleInRadians));
        }

        #endregion
    }
}
