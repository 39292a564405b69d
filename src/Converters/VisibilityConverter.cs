using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;


namespace GalviRa.Converters
{
    /// <summary>
    /// Converter class used for bool to Visibility enum conversions
    /// </summary>
    public class VisibilityConverter : IValueConverter
    {
        #region <Fields>

        /// <see cref="FalseValue"/>        
        private Visibility m_falseValue = Visibility.Hidden;

        /// <see cref="TrueValue"/>
        private Visibility m_trueValue;

        #endregion

        #region <Properties>

        /// <summary>
        /// Gets or sets the <see cref="Visibility" /> value for the false condition of the converter. The default value is <see cref="Visibility.Hidden" />.
        /// </summary>
        public Visibility FalseValue
        {
            get
            {
                return this.m_falseValue;
            }
            set
            {
                this.m_falseValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Visibility" /> value for the true condition of the converter.
        /// </summary>
        public Visibility TrueValue
        {
            get
            {
                return this.m_trueValue;
            }
            set
            {
                this.m_trueValue = value;
            }
        }


        #endregion

        #region <Public Methods>

        /// <summary>
        /// Converts a <see cref="Boolean"/> value to the bound <see cref="Visibility"/> value.
        /// </summary>
        /// <param name="value">The <see cref="Boolean"/> value to be converted</param>
        /// <param name="targetType">Not used</param>
        /// <param name="parameter">Not used</param>
        /// <param name="culture">The culture of the convert</param>
        /// <returns>The converted <see cref="Visibility"/> value</returns>
        public Object Convert (Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            return System.Convert.ToBoolean(value, culture) ? this.TrueValue : this.FalseValue;
        }

        /// <summary>
        /// Converts a <see cref="Visibility"/> value to the bound <see cref="Boolean"/> value.
        /// </summary>
        /// <param name="value">The <see cref="Visibility"/> value to be converted</param>
        /// <param name="targetType">Not used</param>
        /// <param name="parameter">Not used</param>
        /// <param name="culture">Not used</param>
        /// <returns>The converted <see cref="Boolean"/>  value</returns>
        public Object ConvertBack (Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            Visibility visibility = (Visibility)value;

            return this.TrueValue == visibility;
        }

        #endregion
    }
}
