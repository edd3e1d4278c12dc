using System;

namespace Syrofen.Framework.UI.Integration
{
    /// <summary>
    /// Contains information about the size and position of a window.
    /// </summary>
    internal struct WINDOWPOS
    {
        /// <summary>
        /// Field order mirrors the Win32 WINDOWPOS so it can be read from message pointers.
        /// </summary>
        public IntPtr hwnd;
        public IntPtr hwndInsertAfter;
        public int x;
        public int y;
        public int cx;
        public int cy;
        public uint flags;
    }
}
