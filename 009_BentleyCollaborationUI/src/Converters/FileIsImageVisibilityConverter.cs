/*
 * Chooses Visible or Collapsed for one of two paired elements that show a transferred file. Index
 * 0 is the transfer status, index 1 the file item and index 2 a string flag compared with "true"
 * in any case. For an ended transfer whose file name has an image extension, only the "true"
 * binding is visible. Every other valid input gives the opposite, so the two bindings on the same
 * item are never both visible. Fewer than three values, or an exception, give Visible.
 */
using Bentley.Collaboration.UI.EventModels;
using Bentley.Collaboration.UI.Properties;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Bentley.Collaboration.UI.Converters
{
    internal class FileIsImageVisibilityConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (values != null &&
                    values.Length > 2)
                {
                    FileUITransferStatus transferStatus = (FileUITransferStatus)values[0];
                    FileItemEventArgs fileItem = (FileItemEventArgs)values[1];
                    // A non-string value makes this cast throw, and a null flag makes ToLower
                    // throw below; both end in the catch and give Visible.
                    var userFileReceiverTextImage = (string)values[2];

                    if (transferStatus == FileUITransferStatus.Ended && !string.IsNullOrEmpty(fileItem.FileName))
                    {

                        if (fileItem.FileName.ToLower().EndsWith(".png") ||
                            fileItem.FileName.ToLower().EndsWith(".jpg") ||
                            fileItem.FileName.ToLower().EndsWith(".jpeg") ||
                            fileItem.FileName.ToLower().EndsWith(".bmp") ||
                            fileItem.FileName.ToLower().EndsWith(".tiff") ||
                            fileItem.FileName.ToLower().EndsWith(".gif"))
                        {

                            // Example: status Ended, "Plan.PNG", flag "True" gives Visible; the
                            // same file with flag "false" gives Collapsed.
                            if (userFileReceiverTextImage.ToLower().Equals("true"))
                                return Visibility.Visible;
                            else
                                return Visibility.Collapsed;
                        }
                    }

                    // Reached for non-image names, empty names and transfers that have not ended:
                    // the "true" binding collapses and the other one shows.
                    if (userFileReceiverTextImage.ToLower().Equals("true"))
                        return Visibility.Collapsed;
                    else
                        return Visibility.Visible;
                }
            }

            catch (Exception ex)
            {
                Logging.OperationError("execute Convert () in FileIsImageVisibilityConverter", ex);
            }

            return Visibility.Visible;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion IMultiValueConverter Members
    }
}
