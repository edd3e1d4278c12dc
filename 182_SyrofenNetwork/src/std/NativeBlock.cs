/*
 * Declares opaque fixed-size value types laid out to match native classes, so managed code can
 * hold them by pointer; copying one block into another is handed to the native module's assignment
 * routine.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

namespace std
{
	[StructLayout(LayoutKind.Sequential, Size = 56)]
	[MiscellaneousBits(64)]
	[DebugInfoInPDB]
	[NativeCppClass]
	internal unsafe struct NativeBlock
	{
		/// <summary>
		/// The declared Size, not this single field, makes the struct 56 bytes long.
		/// </summary>
		private long storage;

		public static void CopyFrom(NativeBlock *target, NativeBlock *source)
		{
			NativeModule.AssignBlock(target, source);
		}

		[StructLayout(LayoutKind.Sequential, Size = 16)]
		[CLSCompliant(false)]
		[NativeCppClass]
		[MiscellaneousBits(64)]
		[DebugInfoInPDB]
		public struct NativeRecordA
		{
			private long storage;
		}

		[StructLayout(LayoutKind.Sequential, Size = 16)]
		[DebugInfoInPDB]
		[MiscellaneousBits(64)]
		[CLSCompliant(false)]
		[NativeCppClass]
		public struct NativeRecordB
		{
			private long storage;
		}
	}
}
