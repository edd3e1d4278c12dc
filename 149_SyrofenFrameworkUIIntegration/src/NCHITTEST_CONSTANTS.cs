namespace Syrofen.Framework.UI.Integration
{
    /// <summary>
    /// Used to test the part of the screen corresponding to a specified point.
    /// </summary>
    /// <remarks>These constants are defined in Winuser.h.</remarks>
    internal struct NCHITTEST_CONSTANTS
    {
        // Let system decide if we hit corner or border.
        public const int LET_SYSTEM_DECIDE = unchecked((int)0x80000000);
        // hit test is transparent
        public const int HTTRANSPARENT = -1;
        // in a client area 
        public const int HTCLIENT = 1;
        // in a title bar (caption area) 
        public const int HTCAPTION = 2;
        // in a window menu or in a Close button in a child window 
        public const int HYSYSMENU = 3;
        // in the left border of a resizable window (the user can click the mouse to resize the window horizontally) 
        public const int HTLEFT = 10;
        // in the right border of a resizable window (the user can click the mouse to resize the window horizontally) 
        public const int HTRIGHT = 11;
        // in the upper-horizontal border of a window 
        public const int HTTOP = 12;
        // in the upper-left corner of a window border 
        public const int HTTOPLEFT = 13;
        // in the upper-right corner of a window border 
        public const int HTTOPRIGHT = 14;
        // in the lower-horizontal border of a resizable window (the user can click the mouse to resize the window vertically) 
        public const int HTBOTTOM = 15;
        // in the lower-left corner of a border of a resizable window (the user can click the mouse to resize the window diagonally) 
        public const int HTBOTTOMLEFT = 16;
        // in the lower-right corner of a border of a resizable window (the user can click the mouse to resize the window diagonally) 
        public const int HTBOTTOMRIGHT = 17;
    }
}
