/*
 * Eight-byte native value whose CopyFrom hands destination, then source, to Module1.CopyErrorRef
 * and whose ReleaseValue hands it to Module1.ReleaseErrorRef.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct NativeBlockB {
    private long storage;

    [SpecialName]
    public unsafe static void CopyFrom(NativeBlockB* destination, NativeBlockB* source) { Module1.CopyErrorRef(destination, source); }


    [SpecialName]
    public unsafe static void ReleaseValue(NativeBlockB* value) { Module1.ReleaseErrorRef(value); }

}
