/*
 * Loads and saves storage managers, with a single backup file to fall back on. Saving checks that
 * the target path is writable and then calls Write with the given context; any exception is logged
 * and swallowed. Reading first registers the elements with the manager and then reads the file.
 * After a read that throws nothing, it copies the file to a sibling backup path. When the file is
 * missing or the read throws, it reads the backup into the same element objects through a fresh
 * StorageManagerBase. The shorter read overloads only supply defaults (register and back up) or
 * wrap one element in a list, and each of them ends in the six-argument overload.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Library;

namespace Syrofen.Support.Storage
{
	public class StorageManagerHelper
	{
		#region Fields 

		/// <summary>
		/// Used in place of the file's own extension to form the backup path. If Extension is
		/// ".xml", a FullPath ending "settings.xml" becomes "settings.bak".
		/// </summary>
		private const string BACKUP_EXTENSION = ".bak";

		#endregion


		#region Constructors 

		/// <summary>
		/// Only static members are used, and the private constructor stops instances from being
		/// created.
		/// </summary>
		private StorageManagerHelper() { }

		#endregion


		#region Public Methods 

		public static void SaveStorageManager(IStorageManager storageManager, IStorageFile storageFile, IStorageWriteContext storageWriteContext)
		{
			// A null manager is logged and ignored rather than thrown. storageFile is only touched
			// inside this branch.
			if (null != storageManager)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Debug, "SaveStorageManager. Saving file: " + storageFile.FullPath);
				// When the path is not writable, no Write is attempted and the caller is not told;
				// only the trace records it.
				if (FileLibrary.IsAuthorizedForWrite(storageFile.FullPath))
				{
					TraceLibrary.WriteLine(HmTraceLevel.Debug, "SaveStorageManager. IsAuthorizedForWrite: Yes");
					try
					{
						// Exceptions from Write are caught and logged here, so the caller gets no
						// signal that a save failed.
						storageManager.Write(storageWriteContext);
					}
					catch (Exception ex)
					{
						TraceLibrary.WriteLine(HmTraceLevel.Release, "SaveStorageManager. Unable to write to file: " + storageFile.FullPath);
						TraceLibrary.WriteLine(HmTraceLevel.Release, ex.Message);
					}
				}
				else
				{
					TraceLibrary.WriteLine(HmTraceLevel.Release, "SaveStorageManager.IsAuthorizedForWrite: No");
				}
			}
			else
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, "SaveStorageManager. Called with null storageManager!");
			}
		}

		/// <summary>
		/// Defaults to registering the element and backing up the file after a good read.
		/// </summary>
		public static void ReadStorageManager(IStorageManager storageManager, IStorageFile storageFile, IStorageElement storageElement, IStorageWriteContext storageWriteContext)
		{
			ReadStorageManager(storageManager, storageFile, storageElement, storageWriteContext, true);
		}

		/// <summary>
		/// Same defaults as the single-element form, for a list of elements.
		/// </summary>
		public static void ReadStorageManager(IStorageManager storageManager, IStorageFile storageFile, IList<IStorageElement> storageElements, IStorageWriteContext storageWriteContext)
		{
			ReadStorageManager(storageManager, storageFile, storageElements, storageWriteContext, true);
		}

		/// <summary>
		/// Keeps the caller's registration choice and still backs up after a good read.
		/// </summary>
		public static void ReadStorageManager(IStorageManager storageManager, IStorageFile storageFile, IStorageElement storageElement, IStorageWriteContext storageWriteContext, bool shouldRegister)
		{
			ReadStorageManager(storageManager, storageFile, storageElement, storageWriteContext, shouldRegister, true);
		}

		public static void ReadStorageManager(IStorageManager storageManager, IStorageFile storageFile, IList<IStorageElement> storageElements, IStorageWriteContext storageWriteContext, bool shouldRegister)
		{
			ReadStorageManager(storageManager, storageFile, storageElements, storageWriteContext, shouldRegister, true);
		}

		/// <summary>
		/// Wraps the single element in a one-item list so that one code path handles both forms.
		/// </summary>
		public static void ReadStorageManager(IStorageManager storageManager, IStorageFile storageFile, IStorageElement storageElement, IStorageWriteContext storageWriteContext, bool shouldRegister, bool createBackup)
		{
			IList<IStorageElement> list = new List<IStorageElement>(1);
			list.Add(storageElement);
			ReadStorageManager(storageManager, storageFile, list, storageWriteContext, shouldRegister, createBackup);
		}

		public static void ReadStorageManager(IStorageManager storageManager, IStorageFile storageFile, IList<IStorageElement> storageElements, IStorageWriteContext storageWriteContext, bool shouldRegister, bool createBackup)
		{
			// Unlike saving, reading has no null check, so storageManager and storageFile must be
			// non-null here.
			TraceLibrary.WriteLine(HmTraceLevel.Debug, "ReadStorageManager. Reading file: " + storageFile.FullPath);

			// Registration happens before the existence check, so elements are registered even
			// when the file is missing. Passing false skips this step for elements the caller has
			// already registered.
			if (shouldRegister)
			{
				foreach (IStorageElement element in storageElements)
				{
					storageManager.Register(element);
				}
			}

			if (System.IO.File.Exists(storageFile.FullPath))
			{
				// The flag is set only after Read returns normally, so any exception sends control
				// to the restore branch.
				bool didFileSuceedReading = false;
				try
				{
					storageManager.Read();
					didFileSuceedReading = true;
				}
				catch (Exception ex)
				{
					TraceLibrary.WriteLine(HmTraceLevel.Release, "ReadStorageManager. Unable to read file: " + storageFile.FullPath);
					TraceLibrary.WriteLine(HmTraceLevel.Release, ex.Message);
				}

				if (didFileSuceedReading)
				{
					// The backup is refreshed only after a read that did not throw, so a failed
					// read never overwrites the last good copy. Passing createBackup false leaves
					// the existing .bak untouched.
					if (createBackup)
					{
						BackupLastKnownGood(storageFile);
					}
				}
				else
				{
					// The backup is read into the same element objects through a separate manager.
					// The primary manager stays as the failed Read left it.
					RestoreFromBackup(storageManager, storageFile, storageElements);
				}
			}
			else
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, "ReadStorageManager. Unable to find file: " + storageFile.FullPath);
				// A missing primary file takes the same fallback as a failed read.
				RestoreFromBackup(storageManager, storageFile, storageElements);
			}
		}

		#endregion


		#region Private Methods 

		private static void BackupLastKnownGood(IStorageFile storageFile)
		{
			// This derivation must match the one in RestoreFromBackup, or the backup written here
			// will never be found.
			string backupFile = storageFile.FullPath.Replace(storageFile.Extension, BACKUP_EXTENSION);
			if (Syrofen.Support.Library.FileLibrary.IsAuthorizedForWrite(backupFile))
			{
				try
				{
					// The third argument, true, overwrites any earlier backup. A copy that throws
					// is logged and leaves the earlier file in place.
					System.IO.File.Copy(storageFile.FullPath, backupFile, true);
					TraceLibrary.WriteLine(HmTraceLevel.Debug, "BackupLastKnownGood. Backup successful.");
				}
				catch (Exception ex)
				{
					TraceLibrary.WriteLine(HmTraceLevel.Release, "BackupLastKnownGood. Failed to copy to backup file:" + backupFile);
					TraceLibrary.WriteLine(HmTraceLevel.Release, ex.Message);
				}
			}
			else
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, "BackupLastKnownGood. Not authorized for write:" + backupFile);
			}
		}

		private static void RestoreFromBackup(IStorageManager storageManager, IStorageFile storageFile, IList<IStorageElement> storageElements)
		{
			// Same path derivation as BackupLastKnownGood.
			string backupFilePath = storageFile.FullPath.Replace(storageFile.Extension, BACKUP_EXTENSION);
			// The backup is opened as an XmlStorageFileBase whatever the type of storageFile.
			IStorageFile backupStorageFile = new XmlStorageFileBase("Backup", backupFilePath);
			TraceLibrary.WriteLine(HmTraceLevel.Release, "RestoreFromBackup. Restoring from backup file: " + backupFilePath);
			if (System.IO.File.Exists(backupFilePath))
			{
				try
				{
					// The caller's own element objects are registered here, not copies, so the
					// backup read targets the same instances the primary manager was given.
					StorageManagerBase backupStorageManager = new StorageManagerBase(backupStorageFile, 1);
					foreach (IStorageElement element in storageElements)
					{
						backupStorageManager.Register(element);
					}

					backupStorageManager.Read();
					// If Read throws, Close is skipped and control goes to the catch, which only
					// logs.
					backupStorageManager.Close();
					TraceLibrary.WriteLine(HmTraceLevel.Release, "RestoreFromBackup. Restore from backup successful.");
				}
				catch (Exception ex)
				{
					TraceLibrary.WriteLine(HmTraceLevel.Release, "RestoreFromBackup. Failed to read backup file:" + backupFilePath);
					TraceLibrary.WriteLine(HmTraceLevel.Release, ex.Message);
				}
			}
			else
			{
				// With no backup present, the elements keep whatever state they had and nothing is
				// thrown.
				TraceLibrary.WriteLine(HmTraceLevel.Release,"RestoreFromBackup. Unable to find backup file:" + backupFilePath);
			}
		}

		#endregion
	}
}
