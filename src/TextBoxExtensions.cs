using System;
using System.Windows;
using System.Windows.Controls;

namespace GalviRa
{
    /// <summary>
    /// Contains extension methods for the <see cref="TextBox"/> control.
    /// </summary>
    public static class TextBoxExtensions
    {
        #region Properties

        /// <summary>
        /// The HintText property.
        /// </summary>
        public static readonly DependencyProperty HintTextProperty = DependencyProperty.RegisterAttached("HintText", typeof(string), typeof(TextBoxExtensions), new PropertyMetadata(null));

        /// <summary>
        /// The HintTextTrimming property
        /// </summary>
        public static readonly DependencyProperty HintTextTrimmingProperty = DependencyProperty.RegisterAttached("HintTextTrimming", typeof(TextTrimming), typeof(TextBoxExtensions), new PropertyMetadata(TextTrimming.CharacterEllipsis));

        /// <summary>
        /// The HintTextWrapping property.
        /// </summary>
        public static readonly DependencyProperty HintTextWrappingProperty = DependencyProperty.RegisterAttached("HintTextWrapping", typeof(TextWrapping), typeof(TextBoxExtensions), new PropertyMetadata(TextWrapping.NoWrap));

        #endregion

        #region Properties - Accessors

        /// <summary>
        /// Gets the value of the <see cref="HintTextProperty"/> attached property.
        /// </summary>
        /// <param name="textBox">The object to get the property value from.</param>
        /// <returns>The value of the <see cref="HintTextProperty"/> attached property.</returns>
        /// <exception cref="ArgumentNullException">
        /// If the specified <paramref name="textBox"/> is <c>null</c>.
        /// </exception>
        public static string GetHintText(this TextBox textBox)
        {
            if (null == textBox)
            {
                throw new ArgumentNullException("textBox");
            }

            return (string)textBox.GetValue(HintTextProperty);
        }

        /// <summary>
        /// Sets the value of the <see cref="HintTextProperty"/> attached property.
        /// </summary>
        /// <param name="textBox">The object on which to set the property.</param>
        /// <param name="value">The new property value.</param>
        /// <exception cref="ArgumentNullException">
        /// If the specified <paramref name="textBox"/> is <c>null</c>.
        /// </exception>
        public static void SetHintText(this TextBox textBox, string value)
        {
            if (null == textBox)
            {
                throw new ArgumentNullException("textBox");
            }

            textBox.SetValue(HintTextProperty, value);
        }

        /// <summary>
        /// Gets the value of the <see cref="HintTextTrimmingProperty"/> attached property.
        /// </summary>
        /// <param name="textBox">The object to get the property value from.</param>
        /// <returns>The value of the <see cref="HintTextTrimmingProperty"/> attached property.</returns>
        /// <exception cref="ArgumentNullException">
        /// If the specified <paramref name="textBox"/> is <c>null</c>.
        /// </exception>
        public static TextTrimming GetHintTextTrimming(this TextBox textBox)
        {
            if (null == textBox)
            {
                throw new ArgumentNullException("textBox");
            }

            return (TextTrimming)textBox.GetValue(HintTextTrimmingProperty);
        }

        /// <summary>
        /// Sets the value of the <see cref="HintTextTrimmingProperty"/> attached property.
        /// </summary>
        /// <param name="textBox">The object on which to set the property.</param>
        /// <param name="value">The new property value.</param>
        /// <exception cref="ArgumentNullException">
        /// If the specified <paramref name="textBox"/> is <c>null</c>.
        /// </exception>
        public static void SetHintTextTrimming(this TextBox textBox, TextTrimming value)
        {
            if (null == textBox)
            {
                throw new ArgumentNullException("textBox");
            }

            textBox.SetValue(HintTextTrimmingProperty, value);
        }

        /// <summary>
        /// Gets the value of the <see cref="HintTextWrappingProperty"/> attached property.
        /// </summary>
        /// <param name="textBox">The object to get the property value from.</param>
        /// <returns>The value of the <see cref="HintTextWrappingProperty"/> attached property.</returns>
        /// <exception cref="ArgumentNullException">
        /// If the specified <paramref name="textBox"/> is <c>null</c>.
        /// </exception>
        public static TextWrapping GetHintTextWrapping(this TextBox textBox)
        {
            if (null == textBox)
            {
                throw new ArgumentNullException("textBox");
            }

            return (TextWrapping)textBox.GetValue(HintTextWrappingProperty);
        }

        /// <summary>
        /// Sets the value of the <see cref="HintTextWrappingProperty"/> attached property.
        /// </summary>
        /// <param name="textBox">The object on which to set the property.</param>
        /// <param name="value">The new property value.</param>
        /// <exception cref="ArgumentNullException">
        /// If the specified <paramref name="textBox"/> is <c>null</c>.
        /// </exception>
        public static void SetHintTextWrapping(this TextBox textBox, TextWrapping value)
        {
            if (null == textBox)
            {
                throw new ArgumentNullException("textBox");
            }

            textBox.SetValue(HintTextWrappingProperty, value);
        }

        #endregion
    }
}
