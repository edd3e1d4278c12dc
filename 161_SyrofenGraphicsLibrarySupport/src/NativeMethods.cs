using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Syrofen.GraphicsLibrary.Support
{
	[SuppressUnmanagedCodeSecurity]
	internal static partial class NativeMethods
	{
		/// <summary>
		/// Buffers handed to this class must come from the C runtime allocator in msvcrt.dll,
		/// because they are released with its free.
		/// </summary>
		[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void free(IntPtr memory);

		/// <summary>
		/// The C runtime allocator whose buffers free releases.
		/// </summary>
		[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern IntPtr malloc(UIntPtr size);
	}
}
