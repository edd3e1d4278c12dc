/*
 * Shows a full-screen overlay of a screenshot that has been taken already, and lets the user drag
 * out a rectangle to crop from it. A left-button press creates a red highlight rectangle, mouse
 * moves resize it, and the release crops that area from m_fullScreenshot. The crop is raised
 * through OnScreenshotRegionCapturedEvent, then the window closes. A right-click or Escape closes
 * the window and raises OnScreenshotRegionCancelledEvent instead. Every handler swallows its
 * exceptions, so a failure leaves the window as it was and raises no event.
 */
using Bentley.Collaboration.UI.Utilities;
using Bentley.Collaboration.RealTime.Models;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Image = System.Windows.Controls.Image;
using Point = System.Windows.Point;
using Rectangle = System.Windows.Shapes.Rectangle;
using Brushes = System.Windows.Media.Brushes;
namespace Bentley.Collaboration.UI.Windows
{
    public partial class ScreenRegionSelector : Window
    {
        /// <summary>
        /// The argument is a newly created bitmap that holds only the selected region.
        /// </summary>
        public event EventHandler<Bitmap> OnScreenshotRegionCapturedEvent;
        public event EventHandler<String> OnScreenshotRegionCancelledEvent;
        private ScreenInfo m_screenInfo;
        private Point m_startPoint;
        private Rectangle m_rectangleHightLight;
        private System.Drawing.Bitmap m_fullScreenshot;
        public ScreenRegionSelector(Bitmap bitmap, ScreenInfo screenInfo)
        {
            InitializeComponent();
            m_fullScreenshot = bitmap;
            m_screenInfo = screenInfo;
            InitializeWindow();
            this.Cursor = Cursors.Cross;
        }
        /// <summary>
        /// InitializeWindow
        /// </summary>
        private void InitializeWindow()
        {
            try
            {
                // The window is placed over the target screen's resolution bounds, so canvas
                // coordinates line up with the screenshot's pixels.
                this.Left = m_screenInfo.ResolutionLeft;
                this.Top = m_screenInfo.ResolutionTop;
                this.Width = m_screenInfo.ResolutionWidth;
                this.Height = m_screenInfo.ResolutionHeight;
                image.Source = Utility.GetBitmapImageFromBitmap(m_fullScreenshot);
                // A translucent white layer covers the whole canvas and lightens the screenshot
                // beneath it.
                Rectangle grayOutlineGeometry = new Rectangle
                {
                    Fill = Brushes.White, // Set fill color as white
                    Opacity = 0.20      // Set opacity fill
                };
                grayOutlineGeometry.Height = this.Height;
                grayOutlineGeometry.Width = this.Width;
                Canvas.SetLeft(grayOutlineGeometry, 0.0);
                Canvas.SetTop(grayOutlineGeometry, 0.0);
                this.canvas.Children.Add(grayOutlineGeometry);
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Window_Closing method
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // Clearing the capture handlers stops any late capture after closing. The release
                // handler raises its event before it calls Close, so that delivery still happens.
                this.OnScreenshotRegionCapturedEvent = null;
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Window_Loaded event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Maximizing changes the actual size but not the Width and Height properties set
                // in InitializeWindow, so the crop ratios keep reading those values.
                this.WindowState = WindowState.Maximized;
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Window_MouseRightButtonUp method
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Close runs first. Window_Closing clears only the capture event, so cancel
                // subscribers are still notified afterwards.
                this.Close();
                if (OnScreenshotRegionCancelledEvent != null)
                {
                    OnScreenshotRegionCancelledEvent(this, "MouseRight");
                }
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Window_KeyUp method
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Escape)
                {
                    this.Close();
                    if (OnScreenshotRegionCancelledEvent != null)
                    {
                        // Escape passes the same reason text as a right-click.
                        OnScreenshotRegionCancelledEvent(this, "MouseRight");
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Window_MouseLeftButtonDown event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Each press starts a new rectangle in canvas coordinates. Rectangles from earlier
                // presses stay on the canvas.
                m_startPoint = e.GetPosition(canvas);
                this.m_rectangleHightLight = new Rectangle
                {
                    Stroke = Brushes.Red,
                    StrokeThickness = 2
                };
                Canvas.SetLeft(this.m_rectangleHightLight, m_startPoint.X);
                Canvas.SetTop(this.m_rectangleHightLight, m_startPoint.Y);
                this.canvas.Children.Add(this.m_rectangleHightLight);
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Window_MouseMove event handler 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                // Only a drag that began with a press inside this window resizes the highlight.
                if (e.LeftButton == MouseButtonState.Released || this.m_rectangleHightLight == null)
                {
                    return;
                }
                var pos = e.GetPosition(canvas);
                // Taking the min and max lets the user drag in any direction. For example, start
                // (100,80) and current (40,120) give x=40, y=80, w=60, h=40.
                var x = Math.Min(pos.X, m_startPoint.X);
                var y = Math.Min(pos.Y, m_startPoint.Y);
                var w = Math.Max(pos.X, m_startPoint.X) - x;
                var h = Math.Max(pos.Y, m_startPoint.Y) - y;
                this.m_rectangleHightLight.Width = w;
                this.m_rectangleHightLight.Height = h;
                Canvas.SetLeft(this.m_rectangleHightLight, x);
                Canvas.SetTop(this.m_rectangleHightLight, y);
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Window_MouseLeftButtonUp event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Width and Height were set from the same resolution values in InitializeWindow,
                // so while those are unchanged both ratios are 1.
                double yRatio = (m_screenInfo.ResolutionHeight / this.Height);
                double xRatio = (m_screenInfo.ResolutionWidth / this.Width);
                double width = (this.m_rectangleHightLight.Width * xRatio);
                double height = (this.m_rectangleHightLight.Height * yRatio);
                // The output is one pixel smaller in each dimension, so a 60×40 selection gives
                // 59×39. A selection under 2 pixels wide or high gives a non-positive size, and
                // Bitmap then throws. The same applies to a release with no highlight. Either
                // exception is caught below, and the window stays open with no event raised.
                var bitmap = new Bitmap((int)width - 1, (int)height - 1);
                int x = (int)(Canvas.GetLeft(this.m_rectangleHightLight) * xRatio);
                int y = (int)(Canvas.GetTop(this.m_rectangleHightLight) * yRatio);
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    // The source rectangle starts at the scaled top-left of the highlight and has
                    // the same size as the destination, so pixels are copied one for one without
                    // scaling.
                    graphics.DrawImage(
                           m_fullScreenshot,
                           new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height),
                           new System.Drawing.Rectangle(x, y, bitmap.Width, bitmap.Height),
                           GraphicsUnit.Pixel);
                }
                if (OnScreenshotRegionCapturedEvent != null)
                {
                    OnScreenshotRegionCapturedEvent(this, bitmap);
                }
                // Clearing the highlight makes any further MouseMove return early before the
                // window closes.
                this.m_rectangleHightLight = null;
                this.Close();
            }
            catch (System.Exception)
            {
            }
        }
    }
}
