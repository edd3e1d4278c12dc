/*
 * Turns a file transfer's status and file item into a WPF bitmap for an Image binding. It does so
 * only when the transfer has ended and the file has an image extension and exists on disk. Convert
 * expects the status at index 0 and the file item at index 1. Every other case, and any exception,
 * yields null, so the binding shows no image. ConvertBack is not supported.
 */
using Bentley.Collaboration.UI.EventModels;
using Bentley.Collaboration.UI.Properties;
using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Bentley.Collaboration.UI.Converters
{
    internal class FileIsImageSourceConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (values != null &&
                    values.Length > 1)
                {
                    // These casts throw if the bound values come in a different order or type; the
                    // catch below logs that and returns null.
                    FileUITransferStatus transferStatus = (FileUITransferStatus)values[0];
                    FileItemEventArgs fileItem = (FileItemEventArgs)values[1];

                    if (transferStatus == FileUITransferStatus.Ended &&
                        !string.IsNullOrEmpty(fileItem.FileName) &&
                        !string.IsNullOrEmpty(fileItem.Directory))
                    {
                        // ToLower makes the extension test case-insensitive, so "PHOTO.JPG"
                        // matches, while "a.png.txt" does not.
                        if (fileItem.FileName.ToLower().EndsWith(".png") ||
                            fileItem.FileName.ToLower().EndsWith(".jpg") ||
                            fileItem.FileName.ToLower().EndsWith(".jpeg") ||
                            fileItem.FileName.ToLower().EndsWith(".bmp") ||
                            fileItem.FileName.ToLower().EndsWith(".tiff") ||
                            fileItem.FileName.ToLower().EndsWith(".gif"))
                        {
                            string imageSource = Path.Combine(fileItem.Directory, fileItem.FileName);
                            // If the combined path does not exist, no BitmapImage is created and
                            // the method falls through to null.
                            if (File.Exists(imageSource))
                            {
                                return new BitmapImage(new Uri(imageSource));
                            }
                        }
                    }

                    return null;
                }
            }

            catch (Exception ex)
            {
                Logging.OperationError("execute Convert () in FileIsImageSourceConverter", ex);
            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion IMultiValueConverter Members
    }
}
