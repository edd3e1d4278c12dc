/*
 * Win32 MINMAXINFO layout, made of five x/y points, for handling the window sizing limits of
 * WM_GETMINMAXINFO.
 */
namespace Syrofen.Framework.UI.Integration
{
    internal struct POINT
    {
        public int x;
        public int y;
    }

    internal struct MINMAXINFO
    {
        public POINT ptReserved;
        public POINT ptMaxSize;
        public POINT ptMaxPosition;
        public POINT ptMinTrackSize;
        public POINT ptMaxTrackSize;
    }
}
