/*
 * Eight-byte native value with copy and release hooks: CopyFrom calls Module1.CopyPropertyRef with
 * destination first, ReleaseValue calls Module1.ReleasePropertyDaoRef.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct NativeBlockD {
    private long storage;

    [SpecialName]
    public unsafe static void CopyFrom(NativeBlockD* destination, NativeBlockD* source) { Module1.CopyPropertyRef(destination, source); }


    [SpecialName]
    public unsafe static void ReleaseValue(NativeBlockD* value) { Module1.ReleasePropertyDaoRef(value); }

}
