/*
 * Shows an element only while a file transfer is started or in progress, reading the status from a
 * single bound value. For any other status, a non-status value or an exception, it hides the
 * element. A Visibility converter parameter is returned in that case, so a binding can ask for
 * Hidden instead of Collapsed.
 */
using Bentley.Collaboration.UI.EventModels;
using Bentley.Collaboration.UI.Utilities;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Bentley.Collaboration.UI.Converters
{
    internal class FileTransferProgressVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value != null && value is FileUITransferStatus)
                {
                    FileUITransferStatus transferStatus = (FileUITransferStatus)value;

                    if (transferStatus == FileUITransferStatus.InProgress || transferStatus == FileUITransferStatus.Started)
                    {
                        return System.Windows.Visibility.Visible;
                    }

                    // A parameter written as plain text in markup is a string, not a Visibility,
                    // so it falls back to Collapsed.
                    return parameter is Visibility ? parameter : Visibility.Collapsed;
                }
            }

            catch (Exception ex)
            {
                Logging.OperationError("execute Convert () in FileTransferProgressVisibilityConverter", ex);
            }

            return parameter is Visibility ? parameter : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion IValueConverter Members
    }
}
