/*
 * WM_SIZE wParam values for restored, minimized and maximized windows.
 */
namespace Syrofen.Framework.UI.Integration
{
    internal struct WMSIZE_CONSTANTS
    {
        public const int SIZE_RESTORED = 0;
        public const int SIZE_MINIMIZED = 1;
        public const int SIZE_MAXIMIZED = 2;
    }
}
