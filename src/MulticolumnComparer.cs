using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace GalviRa
{
    /// <summary>
    /// A comparer that allows to sort with multiple columns.
    /// </summary>
    public class MulticolumnComparer : IComparer
    {
        #region Members

        private IDictionary<string, IComparer> m_propertyComparers;
        private SortDescriptionCollection m_sortDescriptions = new SortDescriptionCollection();
        #endregion

        #region Construction / Destruction
        /// <summary>
        /// Initializes a new instance of the <see cref="MulticolumnComparer"/> class.
        /// </summary>
        /// <param name="propertyComparers">The property comparers.</param>
        public MulticolumnComparer(IDictionary<string, IComparer> propertyComparers)
        {
            m_propertyComparers = propertyComparers;
        }
        #endregion
        #region Properties
        /// <summary>
        /// Gets the sort descriptions the comparer allows to sort the items.
        /// Do not forget to set ListSortDirection to define the sort direction in the SortDescription constructor.
        /// </summary>
        /// <value>
        /// The sort descriptions.
        /// </value>
        public SortDescriptionCollection SortDescriptions
        {
            get
            {
                return m_sortDescriptions;
            }
        }
        #endregion
        #region IComparer Members
        /// <summary>
        /// Compares two objects and returns a value indicating whether one is less than, equal to, or greater than the other.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns>
        /// Value Condition Less than zero<paramref name="x"/> is less than <paramref name="y"/>.
        /// Zero<paramref name="x"/> equals <paramref name="y"/>.
        /// Greater than zero<paramref name="x"/> is greater than <paramref name="y"/>.
        /// </returns>
        public int Compare(object x, object y)
        {
            int result = 0;

            foreach (SortDescription sortDescription in this.SortDescriptions)
            {
                if (m_propertyComparers.ContainsKey(sortDescription.PropertyName))
                {
                    IComparer comparer = m_propertyComparers[sortDescription.PropertyName];
                    if (null != comparer)
                    {
                        result = comparer.Compare(x, y);
                    }

                    // If the items are equal it is necessary to check the other sort descriptions, 
                    // otherwise the sorting is done immediatly (without all the sort conditions).
                    if (0 != result)
                    {
                        if (ListSortDirection.Descending == sortDescription.Direction)
                        {
                            result = -result;
                        }

                        break;
                    }
                }
            }

            return result;
        }
        #endregion

    }

}
