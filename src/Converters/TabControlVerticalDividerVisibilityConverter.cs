/*
 * Decides whether the divider beside a tab item is shown, from the item and its tab control passed
 * in a multi-binding; conversion back is not supported.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Globalization;

namespace GalviRa.Converters
{
    /// <summary>
    /// Converter class for hiding the vertical divider of the tab control
    /// </summary>
    internal class TabControlVerticalDividerVisibilityConverter : IMultiValueConverter
    {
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

            // If either value is not of the expected type, the divider stays visible.
            TabItem currentTabItem = values[0] as TabItem;
            TabControl tabControl = values[1] as TabControl;

            Visibility dividerVisibility = Visibility.Visible;

            if (null != currentTabItem && null != tabControl)
            {
                int currentTabItemIndex = tabControl.Items.IndexOf(currentTabItem);
                bool currentItemIsLastIndex = currentTabItemIndex == (tabControl.Items.Count - 1);
                bool currentItemIsSelected = currentTabItem.IsSelected;
                bool currentItemIsPreviousToSelected = (currentTabItemIndex == (tabControl.SelectedIndex - 1));

                // The divider is hidden on the last item, on the selected item and on the item
                // just before it, so none sits beside the selected tab; with items 0 to 3 and item
                // 2 selected, items 1, 2 and 3 hide theirs.
                if (currentItemIsLastIndex || currentItemIsSelected || currentItemIsPreviousToSelected)
                {
                    // Hidden rather than Collapsed keeps the divider's space in the layout, so tab
                    // widths do not shift as the selection changes.
                    dividerVisibility = Visibility.Hidden;
                }
            }

            return dividerVisibility;
        }

        public Object[] ConvertBack (Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
