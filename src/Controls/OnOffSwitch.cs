using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;

namespace GalviRa.Controls
{
    /// <summary>
    /// Class used for distinction of whether an operation should occur when on or off.
    /// </summary>
    public class OnOffSwitch : CheckBox
    {
        #region <Static Constructor>

        /// <summary>
        /// Static constructor
        /// </summary>
        static OnOffSwitch()
        {
            OnCaptionProperty = DependencyProperty.Register("OnCaption",
                typeof(String), typeof(OnOffSwitch), new PropertyMetadata(String.Empty));

            OffCaptionProperty = DependencyProperty.Register("OffCaption",
                typeof(String), typeof(OnOffSwitch), new PropertyMetadata(String.Empty));

            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(OnOffSwitch),
                                                                      new FrameworkPropertyMetadata(typeof(OnOffSwitch)));
        }

        #endregion

        #region <Fields>

        /// <summary>
        /// Dependency property for the on caption property of the switch
        /// </summary>
        public static readonly DependencyProperty OnCaptionProperty;

        /// <summary>
        /// Dependency property for the off caption property of the switch
        /// </summary>
        public static readonly DependencyProperty OffCaptionProperty;

        #endregion

        #region <Constructors>

        /// <summary>
        /// Constructor for <see cref="OnOffSwitch"/>.
        /// </summary>
        public OnOffSwitch()
        {
        }

        #endregion

        #region <Properties>

        /// <summary>
        /// Gets or sets the caption to be displayed when the switch is on
        /// </summary>
        public String OnCaption
        {
            get
            {
                return GetOnCaption(this);
            }
            set
            {
                SetOnCaption(this, value);
            }
        }

        /// <summary>
        /// Gets or sets the caption to be displayed when the switch is off
        /// </summary>
        public String OffCaption
        {
            get
            {
                return GetOffCaption(this);
            }
            set
            {
                SetOffCaption(this, value);
            }
        }

        #endregion

        #region <Public Methods>

        /// <summary>
        /// Gets the caption when the switch is on
        /// </summary>
        /// <param name="onOffSwitch">The on off switch</param>
        /// <returns>The caption</returns>
        public static String GetOnCaption(OnOffSwitch onOffSwitch)
        {
            if (onOffSwitch == null)
            {
                throw new ArgumentNullException("onOffSwitch");
            }
            return (String)onOffSwitch.GetValue(OnOffSwitch.OnCaptionProperty);
        }

         /// <summary>
        /// Sets the caption when the switch is on
        /// </summary>
        /// <param name="onOffSwitch">The on off switch</param>
        /// <param name="value">The caption</param>
        public static void SetOnCaption(OnOffSwitch onOffSwitch, String value)
        {
            if (onOffSwitch == null)
            {
                throw new ArgumentNullException("onOffSwitch");
            }
            onOffSwitch.SetValue(OnOffSwitch.OnCaptionProperty, value);
        }

        /// <summary>
        /// Gets the caption when the switch is off
        /// </summary>
        /// <param name="onOffSwitch">The on off switch</param>
        /// <returns>The caption</returns>
        public static String GetOffCaption(OnOffSwitch onOffSwitch)
        {
            if (onOffSwitch == null)
            {
                throw new ArgumentNullException("onOffSwitch");
            }
            return (String)onOffSwitch.GetValue(OnOffSwitch.OffCaptionProperty);
        }

        /// <summary>
        /// Sets the caption when the switch is off
        /// </summary>
        /// <param name="onOffSwitch">The on off switch</param>
        /// <param name="value">The caption</param>
        public static void SetOffCaption(OnOffSwitch onOffSwitch, String value)
        {
            if (onOffSwitch == null)
            {
                throw new ArgumentNullException("onOffSwitch");
            }
            onOffSwitch.SetValue(OnOffSwitch.OffCaptionProperty, value);
        }

        #endregion
    }
}
