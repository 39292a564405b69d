using System.Windows;
namespace GalviRa
{
    /// <summary>
    /// Contains <see cref="FrameworkElement"/> extension methods.
    /// </summary>
    public static class FrameworkElementExtensions
    {
        #region Methods

        /// <summary>
        /// Finds an ancestor in the visual tree.
        /// </summary>
        /// <typeparam name="T">The type of the ancestor to find.</typeparam>
        /// <param name="frameworkElement">The framework element.</param>
        /// <returns>The first ancestor of type <typeparamref name="T"/> or <c>null</c> it does not exist.</returns>
        public static T FindAncestor<T>(this FrameworkElement frameworkElement) where T : FrameworkElement
        {
            T ret = null;

            if (null != frameworkElement)
            {
                // Go up the tree until we found an object of the specified type
                for (FrameworkElement parent = frameworkElement.Parent as FrameworkElement;
                     null != parent && null == ret;
                     ret = parent as T, parent = parent.Parent as FrameworkElement) ;
            }

            return ret;
        }

        #endregion

    }

}
