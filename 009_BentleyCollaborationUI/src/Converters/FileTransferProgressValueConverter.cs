/*
 * Produces the numeric percentage for a progress bar from status, bytes transferred and file size,
 * the same three values the progress string converter reads. Only a started or in-progress
 * transfer gets a real value. Every other status, a type mismatch or an exception gives 0.
 */
using Bentley.Collaboration.UI.EventModels;
using Bentley.Collaboration.UI.Utilities;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Bentley.Collaboration.UI.Converters
{
    internal class FileTransferProgressValueConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (values != null &&
                    values.Length >= 3 &&
                    values[0] != null &&
                    values[0] is FileUITransferStatus &&
                    values[1] != null &&
                    values[1] is long &&
                    values[2] != null &&
                    values[2] is long)
                {
                    FileUITransferStatus transferStatus = (FileUITransferStatus)values[0];
                    long bytesTransferred = (long)values[1];
                    long fileSize = (long)values[2];

                    if (transferStatus == FileUITransferStatus.InProgress || transferStatus == FileUITransferStatus.Started)
                    {
                        // The float result is widened to double for Math.Round, so this returns a
                        // double like the 0d fallbacks. Example: 300 of 1200 bytes gives 25.
                        return System.Math.Round(((bytesTransferred / (float)fileSize) * 100));
                    }

                    // Finished states, ended included, reset the value to zero rather than leaving
                    // it full.
                    return 0d;
                }
            }

            catch (Exception ex)
            {
                Logging.OperationError("execute Convert () in FileTransferProgressValueConverter", ex);
            }

            return 0d;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion IMultiValueConverter Members
    }
}
