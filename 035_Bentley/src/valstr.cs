/*
 * Wraps a pointer to a native std string so managed code can build, assign, compare and read it.
 */
namespace Bentley
{
	internal unsafe partial struct valstr : System.IComparable
	{
		private std.StdString* m_intstr;

		public valstr(std.StdString* val)
		{
			// Allocates 40 bytes and constructs the string in place; if Construct throws, the raw
			// memory is deleted before the exception propagates, and a null allocation leaves
			// m_intstr null.
			std.StdString* memory = (std.StdString*)NativeStringInterop.Allocate(40);
			std.StdString* created;
			bool constructed = false;
			try
			{
				created = memory != null ? NativeStringInterop.Construct(memory) : null;
				constructed = true;
			}
			finally
			{
				if (!constructed)
					NativeStringInterop.Delete(memory);
			}
			m_intstr = created;
			NativeStringInterop.Assign(m_intstr, val);
		}

		public valstr()
		{
			std.StdString* memory = (std.StdString*)NativeStringInterop.Allocate(40);
			std.StdString* created;
			bool constructed = false;
			try
			{
				created = memory != null ? NativeStringInterop.Construct(memory) : null;
				constructed = true;
			}
			finally
			{
				if (!constructed)
					NativeStringInterop.Delete(memory);
			}
			m_intstr = created;
		}

		public string GetString()
		{
			return new string(NativeStringInterop.Data(m_intstr));
		}

		/// <summary>
		/// Copies value2's contents into value1's native string; because copies of valstr share the
		/// pointer, the caller's value1 sees the change.
		/// </summary>
		public static void op_Assign(valstr value1, valstr value2)
		{
			NativeStringInterop.Assign(value1.m_intstr, value2.m_intstr);
		}

		public static bool op_Equal(valstr value1, valstr value2)
		{
			return NativeStringInterop.AreEqual(value1.m_intstr, value2.m_intstr);
		}
	}
}
