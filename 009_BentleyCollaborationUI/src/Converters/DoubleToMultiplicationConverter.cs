/*
 * Multiplies together every double among a multi-binding's values, so a single double target can
 * be bound to the product of several sources.
 */
using System;
using System.Globalization;
using System.Windows.Data;


namespace Bentley.Collaboration.UI.Converters
{
    public class DoubleToMultiplicationConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (values == null || values.Length <= 0)
                {
                    return 0.0;
                }

                // Non-double values, null included, are skipped: {2.0, "x", 3.0} gives 6.0, a set
                // with no doubles gives 1.0, and a null or empty array gives 0.0.
                double result = 1.0;
                foreach (var value in values)
                {
                    if (value is double)
                    {
                        result *= (double)value;
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute Convert () in DoubleToMultiplicationConverter", ex);
            }
            return 0.0;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
