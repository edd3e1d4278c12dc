/*
 * Win32 ShowWindow command values, from hiding the window (0) through plain showing (5).
 */
namespace Syrofen.Framework.UI.Integration
{
    internal struct SHOW_WINDOW_CONSTANTS
    {
        public const int SW_HIDE = 0;
        public const int SW_SHOWNORMAL = 1;
        public const int SW_SHOWMINIMIZED = 2;
        public const int SW_SHOWMAXIMIZED = 3;
        public const int SW_SHOWNOACTIVATE = 4;
        public const int SW_SHOW = 5;
    }
}
