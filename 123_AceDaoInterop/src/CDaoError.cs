/*
 * Opaque 8-byte native value; its single long field fills the whole declared size.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

[StructLayout(LayoutKind.Sequential, Size = 8)]
[DebugInfoInPDB]
[NativeCppClass]
[MiscellaneousBits(64)]
public struct CDaoError
{
	private long storage;
}
