// Stand-in for COM object identity in the DAO engine (outside code): every interface pointer that
// the interop holds points to an unmanaged cell with a handle to the engine object and a reference
// count, so AddRef and Release work as they do on a COM object.
using System;
using System.Runtime.InteropServices;

namespace DAO
{
	[StructLayout(LayoutKind.Sequential)]
	public struct ComCell
	{
		public IntPtr Handle;
		public int References;

		internal object Target
		{
			get { return GCHandle.FromIntPtr(Handle).Target; }
		}
	}

	public static unsafe class ComObjects
	{
		internal static void* Create(object target)
		{
			ComCell* cell = (ComCell*)Marshal.AllocHGlobal(sizeof(ComCell));
			cell->Handle = GCHandle.ToIntPtr(GCHandle.Alloc(target));
			cell->References = 1;
			return cell;
		}

		public static void AddRef(void* pointer)
		{
			if (pointer != null)
				((ComCell*)pointer)->References++;
		}

		public static void Release(void* pointer)
		{
			ComCell* cell = (ComCell*)pointer;
			if (cell == null || --cell->References > 0)
				return;
			GCHandle.FromIntPtr(cell->Handle).Free();
			Marshal.FreeHGlobal((IntPtr)cell);
		}
	}

	/// <summary>
	/// Errors as the engine raises them: a COM error whose HRESULT carries the Jet error number.
	/// </summary>
	internal static class Jet
	{
		internal static COMException Error(int number, string message)
		{
			return new COMException(message, unchecked((int)0x800A0000) | number);
		}

		internal static COMException ReadOnly()
		{
			return Error(3027, "Cannot update. Database or object is read-only.");
		}

		internal static COMException ItemNotFound()
		{
			return Error(3265, "Item not found in this collection.");
		}
	}
}
