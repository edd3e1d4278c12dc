/*
 * Eight-byte native value: CopyFrom passes destination then source to Module1.CopyFieldRef, and
 * ReleaseValue passes the value to Module1.ReleaseFieldRef.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

[StructLayout(LayoutKind.Sequential, Size=8)]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
[NativeCppClass]
internal struct NativeBlockE
{
	private long storage;

	[SpecialName]
	public unsafe static void CopyFrom(NativeBlockE* destination, NativeBlockE* source)
	{
		Module1.CopyFieldRef(destination, source);
	}
	[SpecialName]
	public unsafe static void ReleaseValue(NativeBlockE* value)
	{
		Module1.ReleaseFieldRef(value);
	}
}
