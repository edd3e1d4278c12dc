/*
 * Returns a popup centering offset: half the difference between the two bound widths, made
 * positive. It returns NaN when any bound value is DependencyProperty.UnsetValue, when the values
 * are not doubles, or when the array is null, which throws inside the try.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Bentley.Collaboration.UI.Converters
{
    internal class PopupCenterAlignConverter : IMultiValueConverter
    {

        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // WPF passes UnsetValue while a source has not resolved. Checking before the casts
                // means that case is logged as an info message instead of an error.
                var unsetValue = values.FirstOrDefault(v => v == DependencyProperty.UnsetValue);
                if (unsetValue != null)
                {
                    Logging.Info("PopupCenterAlignConverter: values is UnsetValue.");
                    return double.NaN;
                }
                Logging.Info("PopupCenterAlignConverter: values[0] is " + values[0]);
                Logging.Info("PopupCenterAlignConverter: values[1] is " + values[1]);
                double width = (double)values[0];
                double controlWidth = (double)values[1];
                // Example: widths 300 and 100 give |150 - 50| = 100. Swapping them gives the same
                // 100 because of Math.Abs.
                return Math.Abs(width / 2.0 - controlWidth / 2.0);
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in Convert method of PopupCenterAlignConverter.", ex);
                return Double.NaN;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new object[] { };
        }
        #endregion
    }
}
