using System;
using System.Windows;
using System.Windows.Controls;
namespace GalviRa
{
    /// <summary>
    /// Contains extension methods to add functionalities to <see cref="ListBoxItem"/> items.
    /// </summary>
    public static class ListBoxItemExtensions
    {
        #region Properties

        /// <summary>
        /// Backing store for the HighlightSelectedItem attached dependency property.
        /// </summary>
        public static readonly DependencyProperty HighlightSelectedItemProperty = DependencyProperty.RegisterAttached("HighlightSelectedItem", typeof(bool), typeof(ListBoxItemExtensions), new PropertyMetadata(true));

        #endregion

        #region Properties - Accessors

        /// <summary>
        /// Gets the value of the <see cref="HighlightSelectedItemProperty"/> attached property.
        /// </summary>
        /// <param name="listBoxItem">The object to get the property value from.</param>
        /// <returns>The value of the <see cref="HighlightSelectedItemProperty"/> attached property.</returns>
        /// <exception cref="ArgumentNullException">
        /// If the specified <paramref name="listBoxItem"/> is <c>null</c>.
        /// </exception>
        public static bool GetHighlightSelectedItem(this ListBoxItem listBoxItem)
        {
            if (null == listBoxItem)
            {
                // The parameter name matches the extension's receiver, so the exception points at
                // the caller's argument.
                throw new ArgumentNullException("listBoxItem");
            }

            // The cast holds because the property is registered as bool. Items that never set it
            // report the registered default of true.
            return (bool)listBoxItem.GetValue(HighlightSelectedItemProperty);
        }

        /// <summary>
        /// Sets the value of the <see cref="HighlightSelectedItemProperty"/> attached property.
        /// </summary>
        /// <param name="listBoxItem">The object on which to set the property.</param>
        /// <param name="value">The new property value.</param>
        /// <exception cref="ArgumentNullException">
        /// If the specified <paramref name="listBoxItem"/> is <c>null</c>.
        /// </exception>
        public static void SetHighlightSelectedItem(this ListBoxItem listBoxItem, bool value)
        {
            if (null == listBoxItem)
            {
                // Same null rule as the getter, so get and set fail alike on a missing item.
                throw new ArgumentNullException("listBoxItem");
            }

            // This writes a local value, which in WPF takes precedence over style setters and the
            // registered default for this item.
            listBoxItem.SetValue(HighlightSelectedItemProperty, value);
        }

        #endregion

    }

}
