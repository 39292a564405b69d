using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace GalviRa
{
    /// <summary>
    /// Contains <see cref="DependencyObject"/> extension methods.
    /// </summary>
    public static class DependencyObjectExtensions
    {
        #region Methods

        /// <summary>
        /// Finds an ancestor of the specified element in the visual tree, using the logical parent if necessary.
        /// </summary>
        /// <typeparam name="T">The type of the ancestor to found.</typeparam>
        /// <param name="dependencyObject">The element for which to find the ancestor.</param>
        /// <returns>
        /// The ancestor of type <typeparamref name="T" /> or <c>null</c>.
        /// </returns>
        public static T FindVisualAncestor<T>(this DependencyObject dependencyObject) where T : DependencyObject
        {
            T ret = null;

            if (null != dependencyObject)
            {
                // Go up the tree until we found an object of the specified type
                for (DependencyObject parent = dependencyObject.GetSafeVisualParent();
                     null != parent && null == ret;
                     ret = parent as T, parent = parent.GetSafeVisualParent()) ;
            }

            return ret;
        }

        /// <summary>
        /// Finds the visual child.
        /// Use like this: var child = myObject.FindVisualChild&lt;TChildren&gt;() .
        /// </summary>
        /// <typeparam name="T">The type of the child to found.</typeparam>
        /// <param name="dependencyObject">The element for which to find the child.</param>
        /// <returns>
        /// The child of type <typeparamref name="T" /> or <c>null</c>.
        /// </returns>
        public static T FindVisualChild<T>(this DependencyObject dependencyObject) where T : DependencyObject
        {
            T child = null;

            if (null != dependencyObject)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(dependencyObject); i++)
                {
                    DependencyObject root = VisualTreeHelper.GetChild(dependencyObject, i);
                    if (null != root)
                    {
                        if (root is T)
                        {
                            child = (T)root;
                            break;
                        }

                        child = root.FindVisualChild<T>();
                        if (null != child)
                        {
                            break;
                        }
                    }
                }
            }

            return child;
        }

        /// <summary>
        /// Gets the parent of the <paramref name="dependencyObject"/> using <see cref="VisualTreeHelper.GetParent"/>.
        /// If a <see cref="InvalidOperationException"/> is raised, try to find the parent with <see cref="LogicalTreeHelper.GetParent"/> instead.
        /// </summary>
        /// <param name="dependencyObject">The dependency object.</param>
        /// <returns>
        /// The parent of the current dependency object.
        /// </returns>
        private static DependencyObject GetSafeVisualParent(this DependencyObject dependencyObject)
        {
            DependencyObject parent = null;

            try
            {
                parent = VisualTreeHelper.GetParent(dependencyObject);
            }
            catch (InvalidOperationException)
            {
                TextElement textElement = dependencyObject as TextElement;
                if (null != textElement)
                {
                    parent = textElement.Parent;
                }
            }

            return parent;
        }

        #endregion

    }

}
