/*
 * Computes a popup's horizontal offset so that the point 22.5 units in from the popup's right edge
 * lines up with the middle of the tab control; conversion back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;


namespace GalviRa.Converters
{
    /// <summary>
    /// Converter class for calculating the tab control arrow popup's horizontal offset
    /// </summary>
    internal class TabControlPopupHorizontalOffsetConverter : IMultiValueConverter
    {
        #region <Constants>

        /// <summary>
        /// The length of the up arrow after the tab control arrow popup's horizonal center
        /// </summary>
        private const double LENGTH_AFTER_CENTER_UP_ARROW = 22.5;

        #endregion

        #region <Public Methods>

        public Object Convert (Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            if (values == null)
            {
                throw new ArgumentNullException("values");
            }
            else if (values.Length < 2)
            {
                throw new ArgumentException("Should have at least two elements", "values");
            }

            double popupWidth = 0.0;
            double tabControlWidth = 0.0;
            // If converting a value throws InvalidCastException, as an unset binding value does,
            // that value and any after it stay 0.0 instead of failing.
            try
            {
                popupWidth = System.Convert.ToDouble(values[0], culture);
                tabControlWidth = System.Convert.ToDouble(values[1], culture);
            }
            catch(InvalidCastException)
            {
            }

            // A popup 200 wide in a tab control 300 wide gives -(200 - 22.5 - 150) = -27.5.
            return -(popupWidth - LENGTH_AFTER_CENTER_UP_ARROW - tabControlWidth / 2.0);
        }

        public Object[] ConvertBack (Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
