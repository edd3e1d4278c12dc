/*
 * Eight-byte native value: CopyFrom passes destination then source to Module1.CopyIndexHolder, and
 * ReleaseValue passes the value to Module1.ReleaseIndexRef.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

[StructLayout(LayoutKind.Sequential, Size = 8)]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
[NativeCppClass]
internal struct NativeBlockF
{
	private long storage;

	[SpecialName]
	public unsafe static void CopyFrom(NativeBlockF* destination, NativeBlockF* source)
	{
		Module1.CopyIndexHolder(destination, source);
	}
	[SpecialName]
	public unsafe static void ReleaseValue(NativeBlockF* value)
	{
		Module1.ReleaseIndexRef(value);
	}
}
