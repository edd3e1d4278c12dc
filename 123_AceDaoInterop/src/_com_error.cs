/*
 * 32-byte error value. CopyFrom copies source into destination through Module1.CopyComError, and
 * ReleaseValue hands the value to Module1.ReleaseComError.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct _com_error {
    private long storage;

    [SpecialName]
    public unsafe static void CopyFrom(_com_error* destination, _com_error* source) { Module1.CopyComError(destination, source); }


    [SpecialName]
    public unsafe static void ReleaseValue(_com_error* value) { Module1.ReleaseComError(value); }

}
