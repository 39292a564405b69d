using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace GalviRa.Converters
{
    /// <summary>
    /// Converter class for calculating the datagrid cell's margin
    /// </summary>
    internal class DataGridCellMarginConverter : IValueConverter
    {
        #region <Constants>

        /// <summary>
        /// The relative horizonal spacing between the datagrid cell border and the content of the cell
        /// </summary>
        private const double HORIZONTAL_RELATIVE_SPACING = 1.0;

        /// <summary>
        /// The relative vertical spacing between the datagrid cell border and the content of the cell
        /// </summary>
        private const double VERTICAL_RELATIVE_SPACING = 0.4;

        #endregion

        #region <Public Methods>

        public Object Convert (Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            double fontSize = System.Convert.ToDouble(value, culture);

            return new Thickness(fontSize * HORIZONTAL_RELATIVE_SPACING, fontSize * VERTICAL_RELATIVE_SPACING,
                                 fontSize * HORIZONTAL_RELATIVE_SPACING, fontSize * VERTICAL_RELATIVE_SPACING);
        }

        public Object ConvertBack (Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            return ((Thickness)value).Left / HORIZONTAL_RELATIVE_SPACING;
        }

        #endregion
    }
}
