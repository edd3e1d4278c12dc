/*
 * Eight-byte native value: CopyFrom forwards destination and source, in that order, to
 * Module1.CopyRelation, and ReleaseValue forwards the value to Module1.ReleaseRelationRef.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

[StructLayout(LayoutKind.Sequential, Size = 8)]
[MiscellaneousBits(64)]
[NativeCppClass]
[DebugInfoInPDB]
internal struct NativeBlockC {
	private long storage;

	[SpecialName]
	public unsafe static void CopyFrom(NativeBlockC* destination, NativeBlockC* source) { Module1.CopyRelation(destination, source); }


	[SpecialName]
	public unsafe static void ReleaseValue(NativeBlockC* value) { Module1.ReleaseRelationRef(value); }

}
