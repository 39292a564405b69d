using System;
using System.Globalization;
using System.Windows.Data;

namespace GalviRa.Converters
{
    /// <summary>
    /// Converter class for calculating the datagrid sort arrow's size
    /// </summary>
    internal class DataGridSortArrowSizeConverter : IValueConverter
    {
        #region <Constants>

        /// <summary>
        /// The relative size of the sort arrow compared to the header font size
        /// </summary>
        private const double ARROW_RELATIVE_SIZE = 0.5;

        /// <summary>
        /// The whitespace around the sort arrow in pixels
        /// </summary>
        private const double ARROW_SPACING = 2.0;

        #endregion

        #region <Public Methods>

        public Object Convert (Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            return (System.Convert.ToDouble(value, culture) - ARROW_SPACING) * ARROW_RELATIVE_SIZE;
        }

        public Object ConvertBack (Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            return System.Convert.ToDouble(value, culture) / ARROW_RELATIVE_SIZE + ARROW_SPACING;
        }

        #endregion
    }
}
