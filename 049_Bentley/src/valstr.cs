/*
 * Wraps a pointer to a native string object on the native heap; construction, assignment, equality
 * and conversion to a managed string all go through NativeMethods calls.
 */
namespace Bentley {
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial struct valstr : System.IComparable
{
private unsafe std.NativeString* m_intstr;
public unsafe valstr(std.NativeString* val)
{
	std.NativeString* created = null;
	// Allocates raw storage, then constructs the string in it; if construction throws, the finally
	// block frees the buffer, and a null allocation leaves m_intstr null.
	std.NativeString* buffer = ((std.NativeString*)(NativeMethods.@new(0x28ul)));
	bool constructed = false;

	try
	{
		if (buffer != null)
		{
			created = NativeMethods.ConstructString(buffer);
		}
		constructed = true;
	}
	finally
	{
		if (!constructed)
		{
			NativeMethods.delete(buffer);
		}
	}

	this.m_intstr = created;
	NativeMethods.AssignString(created, val);
}

public unsafe valstr()
{
	std.NativeString* created = null;
	std.NativeString* buffer = ((std.NativeString*)(NativeMethods.@new(0x28ul)));
	bool constructed = false;

	try
	{
		if (buffer != null)
		{
			created = NativeMethods.ConstructString(buffer);
		}
		constructed = true;
	}
	finally
	{
		if (!constructed)
		{
			NativeMethods.delete(buffer);
		}
	}

	this.m_intstr = created;
}

public unsafe string GetString()
{
	char* text = NativeMethods.StringData(this.m_intstr);
	return new string(text);
}

[SpecialName]
public static unsafe void op_Assign(valstr value1, valstr value2)
{
	// valstr is a struct passed by value, but the copy holds the same native pointer, so value1's
	// native string is still overwritten with value2's contents.
	NativeMethods.AssignString(value1.m_intstr, value2.m_intstr);
}

[return: MarshalAs(UnmanagedType.U1)]
public static unsafe bool op_Equal(valstr value1, valstr value2)
{
	return NativeMethods.StringEquals(value1.m_intstr, value2.m_intstr);
}

}
}
