/*
 * Turns an int comparison into a bool for a single binding: the result is true when the bound
 * value is at least the converter parameter.
 */
using System;
using System.Globalization;
using System.Windows.Data;


namespace Bentley.Collaboration.UI.Converters
{
    class GreaterThanOrEqualToConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Both must be boxed int, and any other type, a string parameter included, yields
                // false; a value of 3 with a parameter of 2 gives true.
                if (value is int && parameter is int)
                {
                    return ((int)value >= (int)parameter);
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute Convert () in GreaterThanOrEqualToConverter", ex);
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
