using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Bentley.Collaboration.UI.Handlers
{
    /// <summary>
    /// Flashes a window's taskbar button to draw the user to a notification, and stops it
    /// (Notification calls it).
    /// </summary>
    internal static class FlashWindowHelper
    {
        private const uint FLASHW_STOP = 0;
        private const uint FLASHW_ALL = 3;
        private const uint FLASHW_TIMERNOFG = 12;

        [StructLayout(LayoutKind.Sequential)]
        private struct FLASHWINFO
        {
            public uint cbSize;
            public IntPtr hwnd;
            public uint dwFlags;
            public uint uCount;
            public uint dwTimeout;
        }

        [DllImport("user32.dll")]
        private static extern bool FlashWindowEx(ref FLASHWINFO pwfi);

        /// <summary>Flashes the window count times; with untilForeground it flashes until the window
        /// comes to the foreground.</summary>
        public static void FlashWindow(Window window, bool untilForeground, uint count)
        {
            Flash(window, FLASHW_ALL | (untilForeground ? FLASHW_TIMERNOFG : 0), count);
        }

        public static void StopFlashingWindow(Window window)
        {
            Flash(window, FLASHW_STOP, 0);
        }

        private static void Flash(Window window, uint flags, uint count)
        {
            var info = new FLASHWINFO();
            info.cbSize = (uint)Marshal.SizeOf(info);
            info.hwnd = new WindowInteropHelper(window).Handle;
            info.dwFlags = flags;
            info.uCount = count;
            FlashWindowEx(ref info);
        }
    }
}
