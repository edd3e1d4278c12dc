/*
 * 24-byte variant value. CopyFrom copies through Module1.CopyVariantRef with destination first,
 * and ReleaseValue clears the value through Module1.ClearVariant.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct _variant_t {
    private long storage;

    [SpecialName]
    public unsafe static void CopyFrom(_variant_t* destination, _variant_t* source) { Module1.CopyVariantRef(destination, source); }


    [SpecialName]
    public unsafe static void ReleaseValue(_variant_t* value) { Module1.ClearVariant(value); }

}
