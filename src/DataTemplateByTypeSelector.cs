using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GalviRa
{
    /// <summary>
    /// Class that represents an association between a data type and a data template.
    /// </summary>
    public class TypedDataTemplate
    {
        #region Members
        private Type m_dataType;
        private DataTemplate m_dataTemplate;
        #endregion

        #region Construction / Destruction
        #endregion
        #region Properties
        /// <summary>
        /// Gets or sets the data type.
        /// </summary>
        /// <value>
        /// The data type.
        /// </value>
        public Type DataType
        {
            get { return m_dataType; }
            set { m_dataType = value; }
        }

        /// <summary>
        /// Gets or sets the data template.
        /// </summary>
        /// <value>
        /// The data template.
        /// </value>
        public DataTemplate DataTemplate
        {
            get { return m_dataTemplate; }
            set { m_dataTemplate = value; }
        }
        #endregion
    }

    /// <summary>
    /// A data template selector that associates differents templates with differents types.
    /// </summary>
    public class DataTemplateByTypeSelector : DataTemplateSelector
    {
        #region Members
        private DataTemplate m_nullItemTemplate;

        private ObservableCollection<TypedDataTemplate> m_typeTemplates = new ObservableCollection<TypedDataTemplate>();
        #endregion
        #region Construction / Destruction
        #endregion
        #region Properties
        /// <summary>
        /// Gets or sets the collection of data type/data templates associations.
        /// </summary>
        /// <value>
        /// The data type/data templates associations.
        /// </value>
        public ObservableCollection<TypedDataTemplate> TypeTemplates
        {
            get { return m_typeTemplates; }
            set { m_typeTemplates = value; }
        }

        /// <summary>
        /// Gets or sets the data template associated with a null item.
        /// </summary>
        /// <value>
        /// The data template associated with a null item.
        /// </value>
        public DataTemplate NullItemTemplate
        {
            get { return m_nullItemTemplate; }
            set { m_nullItemTemplate = value; }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// When overridden in a derived class, returns a <see cref="T:System.Windows.DataTemplate"/> based on custom logic.
        /// </summary>
        /// <param name="item">The data object for which to select the template.</param>
        /// <param name="container">The data-bound object.</param>
        /// <returns>
        /// Returns a <see cref="T:System.Windows.DataTemplate"/> or null. The default value is null.
        /// </returns>
        /// <exception cref="InvalidOperationException">
        /// A data template for item type {0} is not defined
        /// or
        /// {0} data templates are defined that can be used for item type {1}: {2}
        /// or
        /// No template defined for a null item
        /// </exception>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // First let the base implementation check for a data template set locally on the container's ContentTemplate property.
            DataTemplate dataTemplate = base.SelectTemplate(item, container);

            // If none found, continue with our code.
            if (null == dataTemplate)
            {
                if (null != item)
                {
                    // Get item type
                    Type itemType = item.GetType();

                    // Get all the TypedDataTemplates whose data type can be associated with the item type.
                    var validDataTemplates = TypeTemplates.Where(tt => tt.DataType.IsAssignableFrom(itemType)).ToList();
                    if (0 == validDataTemplates.Count)
                    {
                        string err = string.Format(CultureInfo.InvariantCulture, "A data template for item type {0} is not defined", itemType.Name);
                        throw new InvalidOperationException(err);
                    }
                    else if (validDataTemplates.Count > 1)
                    {
                        string err = string.Format(CultureInfo.InvariantCulture, "{0} data templates are defined that can be used for item type {1}: {2}",
                                                   validDataTemplates.Count, itemType.Name, string.Join(", ", validDataTemplates.Select(t => t.DataType)));
                        throw new InvalidOperationException(err);
                    }
                    else
                    {
                        dataTemplate = validDataTemplates[0].DataTemplate;
                    }
                }
                // Handle null item
                else
                {
                    if (null != NullItemTemplate)
                    {
                        dataTemplate = NullItemTemplate;
                    }
                    else
                    {
                        throw new InvalidOperationException("No template defined for a null item");
                    }
                }
            }

            return dataTemplate;
        }
        #endregion
    }

}
