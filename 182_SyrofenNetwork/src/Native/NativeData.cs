using System;
using System.Runtime.InteropServices;

namespace Syrofen.Network.Native
{
	/// <summary>
	/// Memory of the native layer. Records such as vertex and edge data are plain blocks of
	/// unmanaged memory; the search and graph objects are managed objects whose blocks hold a
	/// handle to them in their first field, so a pointer to the block leads to the object.
	/// </summary>
	internal static unsafe class NativeData
	{
		/// <summary>
		/// A zero-filled block of the given size.
		/// </summary>
		public static void* Allocate(ulong size)
		{
			IntPtr block = Marshal.AllocHGlobal((IntPtr)(long)Math.Max(size, 1UL));
			byte* bytes = (byte*)block;
			for (ulong i = 0; i < size; i++)
				bytes[i] = 0;
			return (void*)block;
		}

		public static void Free(IntPtr block)
		{
			if (block != IntPtr.Zero)
				Marshal.FreeHGlobal(block);
		}

		/// <summary>
		/// Stores a handle to the object in the first field of the block.
		/// </summary>
		public static void Attach(void* block, object target)
		{
			*(IntPtr*)block = GCHandle.ToIntPtr(GCHandle.Alloc(target));
		}

		/// <summary>
		/// The object whose handle a block holds in its first field, null for a null block or one
		/// without a handle.
		/// </summary>
		public static T Target<T>(void* block) where T : class
		{
			if (block == null)
				return null;
			return Target<T>(*(IntPtr*)block);
		}

		public static T Target<T>(IntPtr handle) where T : class
		{
			if (handle == IntPtr.Zero)
				return null;
			return GCHandle.FromIntPtr(handle).Target as T;
		}

		/// <summary>
		/// Frees the handle a block holds, leaving the block itself.
		/// </summary>
		public static void Detach(void* block)
		{
			if (block == null)
				return;
			IntPtr handle = *(IntPtr*)block;
			if (handle != IntPtr.Zero)
			{
				GCHandle.FromIntPtr(handle).Free();
				*(IntPtr*)block = IntPtr.Zero;
			}
		}

		/// <summary>
		/// Frees the handle and then the block.
		/// </summary>
		public static void Destroy(void* block)
		{
			if (block == null)
				return;
			Detach(block);
			Free((IntPtr)block);
		}

		/// <summary>
		/// A block holding a handle to the object.
		/// </summary>
		public static void* Create(object target)
		{
			void* block = Allocate((ulong)IntPtr.Size);
			Attach(block, target);
			return block;
		}

		/// <summary>
		/// The outgoing edge named by a vertex record, 0 for a vertex without one.
		/// </summary>
		public static int OutgoingEdge(IntPtr vertexData)
		{
			return vertexData == IntPtr.Zero ? 0 : ((CVertexData*)vertexData)->outgoingEdge;
		}

		public static bool HasCheckValve(IntPtr edgeData)
		{
			return edgeData != IntPtr.Zero && ((CIdahoEdgeData*)edgeData)->hasCheckValve != 0;
		}

		public static bool IsClosable(IntPtr edgeData)
		{
			return edgeData != IntPtr.Zero && ((CIdahoEdgeData*)edgeData)->isClosable != 0;
		}

		/// <summary>
		/// An edge without a record counts as open.
		/// </summary>
		public static bool IsInitialOpen(IntPtr edgeData)
		{
			return edgeData == IntPtr.Zero || ((CIdahoEdgeData*)edgeData)->isInitialOpen != 0;
		}

		/// <summary>
		/// Frees an edge record together with the valve lists it holds.
		/// </summary>
		public static void FreeEdgeData(IntPtr edgeData)
		{
			if (edgeData == IntPtr.Zero)
				return;
			CIdahoEdgeData* data = (CIdahoEdgeData*)edgeData;
			Free((IntPtr)data->valveIds);
			Free((IntPtr)data->valveDistances);
			Free(edgeData);
		}
	}
}
