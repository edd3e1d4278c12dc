/*
 * Pulls one named model out of a DGN structured-storage file and expands it into the user's
 * temporary directory. The root storage is opened read-only with exclusive sharing, then the
 * product sub-storage STORAGE_NAME is entered, then the stream named after the model is opened.
 * The whole stream is read into one buffer and handed to DGNGZipStream, which writes the files and
 * returns their names. The result is null on any failure, an empty list when the file is not
 * structured storage, and otherwise the expanded list.
 */
using StructuredStorageLibrary = Syrofen.StormSewerProduct.Library.StructuredStorageLibrary;
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Support.Library;
using Syrofen.StormSewerProduct.Support.File.DGN;
using Syrofen.StormSewerProduct.Library;
using System.Runtime.InteropServices.ComTypes;

namespace Syrofen.StormSewerProduct.Support.Actions.File.DGN
{
	#region ExtractDGNModelAction

	public class ExtractDGNModelAction : ActionBase<IList<string>, IQueryGraphicalApplicationState>
	{
		#region Properties

		private string Filename
		{
			get;
			set;
		}

		private string ModelName
		{
			get; 
			set;
		}

		#endregion


		#region Constructors

		public ExtractDGNModelAction(IQueryGraphicalApplicationState applicationState, string filename, string modelname)
			: base("ImportDGN", applicationState)
		{
			this.Filename = filename;
			this.ModelName = modelname;
		}

		#endregion

		#region Implementation of abstract methods

		protected override IList<string> ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
		{
			IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();

			string outputDirectory = applicationModel.Description.LocalUserTemporaryDirectory;
			
			IList<string> project = new List<string>();

			// A file that is not structured storage skips every step and gets the empty list
			// created above, not null.
			if (FileLibrary.IsStructuredStorageFile(this.Filename))
			{
				StructuredFileHelper.IStorage rootStorage = null;
				StructuredFileHelper.IStorage storage = null;
				IStream iStream = null;

				try
				{
						// Read-only and exclusive: no other process may open the file while the
						// model is read out.
						StructuredFileHelper.STGM storageFlags = StructuredFileHelper.STGM.STGM_DIRECT | StructuredFileHelper.STGM.STGM_READ | StructuredFileHelper.STGM.STGM_SHARE_EXCLUSIVE;

						FileLibrary.OpenStructuredStorageFile(this.Filename, out rootStorage, storageFlags);

					StructuredFileHelper.IStorage modelStorage = rootStorage;

					if (modelStorage == null)
					{
						return null;
					}

					// Each missing level returns null; the finally block still releases whatever
					// was opened.
					StructuredStorageLibrary.EnterStorage(modelStorage, StructuredStorageLibrary.STORAGE_NAME, true, out storage);

					if (storage == null)
					{
						return null;
					}

					StructuredStorageLibrary.OpenModelStreamNamed(this.ModelName, storage, out iStream);

					if (iStream == null)
					{
						return null;
					}

					// Doing this is to get the size of the buffer we need to read.
					iStream.Stat(out System.Runtime.InteropServices.ComTypes.STATSTG statInfo, 1);

					// cbSize is the stream length in bytes, so the buffer holds the whole stream
					// in one read.
					long streamSize = statInfo.cbSize;
					long bufferOffset = 0;
					IntPtr notRead = new IntPtr(bufferOffset);
					byte[] dataChunk = new byte[streamSize];

					iStream.Read(dataChunk, (int)streamSize, notRead);

					bufferOffset = notRead.ToInt64();

					DGNGZipStream expander = new DGNGZipStream();

					// Writes the expanded files into outputDirectory; OpenDGNEmbeddedModelAction
					// treats entry 0 of this list as the project file name.
					project = expander.ExpandData(dataChunk, outputDirectory);
				}
				catch (Exception ex)
				{
					// Any failure is logged and reported as null, the same result the caller gets
					// for a missing storage or stream.
					TraceLibrary.WriteLine(HmTraceLevel.Error, this, "Execute", ex);
					return null;
				}
				finally
				{
					// Released innermost first: stream, then the inner storage, then the root
					// storage.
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
				}
			}

			return project;
		}
		#endregion
	}

	#endregion
}
