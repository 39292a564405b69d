using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace GalviRa.Controls
{
    /// <summary>
    /// A list view whose items are sorted by a <see cref="MulticolumnComparer"/> and that sorts by a column when its header is clicked.
    /// The sorted property is the path of the column's <see cref="GridViewColumn.DisplayMemberBinding"/>.
    /// </summary>
    public class SortableListView : ListView
    {
        #region <Fields>

        /// <summary>
        /// Dependency property for the comparer that sorts the items.
        /// </summary>
        public static readonly DependencyProperty SorterProperty = DependencyProperty.Register("Sorter",
            typeof(MulticolumnComparer), typeof(SortableListView), new PropertyMetadata(null, OnSorterChanged));

        #endregion

        #region <Constructors>

        /// <summary>
        /// Initializes a new instance of the <see cref="SortableListView"/> class.
        /// </summary>
        public SortableListView()
        {
            AddHandler(GridViewColumnHeader.ClickEvent, new RoutedEventHandler(OnColumnHeaderClick));
        }

        #endregion

        #region <Properties>

        /// <summary>
        /// Gets or sets the comparer that sorts the items.
        /// </summary>
        public MulticolumnComparer Sorter
        {
            get
            {
                return (MulticolumnComparer)GetValue(SorterProperty);
            }
            set
            {
                SetValue(SorterProperty, value);
            }
        }

        #endregion

        #region <Protected Methods>

        /// <summary>
        /// Applies the sorter to the new items source.
        /// </summary>
        /// <param name="oldValue">The old items source.</param>
        /// <param name="newValue">The new items source.</param>
        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            ApplySorter();
        }

        #endregion

        #region <Private Methods>

        /// <summary>
        /// Gets the collection view of the items source.
        /// </summary>
        /// <returns>The collection view, or <c>null</c> if the items source has none that can be sorted by a comparer.</returns>
        private ListCollectionView GetItemsView()
        {
            return CollectionViewSource.GetDefaultView(this.ItemsSource) as ListCollectionView;
        }

        /// <summary>
        /// Sets the sorter as the custom sort of the items' collection view.
        /// </summary>
        private void ApplySorter()
        {
            ListCollectionView view = GetItemsView();
            if (null != view)
            {
                view.CustomSort = this.Sorter;
            }
        }

        /// <summary>
        /// Called when the <see cref="SorterProperty"/> changed.
        /// </summary>
        /// <param name="d">The sortable list view.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnSorterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SortableListView listView = (SortableListView)d;

            MulticolumnComparer oldSorter = e.OldValue as MulticolumnComparer;
            if (null != oldSorter)
            {
                CollectionChangedEventManager.RemoveHandler(oldSorter.SortDescriptions, listView.OnSortDescriptionsChanged);
            }

            MulticolumnComparer newSorter = e.NewValue as MulticolumnComparer;
            if (null != newSorter)
            {
                CollectionChangedEventManager.AddHandler(newSorter.SortDescriptions, listView.OnSortDescriptionsChanged);
            }

            listView.ApplySorter();
        }

        /// <summary>
        /// Called when the sort descriptions of the sorter changed: sorts the items again.
        /// </summary>
        /// <param name="sender">The sort descriptions.</param>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        private void OnSortDescriptionsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ListCollectionView view = GetItemsView();
            if (null != view)
            {
                view.Refresh();
            }
        }

        /// <summary>
        /// Called when a column header is clicked: sorts by the column's property.
        /// With <see cref="ListViewExtensions.GetCanSortMultipleColumns"/> and Shift held the column is added as a further sort level,
        /// otherwise it replaces the whole sort. Clicking a column that already sorts reverses its direction.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void OnColumnHeaderClick(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader header = e.OriginalSource as GridViewColumnHeader;
            if ((null != header) && (null != header.Column) && (null != this.Sorter))
            {
                Binding binding = header.Column.DisplayMemberBinding as Binding;
                if ((null != binding) && (null != binding.Path))
                {
                    string propertyName = binding.Path.Path;
                    SortDescriptionCollection sortDescriptions = this.Sorter.SortDescriptions;

                    int index = sortDescriptions.Count - 1;
                    while ((0 <= index) && (sortDescriptions[index].PropertyName != propertyName))
                    {
                        index--;
                    }

                    bool addLevel = this.GetCanSortMultipleColumns() && (ModifierKeys.Shift == (Keyboard.Modifiers & ModifierKeys.Shift));
                    if (!addLevel && (0 != index))
                    {
                        index = -1;
                    }

                    ListSortDirection direction = ListSortDirection.Ascending;
                    if ((0 <= index) && (ListSortDirection.Ascending == sortDescriptions[index].Direction))
                    {
                        direction = ListSortDirection.Descending;
                    }

                    if (addLevel && (0 <= index))
                    {
                        sortDescriptions[index] = new SortDescription(propertyName, direction);
                    }
                    else
                    {
                        if (!addLevel)
                        {
                            sortDescriptions.Clear();
                        }

                        sortDescriptions.Add(new SortDescription(propertyName, direction));
                    }
                }
            }
        }

        #endregion
    }
}
