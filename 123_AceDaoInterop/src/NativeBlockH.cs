/*
 * Eight-byte native value: CopyFrom passes destination then source to Module1.CopyQueryDefRef, and
 * ReleaseValue passes the value to Module1.ReleaseQueryDefRef.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

[StructLayout(LayoutKind.Sequential, Size = 8)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct NativeBlockH
{
	private long storage;

	[SpecialName]
	public unsafe static void CopyFrom(NativeBlockH* destination, NativeBlockH* source)
	{
		Module1.CopyQueryDefRef(destination, source);
	}
	[SpecialName]
	public unsafe static void ReleaseValue(NativeBlockH* value)
	{
		Module1.ReleaseQueryDefRef(value);
	}
}
