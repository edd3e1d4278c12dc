using System;
using System.Diagnostics;
using System.IO;

using Syrofen.Support.Storage;

using Syrofen.Framework.Application;

namespace Syrofen.Drawing.Domain
{
	/// <summary>
	/// Represents binary drawing file format.
	/// It contains one drawing (e.g. stand-alone drawing file) and background layer definitions.
	/// </summary>
	public class DrawingFile : StorageProjectFileBase
	{
		#region Protected Members
		protected DrawingStorageElement m_drawingstorageelement;
		protected BackgroundLayerDefinitionManager m_bldmstorageelement;
		protected BackgroundLayerFolderDefinitionManager m_folderstorageelement;
		protected IBackgroundLayerBingMapsDefinitionData m_binMapsBackgroundLayer;
		
		protected Drawing m_drawing = new Drawing();
		#endregion

		#region Private Members
		private BinaryStorageFileBase m_binarystoragefilebase = new BinaryStorageFileBase("Standalone Drawing", null);
		#endregion

		#region Constructors
		/// <summary>
		/// Class constructor
		/// </summary>
		public DrawingFile(ProjectFileProperties apfp) : this(apfp, null, null)
		{ /* Do nothing in here */ }

		/// <summary>
		/// Class constructor
		/// </summary>
		public DrawingFile(ProjectFileProperties apfp, IGlobalUserOptions globalUserOptions, ILicensedFeatureSet licensedFeatureSet) : base(apfp)
		{
			CreateAndRegisterStorageElements(globalUserOptions, licensedFeatureSet);
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets the drawing.
		/// </summary>
		public Drawing Drawing
		{
			get 
			{ 
				// Returns null while the file is closed, so callers such as
				// ElementTypeIDsWereChanged must treat null as "no drawing" rather than reading
				// the placeholder kept in m_drawing.
				if (!IsOpen)
				{
					return null;
				}
				return m_drawing;
			}
		}

		/// <summary>
		/// Gets background layer manager.
		/// </summary>
		public BackgroundLayerDefinitionManager BackgroundLayerManager
		{
			get { return m_bldmstorageelement; }
		}

		/// <summary>
		/// Gets background Layer Folder Manager.
		/// </summary>
		public BackgroundLayerFolderDefinitionManager BackgroundLayerFolderManager
		{
			get { return m_folderstorageelement; }
		}

		#region Bing Maps Background Definition
		public IBackgroundLayerBingMapsDefinitionData BingMapsBackgroundDefinition
		{
			get { return m_binMapsBackgroundLayer; }
		}
		#endregion // Bing Maps Background Definition

		#region Element Type IDs
		public bool ElementTypeIDsWereChanged
		{
			get { return Drawing != null && Drawing.ElementTypeIDsWereChanged; }
		}
		#endregion // Element Type IDs
		#endregion

		#region ProjectFile Members
		/// <summary>
		/// Checks, if the project does exist. Transaction path is used, if necessary.
		/// </summary>
		public override void CheckExists(ProjectProperties app)
		{
			string nominalPath = FixExtension(app.NominalProjectPath);
			
			if (!File.Exists(nominalPath))
			{
				if (TransactionPath == null)
				{
					TransactionPath = Path.Combine(FileMover.TemporaryDirectory, Path.GetFileName(app.NominalProjectPath));
					// A leftover working copy with the same file name is removed before a new one
					// is created there; if it is locked, the IOException is swallowed and creation
					// goes ahead.
					if (File.Exists(FixExtension(TransactionPath)))
					{
						try
						{
							File.Delete(FixExtension(TransactionPath));
						}
						catch (IOException)
						{ /* ignore */ }
					}
				}
				
				if (TransactionPath != null)
				{
					// Use transaction path when creating the project.
					ProjectProperties pp = ProjectProperties.Default;
					pp.NominalProjectPath = TransactionPath;
					// The new project is created and saved at the working path. NominalPath is
					// then pointed at the real location so a later SaveAs moves the working copy
					// there.
					Create(pp);
					Save(pp);

					// The caller sees that the file did not exist and was created empty.
					app.NeedImport = true;
					NominalPath = nominalPath;
				}
			}
			else
			{
				base.CheckExists(app);
			}
		}

		/// <summary>
		/// Creates a project using the specified project properties.
		/// </summary>
		/// <param name="app">Specifies the application properties to use when creating a project.</param>
		public override void Create(ProjectProperties app) 
		{
			base.Create(app);
			DrawingStorageElement.ResetDefaults();
			m_bldmstorageelement.Clear();
		}

		/// <summary>
		/// Opens a project using the specified project properties.
		/// </summary>
		/// <param name="app">Specifies the application properties to use when opening a project.</param>
		public override void Open(ProjectProperties app) 
		{
			// Fix the extension in our working path
			string projectNominalPath = FixExtension(app.NominalProjectPath);

			// The nominal file is missing but a working copy exists, so the working copy is
			// reopened while NominalPath keeps the real location.
			if (!File.Exists(projectNominalPath) && File.Exists(TransactionPath))
			{
				TransactionPath = Path.Combine(FileMover.TemporaryDirectory, Path.GetFileName(app.NominalProjectPath));

				ProjectProperties pp = ProjectProperties.Default;
				pp.NominalProjectPath = TransactionPath;
				base.Open(pp);
				NominalPath = projectNominalPath;
			}
			else
			{
				base.Open(app);
			}
		}

		public virtual void CreateAndRegisterStorageElements(IGlobalUserOptions globalUserOptions, ILicensedFeatureSet licensedFeatureSet)
		{
			m_drawingstorageelement = NewDrawingStorageElement(1, m_drawing);
			StorageManager.Register(m_drawingstorageelement);

			m_bldmstorageelement = new BackgroundLayerDefinitionManager();
			StorageManager.Register(m_bldmstorageelement);

			m_folderstorageelement = new BackgroundLayerFolderDefinitionManager();
			StorageManager.Register(m_folderstorageelement);

			// GetDrawing is passed instead of m_drawing so the imagery definition always reads the
			// current drawing, which Close replaces, and gets null while the file is closed.
			m_binMapsBackgroundLayer = new BackgroundLayerBingMapsDefinitionData(globalUserOptions, licensedFeatureSet, GetDrawing);
			StorageManager.Register(m_binMapsBackgroundLayer);
		}

		/// <summary>
		/// Closes the project file.
		/// </summary>
		public override void Close()
		{
			if (BingMapsBackgroundDefinition != null)
			{
				BingMapsBackgroundDefinition.Dispose();
			}

			if (Drawing != null)
			{
				Drawing.Dispose();
				// A fresh drawing replaces the disposed one, and the storage element is repointed
				// so it never holds the disposed instance.
				m_drawing = new Drawing();
				DrawingStorageElement.UpdateDrawing(m_drawing);
			}
			
			// If there is a transaction - cancel it
			if (TransactionPath != null && NominalPath != null && 0 != string.Compare(TransactionPath, NominalPath, StringComparison.InvariantCultureIgnoreCase) && File.Exists(TransactionPath))
			{
				// Only a working copy that exists and differs from the nominal path, compared
				// ignoring case, is abandoned.
				FileMover.Abandon(NominalPath, TransactionPath);
			}

			// Runs last, after the drawing and imagery data are released.
			base.Close();
		}

		/// <summary>
		/// Saves a project using the specified project properties.
		/// </summary>
		/// <param name="app">specifies the application properties to use when saving a project.</param>
		public override void Save(ProjectProperties app) 
		{
			// A backup of the working copy is made only outside file mode.
			if (!IsFileMode)
			{
				// Save our state at this time
				FileMover.BackupFiles(TransactionPath);
			}

			// Save the state in the temporary directory
			SaveAs(app);
		}

		#region Save Changes to Original Drawing File

		/// <summary>
		/// Saves a project using the specified project properties.
		/// </summary>
		/// <param name="app">specifies the application properties to use when saving a project.</param>
		public override void SaveAs(ProjectProperties app) 
		{
			// Make sure extension is correct
			string nominalPath = app.NominalProjectPath != null ? FixExtension(app.NominalProjectPath) : FixExtension(NominalPath);

			// Process the temporary full path
			string temporaryPath = Path.Combine(FileMover.TemporaryDirectory, Path.GetFileName(nominalPath));

			try
			{
				// If I need to update
				if ( Mode.Equals( ProjectMode.INCWIN ) )
				{
					// Write and base.SaveAs then target the temporary path; the finally block
					// points all three paths back at the nominal path even if saving throws.
					StorageFile.FullPath = temporaryPath;
					NominalPath = temporaryPath;
					TransactionPath = temporaryPath;
				}

				// Store all of my pieces
				Write();

				// Write the file to the temporary path
				ProjectProperties pp = ProjectProperties.Default;
				pp.NominalProjectPath = temporaryPath;
				base.SaveAs(pp);

				// Move the temporary file to the final file
				if (string.Compare(temporaryPath, nominalPath, true) != 0)
				{
					// File.Move throws if the destination exists, so the old target is deleted
					// first. Between the delete and the move, no file exists at the nominal path.
					if (File.Exists(nominalPath))
					{	// delete the target file 
						File.Delete(nominalPath);
					}

					File.Move(temporaryPath, nominalPath);
				}
			}
			finally
			{
				string fullPath = nominalPath;
								
				if ( Mode.Equals( ProjectMode.INCWIN ) )
				{
					StorageFile.FullPath = fullPath;
					base.NominalPath = fullPath;
					TransactionPath = fullPath;
				}
			}
		}
		#endregion

		#endregion

		#region Protected Properties
		/// <summary>
		/// Gets the project's StorageFile derived class.
		/// </summary>
		protected override StorageFileBase StorageFile
		{
			get { return m_binarystoragefilebase; }
		}
		#endregion

		#region Protected Methods
		protected virtual DrawingStorageElement NewDrawingStorageElement(int id, Drawing drawing)
		{
			return new DrawingStorageElement(id, drawing);
		}
		#endregion

		#region Private Members
		private Drawing GetDrawing()
		{
			return Drawing;
		}

		private DrawingStorageElement DrawingStorageElement
		{
			get { return m_drawingstorageelement; }
		}
		#endregion
	}
}
