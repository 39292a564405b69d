using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace GalviRa.Controls
{
    /// <summary>
    /// Class used for indicating a system alert on a button. This class is a custom control with a alertContainer part and a icon part.
    /// The alertContainer part should be a UI element, typically a border, that you apply your desired animation to when there is a new alert.
    /// The icon part should, typically, be a Wpf Path that will draw the supplied icon geometry. Note that the dependency properties are applied
    /// to the respective parts of the alert icon and this behaviour is defined in the template. This class should be considered as a part of the Ixdalin
    /// theme for Wpf.     
    /// </summary>
    [TemplatePart(Name = ALERT_CONTAINER_PART_NAME, Type = typeof(Border))]
    [TemplatePart(Name = ICON_PART_NAME, Type = typeof(Path))]
    public class AlertIcon : UserControl
    {
        #region <Constants>

        /// <summary>
        /// The alertContainer part name.
        /// </summary>
        private const string ALERT_CONTAINER_PART_NAME = "PART_AlertContainer";
        
        /// <summary>
        /// The icon part name.
        /// </summary>
        private const string ICON_PART_NAME = "PART_Icon";

        #endregion

        #region <Fields>
        
        /// <summary>
        /// The dependency property for the icon to draw in the icon part.
        /// </summary>
        public static readonly DependencyProperty IconProperty;

        /// <summary>
        /// The dependency property for the alert count.
        /// </summary>
        public static readonly DependencyProperty AlertCountProperty;

        #endregion

        #region <Static Constructor>
        static AlertIcon()
        {
            IconProperty = DependencyProperty.Register("Icon",
                typeof(Geometry), typeof(AlertIcon), new PropertyMetadata(default(Geometry), null));

            AlertCountProperty = DependencyProperty.Register("AlertCount",
                typeof(int), typeof(AlertIcon), new PropertyMetadata(0, null));

            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(AlertIcon),
                new FrameworkPropertyMetadata(typeof(AlertIcon)));
        }
        
        #endregion

        #region <Constructor>
        public AlertIcon()
        {
        }

        public AlertIcon(Geometry icon)
        {
            this.Icon = icon;
        }
        
        #endregion
        
        #region <Properties>
           
        /// <summary>
        /// Gets or sets the icon property of the alert icon.
        /// </summary>
        public Geometry Icon
        {
            get
            {
                return GetIcon(this);
            }
            set
            {
                SetIcon(this, value);
            }
        }

        /// <summary>
        /// Gets or sets the alert count of the alert icon.
        /// </summary>
        public int AlertCount
        {
            get
            {
                return GetAlertCount(this);
            }
            set
            {
                SetAlertCount(this, value);
            }
        }

        #endregion

        #region <Public Static Methods>
        
        public static Geometry GetIcon(AlertIcon alertIcon)
        {
            if ( null == alertIcon )
            {
                throw new ArgumentNullException("alertIcon");
            }
            return (Geometry)alertIcon.GetValue(AlertIcon.IconProperty);
        }

        public static void SetIcon(AlertIcon alertIcon, Geometry value)
        {
            if (null == alertIcon)
            {
                throw new ArgumentNullException("alertIcon");
            }
            alertIcon.SetValue(AlertIcon.IconProperty, value);
        }

        public static int GetAlertCount(AlertIcon alertIcon)
        {
            if (null == alertIcon)
            {
                throw new ArgumentNullException("alertIcon");
            }
            return (int)alertIcon.GetValue(AlertIcon.AlertCountProperty);
        }

        public static void SetAlertCount(AlertIcon alertIcon, int value)
        {
            if (null == alertIcon)
            {
                throw new ArgumentNullException("alertIcon");
            }
            alertIcon.SetValue(AlertIcon.AlertCountProperty, value);
        }

        #endregion
    }
}
