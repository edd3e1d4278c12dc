using System;
using Syrofen.Network.Native;

/// <summary>
/// Allocation of the native layer: raw blocks that the Init and Construct functions then fill.
/// </summary>
public static unsafe class NativeModule
{
	public static void* New(ulong size)
	{
		return NativeData.Allocate(size);
	}

	/// <summary>
	/// Frees a block only; what it holds is released by the object's own release.
	/// </summary>
	public static void Delete(void* block)
	{
		NativeData.Free((IntPtr)block);
	}

	internal static void AssignBlock(std.NativeBlock* target, std.NativeBlock* source)
	{
		*target = *source;
	}
}
