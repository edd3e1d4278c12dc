using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Application
{
	/// <summary>
	/// Contains all modified canvasses.  Not all canvasses are written to this project profile store.  A canvas only gets written at the first save
	/// after the that canvas has been modified in some way.
	/// </summary>
	public class CanvasProfileStorageFile : StorageProjectFileBase, ICanvasManager
	{
		#region Fields

		/// <summary>
		/// Every canvas goes through this one binary store; its path is set later, from the project
		/// path, in SaveAs.
		/// </summary>
		BinaryStorageFileBase                       m_storageFile = new BinaryStorageFileBase("Canvas Manager", null);
		IList<ICanvas>                              m_listCanvas;
		/// <summary>
		/// Ids registered as present in the side file. OpenProjectStore adds them with a null
		/// value, so values here are never read; CanvasReadMap holds the live instances.
		/// </summary>
		IDictionary<int, ICanvas>                   m_canvasMap;
		GenericGetOneObjectEventHandler<NumericPresentationManager>
													m_getNumericPresentationManagerDelegate;
		GenericGetOneObjectEventHandler<IDomainDataSet>
															m_domainDataSetDelegate;
		GenericGetOneObjectEventHandler<ICanvasStorageUserData>
															m_newCanvasUserDataDelegate;
		// This map contains only those items that have actually been read
		IDictionary<int, ICanvas> m_canvasReadMap;
		#endregion

		public CanvasProfileStorageFile(ProjectFileProperties              apfp,
			GenericGetOneObjectEventHandler<NumericPresentationManager>    getNumericPresentationManagerDelegate,
			GenericGetOneObjectEventHandler<IDomainDataSet>                domainDataSetDelegate,
			GenericGetOneObjectEventHandler<ICanvasStorageUserData>        newCanvasUserDataDelegate) :
				base(apfp)
		{

			m_getNumericPresentationManagerDelegate     = getNumericPresentationManagerDelegate;
			m_domainDataSetDelegate                     = domainDataSetDelegate;
			m_newCanvasUserDataDelegate                 = newCanvasUserDataDelegate;
		}

		/// <summary>
		/// Determines if an id has been registered (no actual reads take place)
		/// </summary>
		/// <returns>Whether the canvas exists.</returns>
		public bool Contains(int id)
		{
			return CanvasMap.ContainsKey(id);
		}

		/// <summary>
		/// Returns a populated canvas if it exists or an empty one if it doesn't.  In the latter case a new canvas gets inserted with the specified ID.
		/// </summary>
		public ICanvas CanvasFor(int id)
		{
			ICanvas canvasOut = null;

			// If a canvas with the specified id does not exist and has never been read.
			if (!Contains(id) && !CanvasReadMap.ContainsKey(id))
			{
				canvasOut = new Canvas(id, GetNumericPresentationManagerDelegate, NewCanvasUserDataDelegate());
				//Doesn't exist, so insert it as new.

				AddCanvas(canvasOut);
			}
			else if (Contains(id) && !CanvasReadMap.ContainsKey(id))
			{
				// The id is known from the file but holds a null placeholder, so a fresh canvas is
				// built and filled from storage under the same id.
				canvasOut = new Canvas(id, GetNumericPresentationManagerDelegate, NewCanvasUserDataDelegate());
				// Exists but has never been read, so read it now.

				StorageManager.Read(canvasOut);
				// Caching the instance makes later calls return this same object instead of
				// reading the file again.
				CanvasReadMap.Add(canvasOut.ID, canvasOut);
			}
			else if (Contains(id) && CanvasReadMap.ContainsKey(id))
			{
				// Exists and has already been read, so just return it
				canvasOut = CanvasReadMap[id];
			}
			else
			{
				throw new InvalidOperationException("Unexpected condition.");
			}

			Debug.Assert(canvasOut != null);

			return canvasOut;
		}

		/// <summary>
		/// Adds the canvas to the profile and marks it so as to indicate that it has been read.  The canvas
		/// is then registered with its own storage manager.
		/// </summary>
		public int AddCanvas(ICanvas canvas)
		{
			// A duplicate id is not added again. The index of the passed object is returned, and
			// that is -1 when a different instance with the same id was added earlier.
			if (!Contains(canvas.ID))
			{
				StorageManager.Register(canvas);
				CanvasMap.Add(canvas.ID, canvas);

				// A new canvas counts as read, so CanvasFor never overwrites it with stored
				// content.
				CanvasReadMap.Add(canvas.ID, canvas);

				Canvases.Add(canvas);

				// The canvas was just appended, so its index is the last one, e.g. the 4th canvas
				// gives 3.
				return Count - 1;
			}
			else
				return Canvases.IndexOf(canvas);
		}

		/// <summary>
		/// Unregisters and removes a canvas from the libraries, but does not delete any document structures or contents.
		/// </summary>
		public void RemoveCanvas(ICanvas canvas)
		{
			if (Contains(canvas.ID))
			{
				// The id leaves both maps and the list before it is unregistered, so CanvasFor
				// treats it as new afterwards.
				CanvasMap.Remove(canvas.ID);

				if (CanvasReadMap.ContainsKey(canvas.ID))
					CanvasReadMap.Remove(canvas.ID);

				Canvases.Remove(canvas);
                StorageManager.Unregister(canvas);
			}
		}

		public override void CheckExists(ProjectProperties app)
		{
			string actualProjectPath = FixExtension(app.NominalProjectPath);

			if (!System.IO.File.Exists(actualProjectPath))
			{
				if (TransactionPath == null)
				{
					// With no side file beside the project, an empty one is built in the temporary
					// directory under the project's file name.
					TransactionPath = Path.Combine(FileMover.TemporaryDirectory, Path.GetFileName(app.NominalProjectPath));

					if (System.IO.File.Exists(FixExtension(TransactionPath)))
					{
						// Syrofen visual studio 2008 bug:
						// On Windows 7 maching it appears that the file will not actually be deleted
						// when Extension is ".mdb".  It appears it gets deleted when the extension is
						// anything else.
						try
						{
							// A delete failure is ignored. Create below still runs over whatever
							// file is left there.
							System.IO.File.Delete(FixExtension(TransactionPath));
						}
						catch (IOException)
						{}
					}
				}

				if (TransactionPath != null)
				{
					ProjectProperties props = ProjectProperties.Default;
					props.NominalProjectPath = TransactionPath;
					Create(props);
					Save(props);

					// The store now points at the final project location while its content sits at
					// TransactionPath.
					NominalPath	= actualProjectPath;
				}
			}
			else
			{
				base.CheckExists(app);
			}
		}

		public override void Create(ProjectProperties app)
		{
			base.Create(app);
		}

		public override void Open(ProjectProperties app)
		{
			string actualProjectPath = FixExtension(app.NominalProjectPath);

			string temporaryPath = Path.Combine(FileMover.TemporaryDirectory, Path.GetFileName(app.NominalProjectPath));

			if (!System.IO.File.Exists(actualProjectPath) && System.IO.File.Exists(FixExtension(temporaryPath)))
			{
				// The side file exists only in the temporary directory, so it is opened from there
				// and later saves target the real path.
				TransactionPath = temporaryPath;

				ProjectProperties props = ProjectProperties.Default;
				props.NominalProjectPath = TransactionPath;
				base.Open(props);

				NominalPath = actualProjectPath;
			}
			else
			{
				base.Open(app);
			}

			// Loads each profile's Canvas into the Canvas Manager.
			// Reads only for speed & memory-efficiency reasons.
			LoadAllExistingProfiles();
		}

		public override void Save(ProjectProperties app)
		{
			if (!IsFileMode)
			{
				// The store is closed before the backup so the file is not held open while it is
				// copied.
				CloseProjectStore();
				FileMover.BackupFiles(TransactionPath);
			}
			SaveAs(app);
		}

		public override void SaveAs(ProjectProperties app)
		{
			// Every canvas that has been created is re-registered before Write, so even unread
			// ones are written with the current content.
			IDictionary<int, ICanvas> canvasWrittenMap = SaveProfiles();

			string originalPath;
			if (app.NominalProjectPath != null)
				originalPath = FixExtension(app.NominalProjectPath);
			else
				originalPath = FixExtension(this.NominalPath);

			string writePath = originalPath;
			ProjectProperties props	= ProjectProperties.Default;
			// The file is always written in the temporary directory first and then moved over the
			// original. A failed write therefore leaves the original in place.
			props.NominalProjectPath    = Path.Combine(FileMover.TemporaryDirectory, Path.GetFileName(writePath));
			writePath = props.NominalProjectPath;

			try
			{
				if (Mode == ProjectMode.File)
				{
					StorageFile.FullPath	= writePath;
					NominalPath             = writePath;
					TransactionPath         = writePath;
				}
				Write();
				base.SaveAs(props);

				// The comparison ignores case, so a path that differs only in case is not moved
				// onto itself.
				if (string.Compare(writePath, originalPath, true) != 0)
				{
					if (System.IO.File.Exists(originalPath))
						System.IO.File.Delete(originalPath);
					System.IO.File.Move(writePath, originalPath);
				}
			}
			// Restore path info after having written using the manager.
			finally
			{
				// Runs even when the write fails, so the store never keeps pointing at the
				// temporary file.
				writePath = originalPath;

				if (Mode == ProjectMode.File)
				{
					StorageFile.FullPath    = writePath;
					NominalPath             = writePath;
					TransactionPath         = writePath;
				}
			}
		}

		public override void Close()
		{
			// Make a copy of the paths for consumption by the FileMover.
			// These property values are going to be zeroed out by the base class Close method.
			string copyPath         = NominalPath;
			// These are copied before base.Close clears them. Any leftover transaction file that
			// differs from the real path is handed to FileMover.
			string copyTransPath    = TransactionPath;

			base.Close();

			if (copyTransPath != null &&
				copyPath != null &&
				string.Compare(copyTransPath, copyPath, StringComparison.InvariantCultureIgnoreCase) != 0 &&
				System.IO.File.Exists(copyTransPath))
				FileMover.Abandon(copyPath, copyTransPath);
		}

		protected override void OpenProjectStore(string astringPathTransaction, IMessageQuestionHandler aimsgHandler, IProgressIndicator aiprogressIndicator)
		{
			base.OpenProjectStore(astringPathTransaction, aimsgHandler, aiprogressIndicator);

			// Loads profile ids into this CanvasStorageManager, but does not actually read the full profile Canvases.
			if (GetDomainDataSetDelegate != null)
			{
				IDomainDataSet dataSet = GetDomainDataSetDelegate();

				if (dataSet != null)
				{
					ISelectionSetManager profileManager			= dataSet.ProfileManager;
					HmIDCollection profileIDCollection        = profileManager.ElementIDs();

					// Will fail if not opened only for reading
					if (StorageFile.IsOpen)
						StorageFile.Close();

					StorageFile.OpenRead();

					// Open the file only once outside of the loop to avoid a lot of overhead.
					try
					{
						for (int i = 0; i < profileIDCollection.Count; i++)
						{
							// This canvas only probes the store by id and is dropped after the
							// check.
							ICanvas tempCanvas = new Canvas(profileIDCollection[i], GetNumericPresentationManagerDelegate, NewCanvasUserDataDelegate());
							// now see if the storage file contains a canvas with this profile id.
							if (StorageFile.Contains(tempCanvas))
								CanvasMap.Add(profileIDCollection[i], null);
						}
					}
					finally
					{
						StorageFile.Close();
					}
				}
			}
		}
		#region Properties

		public ICanvas this[int index]
		{
			get
			{
				return Canvases[index];
			}
		}

		public int Count
		{
			get
			{
				return Canvases.Count;
			}
		}

		protected override StorageFileBase StorageFile
		{
			get
			{
				return m_storageFile;
			}
		}

		#endregion

		#region Private & Internal Items

		private void LoadAllExistingProfiles()
		{
			IDomainDataSet dataSet = GetDomainDataSetDelegate();

			if (dataSet == null)
				return;

			ISelectionSetManager profileManager = dataSet.ProfileManager;
			HmIDCollection profileIDCollection  = profileManager.ElementIDs();

			for (int i = 0; i < profileIDCollection.Count; i++)
			{
				int profileId = profileIDCollection[i];
				// Load the existing profiles.  Note that we only want to read
				// those profiles that have already been created.
				if (Contains(profileId))
					CanvasFor(profileId);
			}
		}

		private IDictionary<int, ICanvas> SaveProfiles()
		{
			IDomainDataSet dataSet = GetDomainDataSetDelegate();

			if (dataSet == null)
			{
				return new Dictionary<int, ICanvas>();
			}

			ISelectionSetManager profileManager = dataSet.ProfileManager;

			HmIDCollection profileIDCollection        = profileManager.ElementIDs();
			IDictionary<int, ICanvas> canvasesWritten	= new Dictionary<int, ICanvas>(profileIDCollection.Count);

			for (int i = 0; i < profileIDCollection.Count; i++)
			{
				int profileId = profileIDCollection[i];
				// Write the existing profiles.  Note that we only want to saving those profiles that have already been created.
				if (Contains(profileId))
				{
					ICanvas canvasTemp	= CanvasFor(profileId);
					// Unregistering and registering again drops stale registration state before
					// Write.
					StorageManager.Unregister(canvasTemp);
					StorageManager.Register(canvasTemp);

					canvasesWritten.Add(profileId, canvasTemp);
				}
			}
			return canvasesWritten;
		}

		private IList<ICanvas> Canvases
		{
			get
			{
				if (m_listCanvas == null)
					m_listCanvas = new List<ICanvas>();
				return m_listCanvas;
			}
		}

		private IDictionary<int, ICanvas> CanvasMap
		{
			get
			{
				if (m_canvasMap == null)
					m_canvasMap = new Dictionary<int, ICanvas>();
				return m_canvasMap;
			}
		}

		private IDictionary<int, ICanvas> CanvasReadMap
		{
			get
			{
				if (m_canvasReadMap == null)
					m_canvasReadMap = new Dictionary<int, ICanvas>();
				return m_canvasReadMap;
			}
		}

		private GenericGetOneObjectEventHandler<NumericPresentationManager> GetNumericPresentationManagerDelegate
		{
			get
			{
				return m_getNumericPresentationManagerDelegate;
			}
		}
		private GenericGetOneObjectEventHandler<IDomainDataSet> GetDomainDataSetDelegate
		{
			get
			{
				return m_domainDataSetDelegate;
			}
		}
		private GenericGetOneObjectEventHandler<ICanvasStorageUserData> NewCanvasUserDataDelegate
		{
			get
			{
				return m_newCanvasUserDataDelegate;
			}
		}
		#endregion
	}
}
