// The native half of valstr, written in C#: the native string that valstr holds and the C++ runtime
// calls (operator new and delete, the string's constructor, assignment, data and equality) that
// valstr makes. A native string is a block of unmanaged memory whose first word points to
// its characters, a null-terminated UTF-16 copy kept in unmanaged memory of its own.
using System;
using System.Runtime.InteropServices;

namespace std
{
	internal unsafe struct NativeString
	{
		internal char* data;
	}
}

internal static unsafe class NativeMethods
{
	internal static void* @new(ulong size)
	{
		return (void*)Marshal.AllocHGlobal((IntPtr)(long)Math.Max(size, (ulong)sizeof(std.NativeString)));
	}

	internal static void delete(void* block)
	{
		if (block != null)
			Marshal.FreeHGlobal((IntPtr)block);
	}

	/// <summary>
	/// Builds an empty string in the block at self; returns self.
	/// </summary>
	internal static std.NativeString* ConstructString(std.NativeString* self)
	{
		self->data = Copy(null, 0);
		return self;
	}

	/// <summary>
	/// Gives target its own copy of the characters of source; returns target.
	/// </summary>
	internal static std.NativeString* AssignString(std.NativeString* target, std.NativeString* source)
	{
		if (target != source)
		{
			int length = Length(source->data);
			char* copy = Copy(source->data, length);
			Marshal.FreeHGlobal((IntPtr)target->data);
			target->data = copy;
		}
		return target;
	}

	internal static char* StringData(std.NativeString* self)
	{
		return self->data;
	}

	internal static bool StringEquals(std.NativeString* left, std.NativeString* right)
	{
		int length = Length(left->data);
		if (length != Length(right->data))
			return false;
		for (int i = 0; i < length; i++)
		{
			if (left->data[i] != right->data[i])
				return false;
		}
		return true;
	}

	private static int Length(char* text)
	{
		int length = 0;
		if (text != null)
		{
			while (text[length] != '\0')
				length++;
		}
		return length;
	}

	private static char* Copy(char* text, int length)
	{
		char* copy = (char*)Marshal.AllocHGlobal((length + 1) * sizeof(char));
		for (int i = 0; i < length; i++)
			copy[i] = text[i];
		copy[length] = '\0';
		return copy;
	}
}
