/*
 * Formats a value within a minimum–maximum range as a whole-number percentage string, reading the
 * three numbers from a multi-binding in that order; conversion back is not supported.
 */
using System;
using System.Windows;
using System.Globalization;
using System.Windows.Data;

namespace GalviRa.Converters
{
    /// <summary>
    /// Converter class for conversion from value to precentage text in progressbar
    /// </summary>
    internal class ProgressBarPercentageTextConverter : IMultiValueConverter
    {
        #region <Public Methods>

        public object Convert (object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null)
            {
                throw new ArgumentNullException("values");
            }
            else if (values.Length < 3)
            {
                throw new ArgumentException("Should have at least three elements", "values");
            }

            // Elements 0, 1 and 2 must be minimum, maximum and value; any further elements are
            // ignored.
            double minimum = System.Convert.ToDouble(values[0], culture);
            double maximum = System.Convert.ToDouble(values[1], culture);
            double value = System.Convert.ToDouble(values[2], culture);

            if (minimum > maximum)
            {
                throw new ArgumentException("Minimum value is larger than maximum value");
            }

            double toPercents = 0.0;

            // Values at or below the minimum stay 0 and values at or above the maximum become 100,
            // so the division only runs when minimum < value < maximum, which also keeps maximum -
            // minimum above zero.
            if (value > minimum)
            {
                if (value < maximum)
                {
                    // For minimum 0, maximum 200 and value 51, 51 * 100 / 200 = 25.5, which rounds
                    // to the even 26 and prints as "26%".
                    toPercents = Math.Round((value - minimum) * 100.0 / (maximum - minimum), 0);
                }
                else
                {
                    toPercents = 100.0;
                }
            }

            return String.Format(culture, "{0:F0}%", toPercents);
        }

        public object[] ConvertBack (object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
