/*
 * Wraps a pointer to a native string rep: both constructors allocate a 40-byte block and build the
 * rep there, and reading, assignment and equality pass m_intstr to NativeMethods calls.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Bentley
{
	internal partial struct valstr : IComparable
	{
		private unsafe std.d* m_intstr;

		public unsafe valstr(std.d* val)
		{
			std.d* memory = (std.d*)NativeMethods.Allocate(40ul);
			bool constructed = false;
			std.d* rep;
			try
			{
				// A null block from Allocate leaves rep null, and no construction is tried.
				rep = memory != null ? NativeMethods.CreateStringRep(memory) : null;
				constructed = true;
			}
			finally
			{
				// constructed stays false only when CreateStringRep throws, so the block is freed
				// before the exception leaves.
				if (!constructed)
				{
					NativeMethods.Delete((void*)memory);
				}
			}
			m_intstr = rep;
			NativeMethods.AssignStringRep(rep, val);
		}

		public unsafe valstr()
		{
			std.d* memory = (std.d*)NativeMethods.Allocate(40ul);
			bool constructed = false;
			std.d* rep;
			try
			{
				rep = memory != null ? NativeMethods.CreateStringRep(memory) : null;
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					NativeMethods.Delete((void*)memory);
				}
			}
			m_intstr = rep;
		}

		public unsafe string GetString()
		{
			// new string(char*) copies the characters up to the null terminator.
			return new string(NativeMethods.GetStringPointer(m_intstr));
		}

		[SpecialName]
		public static unsafe void op_Assign(valstr value1, valstr value2)
		{
			// value1 is a copy, but its m_intstr points at the caller's rep, so that rep is what
			// gets assigned.
			NativeMethods.AssignStringRep(value1.m_intstr, value2.m_intstr);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static unsafe bool op_Equal(valstr value1, valstr value2)
		{
			return NativeMethods.Equal(value1.m_intstr, value2.m_intstr);
		}
	}
}
