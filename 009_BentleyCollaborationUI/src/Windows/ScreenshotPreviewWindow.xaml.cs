using Bentley.Collaboration.RealTime.Models;
using Bentley.Collaboration.UI.Utilities;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows;

namespace Bentley.Collaboration.UI.Windows
{
    public partial class ScreenshotPreviewWindow : Window
    {
        #region Public Events

        /// <summary>
        /// Event Handler for screenshot data sent
        /// </summary>
        public event EventHandler<System.Drawing.Bitmap> OnScreenshotSendEvent;

        #endregion Public Events

        #region Private Fields

        /// <summary>
        /// Full capture handed to the region selector; every crop starts from this image, never
        /// from a previous crop.
        /// </summary>
        private Bitmap m_Bitmap;
        /// <summary>
        /// Starts equal to m_Bitmap and is replaced only by a non-null region result, so Send
        /// always has an image.
        /// </summary>
        private Bitmap m_FinalBitmap; //This is the bitmap if the region is specified otherwise is the same thing as m_Bitmap
        private ScreenInfo m_ScreenInfo;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// The preview starts showing the whole capture; the text naming the screen stays hidden
        /// until region selection begins.
        /// </summary>
        public ScreenshotPreviewWindow(System.Drawing.Bitmap bitmap, ScreenInfo screenInfo)
        {
            InitializeComponent();
            m_ScreenInfo = screenInfo;
            m_Bitmap = bitmap;
            m_FinalBitmap = bitmap;

            CaptureMessage_TextBlock.Text = string.Format(UI.Properties.Resources.CaptureMessage, screenInfo.DeviceName);

            Screenshot_Image.Source = Utility.GetBitmapImageFromBitmap(m_Bitmap);
        }

        #endregion Public Constructors

        #region Private Methods

        /// <summary>
        /// Event for sending the screenshot capture
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SendScreenshot_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Without a subscriber the window still closes and the image is simply dropped.
                if (OnScreenshotSendEvent != null)
                {
                    OnScreenshotSendEvent(this, m_FinalBitmap);
                }
                // Closing follows the event, so handlers run while this window is still open.
                Close();
                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.ScreenshotPreviewWindowSendScreenshotClicked);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event SendScreenshot_Click () in ScreenshotPreviewWindow", ex);
            }
        }

        /// <summary>
        /// Click event to start the selecting region of the screenshot bitmap
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>        
        private void SelectRegion_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //Hide the Image in order to do the region selection (It renders from the fullscreen screenshot)
                Screenshot_Image.Visibility = Visibility.Collapsed;
                //Show the Capture Message
                CaptureMessage_TextBlock.Visibility = Visibility.Visible;
                // Start the post screenshot region capture window
                ScreenRegionSelector screenRegionSelectorWindow = new ScreenRegionSelector(this.m_Bitmap, m_ScreenInfo);
                // Handlers are attached before ShowDialog, which blocks until the selector closes;
                // attaching later would miss its result.
                screenRegionSelectorWindow.OnScreenshotRegionCapturedEvent += new EventHandler<Bitmap>(ScreenRegionSelector_OnScreenshotRegionCapturedEvent);
                screenRegionSelectorWindow.OnScreenshotRegionCancelledEvent += new EventHandler<string>(ScreenRegionSelector_OnScreenshotRegionCancelledEvent);
                // Setting the owner keeps the selector above this window while it runs modally.
                screenRegionSelectorWindow.Owner = this;
                screenRegionSelectorWindow.ShowDialog();
                // Reached only after the selector has closed, because ShowDialog blocks.
                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.ScreenshotPreviewWindowSelectRegionClicked);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event SelectRegion_Click () in ScreenshotPreviewWindow", ex);
            }
        }

        /// <summary>
        /// Callback event when ScreenSelectionRegion window is cancelled
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ScreenRegionSelector_OnScreenshotRegionCancelledEvent(object sender, String e)
        {
            // Restores the preview to its state before selection; the image stays as it was.
            try
            {
                //Show the Captured Image again
                Screenshot_Image.Visibility = Visibility.Visible;
                //Hide the Capture Message 
                CaptureMessage_TextBlock.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event ScreenRegionSelector_OnScreenshotRegionCancelledEvent () in ScreenshotPreviewWindow", ex);
            }
        }

        /// <summary>
        /// Callback event when ScreenSelectionRegion is completed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ScreenRegionSelector_OnScreenshotRegionCapturedEvent(object sender, System.Drawing.Bitmap e)
        {
            try
            {
                //Show the Captured Image again
                Screenshot_Image.Visibility = Visibility.Visible;
                //Hide the Capture Message 
                CaptureMessage_TextBlock.Visibility = Visibility.Collapsed;

                // A null region keeps the previous image and source; the visibility restore above
                // still applies.
                if (e == null) return;
                m_FinalBitmap = e;
                // Preview is rebuilt from the cropped bitmap so the user sees exactly what Send
                // will pass on.
                Screenshot_Image.Source = Utility.GetBitmapImageFromBitmap(m_FinalBitmap);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event ScreenRegionSelector_OnScreenshotRegionCapturedEvent () in ScreenshotPreviewWindow", ex);
            }
        }

        #endregion Private Methods

    }
}
