using System;
using System.Windows;
using System.Windows.Controls;
namespace GalviRa
{
    /// <summary>
    /// Contains extension methods to add functionality to <see cref="ListView"/> controls.
    /// </summary>
    public static class ListViewExtensions
    {
        #region Properties

        /// <summary>
        /// The can sort multiple columns property.
        /// </summary>
        public static readonly DependencyProperty CanSortMultipleColumnsProperty = DependencyProperty.RegisterAttached("CanSortMultipleColumns", typeof(bool), typeof(ListViewExtensions), new PropertyMetadata(true));

        /// <summary>
        /// The is border visible property
        /// </summary>
        public static readonly DependencyProperty IsBorderVisibleProperty = DependencyProperty.RegisterAttached("IsBorderVisible", typeof(bool), typeof(ListViewExtensions), new PropertyMetadata(true));

        #endregion

        #region Properties - Accessors

        /// <summary>
        /// Gets the value of the <see cref="CanSortMultipleColumnsProperty"/> attached property.
        /// </summary>
        /// <param name="listView">The object to get the property value from.</param>
        /// <returns>The value of the <see cref="CanSortMultipleColumnsProperty"/> attached property.</returns>
        /// <exception cref="ArgumentNullException">
        /// If the specified <paramref name="listView"/> is <c>null</c>.
        /// </exception>
        public static bool GetCanSortMultipleColumns(this ListView listView)
        {
            if (null == listView)
            {
                throw new ArgumentNullException("listView");
            }

            return (bool)listView.GetValue(CanSortMultipleColumnsProperty);
        }

        /// <summary>
        /// Sets the value of the <see cref="CanSortMultipleColumnsProperty"/> attached property.
        /// </summary>
        /// <param name="listView">The object on which to set the property.</param>
        /// <param name="value">The new property value.</param>
        /// <exception cref="ArgumentNullException">
        /// If the specified <paramref name="listView"/> is <c>null</c>.
        /// </exception>
        public static void SetCanSortMultipleColumns(this ListView listView, bool value)
        {
            if (null == listView)
            {
                throw new ArgumentNullException("listView");
            }

            listView.SetValue(CanSortMultipleColumnsProperty, value);
        }

        /// <summary>
        /// Gest the value of the <see cref="IsBorderVisibleProperty"/> attached property.
        /// </summary>
        /// <param name="listView">The list view from which to get the property value.</param>
        /// <returns>The value of the <see cref="IsBorderVisibleProperty"/> attached property.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// If the <paramref name="listView"/> is <c>null</c>.
        /// </exception>
        public static bool GetIsBorderVisible(this ListView listView)
        {
            if (null == listView)
            {
                throw new ArgumentNullException("listView");
            }

            return (bool)listView.GetValue(IsBorderVisibleProperty);
        }

        /// <summary>
        /// Sets the value of the <see cref="IsBorderVisibleProperty"/> attached property.
        /// </summary>
        /// <param name="listView">The list view on which to set the property value.</param>
        /// <param name="value">The new property value.</param>
        /// <exception cref="System.ArgumentNullException">
        /// If the <paramref name="listView"/> is <c>null</c>.
        /// </exception>
        public static void SetIsBorderVisible(this ListView listView, bool value)
        {
            if (null == listView)
            {
                throw new ArgumentNullException("listView");
            }

            listView.SetValue(IsBorderVisibleProperty, value);
        }

        #endregion
    }

}
