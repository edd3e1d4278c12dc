// Stand-in for the C++ runtime's heap (operator new and delete) that the module calls, and
// for how its native objects are laid out here: a native object is a block of unmanaged memory whose
// first word holds a handle to the managed object that does its work (the range tree of src/Native
// and the searchers' native halves).
using System;
using System.Runtime.InteropServices;

internal static unsafe partial class Module1
{
	internal static void* @new(ulong size)
	{
		void* block = (void*)Marshal.AllocHGlobal((IntPtr)(long)Math.Max(size, (ulong)IntPtr.Size));
		*(IntPtr*)block = IntPtr.Zero;
		return block;
	}

	internal static void delete(void* block)
	{
		if (block != null)
			Marshal.FreeHGlobal((IntPtr)block);
	}
}

internal static unsafe class NativeObject
{
	/// <summary>
	/// Makes the block at self stand for the managed object; returns self.
	/// </summary>
	internal static void* Attach(void* self, object target)
	{
		if (self != null)
			*(IntPtr*)self = GCHandle.ToIntPtr(GCHandle.Alloc(target));
		return self;
	}

	internal static object Target(void* self)
	{
		if (self == null || *(IntPtr*)self == IntPtr.Zero)
			return null;
		return GCHandle.FromIntPtr(*(IntPtr*)self).Target;
	}

	/// <summary>
	/// Lets go of the managed object that the block stands for; the block itself stays.
	/// </summary>
	internal static void Detach(void* self)
	{
		if (self != null && *(IntPtr*)self != IntPtr.Zero)
		{
			GCHandle.FromIntPtr(*(IntPtr*)self).Free();
			*(IntPtr*)self = IntPtr.Zero;
		}
	}
}
