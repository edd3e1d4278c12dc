using System.Collections.Generic;
using System.Drawing;
using Bentley.Collaboration.RealTime.Models;

namespace Bentley.Collaboration.RealTime.Providers
{
    /// <summary>
    /// Lists the screens that can be shared (the device manager asks it for the video sources). Resolution is the screen's bounds in pixels,
    /// Adjusted the same bounds in device-independent units (96 per inch).
    /// </summary>
    internal class ScreenProvider
    {
        private static readonly ScreenProvider s_instance = new ScreenProvider();

        public static ScreenProvider Instance
        {
            get { return s_instance; }
        }

        public List<ScreenInfo> GetAllScreens()
        {
            double scaleX, scaleY;
            using (var g = Graphics.FromHwnd(System.IntPtr.Zero))
            {
                scaleX = 96.0 / g.DpiX;
                scaleY = 96.0 / g.DpiY;
            }
            var screens = new List<ScreenInfo>();
            foreach (var screen in System.Windows.Forms.Screen.AllScreens)
            {
                var bounds = screen.Bounds;
                screens.Add(new ScreenInfo
                {
                    DeviceName = screen.DeviceName,
                    ResolutionWidth = bounds.Width,
                    ResolutionHeight = bounds.Height,
                    ResolutionTop = bounds.Top,
                    ResolutionLeft = bounds.Left,
                    AdjustedWidth = bounds.Width * scaleX,
                    AdjustedHeight = bounds.Height * scaleY,
                    AdjustedTop = bounds.Top * scaleY,
                    AdjustedLeft = bounds.Left * scaleX,
                    IsPrimary = screen.Primary
                });
            }
            return screens;
        }
    }
}
