// The members of the mixed native module that this part uses:
// Module1.zk (the process-wide "project units are metric" flag that the unit conversions read) and
// Module1.aba (the count of utility nodes that the SUE import has added), and the native MATERIALS
// record of a pipe library, whose first member is the material name as a null-terminated UTF-16 string.
using System.Runtime.InteropServices;

internal static class Module1
{
    /// <summary>True when the last project whose units were set is metric.</summary>
    public static bool zk;

    /// <summary>Utility nodes added by the SUE import since the process started.</summary>
    public static int aba;
}

/// <summary>A pipe-library material record: its name, null-terminated UTF-16.</summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public unsafe struct MATERIALS
{
    public fixed char Name[64];
}
