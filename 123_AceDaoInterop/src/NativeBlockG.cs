/*
 * Eight-byte native value: CopyFrom passes destination then source to Module1.CopyRecordsetRef,
 * and ReleaseValue passes the value to Module1.ReleaseRecordsetRef.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
internal struct NativeBlockG
{
	private long storage;

	[SpecialName]
	public unsafe static void CopyFrom(NativeBlockG* destination, NativeBlockG* source)
	{
		Module1.CopyRecordsetRef(destination, source);
	}
	[SpecialName]
	public unsafe static void ReleaseValue(NativeBlockG* value)
	{
		Module1.ReleaseRecordsetRef(value);
	}
}
