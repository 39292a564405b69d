/*
 * Makes a uniform corner radius of half the given size, so a square of that size renders as a
 * circle, and reads the size back from a radius.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace GalviRa.Converters
{
    /// <summary>
    /// Converter class for calculating the radio button's corner radius
    /// </summary>
    internal class RadioButtonCornerRadiusConverter : IValueConverter
    {
        #region <Constants>
       
        /// <summary>
        /// The radiobutton's radius's relative size
        /// </summary>
        private const double RADIO_BUTTON_RELATIVE_CORNER_RADIUS = 0.5;

        #endregion

        #region <Public Methods>

        public Object Convert (Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // A size of 16 gives CornerRadius(8) on all four corners.
            return new CornerRadius(System.Convert.ToDouble(value, culture) * RADIO_BUTTON_RELATIVE_CORNER_RADIUS);
        }

        public Object ConvertBack (Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // Only the top-left corner is read back, so differing corners lose their other values.
            return ((CornerRadius)value).TopLeft / RADIO_BUTTON_RELATIVE_CORNER_RADIUS;
        }

        #endregion
    }
}
