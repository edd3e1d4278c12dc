/*
 * Imports the C runtime free from msvcrt.dll with cdecl; any buffer passed to it must come from
 * that runtime's allocator.
 */
namespace Syrofen.GraphicsLibrary.Support
{
    #region Using Directives

    using System.Runtime.InteropServices;

    #endregion

    internal static unsafe partial class NativeMethods
    {
        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void free(void* memory);
    }
}
