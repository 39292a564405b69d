using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace GalviRa.Converters
{
    /// <summary>
    /// Converter class for calculating the checkbox's content's margin.
    /// </summary>
    internal class CheckBoxContentMarginConverter : IValueConverter
    {
        #region <Constants>

        /// <summary>
        /// The relative spacing between the left border of the checkbox and the checkbox's content
        /// </summary>
        private const double CONTENT_LEFT_RELATIVE_SPACING = 0.4117647058823529;

        #endregion

        #region <Public Methods>

        public Object Convert (Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            return new Thickness(System.Convert.ToDouble(value, culture) * CONTENT_LEFT_RELATIVE_SPACING, 0.0, 0.0, 0.0);
        }

        public Object ConvertBack (Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            return ((Thickness)value).Left / CONTENT_LEFT_RELATIVE_SPACING;
        }

        #endregion
    }
}
