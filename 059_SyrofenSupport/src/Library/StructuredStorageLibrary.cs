using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using STATSTG = System.Runtime.InteropServices.ComTypes.STATSTG;
using Syrofen.Support.Support;

namespace Syrofen.Support.Library
{
	/// <summary>
	/// This class includes functions to open and close structured storage streams and storages as well as to create and remove them.  
	/// </summary>
	public static class StructuredStorageLibrary
	{
		/// <summary>
		/// The Washington storage in DGN file where the hkml file is stored.
		/// </summary>
		public static readonly string STORAGE_NAME = "Washington";

		/// <summary>
		/// Opens the named storage from the root if it exists.  If not and <paramref name="openForWrite"/> is set, it creates a new storage.
		/// A storage is like a nested directory inside a file.  It can hold streams (like files) and other storages.
		/// </summary>
		/// <param name="rootStorage">The root storage.</param>
		/// <param name="newStorageName">The name of the new storage.</param>
		/// <param name="openForWrite">if set to <c>true</c> [open for write].</param>
		/// <param name="destinationStorage">The destination storage.</param>
		public static void EnterStorage(StructuredFileHelper.IStorage rootStorage, string newStorageName, bool openForWrite, out StructuredFileHelper.IStorage destinationStorage)
		{
			destinationStorage = null;

			if (rootStorage != null)
			{
				bool syrofenStorageExists = HasStorageNamed(newStorageName, rootStorage);

				// We need the current open mode so that we can open the new storage at the same level
				STATSTG rootStorageStatistics;
				// The new or opened sub-storage uses the same access mode as the root so it does
				// not demand rights the root was not opened with.
				rootStorage.Stat(out rootStorageStatistics, 0);
				
				// Note:  Use the following cast on a read only DGN file or CreateStorage would try to open for write
				uint rootStorageOpenMode = (uint)(rootStorageStatistics.grfMode == (int)StructuredFileHelper.STGM.SHARE_DENY_WRITE
																	 ? (int)StructuredFileHelper.STGM.STGM_SHARE_EXCLUSIVE
																	 : rootStorageStatistics.grfMode);

				// The HRESULT from both calls is not checked; callers detect failure only by
				// destinationStorage staying null.
				if (!syrofenStorageExists && openForWrite)
				{
					// Try to create a new storage.  This will be successful even if the file being opened does not allow writing.  This can't 
					// be right, but it is.  The new storage will crash MicroStation when opened in that case but there is no error here.
					// The caller should check whether the file is writable before writing to the new storage.
					int hr = rootStorage.CreateStorage(newStorageName, rootStorageOpenMode, 0, 0, out destinationStorage);
				}
				else if (syrofenStorageExists)
				{
					// Open the existing storage.
					int hr = rootStorage.OpenStorage(newStorageName, null, rootStorageOpenMode, System.IntPtr.Zero, 0, out destinationStorage);
				}
			}
		}

		/// <summary>
		/// Gets the embedded models from DGN.
		/// </summary>
		/// <param name="filename">The filename.</param>
		/// <param name="storageName">Name of the storage.</param>
		/// <param name="tempDirectory">The temp directory.</param>
		public static IDictionary<string, string> GetEmbeddedModelsFromDGN(string filename, string storageName, string tempDirectory)
		{
			IDictionary<string, string> models = new Dictionary<string, string>();
			StructuredFileHelper.IStorage rootStorage = null;
			StructuredFileHelper.IStorage structuredStorageFile = null;
			StructuredFileHelper.IStorage subStorage = null;
			try
			{
				// Returns an empty dictionary when the file is not structured storage or the named
				// storage does not exist.
				if (FileLibrary.IsStructuredStorageFile(filename))
				{
					StructuredFileHelper.STGM ssFileOpenMode = StructuredFileHelper.STGM.STGM_SHARE_EXCLUSIVE; // Required. Only value that works with structured storage in C#.
					FileLibrary.OpenStructuredStorageFile(filename, out rootStorage, ssFileOpenMode);

					// Access the root IStorage. From here on I will be using the root IStorage for all
					// manipulations of the DGN's structured storage.
					structuredStorageFile = rootStorage;
					if (structuredStorageFile != null)
					{
						// Enter the named storage if it exists.
						StructuredStorageLibrary.EnterStorage(structuredStorageFile, storageName, false, out subStorage);

						if (subStorage != null)
						{
							uint fetched;
							StructuredFileHelper.IEnumSTATSTG enumStat = null;
							STATSTG statElement;
							subStorage.Stat(out statElement, 0);
							// The array only needs one slot for Next to fill; the initial Stat
							// value is overwritten on the first fetch.
							STATSTG[] rgelt = new STATSTG[1] { statElement };

							try
							{
								subStorage.EnumElements(0, IntPtr.Zero, 0, out enumStat);
								// Next returns 0 only while it fetched the requested element, so
								// the loop ends at the end of the enumeration.
								while (enumStat.Next(1, rgelt, out fetched) == 0)
								{
									if (fetched != 0) // 0 means no elements were available to fetch
									{
										if (rgelt[0].type == (int)StructuredFileHelper.STGTY.STGTY_STREAM)
										{
											STATSTG statElement2 = rgelt[0];

											IStream hrstmSourceModel = null;
											try
											{
												string modelName = statElement2.pwcsName.ToString();

												StructuredStorageLibrary.OpenModelStreamNamed(modelName, subStorage, out hrstmSourceModel);

												System.Runtime.InteropServices.ComTypes.STATSTG stat;
												hrstmSourceModel.Stat(out stat, 1);
												long size = stat.cbSize;
												ulong zero = 0;
												IntPtr ptrInt64 = new IntPtr((long)zero);

												byte[] dataModel = new byte[size];
												// The whole stream is read in one call, so a stream
												// larger than int range cannot be read here.
												hrstmSourceModel.Read(dataModel, (int)size, ptrInt64);
												zero = (ulong)ptrInt64.ToInt64();

												DGNGZipStream stream = new DGNGZipStream();
												IList<string> names = stream.GetModelNames(dataModel, tempDirectory);
												// Only streams that yield exactly one model name are
												// added; the key is the stream name and the value is
												// that model name.
												if (names.Count == 1)
												{
													// Adding uses Add, so two streams with the same name
													// would throw, though names within one storage are
													// unique.
													models.Add(statElement2.pwcsName.ToString(), names[0]);
												}
											}
											finally
											{
												if (hrstmSourceModel != null)
													Marshal.ReleaseComObject(hrstmSourceModel);
											}
										}
									}
								}
							}
							finally
							{
								if (enumStat != null)
									Marshal.ReleaseComObject(enumStat);
							}
						}
					}
				}
			}
			finally
			{
				// The sub-storage is released before the root that contains it.
				if (subStorage != null)
				{
					FileLibrary.ReleaseStructuredStorageFile(subStorage);
				}
				if (rootStorage != null)
				{
					FileLibrary.ReleaseStructuredStorageFile(rootStorage);
				}
				if (structuredStorageFile != null)
				{
					Marshal.ReleaseComObject(structuredStorageFile);
				}
			}
			return models;
		}

		/// <summary>
		/// Opens the named model IStream at the root of the passed in storage.  The caller must release the stream when done.
		/// </summary>
		/// <param name="modelName">The name of the model Stream to open - must exist in the passed in storage.</param>
		/// <param name="rootStorage">The root of the structured storage where the Stream exists.</param>
		/// <param name="modelStream">The model IStream - caller must release this.</param>
		/// <returns>True if the model stream exists, otherwise false.</returns>
		public static bool OpenModelStreamNamed(string modelName, StructuredFileHelper.IStorage rootStorage, out IStream modelStream)
		{
			modelStream = null;
			// Returns false with a null stream when no stream of that name exists.
			if (HasStreamNamed(modelName, rootStorage))
			{
				STATSTG rootStorageStatistics;
				rootStorage.Stat(out rootStorageStatistics, 0);
				rootStorage.OpenStream(modelName, IntPtr.Zero, (uint)rootStorageStatistics.grfMode, 0, out modelStream);
				// The stream is rewound so the caller always reads from the first byte.
				modelStream.Seek(0, (int)System.IO.SeekOrigin.Begin, IntPtr.Zero);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Opens the write IStream at the root of the passed in storage.  The caller must release the stream when done.
        /// </summary>
		/// <param name="rootStorage">The root storage of the structured storage.</param>
		/// <param name="syrofenStorage">The syrofen storage.</param>
		/// <param name="modelName">The name of the model stream.</param>
		/// <param name="storageName">Name of the syrofen storage to open.</param>
		/// <returns>
		///  The model IStream, or null if it could not be created - caller must release this.
		/// </returns>
		public static IStream OpenWriteIStream(StructuredFileHelper.IStorage rootStorage, out StructuredFileHelper.IStorage syrofenStorage, string modelName, string storageName)
		{
			syrofenStorage = null;
			IStream modelStream = null;
			StructuredStorageLibrary.EnterStorage(rootStorage, storageName, true, out syrofenStorage);
			// Also null when the root itself was null.
			if (syrofenStorage == null) // if still null, file was not open for writing
			{
				return null;
			}
			StructuredStorageLibrary.CreateModelStream(syrofenStorage, modelName, out modelStream);
			if (modelStream == null)
			{
				return null;
			}
			return modelStream;
		}

		/// <summary>
		/// Determines whether the storage passed has an element of the passed in name and type.
		/// </summary>
		/// <param name="modelName">The name of the element.</param>
		/// <param name="rootStorage">The root structured storage.</param>
		/// <param name="storageType">Type of the element.</param>
		/// <returns>True if the element exists, else false.</returns>
		public static bool HasElementNamed(string modelName, StructuredFileHelper.IStorage rootStorage, StructuredFileHelper.STGTY storageType)
		{
			bool modelStreamExists = false;
			
			uint fetched;
			
			STATSTG statElement;
			rootStorage.Stat(out statElement, 0);
			STATSTG[] rgelt = new STATSTG[1] { statElement };

			StructuredFileHelper.IEnumSTATSTG enumStat;
			rootStorage.EnumElements(0, IntPtr.Zero, 0, out enumStat);
			// Scans every element of the storage; the match is by exact, case-sensitive string
			// equality of the name.
			while (enumStat.Next(1, rgelt, out fetched) == 0)
			{
				// is it the right type?
				if (fetched != 0 && rgelt[0].type == (int)storageType)
				{
					STATSTG statElement2 = rgelt[0];
					if (statElement2.pwcsName == modelName)
					{
						modelStreamExists = true;
						break;
					}
				}
			}
			Marshal.ReleaseComObject(enumStat);
			return modelStreamExists;
		}

		/// <summary>
		/// Determines whether the storage passed has a storage of the passed in name.
		/// </summary>
		/// <param name="storageName">The name of the storage.</param>
		/// <param name="rootStorage">The root structured storage.</param>
		/// <returns>True if the storage exists, else false.</returns>
		public static bool HasStorageNamed(string storageName, StructuredFileHelper.IStorage rootStorage)
		{
			bool storageExists = StructuredStorageLibrary.HasElementNamed(storageName, rootStorage, StructuredFileHelper.STGTY.STGTY_STORAGE);
			return storageExists;
		}

		/// <summary>
		/// Determines whether the storage passed has a stream of the passed in name.
		/// </summary>
		/// <param name="streamName">The name of the stream.</param>
		/// <param name="rootStorage">The root structured storage.</param>
		/// <returns>True if the stream exists, else false.</returns>
		public static bool HasStreamNamed(string streamName, StructuredFileHelper.IStorage rootStorage)
		{
			bool streamExists = StructuredStorageLibrary.HasElementNamed(streamName, rootStorage, StructuredFileHelper.STGTY.STGTY_STREAM);
			return streamExists;
		}

		/// <summary>
		/// Creates a model data stream named the value in the passed in model name. If the stream already exists, it is overwritten.
		/// </summary>
		/// <param name="rootStorage">The root storage.</param>
		/// <param name="modelName">The name of the model stream.</param>
		/// <param name="modelStream">The model stream.</param>
		public static void CreateModelStream(StructuredFileHelper.IStorage rootStorage, string modelName, out IStream modelStream)
		{
			// Removing before creating means any existing content under this name is lost even if
			// creation then fails.
			bool modelStreamExists = StructuredStorageLibrary.HasStreamNamed(modelName, rootStorage);
			if (!modelStreamExists)
			{
				StructuredStorageLibrary.CreateModelStreamEx(rootStorage, modelName, out modelStream);
			}
			else
			{
				StructuredStorageLibrary.RemoveStreamNamed(modelName, rootStorage);
				StructuredStorageLibrary.CreateModelStreamEx(rootStorage, modelName, out modelStream);
			}
		}

		/// <summary>
		/// This is the actual call to create the stream.
		/// </summary>
		/// <param name="rootStorage">The root storage.</param>
		/// <param name="modelName">The name of the model stream.</param>
		/// <param name="modelStream">The model stream.</param>
		public static void CreateModelStreamEx(StructuredFileHelper.IStorage rootStorage, string modelName, out IStream modelStream)
		{
			STATSTG statElement;
			rootStorage.Stat(out statElement, 0);
			rootStorage.CreateStream(modelName, (uint)statElement.grfMode, 0, 0, out modelStream);
		}

		/// <summary>
		/// Removes the stream of the passed in name from the passed in root storage.  If the stream does not exist it does nothing.
		/// </summary>
		/// <param name="modelName">The name of the stream to remove.</param>
		/// <param name="rootStorage">The storage containing the stream.</param>
		/// <returns>True if succesfull.</returns>
		public static bool RemoveStreamNamed(string modelName, StructuredFileHelper.IStorage rootStorage)
		{
			int hr = 0;
			if (StructuredStorageLibrary.HasStreamNamed(modelName, rootStorage))
			{
				STATSTG statElement;
				rootStorage.Stat(out statElement, 0);
				hr = rootStorage.DestroyElement(modelName);
			}
			// Returns true both when the stream was removed and when it did not exist.
			return (hr == 0);
		}
	}
}
