using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
namespace GalviRa
{
    /// <summary>
    /// Contains extension methods to add functionality to the <see cref="ListBox"/> control.
    /// </summary>
    public static class ListBoxExtensions
    {
        #region Properties

        /// <summary>
        /// Store for the DeselectSingleItemOnClickProperty attached dependency property.
        /// </summary>
        public static readonly DependencyProperty DeselectSingleItemOnClickProperty = DependencyProperty.RegisterAttached("DeselectSingleItemOnClick", typeof(bool), typeof(ListBoxExtensions), new PropertyMetadata(false, OnDeselectSingleItemOnClickChanged));

        /// <summary>
        /// Store for the SortOnPropertyChangeProperty attached dependency property.
        /// </summary>
        public static readonly DependencyProperty SortOnPropertyChangeProperty = DependencyProperty.RegisterAttached("SortOnPropertyChange", typeof(bool), typeof(ListBoxExtensions), new PropertyMetadata(false, OnSortOnPropertyChangeChanged));

        /// <summary>
        /// Store for the RelevantSortProperties attached dependency property.
        /// </summary>
        public static readonly DependencyProperty RelevantSortPropertiesProperty = DependencyProperty.RegisterAttached("RelevantSortProperties", typeof(StringCollection), typeof(ListBoxExtensions), new PropertyMetadata(null, OnSortOnPropertyChangeChanged));

        #endregion

        #region Properties - Accessors

        /// <summary>
        /// Gets the value of the <see cref="DeselectSingleItemOnClickProperty"/> attached property.
        /// </summary>
        /// <param name="listBox">The object to get the property value from.</param>
        /// <returns>The value of the <see cref="DeselectSingleItemOnClickProperty"/> attached property.</returns>
        /// <exception cref="ArgumentNullException">
        /// If the specified <paramref name="listBox"/> is <c>null</c>.
        /// </exception>
        public static bool GetDeselectSingleItemOnClick(this ListBox listBox)
        {
            if (null == listBox)
            {
                throw new ArgumentNullException("listBox");
            }

            return (bool)listBox.GetValue(DeselectSingleItemOnClickProperty);
        }

        /// <summary>
        /// Sets the value of the <see cref="DeselectSingleItemOnClickProperty"/> attached property.
        /// </summary>
        /// <param name="listBox">The object on which to set the property.</param>
        /// <param name="value">The new property value.</param>
        /// <exception cref="ArgumentNullException">
        /// If the specified <paramref name="listBox"/> is <c>null</c>.
        /// </exception>
        public static void SetDeselectSingleItemOnClick(this ListBox listBox, bool value)
        {
            if (null == listBox)
            {
                throw new ArgumentNullException("listBox");
            }

            listBox.SetValue(DeselectSingleItemOnClickProperty, value);
        }

        /// <summary>
        /// Called when the <see cref="DeselectSingleItemOnClickProperty"/> changed.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnDeselectSingleItemOnClickChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Get ListBox
            ListBox listBox = d as ListBox;

            // Check new value
            bool deselectSingleItemOnClick = (bool)e.NewValue;

            if (deselectSingleItemOnClick)
            {
                // Set selection mode to multiple
                listBox.SelectionMode = SelectionMode.Multiple;

                // Subscribe to the selection changed event
                listBox.SelectionChanged -= OnListBoxSelectionChanged;
                listBox.SelectionChanged += OnListBoxSelectionChanged;
            }
            else
            {
                // Unsubscribe to the selection changed event
                listBox.SelectionChanged -= OnListBoxSelectionChanged;
            }
        }

        /// <summary>
        /// Called when a list box selection changes.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SelectionChangedEventArgs"/> instance containing the event data.</param>
        private static void OnListBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                // Get sender list box
                ListBox listBox = sender as ListBox;

                // Get first added item
                object selectedItem = e.AddedItems[0];

                // Remove all selected items in the list box except the last one selected
                foreach (object item in new ArrayList(listBox.SelectedItems))
                {
                    if (item != selectedItem)
                    {
                        listBox.SelectedItems.Remove(item);
                    }
                }
            }
        }

        /// <summary>
        /// Gest the value of the <see cref="SortOnPropertyChangeProperty"/> attached property.
        /// </summary>
        /// <param name="listBox">The list box from which to get the property value.</param>
        /// <returns>The value of the <see cref="SortOnPropertyChangeProperty"/> attached property.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// If the <paramref name="listBox"/> is <c>null</c>.
        /// </exception>
        public static bool GetSortOnPropertyChange(this ListBox listBox)
        {
            if (null == listBox)
            {
                throw new ArgumentNullException("listBox");
            }

            return (bool)listBox.GetValue(SortOnPropertyChangeProperty);
        }

        /// <summary>
        /// Sets the value of the <see cref="SortOnPropertyChangeProperty"/> attached property.
        /// </summary>
        /// <param name="listBox">The list box on which to set the property value.</param>
        /// <param name="value">The new property value.</param>
        /// <exception cref="System.ArgumentNullException">
        /// If the <paramref name="listBox"/> is <c>null</c>.
        /// </exception>
        public static void SetSortOnPropertyChange(this ListBox listBox, bool value)
        {
            if (null == listBox)
            {
                throw new ArgumentNullException("listBox");
            }

            listBox.SetValue(SortOnPropertyChangeProperty, value);
        }

        /// <summary>
        /// Gest the value of the <see cref="RelevantSortPropertiesProperty"/> attached property.
        /// </summary>
        /// <param name="listBox">The list box from which to get the property value.</param>
        /// <returns>The value of the <see cref="RelevantSortPropertiesProperty"/> attached property.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// If the <paramref name="listBox"/> is <c>null</c>.
        /// </exception>
        public static StringCollection GetRelevantSortProperties(this ListBox listBox)
        {
            if (null == listBox)
            {
                throw new ArgumentNullException("listBox");
            }

            return (StringCollection)listBox.GetValue(RelevantSortPropertiesProperty);
        }

        /// <summary>
        /// Sets the value of the <see cref="RelevantSortPropertiesProperty"/> attached property.
        /// </summary>
        /// <param name="listBox">The list box on which to set the property value.</param>
        /// <param name="value">The new property value.</param>
        /// <exception cref="System.ArgumentNullException">
        /// If the <paramref name="listBox"/> is <c>null</c>.
        /// </exception>
        public static void SetRelevantSortProperties(this ListBox listBox, StringCollection value)
        {
            if (null == listBox)
            {
                throw new ArgumentNullException("listBox");
            }

            listBox.SetValue(RelevantSortPropertiesProperty, value);
        }

        /// <summary>
        /// Called when the <see cref="SortOnPropertyChangeProperty"/> or the <see cref="RelevantSortPropertiesProperty"/> changed:
        /// turns live sorting of the list box items on or off and sets the relevant properties as the live sorting properties.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnSortOnPropertyChangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Get ListBox
            ListBox listBox = d as ListBox;

            ICollectionViewLiveShaping items = listBox.Items;
            items.IsLiveSorting = listBox.GetSortOnPropertyChange();

            items.LiveSortingProperties.Clear();
            StringCollection relevantSortProperties = listBox.GetRelevantSortProperties();
            if (null != relevantSortProperties)
            {
                foreach (string propertyName in relevantSortProperties)
                {
                    items.LiveSortingProperties.Add(propertyName);
                }
            }
        }
        #endregion
    }

}
