using System;
using System.Drawing;
using System.Windows.Forms;

namespace Syrofen.Framework.UI.Integration
{
    /// <summary>
    /// Window metrics of the ribbon's main window and its title bar, from the system's settings.
    /// </summary>
    internal static class EnvironmentLibrary
    {
        /// <summary>
        /// Width of the sizing border around a window.
        /// </summary>
        internal static int NonClientAreaBorderWidth
        {
            get { return SystemInformation.FrameBorderSize.Width; }
        }

        /// <summary>
        /// Width of the border line that shows around a window.
        /// </summary>
        internal static int VisibleBorderWidth
        {
            get { return SystemInformation.BorderSize.Width; }
        }

        /// <summary>
        /// Space left of the application icon in the title bar.
        /// </summary>
        internal static int ApplicationIconButtonPadding
        {
            get { return 4; }
        }

        /// <summary>
        /// Screen pixels per WPF unit (1/96 inch) up and down: 1.25 at 120 dpi.
        /// </summary>
        internal static double GetSystemVerticalScalingFactor()
        {
            using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                return graphics.DpiY / 96.0;
            }
        }
    }
}
