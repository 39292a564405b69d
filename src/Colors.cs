using System.Windows;
using System.Windows.Media;
namespace GalviRa
{
    /// <summary>
    /// Contains the colors.
    /// </summary>
    public static class Colors
    {
        #region Properties

        /// <summary>
        /// Gets the dark allright color.
        /// </summary>
        public static Color DarkAllright
        {
            get
            {
                return (Color)Application.Current.FindResource("GalviRaDarkAllrightColor");
            }
        }

        /// <summary>
        /// Gets the light allright color.
        /// </summary>
        public static Color LightAllright
        {
            get
            {
                return (Color)Application.Current.FindResource("GalviRaLightAllrightColor");
            }
        }

        /// <summary>
        /// Gets the dark notification color.
        /// </summary>
        public static Color DarkNotification
        {
            get
            {
                return (Color)Application.Current.FindResource("GalviRaDarkNotificationColor");
            }
        }

        /// <summary>
        /// Gets the light notification color.
        /// </summary>
        public static Color LightNotification
        {
            get
            {
                return (Color)Application.Current.FindResource("GalviRaLightNotificationColor");
            }
        }

        /// <summary>
        /// Gets the warning color.
        /// </summary>
        public static Color Warning
        {
            get
            {
                return (Color)Application.Current.FindResource("GalviRaWarningColor");
            }
        }

        /// <summary>
        /// Gets the error color.
        /// </summary>
        public static Color Error
        {
            get
            {
                return (Color)Application.Current.FindResource("GalviRaErrorColor");
            }
        }

        #endregion
    }
}
