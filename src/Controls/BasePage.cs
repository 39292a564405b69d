using System.ComponentModel;
using System.Windows.Controls;

namespace GalviRa.Controls
{
    /// <summary>
    /// Base class of the GalviRa pages: a page that is its own data context and notifies about changed properties.
    /// </summary>
    public class BasePage : Page, INotifyPropertyChanged
    {
        #region <Constructors>

        /// <summary>
        /// Initializes a new instance of the <see cref="BasePage"/> class.
        /// </summary>
        public BasePage()
        {
            this.DataContext = this;
        }

        #endregion

        #region <Events>

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region <Protected Methods>

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">The name of the changed property.</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
