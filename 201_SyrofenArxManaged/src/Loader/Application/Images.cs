/*
 * Converts a GDI+ bitmap to a WPF BitmapImage by encoding it as PNG into a memory stream, then
 * letting BitmapImage decode that stream.
 */
using System.IO;
using System.Windows.Media.Imaging;

namespace Syrofen.Arx.Managed.Loader.Application
{
    public class Images
    {
        public Images()
        {
        }

        public static BitmapImage getBitmap(System.Drawing.Bitmap image)
        {
            MemoryStream myMemoryStream = new MemoryStream();
            // PNG is lossless and keeps the alpha channel, so transparency survives the
            // conversion.
            image.Save(myMemoryStream, System.Drawing.Imaging.ImageFormat.Png);
            myMemoryStream.Position = 0;
            BitmapImage myBitmapImage = new BitmapImage();
            myBitmapImage.BeginInit();
            // The stream is rewound after Save, so BitmapImage reads it from the start.
            myBitmapImage.StreamSource = myMemoryStream;
            myBitmapImage.EndInit();
            return myBitmapImage;
        }
    }
}
