/*
 * Eight-byte native value: CopyFrom passes destination then source to Module1.CopyParameterRef,
 * and ReleaseValue passes the value to Module1.ReleaseParameterRef.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

[StructLayout(LayoutKind.Sequential, Size = 8)]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
[NativeCppClass]
internal struct NativeBlockI
{
	private long storage;

	[SpecialName]
	public unsafe static void CopyFrom(NativeBlockI* destination, NativeBlockI* source)
	{
		Module1.CopyParameterRef(destination, source);
	}
	[SpecialName]
	public unsafe static void ReleaseValue(NativeBlockI* value)
	{
		Module1.ReleaseParameterRef(value);
	}
}
