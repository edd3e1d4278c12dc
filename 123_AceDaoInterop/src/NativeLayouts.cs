/*
 * Fixed-size opaque layouts. NativeBlockJ through NativeBlockV each hold a long field and span 31
 * to 118 bytes. NativeCellA through NativeCellF each hold an int field and span 12 to 44 bytes.
 * None has a member beyond its one private field, so managed code can only allocate these, copy
 * them whole or pass them by pointer. In every case the Size attribute, not the field, sets the
 * byte count.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

/// <summary>
/// Size 118 is the number of bytes this layout reserves, and the long field covers only the first 8
/// of them. Changing either Size or the field type changes how much memory a pointer to this struct
/// spans.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 118)]
[UnsafeValueType]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
[NativeCppClass]
internal struct NativeBlockJ
{
	private long storage;
}

/// <summary>
/// From NativeBlockK to NativeBlockV the types differ only in Size: 31, 33, 36, 37, 38, 40, 43, 45,
/// 47, 53, 58 and 73 bytes, in that order.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 31)]
[UnsafeValueType]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
[NativeCppClass]
internal struct NativeBlockK
{
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 33)]
[UnsafeValueType]
[DebugInfoInPDB]
[MiscellaneousBits(65)]
[NativeCppClass]
internal struct NativeBlockL
{
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 36)]
[NativeCppClass]
[MiscellaneousBits(65)]
[UnsafeValueType]
[DebugInfoInPDB]
internal struct NativeBlockM
{
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 37)]
[DebugInfoInPDB]
[UnsafeValueType]
[MiscellaneousBits(65)]
[NativeCppClass]
internal struct NativeBlockN
{
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 38)]
[UnsafeValueType]
[NativeCppClass]
[DebugInfoInPDB]
[MiscellaneousBits(65)]
internal struct NativeBlockO
{
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 40)]
[UnsafeValueType]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
internal struct NativeBlockP
{
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 43)]
[UnsafeValueType]
[DebugInfoInPDB]
[MiscellaneousBits(65)]
[NativeCppClass]
internal struct NativeBlockQ
{
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 45)]
[DebugInfoInPDB]
[NativeCppClass]
[UnsafeValueType]
[MiscellaneousBits(65)]
internal struct NativeBlockR
{
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 47)]
[UnsafeValueType]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
[NativeCppClass]
internal struct NativeBlockS
{
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 53)]
[UnsafeValueType]
[MiscellaneousBits(65)]
[NativeCppClass]
[DebugInfoInPDB]
internal struct NativeBlockT
{
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 58)]
[DebugInfoInPDB]
[NativeCppClass]
[UnsafeValueType]
[MiscellaneousBits(65)]
internal struct NativeBlockU
{
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 73)]
[UnsafeValueType]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
[NativeCppClass]
internal struct NativeBlockV
{
	private long storage;
}

/// <summary>
/// NativeCellA through NativeCellE step up by 8 bytes (12, 20, 28, 36 and 44) on an int field.
/// NativeCellF repeats 12 as a separate type, so it cannot stand in for NativeCellA by name even
/// though the layouts match.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
[NativeCppClass]
internal struct NativeCellA
{
	private int storage;
}

[StructLayout(LayoutKind.Sequential, Size = 20)]
[DebugInfoInPDB]
[MiscellaneousBits(65)]
[NativeCppClass]
internal struct NativeCellB
{
	private int storage;
}

[StructLayout(LayoutKind.Sequential, Size = 28)]
[MiscellaneousBits(65)]
[NativeCppClass]
[DebugInfoInPDB]
internal struct NativeCellC
{
	private int storage;
}

[StructLayout(LayoutKind.Sequential, Size = 36)]
[DebugInfoInPDB]
[MiscellaneousBits(65)]
[NativeCppClass]
internal struct NativeCellD
{
	private int storage;
}

[StructLayout(LayoutKind.Sequential, Size = 44)]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
[NativeCppClass]
internal struct NativeCellE
{
	private int storage;
}

[StructLayout(LayoutKind.Sequential, Size = 12)]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
[NativeCppClass]
internal struct NativeCellF
{
	private int storage;
}
