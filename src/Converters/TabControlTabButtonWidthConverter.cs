using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace GalviRa.Converters
{
    /// <summary>
    /// Converter class for calculating the width of the tab control's tab button
    /// </summary>
    internal class TabControlTabButtonWidthConverter : IMultiValueConverter
    {
        #region <Public Methods>

        public Object Convert (Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            if (values == null)
            {
                throw new ArgumentNullException("values");
            }
            else if (values.Length < 5)
            {
                throw new ArgumentException("Should have at least five elements", "values");
            }

            double tabButtonWidth = System.Convert.ToDouble(values[0], culture);
            var tabButtonMargin = (Thickness)values[1];
            double tabControlWidth = System.Convert.ToDouble(values[2], culture);
            double itemWidth = System.Convert.ToDouble(values[3], culture);
            double actualWidth = System.Convert.ToDouble(values[4], culture);

            // If the width of the tab control is smaller than the width of the items and the tabbutton then the tabbutton should not be visible
            // if there are no items then the tab button should also not be visible
            double width = tabButtonWidth + tabButtonMargin.Left + tabButtonMargin.Right;
            if (tabControlWidth + itemWidth <= actualWidth )
            {
                width = 0.0;
            }

            return new GridLength(width);
        }

        public Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
