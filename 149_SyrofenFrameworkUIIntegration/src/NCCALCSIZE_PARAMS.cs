using System;

namespace Syrofen.Framework.UI.Integration
{
    /// <summary>
    /// Field order must match the Win32 RECT layout, because this struct is read from message
    /// pointers.
    /// </summary>
    public struct RECT
    {
        // x value of the left "side" of the rectangle.  Not width...left.
        public int Left;        
        // y value of the top "side" of the rectangle.  Not height.  ...top.
        public int Top;
        // x value of the right "side" of the rectangle.  Again, not width...right!
        public int Right;      
        // y value of the bottom "side" of the rectangle.  Again, not height or length...bottom!
        public int Bottom;    
    }

    /// <summary>
    /// Contains information an application
    /// Can use while processing the WM_NCCALCSIZE message to calculate the size, position,
    /// and valid contents of the client area of a window.
    /// </summary>
    internal struct NCCALCSIZE_PARAMS
    {
        /// <summary>
        /// Three rectangles followed by a pointer to a WINDOWPOS; the order mirrors the Win32
        /// structure and must not change.
        /// </summary>
        public RECT rcNewWindow;
        public RECT rcOldWindow;
        public RECT rcOldClient;
        public IntPtr lppos;
    }
}
