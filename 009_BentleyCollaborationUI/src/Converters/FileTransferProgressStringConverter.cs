/*
 * Builds the status text for a file transfer from three bound values: status, bytes transferred
 * and file size, the last two as long. While the transfer is started or in progress, the text is a
 * rounded percentage followed by both sizes, each formatted by Utility.GetStringFileSizeFromBytes.
 * Ended, canceled, declined and error states map to resource strings. Any other status shows just
 * the file size. Wrong types, too few values or an exception give an empty string.
 */
using Bentley.Collaboration.UI.EventModels;
using Bentley.Collaboration.UI.Utilities;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Bentley.Collaboration.UI.Converters
{
    internal class FileTransferProgressStringConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // The is checks keep bad input from throwing: a boxed int fails the long test, so
                // it skips straight to the empty-string result.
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
                        // The float cast avoids integer division: 512 of 2048 bytes gives 0.25, so
                        // "25%". A zero file size does not throw; it formats a non-numeric
                        // percentage.
                        return String.Format("{0}% ( {1} / {2} )", Math.Round((bytesTransferred / (float)fileSize) * 100), Utility.GetStringFileSizeFromBytes(bytesTransferred), Utility.GetStringFileSizeFromBytes(fileSize));
                    }
                    else if (transferStatus == FileUITransferStatus.Ended)
                    {
                        return UI.Properties.Resources.FileSent;
                    }
                    else if (transferStatus == FileUITransferStatus.Canceled)
                    {
                        return UI.Properties.Resources.FileCanceled;
                    }
                    else if (transferStatus == FileUITransferStatus.Declined)
                    {
                        return UI.Properties.Resources.FileDecline;
                    }
                    else if (transferStatus == FileUITransferStatus.Error)
                    {
                        return UI.Properties.Resources.FileFailed;
                    }

                    // Used for any status not named above, showing only the total size.
                    return Utility.GetStringFileSizeFromBytes(fileSize);
                }

            }

            catch (Exception ex)
            {
                Logging.OperationError("execute Convert () in FileTransferProgressStringConverter", ex);
            }

            return "";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion IMultiValueConverter Members
    }
}
