using System;
using System.Windows;
using System.Windows.Controls;
namespace GalviRa
{
    /// <summary>
    /// Contains extension methods to add functionality to the <see cref="GridViewColumnHeader"/> objects.
    /// </summary>
    public static class GridViewColumnHeaderExtensions
    {
        #region Properties

        /// <summary>
        /// Backing store for the IsResizable attached dependency property.
        /// </summary>
        public static readonly DependencyProperty IsResizableProperty = DependencyProperty.RegisterAttached("IsResizable", typeof(bool), typeof(GridViewColumnHeaderExtensions), new PropertyMetadata(true));

        #endregion

        #region Properties - Accessors

        /// <summary>
        /// Gets the value of the <see cref="IsResizableProperty"/> attached property.
        /// </summary>
        /// <param name="columnHeader">The object to get the property value from.</param>
        /// <returns>The value of the <see cref="IsResizableProperty"/> attached property.</returns>
        /// <exception cref="ArgumentNullException">
        /// If the specified <paramref name="columnHeader"/> is <c>null</c>.
        /// </exception>
        public static bool GetIsResizable(this GridViewColumnHeader columnHeader)
        {
            if (null == columnHeader)
            {
                throw new ArgumentNullException("columnHeader");
            }

            return (bool)columnHeader.GetValue(IsResizableProperty);
        }

        /// <summary>
        /// Sets the value of the <see cref="IsResizableProperty"/> attached property.
        /// </summary>
        /// <param name="columnHeader">The object on which to set the property.</param>
        /// <param name="value">The new property value.</param>
        /// <exception cref="ArgumentNullException">
        /// If the specified <paramref name="columnHeader"/> is <c>null</c>.
        /// </exception>
        public static void SetIsResizable(this GridViewColumnHeader columnHeader, bool value)
        {
            if (null == columnHeader)
            {
                throw new ArgumentNullException("columnHeader");
            }

            columnHeader.SetValue(IsResizableProperty, value);
        }

        #endregion

    }

}
