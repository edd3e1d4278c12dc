/*
 * Writes the open project back into the DGN stream it was extracted from. The DGN is made
 * writable, opened read-write with exclusive sharing, and a write stream named DGNStreamName is
 * opened inside the STORAGE_NAME storage. The project's files are compressed with DGNGZipStream
 * into one buffer and written to it, and the loose files are then deleted. COM objects are
 * released and the DGN is set read-only again in the finally block, on every exit path.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Support.File.DGN;
using Syrofen.StormSewerProduct.Library;
using StructuredStorageLibrary = Syrofen.StormSewerProduct.Library.StructuredStorageLibrary;
using DGNGZipStream = Syrofen.StormSewerProduct.Support.File.DGN.DGNGZipStream;

namespace Syrofen.StormSewerProduct.Support.Actions.File.DGN
{
	#region SaveDGNEmbeddedModelAction

	public class SaveDGNEmbeddedModelAction : ActionBase<bool, IQueryGraphicalApplicationState>
	{
		#region Properties

		private IDGNAwareProject Project
		{
			get;
			set;
		}

		private StormSewerProductProject StormSewerProject
		{
			get
			{
				// Null when the project is not a StormSewerProductProject; ExecuteImpl reads its
				// file list through this cast.
				return Project as StormSewerProductProject;
			}
		}

		#endregion


		#region Constructors

		public SaveDGNEmbeddedModelAction(IQueryGraphicalApplicationState applicationState, IDGNAwareProject project)
			: base("SaveDGNEmbeddedModelAction", applicationState)
		{
			this.Project = project;
		}

		#endregion

		#region Implementation of abstract methods

		protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
		{
			// Paired with SetReadOnlySafely in the finally block, so the file goes back to
			// read-only after a failure as well.
			FileLibrary.SetReadWriteSafely(this.Project.DGNFilename);

			StructuredFileHelper.IStorage rootStorage = null;
			StructuredFileHelper.IStorage storage = null;
			System.Runtime.InteropServices.ComTypes.IStream iStream = null;
			
			try
			{
				// Now store back it to the file.
				StructuredFileHelper.STGM storageFlags;

					storageFlags = StructuredFileHelper.STGM.STGM_DIRECT | StructuredFileHelper.STGM.STGM_READWRITE | StructuredFileHelper.STGM.STGM_SHARE_EXCLUSIVE;

					FileLibrary.OpenStructuredStorageFile(this.Project.DGNFilename, out rootStorage, storageFlags);

				iStream = StructuredStorageLibrary.OpenWriteIStream(rootStorage, out storage, this.Project.DGNStreamName, StructuredStorageLibrary.STORAGE_NAME);

				// A null stream returns false before any data is written; the finally block still
				// releases storage and restores read-only.
				if (iStream == null)
				{
					return false;
				}

				List<string> files = this.StormSewerProject.GetProjectFilePaths();

				DGNGZipStream gzip = new DGNGZipStream();

				byte[] data = gzip.CompressFiles(files.ToArray());

				// The whole compressed buffer is written in one call; the null pointer means the
				// count of bytes written is not read back.
				iStream.Write(data, data.Length, System.IntPtr.Zero);

				// The loose project files are removed only after the write; a file that can't be
				// deleted is left in place.
				for(int i = 0; i < files.Count; i++)
				{
					if (System.IO.File.Exists(files[i]))
					{
						try
						{
							System.IO.File.Delete(files[i]);
						}
						catch 
						{
                            //this is ok, we will just leave the file there if we cannot delete it.
						}
					}
				}

			}
			finally
			{
				if (iStream != null)
				{
					Marshal.ReleaseComObject(iStream);
				}

				if (storage != null)
				{
					FileLibrary.ReleaseStructuredStorageFile(storage);
				}

				if (rootStorage != null)
				{
					FileLibrary.ReleaseStructuredStorageFile(rootStorage);
				}

				FileLibrary.SetReadOnlySafely(this.Project.DGNFilename);
			}

			return true;
		}
		#endregion
	}

	#endregion
}
