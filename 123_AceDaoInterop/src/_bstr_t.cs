/*
 * Eight-byte string handle. CopyFrom assigns through Module1.AssignBstr with destination first,
 * and ReleaseValue resets the handle through Module1.ResetBstr.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

[StructLayout(LayoutKind.Sequential, Size = 8)]
[MiscellaneousBits(64)]
[NativeCppClass]
[DebugInfoInPDB]
internal struct _bstr_t {
    private long storage;

    [SpecialName]
    public unsafe static void CopyFrom(_bstr_t* destination, _bstr_t* source) { Module1.AssignBstr(destination, source); }

    /// <summary>
    /// Nested opaque 24-byte layout with no copy or release hooks of its own.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    internal struct Data_t {
        private long storage;
    }


    [SpecialName]
    public unsafe static void ReleaseValue(_bstr_t* value) { Module1.ResetBstr(value); }

}
