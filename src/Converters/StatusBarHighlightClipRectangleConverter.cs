/*
 * Builds a clip rectangle from a multi-binding of total width, tab item margin and selected tab
 * width, shifted left by the margin's left edge; conversion back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;

namespace GalviRa.Converters
{
   /// <summary>
    /// Converter class used for calculating the rectangle area for highlighting a tab control's status bar
    /// </summary>
    internal class StatusBarHighlightClipRectangleConverter : IMultiValueConverter
    {
        #region <Public Methods>

        public Object Convert (Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            if (values == null)
            {
                throw new ArgumentNullException("values");
            }
            else if (values.Length < 3)
            {
                throw new ArgumentException("Should have at least three elements", "values");
            }

            double totalWidth = System.Convert.ToDouble(values[0], culture);

            var tabItemMargin = new Thickness();
            // An unresolved binding yields DependencyProperty.UnsetValue, which falls back to a
            // zero margin or width instead of failing the cast.
            if (DependencyProperty.UnsetValue != values[1])
            {
                tabItemMargin = (Thickness)values[1];
            }

            double selectedTabWidth = 0.0;
            if (DependencyProperty.UnsetValue != values[2])
            {
                selectedTabWidth = System.Convert.ToDouble(values[2], culture);
            }

            // The total width becomes the rectangle's height and the selected tab width its width;
            // a left margin of 4, tab width 80 and total 300 give Rect(-4, 0, 80, 300).
            return new Rect(-tabItemMargin.Left, 0.0, selectedTabWidth, totalWidth);
        }

        public Object[] ConvertBack (Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
