#pragma warning disable 1591

using System.Runtime.InteropServices;

namespace NativeStandard
{
    /// <summary>
    /// NativeRecord01 to NativeRecord23 declare no instance fields and no StructLayout, so each has
    /// the minimal size the runtime gives an empty struct. They differ only by type, which keeps a
    /// pointer to one from being passed where another is expected without a cast. Each Assign takes
    /// target and source pointers of its own type only.
    /// </summary>
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [Microsoft.VisualC.DebugInfoInPDB]
    internal struct NativeRecord01
    {
        public static unsafe void Assign(NativeRecord01* target, NativeRecord01* source)
        {
        }
    }

    [System.Runtime.CompilerServices.NativeCppClass]
    [Microsoft.VisualC.DebugInfoInPDB]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    internal struct NativeRecord02
    {
        public static unsafe void Assign(NativeRecord02* target, NativeRecord02* source)
        {
        }
    }

    [Microsoft.VisualC.DebugInfoInPDB]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct NativeRecord03
    {
        public static unsafe void Assign(NativeRecord03* target, NativeRecord03* source)
        {
        }
    }

    [System.Runtime.CompilerServices.NativeCppClass]
    [Microsoft.VisualC.DebugInfoInPDB]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    internal struct NativeRecord04
    {
        public static unsafe void Assign(NativeRecord04* target, NativeRecord04* source)
        {
        }
    }

    [System.Runtime.CompilerServices.NativeCppClass]
    [Microsoft.VisualC.DebugInfoInPDB]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    internal struct NativeRecord05
    {
        public static unsafe void Assign(NativeRecord05* target, NativeRecord05* source)
        {
        }
    }

    [Microsoft.VisualC.DebugInfoInPDB]
    [System.Runtime.CompilerServices.NativeCppClass]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    internal struct NativeRecord06
    {
        public static unsafe void Assign(NativeRecord06* target, NativeRecord06* source)
        {
        }
    }

    [Microsoft.VisualC.MiscellaneousBits(64)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [Microsoft.VisualC.DebugInfoInPDB]
    internal struct NativeRecord07
    {
        public static unsafe void Assign(NativeRecord07* target, NativeRecord07* source)
        {
        }
    }

    [Microsoft.VisualC.DebugInfoInPDB]
    [System.Runtime.CompilerServices.NativeCppClass]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    internal struct NativeRecord08
    {
        public static unsafe void Assign(NativeRecord08* target, NativeRecord08* source)
        {
        }
    }

    [System.Runtime.CompilerServices.NativeCppClass]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [Microsoft.VisualC.DebugInfoInPDB]
    internal struct NativeRecord09
    {
        public static unsafe void Assign(NativeRecord09* target, NativeRecord09* source)
        {
        }
    }

    [Microsoft.VisualC.MiscellaneousBits(64)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [Microsoft.VisualC.DebugInfoInPDB]
    internal struct NativeRecord10
    {
        public static unsafe void Assign(NativeRecord10* target, NativeRecord10* source)
        {
        }
    }

    [Microsoft.VisualC.DebugInfoInPDB]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct NativeRecord11
    {
        public static unsafe void Assign(NativeRecord11* target, NativeRecord11* source)
        {
        }
    }

    [Microsoft.VisualC.DebugInfoInPDB]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct NativeRecord12
    {
        public static unsafe void Assign(NativeRecord12* target, NativeRecord12* source)
        {
        }
    }

    [Microsoft.VisualC.DebugInfoInPDB]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct NativeRecord13
    {
        public static unsafe void Assign(NativeRecord13* target, NativeRecord13* source)
        {
        }
    }

    [Microsoft.VisualC.DebugInfoInPDB]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct NativeRecord14
    {
        public static unsafe void Assign(NativeRecord14* target, NativeRecord14* source)
        {
        }
    }

    [Microsoft.VisualC.DebugInfoInPDB]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct NativeRecord15
    {
        public static unsafe void Assign(NativeRecord15* target, NativeRecord15* source)
        {
        }
    }

    [System.Runtime.CompilerServices.NativeCppClass]
    [Microsoft.VisualC.DebugInfoInPDB]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    internal struct NativeRecord16
    {
        public static unsafe void Assign(NativeRecord16* target, NativeRecord16* source)
        {
        }
    }

    [System.Runtime.CompilerServices.NativeCppClass]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [Microsoft.VisualC.DebugInfoInPDB]
    internal struct NativeRecord17
    {
        public static unsafe void Assign(NativeRecord17* target, NativeRecord17* source)
        {
        }
    }

    [Microsoft.VisualC.DebugInfoInPDB]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct NativeRecord18
    {
        public static unsafe void Assign(NativeRecord18* target, NativeRecord18* source)
        {
        }
    }

    [System.Runtime.CompilerServices.NativeCppClass]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [Microsoft.VisualC.DebugInfoInPDB]
    internal struct NativeRecord19
    {
        public static unsafe void Assign(NativeRecord19* target, NativeRecord19* source)
        {
        }
    }

    [System.Runtime.CompilerServices.NativeCppClass]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [Microsoft.VisualC.DebugInfoInPDB]
    internal struct NativeRecord20
    {
        public static unsafe void Assign(NativeRecord20* target, NativeRecord20* source)
        {
        }
    }

    [Microsoft.VisualC.DebugInfoInPDB]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct NativeRecord21
    {
        public static unsafe void Assign(NativeRecord21* target, NativeRecord21* source)
        {
        }
    }

    [Microsoft.VisualC.DebugInfoInPDB]
    [System.Runtime.CompilerServices.NativeCppClass]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    internal struct NativeRecord22
    {
        public static unsafe void Assign(NativeRecord22* target, NativeRecord22* source)
        {
        }
    }

    [System.Runtime.CompilerServices.NativeCppClass]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [Microsoft.VisualC.DebugInfoInPDB]
    internal struct NativeRecord23
    {
        public static unsafe void Assign(NativeRecord23* target, NativeRecord23* source)
        {
        }
    }
}

/// <summary>
/// Size asks for 30 bytes while the private long covers only offsets 0 to 7, leaving 22 bytes with
/// no field name. UnsafeValueType marks the type as holding an unmanaged array that might overflow.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 30)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
[Microsoft.VisualC.MiscellaneousBits(65)]
[Microsoft.VisualC.DebugInfoInPDB]
internal struct NativeBlob30
{
    private long data;
}

/// <summary>
/// Same pattern at 32 bytes: 8 under the long field and 24 unnamed.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 32)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.CompilerServices.UnsafeValueType]
[Microsoft.VisualC.MiscellaneousBits(65)]
internal struct NativeBlob32
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 33)]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.MiscellaneousBits(65)]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct NativeBlob33
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 35)]
[System.Runtime.CompilerServices.UnsafeValueType]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.MiscellaneousBits(65)]
[Microsoft.VisualC.DebugInfoInPDB]
internal struct NativeBlob35
{
    private long data;
}

/// <summary>
/// 36 bytes, 28 of them past the long; NativeBlob36B asks for the same length but is a separate
/// type.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 36)]
[Microsoft.VisualC.MiscellaneousBits(65)]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct NativeBlob36
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 37)]
[System.Runtime.CompilerServices.UnsafeValueType]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.MiscellaneousBits(65)]
internal struct NativeBlob37
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 38)]
[Microsoft.VisualC.MiscellaneousBits(65)]
[System.Runtime.CompilerServices.UnsafeValueType]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
internal struct NativeBlob38
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 39)]
[System.Runtime.CompilerServices.UnsafeValueType]
[Microsoft.VisualC.DebugInfoInPDB]
[Microsoft.VisualC.MiscellaneousBits(65)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct NativeBlob39
{
    private long data;
}

/// <summary>
/// 40 bytes less the 8 of the long leaves 32 unnamed.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 40)]
[Microsoft.VisualC.MiscellaneousBits(65)]
[System.Runtime.CompilerServices.UnsafeValueType]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
internal struct NativeBlob40
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 41)]
[Microsoft.VisualC.MiscellaneousBits(65)]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct NativeBlob41
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 42)]
[System.Runtime.CompilerServices.UnsafeValueType]
[Microsoft.VisualC.DebugInfoInPDB]
[Microsoft.VisualC.MiscellaneousBits(65)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct NativeBlob42
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 43)]
[System.Runtime.CompilerServices.UnsafeValueType]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
[Microsoft.VisualC.MiscellaneousBits(65)]
internal struct NativeBlob43
{
    private long data;
}

/// <summary>
/// The sizes in this run are not contiguous, so no blob exists for 44, 49 or 50 bytes; this one
/// reserves 45, 37 past the long.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 45)]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.CompilerServices.UnsafeValueType]
[Microsoft.VisualC.MiscellaneousBits(65)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct NativeBlob45
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 46)]
[System.Runtime.CompilerServices.UnsafeValueType]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
[Microsoft.VisualC.MiscellaneousBits(65)]
internal struct NativeBlob46
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 47)]
[System.Runtime.CompilerServices.UnsafeValueType]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.MiscellaneousBits(65)]
[Microsoft.VisualC.DebugInfoInPDB]
internal struct NativeBlob47
{
    private long data;
}

/// <summary>
/// 48 bytes, 40 of them past the long.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 48)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.CompilerServices.UnsafeValueType]
[Microsoft.VisualC.MiscellaneousBits(65)]
internal struct NativeBlob48
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 51)]
[System.Runtime.CompilerServices.UnsafeValueType]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.MiscellaneousBits(65)]
internal struct NativeBlob51
{
    private long data;
}

/// <summary>
/// 62 bytes, 54 of them past the long.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 62)]
[System.Runtime.CompilerServices.UnsafeValueType]
[Microsoft.VisualC.DebugInfoInPDB]
[Microsoft.VisualC.MiscellaneousBits(65)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct NativeBlob62
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 64)]
[System.Runtime.CompilerServices.UnsafeValueType]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
[Microsoft.VisualC.MiscellaneousBits(65)]
internal struct NativeBlob64
{
    private long data;
}

/// <summary>
/// 66 bytes, 58 of them past the long.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 66)]
[System.Runtime.CompilerServices.UnsafeValueType]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.MiscellaneousBits(65)]
[Microsoft.VisualC.DebugInfoInPDB]
internal struct NativeBlob66
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 68)]
[Microsoft.VisualC.MiscellaneousBits(65)]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.CompilerServices.UnsafeValueType]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct NativeBlob68
{
    private long data;
}

/// <summary>
/// 70 bytes, the largest of the long-field blobs, with 62 past the long.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 70)]
[Microsoft.VisualC.DebugInfoInPDB]
[Microsoft.VisualC.MiscellaneousBits(65)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct NativeBlob70
{
    private long data;
}

/// <summary>
/// 22 bytes, 14 past the long; it follows the 70-byte blob rather than sitting in size order with
/// the others.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 22)]
[Microsoft.VisualC.MiscellaneousBits(65)]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.CompilerServices.UnsafeValueType]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct NativeBlob22
{
    private long data;
}

/// <summary>
/// Declares an int field and no UnsafeValueType, unlike the long-field blobs; Size 20 leaves 16
/// bytes past the int's four.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 20)]
[Microsoft.VisualC.MiscellaneousBits(65)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
internal struct NativeBlob20A
{
    private int data;
}

[StructLayout(LayoutKind.Sequential, Size = 28)]
[Microsoft.VisualC.MiscellaneousBits(65)]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct NativeBlob28A
{
    private int data;
}

/// <summary>
/// Same size and field as NativeBlob20A but a distinct type, so pointers to the two do not convert
/// implicitly.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 20)]
[Microsoft.VisualC.DebugInfoInPDB]
[Microsoft.VisualC.MiscellaneousBits(65)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct NativeBlob20B
{
    private int data;
}

/// <summary>
/// 28 bytes with 24 past the int; like NativeBlob28A, it is kept apart from its twin by type alone.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 28)]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.MiscellaneousBits(65)]
internal struct NativeBlob28B
{
    private int data;
}

/// <summary>
/// Differs from NativeBlob36 by its int field and the lack of UnsafeValueType, though both ask for
/// 36 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 36)]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.MiscellaneousBits(65)]
internal struct NativeBlob36B
{
    private int data;
}

/// <summary>
/// 12 bytes, 8 of them past the int.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.MiscellaneousBits(65)]
internal struct NativeBlob12
{
    private int data;
}

/// <summary>
/// Public, unlike most types here, so it can appear in signatures of public members; it reserves 24
/// bytes, 16 past the long.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
[Microsoft.VisualC.DebugInfoInPDB]
[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.CompilerServices.NativeCppClass]
public struct CAction
{
    private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 96)]
[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
internal partial struct CActionManager
{
    /// <summary>
    /// CActionManager asks for 96 bytes; the long names only the first 8.
    /// </summary>
    private long data;
}

/// <summary>
/// CBranchTrimOperation reserves 256 bytes, of which only the first 8 have a field name.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 256)]
[Microsoft.VisualC.MiscellaneousBits(64)]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct CBranchTrimOperation
{
    private long data;
}

/// <summary>
/// CCondition has the same 24-byte length as CAction but is internal and a distinct type.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.MiscellaneousBits(64)]
[Microsoft.VisualC.DebugInfoInPDB]
internal struct CCondition
{
    private long data;
}

/// <summary>
/// Must be public because the public CSeriesPipeMergeBase names it in the protected
/// DetermineNewPipePropertiesAndRoutingDirection signature, and C# rejects a parameter type less
/// accessible than its member. It reserves 416 bytes, and the worker classes hold it only by
/// pointer.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 416)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.MiscellaneousBits(64)]
[Microsoft.VisualC.DebugInfoInPDB]
public struct CEquivalentPipeCalculator
{
    private long data;
}

#pragma warning restore 1591
