using System.Windows;
using System.Windows.Controls;

namespace GalviRa.Controls
{
    /// <summary>
    /// A border that draws a thin line in the system border color by default.
    /// </summary>
    public class SimpleBorder : Border
    {
        #region <Static Constructor>

        /// <summary>
        /// Static constructor: sets the default border thickness and brush.
        /// </summary>
        static SimpleBorder()
        {
            Border.BorderThicknessProperty.OverrideMetadata(typeof(SimpleBorder), new FrameworkPropertyMetadata(new Thickness(1.0)));
            Border.BorderBrushProperty.OverrideMetadata(typeof(SimpleBorder), new FrameworkPropertyMetadata(SystemColors.ActiveBorderBrush));
        }

        #endregion
    }
}
