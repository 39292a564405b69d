using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace GalviRa.Converters
{
    /// <summary>
    /// Converter class for calculating the checkbox's glyph's margin.
    /// </summary>
    internal class CheckBoxCheckMarkMarginConverter : IValueConverter
    {
        #region <Constants>

        /// <summary>
        /// The relative spacing between the left border of the checkbox and the glyph of the checkbox
        /// </summary>
        private const double CHECK_MARK_LEFT_RELATIVE_SPACING = 0.17647058823529413;

        #endregion

        #region <Public Methods>

        public Object Convert (Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            return new Thickness(System.Convert.ToDouble(value, culture) * CHECK_MARK_LEFT_RELATIVE_SPACING, 0.0, 0.0, 0.0);
        }

        public Object ConvertBack (Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            return ((Thickness)value).Left / CHECK_MARK_LEFT_RELATIVE_SPACING;
        }

        #endregion
    }
}
