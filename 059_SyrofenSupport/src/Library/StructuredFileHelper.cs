/*
 * Declares the ole32 compound-file API for managed code. An open call returns an IStorage, which
 * reaches its streams and sub-storages by name and lists its children through an IEnumSTATSTG.
 * Each interface method returns its HRESULT as an int, so callers check the code themselves rather
 * than catching exceptions.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Syrofen.Support.Library
{
	/// <summary>
	/// Declarations of the COM structured storage (compound file) API of ole32.dll: the storage
	/// interfaces, their flags and the functions that open a compound file.
	/// </summary>
	public static class StructuredFileHelper
	{
		/// <summary>
		/// IID of IStorage.
		/// </summary>
		public static readonly Guid IID_Storage = new Guid("0000000B-0000-0000-C000-000000000046");

		/// <summary>
		/// Flags combine with bitwise or. STGM_READ and STGM_DIRECT are zero, so they add nothing
		/// to a mix, and exclusive read-write access is STGM_READWRITE | STGM_SHARE_EXCLUSIVE,
		/// 0x12.
		/// </summary>
		[Flags]
		public enum STGM : int
		{
			STGM_READ = 0x00000000,
			STGM_READWRITE = 0x00000002,
			STGM_SHARE_EXCLUSIVE = 0x00000010,
			SHARE_DENY_WRITE = 0x00000020,
			// Direct (unbuffered) mode, the default, which 204's DGN model extraction names.
			STGM_DIRECT = 0x00000000
		}

		public enum STGFMT : int
		{
			/// <summary>
			/// Asks StgOpenStorageEx for a compound file, whose requested interface is IStorage via
			/// IID_Storage.
			/// </summary>
			STGFMT_STORAGE = 0,
		}

		/// <summary>
		/// Kind of an element in the type field of a STATSTG from Stat or EnumElements: a storage
		/// is opened with OpenStorage, a stream with OpenStream.
		/// </summary>
		public enum STGTY : int
		{
			STGTY_STORAGE = 1,
			STGTY_STREAM = 2,
		}

		/// <summary>
		/// Members must keep this order, since COM calls them by their slot in the native interface
		/// table.
		/// </summary>
		[ComImport]
		[Guid("0000000B-0000-0000-C000-000000000046")]
		[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		public interface IStorage
		{
			[PreserveSig]
			int CreateStream([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, uint grfMode, uint reserved1, uint reserved2, out IStream ppstm);

			/// <summary>
			/// Reserved arguments are passed as IntPtr.Zero or 0, and grfMode takes STGM values
			/// cast to uint.
			/// </summary>
			[PreserveSig]
			int OpenStream([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, IntPtr reserved1, uint grfMode, uint reserved2, out IStream ppstm);

			[PreserveSig]
			int CreateStorage([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, uint grfMode, uint reserved1, uint reserved2, out IStorage ppstg);

			[PreserveSig]
			int OpenStorage([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, IStorage pstgPriority, uint grfMode, IntPtr snbExclude, uint reserved, out IStorage ppstg);

			[PreserveSig]
			int CopyTo(uint ciidExclude, [MarshalAs(UnmanagedType.LPArray)] Guid[] rgiidExclude, IntPtr snbExclude, IStorage pstgDest);

			[PreserveSig]
			int MoveElementTo([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, IStorage pstgDest, [MarshalAs(UnmanagedType.LPWStr)] string pwcsNewName, uint grfFlags);

			[PreserveSig]
			int Commit(uint grfCommitFlags);

			[PreserveSig]
			int Revert();

			[PreserveSig]
			int EnumElements(uint reserved1, IntPtr reserved2, uint reserved3, out IEnumSTATSTG ppenum);

			[PreserveSig]
			int DestroyElement([MarshalAs(UnmanagedType.LPWStr)] string pwcsName);

			[PreserveSig]
			int RenameElement([MarshalAs(UnmanagedType.LPWStr)] string pwcsOldName, [MarshalAs(UnmanagedType.LPWStr)] string pwcsNewName);

			[PreserveSig]
			int SetElementTimes([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, System.Runtime.InteropServices.ComTypes.FILETIME pctime, System.Runtime.InteropServices.ComTypes.FILETIME patime, System.Runtime.InteropServices.ComTypes.FILETIME pmtime);

			[PreserveSig]
			int SetClass(ref Guid clsid);

			[PreserveSig]
			int SetStateBits(uint grfStateBits, uint grfMask);

			[PreserveSig]
			int Stat(out System.Runtime.InteropServices.ComTypes.STATSTG pstatstg, uint grfStatFlag);
		}

		[ComImport]
		[Guid("0000000D-0000-0000-C000-000000000046")]
		[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		public interface IEnumSTATSTG
		{
			/// <summary>
			/// The array holds celt entries and pceltFetched tells how many were filled; a return
			/// of 1 (S_FALSE) means fewer were left, ending the enumeration.
			/// </summary>
			[PreserveSig]
			int Next(uint celt, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0), Out] System.Runtime.InteropServices.ComTypes.STATSTG[] rgelt, out uint pceltFetched);

			[PreserveSig]
			int Skip(uint celt);

			[PreserveSig]
			int Reset();

			[PreserveSig]
			int Clone(out IEnumSTATSTG ppenum);
		}

		/// <summary>
		/// Returns 0 on success, with ppObjectOpen holding the interface named by riid.
		/// </summary>
		[DllImport("ole32.dll")]
		public static extern int StgOpenStorageEx([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, STGM grfMode, STGFMT stgfmt, int grfAttrs, IntPtr pStgOptions, IntPtr reserved2, ref Guid riid, [MarshalAs(UnmanagedType.IUnknown)] out object ppObjectOpen);

		/// <summary>
		/// Returns 0 for a compound file and 1 for any other file; other values are errors.
		/// </summary>
		[DllImport("ole32.dll")]
		public static extern int StgIsStorageFile([MarshalAs(UnmanagedType.LPWStr)] string pwcsName);
	}
}
