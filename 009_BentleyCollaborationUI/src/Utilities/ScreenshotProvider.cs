using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace Bentley.Collaboration.UI.Utilities
{
    /// <summary>
    /// Represents a screenshot provider that is unique to each application 
    /// and uses the singletons pattern to ensure only once instance exist per application
    /// </summary>
    class ScreenshotProvider
    {
        #region Fields

        // The lock object
        static readonly object padlock = new object();

        // The instance object
        static ScreenshotProvider instance = null;

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the screenshot provider instance
        /// </summary>
        public static ScreenshotProvider Instance
        {
            get
            {
                // The lock makes the first creation safe when Instance is read from several
                // threads at once; every later read still takes the lock.
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new ScreenshotProvider();
                    }

                    return instance;
                }
            }
        }

        /// <summary>
        /// Copies a bitmap to the clipboard
        /// </summary>
        public void CopyToClipboard(Bitmap bitmap)
        {
            // Failures, such as a clipboard held by another process or a call from a non-STA
            // thread, are logged and swallowed, so the caller gets no signal.
            try
            {
                var image = (Image)bitmap;

                Clipboard.SetImage(image);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute method CopyToClipboard () in ScreenshotProvider", ex);
            }
        }

        /// <summary>
        /// Saves the screenshot to a file
        /// </summary>
        /// <param name="filePath">File path</param>
        /// <param name="extension">File extension</param>
        public void SaveToFile(Bitmap bitmap, string filePath, string extension)
        {
            try
            {
                // The match is exact and case-sensitive: ".JPG", ".jpeg" or ".tif" fall to the
                // default and are written as PNG whatever the file name says.
                switch (extension)
                {
                    case ".png":
                        bitmap.Save(filePath, ImageFormat.Png);
                        break;
                    case ".jpg":
                        bitmap.Save(filePath, ImageFormat.Jpeg);
                        break;
                    case ".bmp":
                        bitmap.Save(filePath, ImageFormat.Bmp);
                        break;
                    case ".gif":
                        bitmap.Save(filePath, ImageFormat.Gif);
                        break;
                    case ".tiff":
                        bitmap.Save(filePath, ImageFormat.Tiff);
                        break;
                    default:
                        bitmap.Save(filePath, ImageFormat.Png);
                        break;
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute method SaveToFile () in ScreenshotProvider", ex);
            }
        }

        /// <summary>
        /// Captures a screenshot
        /// </summary>
        /// <param name="upperLeftSourcePoint">Upper-left corner of the source rectangle</param>
        /// <param name="upperLeftSelectionPoint">Upper-left corner of the destination rectangle</param>
        /// <param name="selectionRectangle">The selected region rectangle</param>
        /// <param name="showCursor">Indicates whether the cursor should be in the screenshot</param>
        /// <returns>Returns the screenshot bitmap</returns> 
        public Bitmap Capture(Point upperLeftSourcePoint, Point upperLeftSelectionPoint, Rectangle selectionRectangle, bool showCursor)
        {
            // Stays null if the selection has zero or negative width or height, since the Bitmap
            // constructor then throws; callers must handle a null result and dispose a non-null
            // one.
            Bitmap bitmap = null;

            try
            {
                bitmap = new Bitmap(selectionRectangle.Width, selectionRectangle.Height);

                //operating on the bitmap - copying from the screen to it
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    //overlaying it with the part of the screen we are interested in and storing it in the Bitmap 
                    g.CopyFromScreen(upperLeftSourcePoint, upperLeftSelectionPoint, selectionRectangle.Size);

                    if (showCursor)
                    {
                        //.Net Control - Type of Cursor currently assigned to the control.
                        var position = new Point(Cursor.Position.X - upperLeftSourcePoint.X + upperLeftSelectionPoint.X, Cursor.Position.Y - upperLeftSourcePoint.Y + upperLeftSelectionPoint.Y);
                        var size = new Size { Height = Cursor.Current.Size.Height, Width = Cursor.Current.Size.Width };

                        var cursorBounds = new Rectangle(position, size);

                        //drawing a cursor image at the cursor position on the graphics
                        Cursors.Default.Draw(g, cursorBounds);

                    }
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute method Capture () in ScreenshotProvider", ex);
            }

            // If CopyFromScreen fails after the bitmap exists, the blank bitmap is still returned
            // rather than null.
            return bitmap;

        }

        #endregion
    }
}
