/*
 * Eight-byte native value with two hooks: CopyFrom passes destination then source to
 * Module1.CopyErrorsRef, and ReleaseValue passes the value to Module1.ReleaseErrorsRef.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct NativeBlockA {
    private long storage;

    [SpecialName]
    public unsafe static void CopyFrom(NativeBlockA* destination, NativeBlockA* source) { Module1.CopyErrorsRef(destination, source); }


    [SpecialName]
    public unsafe static void ReleaseValue(NativeBlockA* value) { Module1.ReleaseErrorsRef(value); }

}
