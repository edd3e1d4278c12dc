/*
 * Reads and writes named storages and streams inside COM structured storage files. EnterStorage
 * opens or creates a child storage under a root. HasElementNamed enumerates a storage's children
 * to find one by name and type, and the stream helpers use it to open, create, replace or remove
 * model streams. GetEmbeddedModelsFromDGN opens a file, enters the named storage, reads each
 * stream in full and asks DGNGZipStream which model names it holds. Objects opened inside that
 * method are released in finally blocks. Streams and storages that the other methods hand out are
 * left for the caller to release.
 */
using static Syrofen.Support.Library.StructuredFileHelper;
using System.Runtime.InteropServices.ComTypes;
using STATSTG = System.Runtime.InteropServices.ComTypes.STATSTG;
using System.Runtime.InteropServices;
using System;
using System.Collections.Generic;
using Syrofen.Support.Library;
using Syrofen.StormSewerProduct.Support.File.DGN;

namespace Syrofen.StormSewerProduct.Library
{
	public static class StructuredStorageLibrary
	{
		public static readonly string STORAGE_NAME = "Washington";

		/// <summary>
		/// These use the values of the structured storage API constants STATFLAG_DEFAULT,
		/// STATFLAG_NONAME, STREAM_SEEK_SET, STGM_SHARE_EXCLUSIVE and STGM_SHARE_DENY_WRITE.
		/// </summary>
		private const int StatFlagDefault = 0;
		private const int StatFlagNoName = 1;
		private const int StreamSeekSet = 0;
		private const int ShareExclusive = 0x10;
		private const int ShareDenyWrite = 0x20;

		/// <summary>
		/// Opens the named child storage if it exists. It creates the storage only when it is
		/// missing and openForWrite is true; otherwise destinationStorage stays null. A null root
		/// also leaves it null, so callers test the out value.
		/// </summary>
		public static void EnterStorage(IStorage rootStorage, string newStorageName, bool openForWrite, out IStorage destinationStorage)
		{
			destinationStorage = null;

			if (rootStorage != null)
			{
				bool hasNamedStorage = HasStorageNamed(newStorageName, rootStorage);

				STATSTG statStg;
				rootStorage.Stat(out statStg, StatFlagDefault);
				// The child's mode is taken from the root's own mode. Example: a root grfMode of
				// 0x20 gives 0x10, and any other mode passes through unchanged.
				uint mode = (uint)(statStg.grfMode == ShareDenyWrite ? ShareExclusive : statStg.grfMode);
				

				if (!hasNamedStorage & openForWrite)
				{
					int retVal = rootStorage.CreateStorage(
				newStorageName,
						mode,    // grfMode
						0,  // reserved
						0 , // reserved
						out destinationStorage);

				} 
				else if (hasNamedStorage)
				{
					int retVal = rootStorage.OpenStorage(
				newStorageName,
				null,    // pstgPriority - no priority
				 mode,
						System.IntPtr.Zero,  // snbExclude - no exclusions 
						0,  // reserved
						out destinationStorage);
				} 
			}
		}

		/// <summary>
		/// Returns a map from stream name to embedded model name. The map is empty when the file is
		/// not structured storage, when the storage is missing, or when no stream holds exactly one
		/// model.
		/// </summary>
		public static IDictionary<string, string> GetEmbeddedModelsFromDGN(string filename, string storageName, string tempDirectory)
		{
			IDictionary<string, string> modelNamesFound = new Dictionary<string, string>();

			IStorage fileStorage = null;
			IStorage destinationStorage = null;

			try
			{
				if (FileLibrary.IsStructuredStorageFile(filename))
				{
					// 0x10 on its own means read access, since STGM_READ is zero, with exclusive
					// sharing.
					STGM permissionFlags = (STGM)ShareExclusive;
					FileLibrary.OpenStructuredStorageFile(filename, out fileStorage, permissionFlags);

					IStorage sourceRootStorage = fileStorage;
					if (sourceRootStorage != null)
					{
						// Because openForWrite is false, a missing storage is never created in the
						// source file.
						StructuredStorageLibrary.EnterStorage(sourceRootStorage, storageName, false, out destinationStorage);
						if (destinationStorage != null)
						{
							// iterates through the storage for a named stream containing a model
							uint numFound;
							STATSTG statstg;
							// The storage's own stat record only seeds a one-slot buffer, which
							// Next overwrites with each child.
							destinationStorage.Stat(out statstg, StatFlagDefault);
							STATSTG[] statstgs = new STATSTG[] { statstg };

							IEnumSTATSTG ppenum = null;
							try
							{
								destinationStorage.EnumElements(0, IntPtr.Zero, 0, out ppenum);
								// Next returns zero while it fetches an element, so the loop ends
								// after the last element or on any non-zero code.
								while (ppenum.Next(1, statstgs, out numFound) == 0)
								{
									if (numFound != 0)
									{
										// Sub-storages are skipped; only streams are read.
										if (statstgs[0].type == (int)STGTY.STGTY_STREAM)
										{
											STATSTG statstgT = statstgs[0];
											IStream destinationStream = null;
											try
											{
												string modelName = statstgT.pwcsName.ToString();
												OpenModelStreamNamed(modelName, destinationStorage, out destinationStream);


												STATSTG destinationStreamStat;
												// NONAME skips filling in the name, which is already
												// known.
												destinationStream.Stat(out destinationStreamStat, StatFlagNoName);
												long destSize = destinationStreamStat.cbSize;

												long tempLongPointer = 0;
												// This pointer is zero and is passed as the
												// byte-count argument of Read, so the number of
												// bytes read is not reported back.
												IntPtr tempLongPointer2 = new IntPtr(tempLongPointer);
												byte[] destinationBytes = new byte[destSize];
												// read from stream
												destinationStream.Read(destinationBytes, (int)destSize, tempLongPointer2);
												tempLongPointer = tempLongPointer2.ToInt64();
												DGNGZipStream decompressorDGN = new DGNGZipStream();
												IList<string> foundModelNames = decompressorDGN.GetModelNames(destinationBytes, tempDirectory);

												// For now only export the embedded model if there is only one embedded model in the file
												if (foundModelNames.Count == 1)
												{
													// Element names are unique within one storage, so
													// this Add does not meet a repeated key.
													modelNamesFound.Add(statstgT.pwcsName.ToString(), foundModelNames[0]);
												}
											}
											finally
											{
												if (destinationStream != null)
												{
													Marshal.ReleaseComObject(destinationStream);
												}
											}
										}
									}
								}
							}
							finally
							{
								if (ppenum != null)
								{
									Marshal.ReleaseComObject(ppenum);
								}
							}
						}
					}
				}
			}
			finally
			{
				// close files and storages
				if (destinationStorage != null)
				{
					// The child storage is released before the file's root storage.
					FileLibrary.ReleaseStructuredStorageFile(destinationStorage);
				}
				if (fileStorage != null)
				{
					FileLibrary.ReleaseStructuredStorageFile(fileStorage);
				}
			}
			return modelNamesFound;
		}

		/// <summary>
		/// Opens an existing stream with the owning storage's mode and seeks it to offset zero.
		/// Returns false and a null stream when no stream has that name.
		/// </summary>
		public static bool OpenModelStreamNamed(string modelName, IStorage rootStorage, out IStream modelStream)
		{
			modelStream = null;

			if (HasStreamNamed(modelName, rootStorage))
			{
				STATSTG statStg;
				rootStorage.Stat(out statStg, StatFlagDefault);
				rootStorage.OpenStream(
						modelName,
						System.IntPtr.Zero,    // reserved1- not used and must be NULL
						(uint)statStg.grfMode,  // same flags as the storage that owns the stream
						0,  // reserved2- reserved, must be zero
						out modelStream);

				// seek to the beginning of the stream
				modelStream.Seek(0, StreamSeekSet, System.IntPtr.Zero);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Enters or creates the named storage for writing, then creates a fresh model stream in
		/// it, replacing any stream of the same name. Returns null if either step yields nothing.
		/// The storage is returned through syrofenStorage and is not released here.
		/// </summary>
		public static IStream OpenWriteIStream(IStorage rootStorage, out IStorage syrofenStorage, string modelName, string storageName)
		{
			syrofenStorage = null;
			IStream outputStream = null;

			// enter (open or create) the needed storage
			StructuredStorageLibrary.EnterStorage(rootStorage, storageName, true, out syrofenStorage);
			if (syrofenStorage == null)
			{
				// if unable to open or create the needed storage
				return null;
			}

			StructuredStorageLibrary.CreateModelStream(syrofenStorage, modelName, out outputStream);

			if (outputStream == null)
			{
				return null;
			}
			return outputStream;
		}

		/// <summary>
		/// Scans only the direct children of the storage. The name match is an exact,
		/// case-sensitive comparison and stops at the first hit. An empty storage returns false.
		/// </summary>
		public static bool HasElementNamed(string modelName, IStorage rootStorage, STGTY storageType)
		{
			bool hasElementNamed = false;

			uint numFound;
			STATSTG statstg;
			rootStorage.Stat(out statstg, StatFlagDefault);
			STATSTG[] statstgs = new STATSTG[] { statstg };
			IEnumSTATSTG ppenum;
			rootStorage.EnumElements(0, System.IntPtr.Zero, 0, out ppenum);
			while (ppenum.Next(1, statstgs, out numFound) == 0)
			{
				if (numFound != 0)
				{
					if (statstgs[0].type == (int)storageType)
					{
						STATSTG statstgT = statstgs[0];
						if (statstgT.pwcsName == modelName)
						{
							hasElementNamed = true;
							break;
						}
					}
				}
			}
			// The enumerator is released before the result is returned.
			Marshal.ReleaseComObject(ppenum);
			return hasElementNamed;
		}

		public static bool HasStorageNamed(string storageName, IStorage rootStorage)
		{
			bool hasNamedStorage = HasElementNamed(storageName, rootStorage, STGTY.STGTY_STORAGE);
			return hasNamedStorage;
		}

		public static bool HasStreamNamed(string streamName, IStorage rootStorage)
		{
			bool hasNamedStream = HasElementNamed(streamName, rootStorage, STGTY.STGTY_STREAM);
			return hasNamedStream;
		}

		/// <summary>
		/// Always ends with a new, empty stream: an existing stream of that name is destroyed first
		/// and then recreated.
		/// </summary>
		public static void CreateModelStream(IStorage rootStorage, string modelName, out IStream modelStream)
		{
			bool hasNamedStream = HasStreamNamed(modelName, rootStorage);

			if (!hasNamedStream)
			{
				CreateModelStreamEx(rootStorage, modelName, out modelStream);
			}
			else
			{
				RemoveStreamNamed(modelName, rootStorage);
				CreateModelStreamEx(rootStorage, modelName, out modelStream);
			}
		}

		public static void CreateModelStreamEx(IStorage rootStorage, string modelName, out IStream modelStream)
		{
			STATSTG statstg;
			rootStorage.Stat(out statstg, StatFlagDefault);

			  // The new stream takes the parent storage's own access mode.
			  rootStorage.CreateStream(
					modelName,
					(uint)statstg.grfMode,    // grfMode
					0,  // reserved
					0, // reserved
					out modelStream);
		}

		/// <summary>
		/// Returns true when the stream was destroyed, and also when no stream of that name
		/// existed, because hr stays zero. Returns false only when DestroyElement returns a
		/// non-zero code.
		/// </summary>
		public static bool RemoveStreamNamed(string modelName, IStorage rootStorage)
		{
			int hr = 0;
			// if the input stream already has syrofen data in it
			if (HasStreamNamed(modelName, rootStorage))
			{
				STATSTG statstg;
				rootStorage.Stat(out statstg, StatFlagDefault);
				hr = rootStorage.DestroyElement(modelName);
			}

			return hr == 0;
		}
	}
}
