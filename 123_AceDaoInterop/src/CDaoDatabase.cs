/*
 * Opaque 32-byte block that DaoDatabase only ever reaches through a pointer handed to Module1.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
internal struct CDaoDatabase
{
	private long storage;
}
