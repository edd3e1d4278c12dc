/*
 * Drives the background-layer tree panel, turning user and application requests into additions,
 * edits, reordering and removals of background layers held by the current project's definition
 * managers. New files come from the file picker, the project's shared-reference add, or an
 * application event. Their path is stored in m_strSelectedFileName and a tree add is started;
 * OpenShapeFile reads that field to load vector data sets or a bitmap, open a properties dialog
 * for the layer type, and keep or roll back the new entry. Editing and refreshing reload data from
 * disk, converting image world points between the layer's length unit and feet around each dialog.
 * The tree editor model must be created through NewTreeEditorModel before most members run, and
 * Dispose detaches the static and application event subscriptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Cad;
using Syrofen.Support.User;
using Syrofen.Drawing.Control.Adapting;
using Syrofen.Drawing.Control.Library;
using Syrofen.GraphicsFileLibrary.VectorFileLibrary.ShapeFile;
using Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image;
using Syrofen.ProjectWiseFacade;
using System.Linq;

namespace Syrofen.Drawing.Control.Application
{
	using IBitmap = Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image.IBitmap;
	using ShapeType = Syrofen.GraphicsFileLibrary.VectorFileLibrary.ShapeFile.ShapeType;
	/// <summary>
	/// Bridges the tree editor and the project's background-layer managers; it holds no layer data
	/// itself and reads the managers from the current project on every access.
	/// </summary>
	public class BackgroundLayerTreeUserControlModel : Syrofen.Framework.Application.SyrofenDockingUserControlModel, Syrofen.Support.User.IMessageHandler
	{
		#region Fields

		/// <summary>
		/// Tree editor created by NewTreeEditorModel and disposed in Dispose. Most methods
		/// dereference it with no null check, so NewTreeEditorModel must have run before project
		/// handlers, add, shift, edit or delete calls arrive.
		/// </summary>
		private BackgroundLayerTreeEditorModel m_backgroundLayerTreeEditorModel;

		/// <summary>
		/// Length formatter passed in at construction; BackgroundLayerFormatter falls back to it
		/// whenever no current project is open.
		/// </summary>
		private NumericFormatter m_backgroundLayerUnit;

		/// <summary>
		/// Path of the file currently being added or reloaded. OpenShapeFile reads the path only
		/// from here, so every caller stores it before starting a tree add; a stale value would
		/// load the previous file.
		/// </summary>
		private string m_strSelectedFileName;

		/// <summary>
		/// Container node under which HandleBackgroundFileAddEvent places files announced by
		/// ReferenceFileAdded. It is set before the shared-reference calls and stays until
		/// overwritten; while it is null the add goes to the tree editor with no parent.
		/// </summary>
		private BackgroundLayerTreeNodeModel m_ParentNode;
		#endregion
		/// <summary>
		/// Raised with the Bing Maps definition as sender when a form opened for adding closes with
		/// OK.
		/// </summary>
		public event EventHandler BingMapAdded;
		/// <summary>
		/// Raised with the Bing Maps definition as sender when a form opened for editing closes
		/// with any result other than OK.
		/// </summary>
		public event EventHandler BingMapCancelled;

		/// <summary>
		/// Subscribes to the static ReferenceFileAdded event and to application-changed
		/// notifications. The static subscription keeps this instance reachable and handling events
		/// until Dispose removes it, so every instance must be disposed.
		/// </summary>
		public BackgroundLayerTreeUserControlModel(string astringName, IDomainApplicationModel amodel, NumericFormatter backgroundLayerUnit)
			: base(astringName, amodel)
		{
			this.m_backgroundLayerUnit = backgroundLayerUnit;
			GraphicalDomainProjectBase.ReferenceFileAdded += new ReferenceFileEventHandler(HandleBackgroundFileAddEvent);
			this.ApplicationModel.ApplicationEventChannel.ApplicationChanged += new ApplicationChangedHandler(this.BackgroundAddHandler);
		}

		public IBackgroundLayerFileDefinitionData BackgroundLayerAt(int index)
		{
			return null;
		}

		/// <summary>
		/// Adds a file named by an application event under the first root node. A
		/// ProjectWiseFileProxy is handed to the project as a shared reference, with m_ParentNode
		/// set to that root for HandleBackgroundFileAddEvent; any other proxy goes straight to the
		/// tree editor using its local file name. Nothing happens when the proxy reports it could
		/// not bring the file up to date.
		/// </summary>
		public void AddFileToRoot(string filename)
		{
			IFileProxy fileProxy = FileProxyFactory.CreateAndDeserialize(filename, true);

			if (fileProxy.EnsureFileIsUpToDate())
			{
				if (fileProxy is ProjectWiseFileProxy)
				{
					// Indexing the root list at 0 requires at least one root node; an empty list
					// throws here.
					m_ParentNode = (BackgroundLayerTreeNodeModel)m_backgroundLayerTreeEditorModel.GetRootTreeNodeModels()[0];
					IProject project = (ProjectBase)Project;
					ProjectProperties properties = ProjectProperties.Default;
					// The default properties object gets a WinForms message handler so questions
					// raised during the reference add reach the user as dialogs.
					properties.MessageQuestionHandler = new Syrofen.Framework.Windows.Forms.Library.WinFormMessageHandler();
					((IProjectWiseAwareProject)project).AddSharedProjectWiseReference(properties, (ProjectWiseFileProxy)fileProxy);
				}
				else
				{
					// Hands the local path to OpenShapeFile through the shared field before the
					// tree add starts.
					m_strSelectedFileName = fileProxy.LocalFileName;
					m_backgroundLayerTreeEditorModel.AddElement(m_backgroundLayerTreeEditorModel.GetRootTreeNodeModels()[0], (int)BackgroundLayerTreeNodeType.File);
				}
			}
		}

		/// <summary>
		/// Files go into the clicked node when it is a Root or Folder, otherwise into its parent;
		/// ShowShapefileOpenDialog then climbs further if that parent is itself a file node.
		/// </summary>
		public void AddFile(BackgroundLayerTreeNodeModel nodeModel)
		{
			if (IsContainerNodeType((BackgroundLayerTreeNodeType)nodeModel.Type))
				ShowShapefileOpenDialog(nodeModel);
			else ShowShapefileOpenDialog(nodeModel.Parent);
		}

		/// <summary>
		/// Asks the tree editor for a VirtualMaps element with a null parent and returns whether it
		/// was added.
		/// </summary>
		public bool AddBingMap(BackgroundLayerTreeNodeModel nodeModel)
		{
			return m_backgroundLayerTreeEditorModel.AddElement(null, (int)BackgroundLayerTreeNodeType.VirtualMaps);
		}

		/// <summary>
		/// Clicking a file node creates the folder beside it, under the file's parent; any other
		/// node is used as the parent directly.
		/// </summary>
		public void AddFolder(BackgroundLayerTreeNodeModel parentNode)
		{
			if (((ITreeNodeModel)parentNode).Type == (int)BackgroundLayerTreeNodeType.File)
				m_backgroundLayerTreeEditorModel.AddFolder(parentNode.Parent, (int)BackgroundLayerTreeNodeType.Folder);
			else m_backgroundLayerTreeEditorModel.AddFolder(parentNode, (int)BackgroundLayerTreeNodeType.Folder);
		}

		/// <summary>
		/// Asks the tree editor to shift its node up one place, then marks the project dirty so the
		/// new order is saved.
		/// </summary>
		public void ShiftUp()
		{
			m_backgroundLayerTreeEditorModel.ShiftUpOrDown(ShiftType.Up);
			MakeCurrentProjectDirty();
		}

		/// <summary>
		/// Same as ShiftUp in the other direction; the dirty mark keeps the reordering from being
		/// lost on save.
		/// </summary>
		public void ShiftDown()
		{
			m_backgroundLayerTreeEditorModel.ShiftUpOrDown(ShiftType.Down);
			MakeCurrentProjectDirty();
		}

		/// <summary>
		/// Builds a fresh tree editor, replaces the stored one, and returns it. Without a current
		/// project it gets a null numeric presentation manager, while BackgroundLayerFormatter then
		/// yields the constructor's fallback formatter.
		/// </summary>
		public BackgroundLayerTreeEditorModel NewTreeEditorModel()
		{
			if (this.Project != null)
			{
				m_backgroundLayerTreeEditorModel = new BackgroundLayerTreeEditorModel("backgroundLayers", this, this.Project.NumericPresentationManager, DomainApplicationModel.ProjectManager, BackgroundLayerFormatter, DomainApplicationModel);
				return m_backgroundLayerTreeEditorModel;
			}
			else
			{
				m_backgroundLayerTreeEditorModel = new BackgroundLayerTreeEditorModel("backgroundLayers", this, null, DomainApplicationModel.ProjectManager, BackgroundLayerFormatter, DomainApplicationModel);

				return m_backgroundLayerTreeEditorModel;
			}
		}

        /// <summary>
        /// Raises ElementsChanged with the element, its parent and the change type; with no
        /// subscribers nothing happens.
        /// </summary>
        public void NotifyElementsChanged(object aelement, BackgroundLayerTreeNodeModel aparent, BackgroundLayerChangeType achangeType)
        {
			if (ElementsChanged != null)
			{
				ElementsChanged(this, new BackgroundLayerEventArgs(aelement, aparent, achangeType));
			}
		}

		/// <summary>
		/// Chooses a file for parentNode and starts adding it. The loop climbs from any file node
		/// to its nearest non-file ancestor, so files never become children of files.
		/// </summary>
		public bool ShowShapefileOpenDialog(BackgroundLayerTreeNodeModel parentNode)
		{
			while (parentNode.Type == (int)BackgroundLayerTreeNodeType.File)
			{
				parentNode = parentNode.Parent;
			}

			// When InProjectWise is set, m_ParentNode records the target folder for
			// HandleBackgroundFileAddEvent and the project's interactive reference add does the
			// picking; its result is returned.
			if (InProjectWise)
			{
				m_ParentNode = parentNode;
				IProject project = (ProjectBase)Project;
				ProjectProperties properties = ProjectProperties.Default;
				properties.MessageQuestionHandler = new Syrofen.Framework.Windows.Forms.Library.WinFormMessageHandler();
				return ((IProjectWiseAwareProject)project).AddSharedProjectWiseReferenceInteractive(properties);
			}
			else
			{
				// Local picking: only the first path of the picker result is used, and null
				// (cancelled) adds nothing.
				string[] fileArray = GetLocalBackgroundFilename();
				if (fileArray != null)
				{
					m_strSelectedFileName = fileArray[0];
					m_backgroundLayerTreeEditorModel.AddElement(parentNode, (int)BackgroundLayerTreeNodeType.File);
				}
			}
			return false;
		}

		/// <summary>
		/// Add step for a file layer: creates the definition entry, loads the file named in
		/// m_strSelectedFileName, shows the properties dialog for its layer type, and keeps the
		/// entry only on OK. Returns false on cancel, load failure or exception, and true when kept
		/// or when no dialog matches the type; aposition is copied into the entry's Index.
		/// </summary>
		public bool OpenShapeFile(ITreeNodeModel aparentNodeModel, int atype, ref int aposition)
		{
			// The wait cursor covers loading; the previous cursor is restored before the modal
			// dialog opens.
			Cursor previousCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			// The new entry is inserted at index 0 of the definition manager, and every rollback
			// path deletes index 0, so nothing may insert ahead of it before the dialog result is
			// known.
			BackgroundLayerFileDefinitionData backgroundElement = (BackgroundLayerFileDefinitionData)BackgroundLayerDefinitionManager.Insert(0, new object[] { EnumBackgoundLayerDefinitionDataType.File });
			backgroundElement.Index = aposition;
			if (aparentNodeModel == null || aparentNodeModel.Type == (int)BackgroundLayerTreeNodeType.Root)
			{
				backgroundElement.ParentID = -1;
				// Both the null parent and the Root parent reach this line. Only a non-null parent
				// has an Identifier to read the active state from.
				if (aparentNodeModel != null)
					backgroundElement.Active = ((BackgroundLayerFolderData)(aparentNodeModel.Identifier)).Active;
			}
			else if (aparentNodeModel.Type == (int)BackgroundLayerTreeNodeType.Folder)
			{
				// A folder parent contributes its FolderID and Active flag, while a root or null
				// parent uses ParentID -1; any other parent type leaves both at their defaults.
				backgroundElement.ParentID = ((BackgroundLayerFolderData)(aparentNodeModel.Identifier)).FolderID;
				backgroundElement.Active = ((BackgroundLayerFolderData)(aparentNodeModel.Identifier)).Active;
			}

			IVectorFileDataSet[] dataSets = null;
			IBitmap image = null;
			ImageSize[] imageResolutions = null;

			try
			{
				BackgroundLayerType layerType;
				// Extension routing: .dxf, .shp, .idgndb, .dgn and .imodel go to the vector
				// loader, and anything else is treated as an image. For example "Site.DXF" lowers
				// to ".dxf" and ends in the loader's CAD branch as a Standard layer.
				string extension = System.IO.Path.GetExtension(m_strSelectedFileName).ToLowerInvariant();
				if (extension == ".dxf" || extension == ".shp" || extension == ".idgndb" || extension == ".dgn" || extension == ".imodel")
				{
					layerType = LoadBackgroundFile(m_strSelectedFileName, out dataSets);
				}
				else layerType = BackgroundLayerType.Image;

				BackgroundLayerDefinitionEditorModelBase backgroundLayerInputEditorModel = (BackgroundLayerDefinitionEditorModelBase)m_backgroundLayerTreeEditorModel.NewBackgroundLayerInputEditorModel(layerType);
				// Position 0 matches the index at which the entry was inserted above.
				backgroundLayerInputEditorModel.Position = 0;

				backgroundElement.Label = System.IO.Path.GetFileNameWithoutExtension(m_strSelectedFileName);
				backgroundElement.Filename = m_strSelectedFileName;
                // RelativePath is taken against the process's current directory, which the reload
                // overloads also use as their fallback base.
                backgroundElement.RelativePath = DirectoryLibrary.GetRelativePath(m_strSelectedFileName, System.IO.Directory.GetCurrentDirectory(), System.IO.Path.DirectorySeparatorChar);
				backgroundElement.Visible = true;
				backgroundElement.BackgroundLayerType = layerType;
				backgroundElement.DataSets = dataSets;

				// Vector files supply the length unit of their first data set; images and
				// unit-less data fall back to the project's length display unit.
				backgroundElement.LengthUnit = UnitFromDataSetOrDefault(dataSets);

				Syrofen.Drawing.Control.Adapting.BackgroundLayerImageTableEditorModel backgroundLayerImageTableEditorModel;
				BackgroundLayerInputControlModel backgroundLayerInputControlModel;
				if (layerType == BackgroundLayerType.Image)
				{
					// When the raster library reports a resolution list, loading is deferred until
					// after the dialog so the chosen resolution is used. Otherwise the image is
					// loaded now and its actual size becomes the only resolution.
					if (LoadImageFileResolutions(backgroundElement.Filename, out imageResolutions) == false)
					{
						LoadBackgroundFile(backgroundElement.Filename, new ImageSize(0, 0), out image, false);
						backgroundElement.ImageResolutions = new ImageSize[] { new ImageSize(image.Width, image.Height) };
						backgroundElement.Image = image;
					}
					else backgroundElement.ImageResolutions = imageResolutions;

					// Index 0 of ImageResolutions is the starting resolution.
					backgroundElement.CurrentResolution = 0;

					// calculate default drawing coordinates from world file (bpw for bmp file extension)
					string fpathNoExt = System.IO.Path.GetDirectoryName(m_strSelectedFileName) + "\\" + backgroundElement.Label;
					string ext = System.IO.Path.GetExtension(m_strSelectedFileName.ToLowerInvariant());
					List<double> drawingCoordinates = null;
					// Only these raster extensions look for a world file; for any other image type
					// drawingCoordinates stays null and the image manager gets no corner
					// coordinates.
					switch (ext)
					{
						case ".bmp":
						case ".jpg":
						case ".jpeg":
						case ".jpe":
						case ".jfif":
						case ".tif":
						case ".tiff":
						case ".png":
						case ".gif":
							drawingCoordinates = this.CalculateDrawingCoordinatesFromWorldFile(fpathNoExt, ext, image.Width, image.Height);
							break;
					}
					// The image point maps start from the current resolution's size plus the
					// world-file corners, or without corners when no world file was read.
					backgroundElement.BackgroundLayerImageManager = new BackgroundLayerImageManager(backgroundElement.ImageResolutions[backgroundElement.CurrentResolution], drawingCoordinates);
				}
				else backgroundElement.Extents = GetExtents(dataSets, (ProjectApplicationModel.ProjectManager.CurrentProject as IGraphicalProject));

				// The image table editor is built for every type, but only image layers pass it on
				// to their control and form models.
				backgroundLayerImageTableEditorModel = m_backgroundLayerTreeEditorModel.NewBackgroundLayerImageTableEditorModel(layerType, backgroundLayerInputEditorModel, backgroundLayerInputEditorModel.Position);


				Cursor.Current = previousCursor;

				backgroundLayerInputControlModel = null;
				// Image layers need the image-specific control model, which also holds the table
				// editor.
				if (layerType == BackgroundLayerType.Image)
					backgroundLayerInputControlModel = new BackgroundLayerImageInputControlModel(string.Empty, this.ApplicationModel, layerType, backgroundLayerInputEditorModel, this, backgroundLayerImageTableEditorModel);
				else backgroundLayerInputControlModel = new BackgroundLayerInputControlModel(string.Empty, this.ApplicationModel, layerType, backgroundLayerInputEditorModel, this);
				Syrofen.Framework.Windows.Forms.Forms.SyrofenForm formProperties = null;
				// One form per layer type. A type without a case leaves formProperties null, so
				// the method skips the dialog and returns true with the inserted entry kept.
				switch (layerType)
				{
					case BackgroundLayerType.Standard:
					case BackgroundLayerType.IModelGeometry:
					case BackgroundLayerType.DgnV8:
					case BackgroundLayerType.iModel:
						formProperties = new Syrofen.Drawing.Control.Forms.BackgroundLayerPropertiesForm(backgroundLayerInputControlModel, InProjectWise);
						break;
					case BackgroundLayerType.ShpPoint:
						formProperties = new Syrofen.Drawing.Control.Forms.BackgroundLayerInputShpPointForm(backgroundLayerInputControlModel, InProjectWise);
						break;
					case BackgroundLayerType.ShpLine:
						formProperties = new Syrofen.Drawing.Control.Forms.BackgroundLayerInputShpLineForm(backgroundLayerInputControlModel, InProjectWise);
						break;

					case BackgroundLayerType.ShpPolygon:
						formProperties = new Syrofen.Drawing.Control.Forms.BackgroundLayerInputshpPolygonForm(backgroundLayerInputControlModel, InProjectWise);
						break;
					case BackgroundLayerType.Image:
						formProperties = new Syrofen.Drawing.Control.Forms.BackgroundLayerInputImageForm(new BackgroundLayerInputImageFormModel("BackgroundLayerInputImageFormModel", ApplicationModel, backgroundLayerInputEditorModel, backgroundLayerImageTableEditorModel, null), backgroundLayerInputControlModel, InProjectWise);
						break;
				}
				if (formProperties != null)
				{
					// Only OK commits; any other result falls through to the rollback below.
					if (Syrofen.Framework.Windows.Forms.Library.FormLibrary.ShowDialog(formProperties, ApplicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK)
					{
						bool status = true;
						if (layerType == BackgroundLayerType.Image)
						{

							// Load the image from the selected resolution.
							if (image == null)
							{
								// The last argument tells the loader that a smaller resolution
								// exists, which selects the out-of-memory text suggesting it. With
								// three resolutions and CurrentResolution 1 it is true; with
								// CurrentResolution 2 it is false.
								LoadBackgroundFile(backgroundElement.Filename, backgroundElement.ImageResolutions[backgroundElement.CurrentResolution], out image, backgroundElement.ImageResolutions.Length > 1 && backgroundElement.CurrentResolution < backgroundElement.ImageResolutions.Length - 1);
								backgroundElement.Image = image;
								// A failed load leaves the entry in place but makes the method
								// return false.
								status = image != null;
							}
							else
							{
								// An image loaded before the dialog replaces the resolution list
								// with its real size.
								backgroundElement.ImageResolutions = new ImageSize[] { new ImageSize(image.Width, image.Height) };
							}

							int maxImageDimension = Math.Max(image.Height, image.Width);
							// Warns when the longer side exceeds 8000 pixels while optimal raster
							// mode is on. A 9000 x 4000 image gives 9000 and triggers it; exactly
							// 8000 does not.
							if (maxImageDimension > 8000 && backgroundElement.UseOptimalRasterMode)
								MessageBoxLibrary.ShowWarning(TextManager.Current["bitmapTooLarge"], ApplicationModel.Description.Label);

							// resize the bitmap after the user input the dimensions in world coordinates
							ConvertImageWorldPointsToStorageUnit(backgroundElement);
							// Extents become the bounding box of the converted point maps, in
							// feet.
							backgroundElement.Extents = GetExtents(backgroundElement.BackgroundLayerImageManager, ProjectApplicationModel.ProjectManager.CurrentProject as IGraphicalProject);
						}
						// The project is marked dirty before the form is disposed, and the layer
						// type name is recorded for feature tracking.
						MakeCurrentProjectDirty();
						formProperties.Dispose();
						ProjectApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ViewBackgroundLayers,
							"Layer Type", Enum.GetName(typeof(BackgroundLayerType), layerType));

						return status;
					}

					// Cancel removes the entry inserted at index 0, which also tells the project
					// that the file reference is gone.
					DeleteBackgroundFile(0);
					formProperties.Dispose();

					return false;
				}
			}
			catch (Exception ex)
			{
				// Any exception during loading or dialog setup is traced, the inserted entry is
				// removed and false is returned. Errors that LoadBackgroundFile shows and rethrows
				// end here.
				TraceLibrary.WriteLine(HmTraceLevel.Release, this, "OpenShapeFile", ex);
				DeleteBackgroundFile(0);

				return false;
			}

			// Reached only when no properties form matched the layer type.
			return true;
		}

		/// <summary>
		/// Disposes the tree editor and detaches both handlers before the base disposal. Removing a
		/// freshly created delegate works because delegate equality compares target and method.
		/// </summary>
		public override void Dispose()
		{
			if (m_backgroundLayerTreeEditorModel != null)
			{
				m_backgroundLayerTreeEditorModel.Dispose();
				m_backgroundLayerTreeEditorModel = null;
			}

			GraphicalDomainProjectBase.ReferenceFileAdded -= HandleBackgroundFileAddEvent;
			this.ApplicationModel.ApplicationEventChannel.ApplicationChanged -= new ApplicationChangedHandler(this.BackgroundAddHandler);
			base.Dispose();
		}

        /// <summary>
        /// Refreshes the tree only when the opened project is the current one.
        /// </summary>
        public override void HandleProjectOpened(ProjectEventArgs e)
		{
            if (e.Project != e.Project.ProjectManager.CurrentProject) return;
            m_backgroundLayerTreeEditorModel.RefreshTreeNodes(true);
		}


        /// <summary>
        /// Every project change rebuilds the tree nodes.
        /// </summary>
        public override void HandleProjectChanged(ProjectEventArgs e)
		{
            m_backgroundLayerTreeEditorModel.RefreshTreeNodes(true);
		}

        /// <summary>
        /// A closed project that is not current is ignored; a null project still triggers a
        /// refresh.
        /// </summary>
        public override void HandleProjectClosed(ProjectEventArgs e)
		{
			if(e.Project != null && e.Project != e.Project.ProjectManager.CurrentProject) return;
			m_backgroundLayerTreeEditorModel.RefreshTreeNodes(true);
		}

        /// <summary>
        /// Returns a property editor for the selected node: a file definition editor for file nodes
        /// and a folder definition editor for every other type, each given the node's index from
        /// GetElementIndex. Null when there is no tree editor or no selection.
        /// </summary>
        public override IPropertyGridEditorModel GetActiveSelectionEditorModel()
		{
			if (m_backgroundLayerTreeEditorModel == null || m_backgroundLayerTreeEditorModel.SelectedNodeModel == null)
				return null;
			else
			{
				int position = m_backgroundLayerTreeEditorModel.GetElementIndex(m_backgroundLayerTreeEditorModel.SelectedNodeModel);

                if (m_backgroundLayerTreeEditorModel.SelectedNodeModel.Type == (int)BackgroundLayerTreeNodeType.File)
					return new BackgroundLayerDefinitionPropertyEditorModel("backgroundLayerControlLabel", BackgroundLayerDefinitionManager, Project.NumericPresentationManager, BackgroundLayerFormatter, position, DomainApplicationModel);
				else
					return new BackgroundLayerFolderDefinitionPropertyEditorModel("backgroundLayerControlLabel", BackgroundLayerFolderDefinitionManager, Project.NumericPresentationManager, BackgroundLayerFormatter, position, DomainApplicationModel);
			}
		}

		/// <summary>
		/// Builds the node icon list. The order of the Add calls defines the indices returned by
		/// GetImageIndex, so both must change together. A null components argument gets a new
		/// container that owns the list.
		/// </summary>
		public ImageList GetImageList(IContainer components)
		{
			if (components == null)
				components = new System.ComponentModel.Container();

			ImageList imageList = new ImageList(components);

			imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["backgroundlayer"]);
			imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["backgroundlayerx"]);
			imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["folderclosed"]);
			imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["folderclosedx"]);
			// Indices 4 and 5 reuse the closed-folder icons of indices 2 and 3.
			imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["folderclosed"]);
			imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["folderclosedx"]);
			imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["bingmaps"]);

			return imageList;
		}

		/// <summary>
		/// Maps a node to an icon index. File nodes get 0 when active and 1 when not. Folder and
		/// root nodes get 2 when active and expanded, 3 when inactive and expanded, 4 when active
		/// and collapsed, and 5 when inactive and collapsed. Bing Maps nodes get 6, and any other
		/// node gets -1.
		/// </summary>
		public int GetImageIndex(BackgroundLayerTreeNodeModel anodeModel)
		{
            if (anodeModel is BackgroundLayerFileTreeNodeModel)
            {
				if (((BackgroundLayerFileDefinitionData)(anodeModel.Identifier)).Active == true)
					return 0;
				else return 1;
            }
            else if (anodeModel is BackgroundLayerFolderTreeNodeModel || anodeModel is BackgroundLayerRootTreeNodeModel)
			{
				if (((BackgroundLayerFolderData)(anodeModel.Identifier)).Active == true && ((BackgroundLayerFolderData)(anodeModel.Identifier)).Expanded == true)
					return 2;
				if (((BackgroundLayerFolderData)(anodeModel.Identifier)).Active == false && ((BackgroundLayerFolderData)(anodeModel.Identifier)).Expanded == true)
					return 3;
				if (((BackgroundLayerFolderData)(anodeModel.Identifier)).Active == true && ((BackgroundLayerFolderData)(anodeModel.Identifier)).Expanded == false)
					return 4;
				if (((BackgroundLayerFolderData)(anodeModel.Identifier)).Active == false && ((BackgroundLayerFolderData)(anodeModel.Identifier)).Expanded == false)
					return 5;
			}
			else if (anodeModel is BackgroundLayerBingMapTreeNodeModel)
			{
				return 6;
			}
			return -1;
		}

		/// <summary>
		/// Asks the user to confirm deleting the selected node, with wording chosen by type: the
		/// file label, the Bing Maps label, or a folder warning that its contents go too. Returns
		/// true only for Yes; a selection must exist.
		/// </summary>
		public bool ShowWarningBeforeDelete()
		{
			string message;
			if (m_backgroundLayerTreeEditorModel.SelectedNodeModel.Type == (int)BackgroundLayerTreeNodeType.File)
				message = TextManager.Current["hdca.BackgroundLayerTreeUserControlModelShowWarningBeforeDeleteFileTypeLabelDeleteBackgroundWithSelectedNodeModelLabel", ((BackgroundLayerFileDefinitionData)(m_backgroundLayerTreeEditorModel.SelectedNodeModel.Identifier)).Label];
			else if (m_backgroundLayerTreeEditorModel.SelectedNodeModel.Type == (int)BackgroundLayerTreeNodeType.VirtualMaps)
				message = TextManager.Current["hdca.BackgroundLayerTreeUserControlModelShowWarningBeforeDeleteBingMapTypeLabelDeleteBackgroundWithSelectedNodeModelLabel", ((IBackgoundLayer)m_backgroundLayerTreeEditorModel.SelectedNodeModel.Identifier).Label];
			else
				message = TextManager.Current["hdca.BackgroundLayerTreeUserControlModelShowWarningBeforeDeleteAllItemsContainedInThisFolderWillBeDeleted", ((BackgroundLayerFolderData)(m_backgroundLayerTreeEditorModel.SelectedNodeModel.Identifier)).Label];
			if (Syrofen.Framework.Windows.Forms.Library.MessageBoxLibrary.ShowQuestion(null, message, TextManager.Current["Delete"]) == DialogResult.Yes)
				return true;
			else return false;
		}

		public void ShowFilePathInValidWarning(BackgroundLayerFileDefinitionData background)
		{
			string message = TextManager.Current["hdca.BackgroundLayerTreeUserControlModelShowFilePathInValidWarning", background.Filename];
			Syrofen.Framework.Windows.Forms.Library.MessageBoxLibrary.ShowWarning(message, ApplicationModel.Description.Label);
		}

		/// <summary>
		/// Reloads a file layer from disk without a dialog. The layer's index is found by Equals so
		/// the new input editor model points at it. Images are reloaded and their world points
		/// round-tripped through the selected unit back to feet; vector layers get fresh data sets.
		/// </summary>
		public void RefreshBackgroundLayer(BackgroundLayerFileDefinitionData backgroundLayer)
		{
			BackgroundLayerType layerType = backgroundLayer.BackgroundLayerType;
			BackgroundLayerDefinitionEditorModelBase backgroundLayerInputEditorModel = (BackgroundLayerDefinitionEditorModelBase)m_backgroundLayerTreeEditorModel.NewBackgroundLayerInputEditorModel(layerType);
			BackgroundLayerImageTableEditorModel backgroundLayerImageTableEditorModel = m_backgroundLayerTreeEditorModel.NewBackgroundLayerImageTableEditorModel(layerType, backgroundLayerInputEditorModel);

			m_strSelectedFileName = backgroundLayer.Filename;

			IBackgroundLayerFileDefinitionData definition = null;
			// Linear search whose match becomes definition; the layer must be in the manager,
			// because definition is dereferenced below.
			for (int index = 0; index < BackgroundLayerDefinitionManager.Count; index++)
			{
				if (BackgroundLayerDefinitionManager.ElementAt(index).Equals(backgroundLayer))
				{
					definition = (IBackgroundLayerFileDefinitionData)BackgroundLayerDefinitionManager.ElementAt(index);
					backgroundLayerInputEditorModel.Position = index;
					break;
				}
			}

			IMemento memento = null;
			ImageFilter currentFilter = backgroundLayer.ImageFilter;
			double currentTransparency = backgroundLayer.Transparency;
			int currentResolution = backgroundLayer.CurrentResolution;
			if (layerType == BackgroundLayerType.Image)
			{
				IMementoable mementoBitmap = backgroundLayer.BackgroundLayerImageManager;
				memento = mementoBitmap.CreateMemento();
				// Converts the point maps to the layer's unit; the conversion back to feet further
				// down restores storage units, so these two calls must stay paired.
				ConvertImageWorldPointsToSelectedUnit(backgroundLayer);
			}

			m_strSelectedFileName = definition.Filename;

			if (layerType == BackgroundLayerType.Image)
			{
				IBitmap image = null;

				// Reload the image from the selected resolution.
				if (backgroundLayer.ImageResolutions != null && backgroundLayer.ImageResolutions.Length > 1)
				{
					backgroundLayer.DeleteBitmap();
					LoadBackgroundFile(backgroundLayer, out image);
					backgroundLayer.Image = image;
				}
				else
				{
					LoadBackgroundFile(definition.Filename, new ImageSize(0, 0), out image, false);
					definition.Image = image;
				}

				ConvertImageWorldPointsToStorageUnit(backgroundLayer);
				BackgroundLayerImageManager manager1 = backgroundLayer.BackgroundLayerImageManager;
				backgroundLayer.Extents = GetExtents(manager1, ProjectApplicationModel.ProjectManager.CurrentProject as IGraphicalProject);
			}
			else
			{
				IVectorFileDataSet[] vectorFileDataSets;
				// The vector reload uses the name-based loader, which reports missing or invalid
				// files with message boxes.
				LoadBackgroundFile(m_strSelectedFileName, out vectorFileDataSets);
				definition.DataSets = vectorFileDataSets;
			}
		}

		/// <summary>
		/// Opens the properties dialog for the selected file node and commits or reverts. For
		/// images it first captures a memento of the point maps plus filter, transparency,
		/// compression, raster mode, resolution, unit and file name; for vector layers it takes a
		/// shapefile memento. OK reloads the file and marks the project dirty, and any other result
		/// restores the captured state.
		/// </summary>
		public void EditShapefileProperties()
		{
			ITreeNodeModel anodeModel = m_backgroundLayerTreeEditorModel.SelectedNodeModel;
			if (anodeModel != null && anodeModel.Type == (int)BackgroundLayerTreeNodeType.File)
			{
				BackgroundLayerFileDefinitionData definition = (BackgroundLayerFileDefinitionData)anodeModel.Identifier;
				BackgroundLayerType layerType = definition.BackgroundLayerType;
				BackgroundLayerDefinitionEditorModelBase backgroundLayerInputEditorModel = (BackgroundLayerDefinitionEditorModelBase)m_backgroundLayerTreeEditorModel.NewBackgroundLayerInputEditorModel(layerType);
				BackgroundLayerImageTableEditorModel backgroundLayerImageTableEditorModel =  m_backgroundLayerTreeEditorModel.NewBackgroundLayerImageTableEditorModel(layerType, backgroundLayerInputEditorModel);

				m_strSelectedFileName = definition.Filename;

				BackgroundLayerInputControlModel backgroundLayerInputControlModel;
				if (layerType == BackgroundLayerType.Image)
					backgroundLayerInputControlModel = new BackgroundLayerImageInputControlModel(string.Empty, ApplicationModel, layerType, backgroundLayerInputEditorModel, this, backgroundLayerImageTableEditorModel);
				else backgroundLayerInputControlModel = new BackgroundLayerInputControlModel(string.Empty, ApplicationModel, layerType, backgroundLayerInputEditorModel, this);

				IBackgroundLayerFileDefinitionData shapefileDefinition = null;
				// Finds the node's definition in the manager so the editor gets its position and
				// the image form gets its definition.
				for (int index = 0; index < BackgroundLayerDefinitionManager.Count; index++)
				{
					if (BackgroundLayerDefinitionManager.ElementAt(index).Equals(definition))
					{
						shapefileDefinition = (IBackgroundLayerFileDefinitionData)BackgroundLayerDefinitionManager.ElementAt(index);
						backgroundLayerInputEditorModel.Position = index;
						break;
					}
				}

				Syrofen.Framework.Windows.Forms.Forms.SyrofenForm formProperties = null;
				switch (layerType)
				{
					case BackgroundLayerType.Standard:
					case BackgroundLayerType.IModelGeometry:
					case BackgroundLayerType.DgnV8:
					case BackgroundLayerType.iModel:
						formProperties = new Syrofen.Drawing.Control.Forms.BackgroundLayerPropertiesForm(
						  backgroundLayerInputControlModel, InProjectWise);
						break;
					case BackgroundLayerType.ShpPoint:
						formProperties = new Syrofen.Drawing.Control.Forms.BackgroundLayerInputShpPointForm(
						  backgroundLayerInputControlModel, InProjectWise);
						break;
					case BackgroundLayerType.ShpLine:
						formProperties = new Syrofen.Drawing.Control.Forms.BackgroundLayerInputShpLineForm(
						  backgroundLayerInputControlModel, InProjectWise);
						break;
					case BackgroundLayerType.ShpPolygon:
						formProperties = new Syrofen.Drawing.Control.Forms.BackgroundLayerInputshpPolygonForm(
						  backgroundLayerInputControlModel, InProjectWise);
						break;
					case BackgroundLayerType.Image:
						formProperties = new Syrofen.Drawing.Control.Forms.BackgroundLayerInputImageForm(new BackgroundLayerInputImageFormModel("BackgroundLayerInputImageFormModel",
						  ApplicationModel, backgroundLayerInputEditorModel, backgroundLayerImageTableEditorModel, shapefileDefinition),
						  backgroundLayerInputControlModel, InProjectWise);
						break;
				}

				if (formProperties != null)
				{
					IMemento memento = null;
					ImageFilter currentFilter = definition.ImageFilter;
					double currentTransparency = definition.Transparency;
					int currentResolution = definition.CurrentResolution;
					bool useImageCompression = definition.UseImageCompression;
					bool useOptimalRasterMode = definition.UseOptimalRasterMode;
					Unit oldUnit = definition.LengthUnit;
					string oldFilename = definition.Filename;
					ShapefileDefinitionDataMemento memento1 = null;
					if (layerType == BackgroundLayerType.Image)
					{
						IMementoable mementoBitmap = definition.BackgroundLayerImageManager;
						// The memento is taken before the points are converted to the selected
						// unit, so restoring it on cancel also brings the points back to feet.
						memento = mementoBitmap.CreateMemento();
						ConvertImageWorldPointsToSelectedUnit(definition);
					}
					else
					{
						memento1 = definition.CreateShapefileMemento();
					}

					if (Syrofen.Framework.Windows.Forms.Library.FormLibrary.ShowDialog(formProperties, ApplicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK)
					{

						// The dialog may change the definition's file name; comparing it with the
						// stored path detects that, and only a changed image file triggers the
						// size warning.
						bool bitmapFilenameWasModified = m_strSelectedFileName != shapefileDefinition.Filename;
						m_strSelectedFileName = shapefileDefinition.Filename;

						// resize the bitmap after the user input the dimensions in world coordinates
						if (layerType == BackgroundLayerType.Image)
						{
							IBitmap image;

							// Reload the image from the selected resolution.
							if (definition.ImageResolutions != null && definition.ImageResolutions.Length > 1)
							{
								definition.DeleteBitmap();
								LoadBackgroundFile(definition, out image);
								definition.Image = image;
							}
							else
							{
								image = null;
								LoadBackgroundFile(shapefileDefinition.Filename, new ImageSize(0, 0), out image, false);
								shapefileDefinition.Image = image;
							}

							if (bitmapFilenameWasModified && image != null)
							{
								int maxImageDimension = Math.Max(image.Height, image.Width);
								// The same 8000-pixel warning as when adding, shown only for a
								// newly chosen file.
								if (maxImageDimension > 8000 && definition.UseOptimalRasterMode)
									MessageBoxLibrary.ShowWarning(TextManager.Current["bitmapTooLarge"], ApplicationModel.Description.Label);
							}

							// Converts the edited point maps from the layer's unit back to feet,
							// balancing the conversion made before the dialog.
							ConvertImageWorldPointsToStorageUnit(definition);
							BackgroundLayerImageManager manager1 = definition.BackgroundLayerImageManager;
							definition.Extents = GetExtents(manager1, ProjectApplicationModel.ProjectManager.CurrentProject as IGraphicalProject);
						}
						else
						{
							IVectorFileDataSet[] vectorFileDataSets;
							LoadBackgroundFile(m_strSelectedFileName, out vectorFileDataSets);
							shapefileDefinition.DataSets = vectorFileDataSets;
						}
						MakeCurrentProjectDirty();
						// Flags the visibility state as modified and asks the tree editor to reset
						// its items so the node redraws.
						definition.IsVisibleStateModified = true;
						m_backgroundLayerTreeEditorModel.NotifyResetItemsChanged();
					}
					else
					{
						if (layerType == BackgroundLayerType.Image)
						{
							IMementoable mementoBitmap = definition.BackgroundLayerImageManager;
							mementoBitmap.SetMemento(memento); /*Cancel button causes change in unit, must set the unit back as well */
							definition.ImageFilter = currentFilter; /* Transparency causes this to change so we need to reset it on a cancel */
							definition.Transparency = currentTransparency;
							definition.UseImageCompression = useImageCompression;
							definition.UseOptimalRasterMode = useOptimalRasterMode;
							definition.CurrentResolution = currentResolution;
							definition.LengthUnit = oldUnit;
							definition.Filename = oldFilename;
						}
						else
						{
							// Vector layers revert all their settings through the shapefile
							// memento.
							definition.SetShapefileMemento(memento1);
						}
					}
					// The form is disposed on both the OK and the cancel path.
					formProperties.Dispose();
				}
			}
		}

		/// <summary>
		/// Shows the Bing Maps settings form modelessly and returns the definition's Active flag.
		/// With isOpening and an existing definition it returns Active without showing anything;
		/// with no definition it returns false. isAdding and isEditing decide what the close
		/// handler does.
		/// </summary>
		public bool OpenBingMapProperties(bool isOpening, bool isAdding, bool isEditing)
		{
			if (isOpening && BingMapsBackgroundDefinition != null)
				return BingMapsBackgroundDefinition.Active;
			else if (BingMapsBackgroundDefinition == null) { return false; }

			BackGroundLayerInputBingMapEditorModel aEditorModel = new BackGroundLayerInputBingMapEditorModel(BingMapsBackgroundDefinition,
			CurrentNumericPresentationManager,
			LazyGlobalUserOptions,
			ApplicationModel.LicensedFeatureSet,
			ApplicationDescription.HelpFile);

			// The registry receives a factory delegate rather than a form; the factory switches
			// the map visible and active before building the form model.
			Syrofen.Framework.Windows.Forms.Support.ModelessFormRegistry.Current.ShowForm(Project, typeof(Syrofen.Drawing.Control.Forms.BackgroundLayerInputBingMapForm), delegate()
			{
				BingMapsBackgroundDefinition.Visible = true;
				BingMapsBackgroundDefinition.Active = true;
				BackgroundLayerInputBingMapFormModel bingModel = new BackgroundLayerInputBingMapFormModel("BackgroundLayerInputBingMapFormModel", this.ApplicationModel, aEditorModel, BingMapsBackgroundDefinition);
				// Each settings change refreshes the virtual-map node and redraws the current
				// drawing.
				bingModel.BingMapSettingsChanged += (object se, EventArgs e) =>
				{
					m_backgroundLayerTreeEditorModel.NotifyVirtualMapReset(BingMapsBackgroundDefinition.VirtualMaps);
					((IGraphicalProject)DomainApplicationModel.ProjectManager.CurrentProject).Drawing.NotifyDrawingChanged(true);
				};
				Syrofen.Drawing.Control.Forms.BackgroundLayerInputBingMapForm aForm = new Syrofen.Drawing.Control.Forms.BackgroundLayerInputBingMapForm(bingModel);
				aForm.FormClosed += (object s, FormClosedEventArgs a) =>
				{
					// OK marks the project dirty and, for an add, raises BingMapAdded. Otherwise
					// an add is undone by hiding and deactivating the map, and an edit raises
					// BingMapCancelled.
					if (aForm.DialogResult == DialogResult.OK)
					{
						MakeCurrentProjectDirty();
						if (isAdding)
						{
							if (BingMapAdded != null)
								BingMapAdded(BingMapsBackgroundDefinition, EventArgs.Empty);
						}
					}
					else
					{
						if (isAdding)
						{
							BingMapsBackgroundDefinition.Visible = false;
							BingMapsBackgroundDefinition.Active = false;
						}
						if (isEditing)
						{
							if (BingMapCancelled != null)
								BingMapCancelled(BingMapsBackgroundDefinition, EventArgs.Empty);
						}
					}
					// Both outcomes refresh the virtual-map node and the tree items.
					m_backgroundLayerTreeEditorModel.NotifyVirtualMapReset(BingMapsBackgroundDefinition.VirtualMaps);
					m_backgroundLayerTreeEditorModel.NotifyResetItemsChanged();
				};
				return aForm;

			}, ApplicationModel.UserInterface.OwnerWindow, true, ApplicationChangeType.ModelessFormClosedState, ApplicationChangeType.ModalModelessFormCloseBegin, BingMapsBackgroundDefinition);
			// Read when ShowForm returns; the close handler can change Active later.
			return BingMapsBackgroundDefinition.Active;
		}

		/// <summary>
		/// Loads vector data sets for a path and returns the layer type picked from its extension.
		/// A missing file shows a notice and returns the type for its extension with dataSets null.
		/// Failures are reported with message boxes, and directory or file errors from the CAD
		/// loaders are shown and then rethrown to the caller.
		/// </summary>
		public BackgroundLayerType LoadBackgroundFile(string fileName, out IVectorFileDataSet[] dataSets)
		{
			dataSets = null;

			bool file_exists;
			if (!(file_exists = System.IO.File.Exists(fileName)))
			{
				// Notify the user that the given filename does not exist
				System.Windows.Forms.MessageBox.Show(
				String.Format(System.Globalization.CultureInfo.InvariantCulture, TextManager.Current["backgroundFileDoesNotExist"], fileName),
				TextManager.Current["errorLoadingBackgroundFile"],
				System.Windows.Forms.MessageBoxButtons.OK,
				System.Windows.Forms.MessageBoxIcon.Information);
			}

			string extension = System.IO.Path.GetExtension(fileName).ToLowerInvariant();
			System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
			// ShpPoint is the default type, kept for shapefiles with other or unreadable shape
			// types.
			BackgroundLayerType layerType = BackgroundLayerType.ShpPoint;
			if (extension == ".shp")
			{
				if (!file_exists) return BackgroundLayerType.ShpPoint;
				IShapeFileDataSet shapeFileDataSet = Syrofen.GraphicsFileLibrary.VectorFileLibrary.Library.ShapeFileLibrary.LoadShapeFile(fileName);
				if (shapeFileDataSet != null && shapeFileDataSet.IsValid)
				{
					arrayList.Add(shapeFileDataSet);

					// Point and Multipoint map to ShpPoint, Polyline to ShpLine, Polygon to
					// ShpPolygon, and anything else to ShpPoint.
					switch (shapeFileDataSet.ShapeType)
					{
						case ShapeType.Point:
						case ShapeType.Multipoint:
							layerType = BackgroundLayerType.ShpPoint;
							break;
						case ShapeType.Polyline:
							layerType = BackgroundLayerType.ShpLine;
							break;
						case ShapeType.Polygon:
							layerType = BackgroundLayerType.ShpPolygon;
							break;
						default:
							layerType = BackgroundLayerType.ShpPoint;
							break;
					}
				}
				else
				{
					System.Windows.Forms.MessageBox.Show(String.Format(System.Globalization.CultureInfo.InvariantCulture, TextManager.Current["invalidFile"], fileName, TextManager.Current["shapefile"]), TextManager.Current["errorLoadingBackgroundFile"],
						System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				}
			}
			else if (extension == ".idgndb")
			{
				if (!file_exists) return BackgroundLayerType.IModelGeometry;
				try
				{
					ICADFileDataSet[] cadFileDataSets = Syrofen.GraphicsFileLibrary.VectorFileLibrary.Library.CADFileLibrary.LoadDgnDbFile(fileName, null);
					arrayList.AddRange(cadFileDataSets);
					layerType = BackgroundLayerType.IModelGeometry;
					// Fewer than four data sets counts as an invalid CAD file: the user is told
					// and the list is cleared so dataSets comes back null. For example, three
					// loaded sets give Count 3 and an empty result. The .imodel and .dgn branches
					// apply the same rule.
					if (arrayList.Count < 4)
					{
						System.Windows.Forms.MessageBox.Show(String.Format(System.Globalization.CultureInfo.InvariantCulture, TextManager.Current["invalidCADFile"], fileName), TextManager.Current["errorLoadingBackgroundFile"],
							System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
						arrayList.Clear();
					}
				}
				catch (System.IO.DirectoryNotFoundException ex)
				{
					System.Windows.Forms.MessageBox.Show(ex.Message, TextManager.Current["errorLoadingBackgroundFile"],
						System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					throw;
				}
			}
			else if (extension == ".imodel")
			{
				if (!file_exists) return BackgroundLayerType.iModel;
				try
				{
					ICADFileDataSet[] cadFileDataSets = Syrofen.GraphicsFileLibrary.VectorFileLibrary.Library.CADFileLibrary.LoadIModelFile(fileName);
					arrayList.AddRange(cadFileDataSets);
					layerType = BackgroundLayerType.iModel;
					if (arrayList.Count < 4)
					{
						System.Windows.Forms.MessageBox.Show(String.Format(System.Globalization.CultureInfo.InvariantCulture, TextManager.Current["invalidCADFile"], fileName), TextManager.Current["errorLoadingBackgroundFile"],
							System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
						arrayList.Clear();
					}
				}
				catch (System.IO.DirectoryNotFoundException ex)
				{
					System.Windows.Forms.MessageBox.Show(ex.Message, TextManager.Current["errorLoadingBackgroundFile"],
						System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					throw;
				}
			}
			else if (extension == ".dgn")
			{
				if (!file_exists) return BackgroundLayerType.DgnV8;
				try
				{
					ICADFileDataSet[] cadFileDataSets = Syrofen.GraphicsFileLibrary.VectorFileLibrary.Library.CADFileLibrary.LoadDgnV8File(fileName, null);
					arrayList.AddRange(cadFileDataSets);
					layerType = BackgroundLayerType.DgnV8;
					if (arrayList.Count < 4)
					{
						System.Windows.Forms.MessageBox.Show(String.Format(System.Globalization.CultureInfo.InvariantCulture, TextManager.Current["invalidCADFile"], fileName), TextManager.Current["errorLoadingBackgroundFile"],
							System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
						arrayList.Clear();
					}
				}
				catch (System.IO.FileNotFoundException ex)
				{
					System.Windows.Forms.MessageBox.Show(ex.Message, TextManager.Current["errorLoadingBackgroundFile"],
						System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					throw;
				}
				catch (System.IO.PathTooLongException ex)
				{
					System.Windows.Forms.MessageBox.Show(ex.Message, TextManager.Current["errorLoadingBackgroundFile"],
						System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					throw;
				}
				catch (System.IO.DirectoryNotFoundException ex)
				{
					System.Windows.Forms.MessageBox.Show(ex.Message, TextManager.Current["errorLoadingBackgroundFile"],
						System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					throw;
				}
			}
			else
			{
				if (!file_exists) return BackgroundLayerType.Standard;
				Syrofen.Mapping.Support.IMappingApplicationModel model = ApplicationModel as Syrofen.Mapping.Support.IMappingApplicationModel;
				// The DWG reader's library directory is set up for the desktop or other platform
				// before any CAD load.
				RealDWGLibrary.InitializeRealDWGDllDirectory(model.FeatureManager.PlatformType == Syrofen.Framework.Support.PlatformType.Desktop, ApplicationModel.Description.PlatformVersion);


				// Four separate loads, one per layer kind (point, polyline, polygon, annotation),
				// keeping only valid results; one failed kind drops the count below four and the
				// whole file is rejected.
				IVectorFileDataSet pointVectorFileDataSet = Syrofen.GraphicsFileLibrary.VectorFileLibrary.Library.CADFileLibrary.LoadCADFile(fileName, Syrofen.GraphicsFileLibrary.VectorFileLibrary.CADFile.CADLayerType.Point);
				if (pointVectorFileDataSet != null && pointVectorFileDataSet.IsValid)
					arrayList.Add(pointVectorFileDataSet);
				pointVectorFileDataSet = Syrofen.GraphicsFileLibrary.VectorFileLibrary.Library.CADFileLibrary.LoadCADFile(fileName, Syrofen.GraphicsFileLibrary.VectorFileLibrary.CADFile.CADLayerType.Polyline);
				if (pointVectorFileDataSet != null && pointVectorFileDataSet.IsValid)
					arrayList.Add(pointVectorFileDataSet);
				pointVectorFileDataSet = Syrofen.GraphicsFileLibrary.VectorFileLibrary.Library.CADFileLibrary.LoadCADFile(fileName, Syrofen.GraphicsFileLibrary.VectorFileLibrary.CADFile.CADLayerType.Polygon);
				if (pointVectorFileDataSet != null && pointVectorFileDataSet.IsValid)
					arrayList.Add(pointVectorFileDataSet);
				pointVectorFileDataSet = Syrofen.GraphicsFileLibrary.VectorFileLibrary.Library.CADFileLibrary.LoadCADFile(fileName, Syrofen.GraphicsFileLibrary.VectorFileLibrary.CADFile.CADLayerType.Annotation);
				if (pointVectorFileDataSet != null && pointVectorFileDataSet.IsValid)
					arrayList.Add(pointVectorFileDataSet);
				layerType = BackgroundLayerType.Standard;
				if (arrayList.Count < 4)
				{
					System.Windows.Forms.MessageBox.Show(String.Format(System.Globalization.CultureInfo.InvariantCulture, TextManager.Current["invalidCADFile"], fileName), TextManager.Current["errorLoadingBackgroundFile"],
						System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					arrayList.Clear();
				}
			}

			// An empty list becomes null rather than an empty array, so a non-null dataSets always
			// has an element 0.
			if (arrayList.Count == 0)
				dataSets = null;
			else dataSets = (IVectorFileDataSet[])arrayList.ToArray(typeof(IVectorFileDataSet));
			return layerType;
		}

		/// <summary>
		/// Loads a bitmap at the requested size and shows a message for a missing file, an
		/// unreadable format or lack of memory. Returns true only when there was no error; bitmap
		/// is null on every failure.
		/// </summary>
		public bool LoadBackgroundFile(string fileName, ImageSize resolution, out IBitmap bitmap, bool lowerResolutionAvailable)
		{
			ImageFileLoadErrorType imageFileLoadErrorType = ImageFileLoadErrorType.NoError;
			bitmap = null;
			if (System.IO.File.Exists(fileName))
			{
				// Converting long file names to short file names to account for Unicode characters
				System.Text.StringBuilder shortFileName = new System.Text.StringBuilder(255);
				uint result = Syrofen.Support.Win32Api.Kernel32Dll.GetShortPathName(fileName, shortFileName, (uint)shortFileName.Capacity);
				fileName = shortFileName.ToString();

				bitmap = Syrofen.GraphicsFileLibrary.RasterFileLibrary.Library.RasterFileLibrary.LoadBitmapFromFile(fileName, resolution.Width, resolution.Height);
				if (bitmap == null)
				{
					// The raster library's last error separates memory exhaustion from any other
					// load failure.
					if (Syrofen.GraphicsFileLibrary.RasterFileLibrary.Library.RasterFileLibrary.GetLastError() == RasterFileErrorType.OUT_OF_MEMORY)
						imageFileLoadErrorType = ImageFileLoadErrorType.OutOfMemory;
					else imageFileLoadErrorType = ImageFileLoadErrorType.InvalidFileFormat;
				}
			}

			else imageFileLoadErrorType = ImageFileLoadErrorType.FilePathInvalid;

			switch (imageFileLoadErrorType)
			{
				case ImageFileLoadErrorType.FilePathInvalid:
					System.Windows.Forms.MessageBox.Show(
						String.Format(System.Globalization.CultureInfo.InvariantCulture, TextManager.Current["backgroundFileDoesNotExist"], System.IO.Path.GetFileName(fileName)),
					 TextManager.Current["errorLoadingBackgroundFile"],
					 System.Windows.Forms.MessageBoxButtons.OK,
					 System.Windows.Forms.MessageBoxIcon.Information);
					break;
				case ImageFileLoadErrorType.InvalidFileFormat:
					System.Windows.Forms.MessageBox.Show(String.Format(System.Globalization.CultureInfo.InvariantCulture, TextManager.Current["invalidFile"], fileName, TextManager.Current["backgroundFile"]), TextManager.Current["errorLoadingBackgroundFile"],
						System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					break;
				case ImageFileLoadErrorType.OutOfMemory:
					string message;
					// lowerResolutionAvailable only chooses which out-of-memory text is shown.
					if (lowerResolutionAvailable)
						message = string.Format(System.Globalization.CultureInfo.InvariantCulture, TextManager.Current["outOfMemoryAndLowerResolutionAvailable"], fileName, TextManager.Current["backgroundFile"]);
					else message = string.Format(System.Globalization.CultureInfo.InvariantCulture, TextManager.Current["outOfMemory"], fileName, TextManager.Current["backgroundFile"]);
					System.Windows.Forms.MessageBox.Show(message, TextManager.Current["errorLoadingBackgroundFile"],
						System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					break;
			}
			return imageFileLoadErrorType == ImageFileLoadErrorType.NoError;
		}

		/// <summary>
		/// Loads a layer's bitmap at its current resolution, finding the file if it moved. It tries
		/// the stored Filename, then RelativePath against the current directory, then the bare file
		/// name in the current directory. A hit on a fallback rewrites Filename, and the last
		/// fallback also rewrites RelativePath. If none exists, IsFilePathValid is cleared and the
		/// missing-file notice is shown.
		/// </summary>
		public bool LoadBackgroundFile(BackgroundLayerFileDefinitionData backgroundLayer, out IBitmap bitmap)
		{
			ImageFileLoadErrorType imageFileLoadErrorType = ImageFileLoadErrorType.NoError;
			bitmap = null;

			bool file_exists;
            string filename = backgroundLayer.Filename;
            // is the filename valid?
            if (!(file_exists = System.IO.File.Exists(filename)))
            {
                // is the relative path valid?
                filename = backgroundLayer.RelativePath;
                if (!(file_exists = System.IO.File.Exists(filename)))
                {
                    filename = System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), System.IO.Path.GetFileName(backgroundLayer.Filename));
                    if (!(file_exists = System.IO.File.Exists(filename)))
                    {
                        backgroundLayer.IsFilePathValid = false;
                        imageFileLoadErrorType = ImageFileLoadErrorType.FilePathInvalid;
                    }
                    else
                    {
                        backgroundLayer.Filename = filename;
                        backgroundLayer.RelativePath = DirectoryLibrary.GetRelativePath(filename, System.IO.Directory.GetCurrentDirectory(), System.IO.Path.DirectorySeparatorChar);
                    }
                }
                else backgroundLayer.Filename = System.IO.Path.GetFullPath(filename);
            }

			if (imageFileLoadErrorType == ImageFileLoadErrorType.NoError)
			{
				// ImageResolutions must be non-null here, with CurrentResolution in range.
				ImageSize resolution = backgroundLayer.ImageResolutions[backgroundLayer.CurrentResolution];

                // Converting long file names to short file names to account for Unicode characters
				System.Text.StringBuilder shortFileName = new System.Text.StringBuilder(255);
				uint result = Syrofen.Support.Win32Api.Kernel32Dll.GetShortPathName(filename, shortFileName, (uint)shortFileName.Capacity);
				filename = shortFileName.ToString();

                // MrSID files are never passed to the lazy loader, so they always reach the
                // failure branch below.
                if (!IsMrSID(filename))
					bitmap = Syrofen.GraphicsFileLibrary.RasterFileLibrary.Library.RasterFileLibrary.LazyLoadBitmapFromFile(filename, resolution.Width, resolution.Height);
                
				if (bitmap == null)
				{
					// Any failed load marks the path invalid, whatever the cause.
					backgroundLayer.IsFilePathValid = false;
					if (Syrofen.GraphicsFileLibrary.RasterFileLibrary.Library.RasterFileLibrary.GetLastError() == RasterFileErrorType.OUT_OF_MEMORY)
						imageFileLoadErrorType = ImageFileLoadErrorType.OutOfMemory;
                    else if (IsMrSID(filename))
                    {
						//unsupported
						imageFileLoadErrorType = ImageFileLoadErrorType.MrSIDUnsupported;
					}
					else imageFileLoadErrorType = ImageFileLoadErrorType.InvalidFileFormat;
				}
			}
			switch (imageFileLoadErrorType)
			{
				case ImageFileLoadErrorType.FilePathInvalid:
					System.Windows.Forms.MessageBox.Show(
						String.Format(System.Globalization.CultureInfo.InvariantCulture, TextManager.Current["backgroundFileDoesNotExist"], System.IO.Path.GetFileName(backgroundLayer.Filename)),
					 TextManager.Current["errorLoadingBackgroundFile"],
					 System.Windows.Forms.MessageBoxButtons.OK,
					 System.Windows.Forms.MessageBoxIcon.Information);
					break;
				case ImageFileLoadErrorType.InvalidFileFormat:
					System.Windows.Forms.MessageBox.Show(String.Format(System.Globalization.CultureInfo.InvariantCulture, TextManager.Current["invalidFile"], backgroundLayer.Filename, TextManager.Current["backgroundFile"]), TextManager.Current["errorLoadingBackgroundFile"],
						System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					break;
				case ImageFileLoadErrorType.OutOfMemory:
					string message;
                    // The smaller-resolution hint appears when the current index is not the last:
                    // with three resolutions, CurrentResolution 0 or 1 gets it and 2 does not.
                    if (backgroundLayer.ImageResolutions.Length > 0 && backgroundLayer.CurrentResolution < backgroundLayer.ImageResolutions.Length - 1)
                        message = string.Format(System.Globalization.CultureInfo.InvariantCulture, TextManager.Current["outOfMemoryAndLowerResolutionAvailable"], backgroundLayer.Filename, TextManager.Current["backgroundFile"]);
                    else message = string.Format(System.Globalization.CultureInfo.InvariantCulture, TextManager.Current["outOfMemory"], backgroundLayer.Filename, TextManager.Current["backgroundFile"]);
					System.Windows.Forms.MessageBox.Show(message, TextManager.Current["errorLoadingBackgroundFile"],
						System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					break;
				case ImageFileLoadErrorType.MrSIDUnsupported:
					System.Windows.Forms.MessageBox.Show(String.Format(System.Globalization.CultureInfo.InvariantCulture, TextManager.Current["MrSidNotSupportedIn64Bit"], backgroundLayer.Filename, TextManager.Current["backgroundFile"]), TextManager.Current["errorLoadingBackgroundFile"],
						System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
					break;
			}

            return imageFileLoadErrorType == ImageFileLoadErrorType.NoError;
		}

        /// <summary>
        /// Quiet counterpart of the name-based vector loader, used for stored layers. It finds
        /// moved files the same way as the image overload, shows no messages, and reports problems
        /// as a ShapeFileLoadErrorType while clearing IsFilePathValid. vDocFile layers return
        /// NoError at once with no data sets. CAD files are accepted with any nonzero number of
        /// data sets.
        /// </summary>
        public ShapeFileLoadErrorType LoadBackgroundFile(BackgroundLayerFileDefinitionData backgroundLayer, out IVectorFileDataSet[] dataSets, out BackgroundLayerType layerType)
		{
			dataSets = null;

            if (backgroundLayer.BackgroundLayerType == BackgroundLayerType.vDocFile)
            {
                layerType = BackgroundLayerType.vDocFile;
                return ShapeFileLoadErrorType.NoError;
            }

			layerType = BackgroundLayerType.ShpPoint;
			bool file_exists;
			string filename = backgroundLayer.Filename;
			// is the filename valid?
			if (!(file_exists = System.IO.File.Exists(filename)))
			{
				// is the relative path valid?
				filename = backgroundLayer.RelativePath;
				if (!(file_exists = System.IO.File.Exists(filename)))
				{
					filename = System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), System.IO.Path.GetFileName(backgroundLayer.Filename));
					if (!(file_exists = System.IO.File.Exists(filename)))
					{
						backgroundLayer.IsFilePathValid = false;
						// When the file is found nowhere, the caller gets FilePathInvalid without
						// any message.
						return ShapeFileLoadErrorType.FilePathInvalid;
					}
					backgroundLayer.Filename = filename;
					backgroundLayer.RelativePath = DirectoryLibrary.GetRelativePath(filename, System.IO.Directory.GetCurrentDirectory(), System.IO.Path.DirectorySeparatorChar);
				}
				else 
				{ 
					// A relative-path hit stores the full path back into Filename.
					backgroundLayer.Filename = System.IO.Path.GetFullPath(filename);

					// Revit sometimes pulls files from "bin" folders. So if they do so without the \ sign,
					// we append one for them.
					if (filename.IndexOf(System.IO.Path.DirectorySeparatorChar) < 0 && filename.IndexOf("/") < 0)
						filename = ".\\" + filename;

				}

			}

			string extension = System.IO.Path.GetExtension(filename).ToLowerInvariant();

			System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
			layerType = BackgroundLayerType.ShpPoint;
			if (extension == ".shp")
			{
				IShapeFileDataSet shapeFileDataSet = Syrofen.GraphicsFileLibrary.VectorFileLibrary.Library.ShapeFileLibrary.LoadShapeFile(filename);

				if (shapeFileDataSet != null && shapeFileDataSet.IsValid)
				{
					arrayList.Add(shapeFileDataSet);

					switch (shapeFileDataSet.ShapeType)
					{
						case ShapeType.Point:
						case ShapeType.Multipoint:
							layerType = BackgroundLayerType.ShpPoint;
							break;
						case ShapeType.Polyline:
							layerType = BackgroundLayerType.ShpLine;
							break;
						case ShapeType.Polygon:
							layerType = BackgroundLayerType.ShpPolygon;
							break;
						default:
							layerType = BackgroundLayerType.ShpPoint;
							break;
					}
				}
				else
				{
					dataSets = null;
					backgroundLayer.IsFilePathValid = false;
					// An unreadable shapefile returns InvalidShapeFileDataSet and marks the path
					// invalid.
					return ShapeFileLoadErrorType.InvalidShapeFileDataSet;
				}
			}

			else if (extension == ".idgndb")
			{
				try
				{
					ICADFileDataSet[] cadFileDataSets = Syrofen.GraphicsFileLibrary.VectorFileLibrary.Library.CADFileLibrary.LoadDgnDbFile(filename, null);
					arrayList.AddRange(cadFileDataSets);
					layerType = BackgroundLayerType.IModelGeometry;
				}
				catch (System.IO.DirectoryNotFoundException) { }

				// If all else fails, we return the error notice.
				if (arrayList.Count == 0)
				{
					dataSets = null;
					backgroundLayer.IsFilePathValid = false;
					return ShapeFileLoadErrorType.InvalidDgnDbDataSet;
				}
			}
			else if (extension == ".imodel")
			{
				try
				{
					ICADFileDataSet[] cadFileDataSets = Syrofen.GraphicsFileLibrary.VectorFileLibrary.Library.CADFileLibrary.LoadIModelFile(filename);
					arrayList.AddRange(cadFileDataSets);
					layerType = BackgroundLayerType.iModel;
				}
				catch (System.IO.FileNotFoundException) { }
				catch (System.IO.PathTooLongException) { }
				catch (System.IO.DirectoryNotFoundException) { }

				// If all else fails, we return the error notice.
				if (arrayList.Count == 0)
				{
					dataSets = null;
					backgroundLayer.IsFilePathValid = false;
					return ShapeFileLoadErrorType.InvalidIModelDataSet;
				}
			}
			else if (extension == ".dgn")
			{
				try
				{
					ICADFileDataSet[] cadFileDataSets = Syrofen.GraphicsFileLibrary.VectorFileLibrary.Library.CADFileLibrary.LoadDgnV8File(filename, null);
					arrayList.AddRange(cadFileDataSets);
					layerType = BackgroundLayerType.DgnV8;
				}
				catch (System.IO.FileNotFoundException) { }
				catch (System.IO.PathTooLongException) { }
				catch (System.IO.DirectoryNotFoundException) { }

				// If all else fails, we return the error notice.
				if (arrayList.Count == 0)
				{
					dataSets = null;
					backgroundLayer.IsFilePathValid = false;
					return ShapeFileLoadErrorType.InvalidDgnV8DataSet;
				}
			}
			else
			{
				Syrofen.Mapping.Support.IMappingApplicationModel model = ApplicationModel as Syrofen.Mapping.Support.IMappingApplicationModel;
				RealDWGLibrary.InitializeRealDWGDllDirectory(model.FeatureManager.PlatformType == Syrofen.Framework.Support.PlatformType.Desktop, ApplicationModel.Description.PlatformVersion);



				IVectorFileDataSet pointVectorFileDataSet = Syrofen.GraphicsFileLibrary.VectorFileLibrary.Library.CADFileLibrary.LoadCADFile(filename, Syrofen.GraphicsFileLibrary.VectorFileLibrary.CADFile.CADLayerType.Point);
				if (pointVectorFileDataSet != null && pointVectorFileDataSet.IsValid)
					arrayList.Add(pointVectorFileDataSet);
				pointVectorFileDataSet = Syrofen.GraphicsFileLibrary.VectorFileLibrary.Library.CADFileLibrary.LoadCADFile(filename, Syrofen.GraphicsFileLibrary.VectorFileLibrary.CADFile.CADLayerType.Polyline);
				if (pointVectorFileDataSet != null && pointVectorFileDataSet.IsValid)
					arrayList.Add(pointVectorFileDataSet);
				pointVectorFileDataSet = Syrofen.GraphicsFileLibrary.VectorFileLibrary.Library.CADFileLibrary.LoadCADFile(filename, Syrofen.GraphicsFileLibrary.VectorFileLibrary.CADFile.CADLayerType.Polygon);
				if (pointVectorFileDataSet != null && pointVectorFileDataSet.IsValid)
					arrayList.Add(pointVectorFileDataSet);
				pointVectorFileDataSet = Syrofen.GraphicsFileLibrary.VectorFileLibrary.Library.CADFileLibrary.LoadCADFile(filename, Syrofen.GraphicsFileLibrary.VectorFileLibrary.CADFile.CADLayerType.Annotation);
				if (pointVectorFileDataSet != null && pointVectorFileDataSet.IsValid)
					arrayList.Add(pointVectorFileDataSet);
				layerType = BackgroundLayerType.Standard;

				if (arrayList.Count == 0)
				{
					dataSets = null;
					backgroundLayer.IsFilePathValid = false;
					// When none of the four CAD layer kinds loaded, InvalidDXFDataSet is returned.
					return ShapeFileLoadErrorType.InvalidDXFDataSet;
				}
			}


			// An empty list becomes null, with the path marked invalid.
			if (arrayList.Count == 0)
			{
				backgroundLayer.IsFilePathValid = false;
				dataSets = null;
			}
			else dataSets = (IVectorFileDataSet[])arrayList.ToArray(typeof(IVectorFileDataSet));

			return ShapeFileLoadErrorType.NoError;
		}

		/// <summary>
		/// Removes the definition at index and disposes it. For file entries the project is first
		/// told that each referenced file is gone, including the .shx and .dbf companions of a
		/// shapefile; roads.shp also releases roads.shx and roads.dbf. The file name is read before
		/// Dispose runs.
		/// </summary>
		public void DeleteBackgroundFile(int index)
		{
			IBackgroundLayerDefinitionData element = BackgroundLayerDefinitionManager.ElementAt(index);
			if (element.LayerDefinitionDataType == EnumBackgoundLayerDefinitionDataType.File)
			{
				string s = ((IBackgroundLayerFileDefinitionData)element).Filename;
				GraphicalDomainProjectBase project = (GraphicalDomainProjectBase)Project;
				if (s.ToLowerInvariant().EndsWith(".shp"))
				{
					project.HandleBackgroundReferenceDeleted(System.IO.Path.ChangeExtension(s, ".shx"));
					project.HandleBackgroundReferenceDeleted(System.IO.Path.ChangeExtension(s, ".dbf"));
				}
				project.HandleBackgroundReferenceDeleted(s);
			}
			BackgroundLayerDefinitionManager.Delete(index);
			element.Dispose();
		}

		/// <summary>
		/// Extents of vector data come from the data sets. When a drawing is available, only the
		/// X,Y origin is converted from physical to world coordinates; width and height are kept.
		/// </summary>
		public GeometryRectangle GetExtents(IVectorFileDataSet[] dataSets, IGraphicalProject graphicalProject)
		{
			GeometryRectangle extents = DrawingLibrary.GetExtents(dataSets);
			if (graphicalProject != null && graphicalProject.Drawing != null)
			{
				IDrawing drawing = graphicalProject.Drawing;
				GeometryPoint point = new GeometryPoint(extents.X, extents.Y);
				point = drawing.ConvertPhysicalToWorldCoordinate(point);
				extents.X = point.X;
				extents.Y = point.Y;
			}
			return extents;
		}

		/// <summary>
		/// Bounding box of the image point maps' world coordinates, or Empty when there are no
		/// points. For points (0,0), (10,5) and (3,-2) the result is left 0, top 5, right 10,
		/// bottom -2.
		/// </summary>
		public GeometryRectangle GetExtents(BackgroundLayerImageManager amanager, IGraphicalProject graphicalProject)
		{
			GeometryRectangle toReturn;
			IList list = amanager.Elements();
			if (list.Count < 1) return GeometryRectangle.Empty;
			IImagePointMap map = (IImagePointMap)list[0];
			double left = map.WorldX;
			double right = map.WorldX;
			double bottom = map.WorldY;
			double top = map.WorldY;
			for (int i = 1; i < list.Count; i++)
			{
				map = (IImagePointMap)list[i];
				left = Math.Min(left, map.WorldX);
				right = Math.Max(right, map.WorldX);
				bottom = Math.Min(bottom, map.WorldY);
				top = Math.Max(top, map.WorldY);
			}
			toReturn = GeometryRectangle.FromLTRB(left, top, right, bottom);
			return toReturn;
		}

		/// <summary>
		/// Marks the current project modified; a current project deriving from ProjectBase is
		/// required.
		/// </summary>
		public void MakeCurrentProjectDirty()
		{
			((ProjectBase)Project).MakeDirty();
		}

		/// <summary>
		/// Reads the resolution list reported by the raster library into ImageSize values and
		/// returns whether any list came back.
		/// </summary>
		public bool LoadImageFileResolutions(string fileName, out ImageSize[] imageResolutions)
		{
			imageResolutions = null;
			int resolutionCount;
			uint[] resolutions = Syrofen.GraphicsFileLibrary.RasterFileLibrary.Library.RasterFileLibrary.GetResolutionsFromFile(fileName, out resolutionCount);

			if (resolutions != null)
			{
				// The library returns widths and heights flattened in pairs: with resolutionCount
				// 2 the array is w0,h0,w1,h1, giving sizes (w0,h0) and (w1,h1).
				imageResolutions = new ImageSize[resolutionCount];
				// Take resolutions 2 at a time...
				for (int i = 0; i < resolutionCount; i++)
				{
					// The resolutions are stored as a 1-D array of a width,height pairs, starting at lowest resolution.... 
					imageResolutions[i] = new ImageSize((int)resolutions[i * 2], (int)resolutions[i * 2 + 1]);
				}
				return true;
			}

			return false;
		}

		#region Properties

		/// <summary>
		/// Null without a current project; otherwise the project's folder manager, which requires a
		/// GraphicalDomainProjectBase.
		/// </summary>
		public BackgroundLayerFolderDefinitionManager BackgroundLayerFolderDefinitionManager
		{
			get
			{
				IProject project = Project;
				if (project != null)
					return ((GraphicalDomainProjectBase)project).BackgroundLayerFolderManager;
				else return null;
			}
		}

		/// <summary>
		/// Null without a current project; otherwise the project's file-definition manager that
		/// OpenShapeFile inserts into and DeleteBackgroundFile removes from.
		/// </summary>
		public BackgroundLayerDefinitionManager BackgroundLayerDefinitionManager
		{
			get
			{
				IProject project = Project;
				if (project != null)
					return ((GraphicalDomainProjectBase)project).BackgroundLayerManager;
				else return null;
			}
		}

		/// <summary>
		/// Null without a current project; a null result makes OpenBingMapProperties return false.
		/// </summary>
		public IBackgroundLayerBingMapsDefinitionData BingMapsBackgroundDefinition
		{
			get
			{
				if (Project != null)
					return ((GraphicalDomainProjectBase)Project).BingMapsBackgroundDefinition;
				else return null;
			}
		}
		#endregion

		/// <summary>
		/// Recognises MrSID rasters by extension, compared in lower case.
		/// </summary>
		private bool IsMrSID(string fileName)
		{
			string ext = System.IO.Path.GetExtension(fileName).ToLowerInvariant();
			return ext == "sid" || ext == ".sid";
		}

		/// <summary>
		/// The loaders never return an empty array, so element 0 exists whenever dataSets is
		/// non-null.
		/// </summary>
		private Unit UnitFromDataSetOrDefault(IVectorFileDataSet[] dataSets)
		{
			if (dataSets != null && dataSets[0].UnitOfLength != null)
			{
				return dataSets[0].UnitOfLength;
			}
			else
			{
				return Project.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length)].DisplayUnit;
			}
		}

		/// <summary>
		/// Finds a world file next to the image and reads corner coordinates from it, or returns
		/// null when none exists. The first candidate appends w to the full extension, so map.tif
		/// looks for map.tifw.
		/// </summary>
		private List<double> CalculateDrawingCoordinatesFromWorldFile(string fpathNoExt, string ext, int width, int height)
		{
			string worldFilePath = fpathNoExt + ext + "w";
			if (System.IO.File.Exists(worldFilePath))
				return CalculateDrawingCoordinatesFromWorldFile(worldFilePath, width, height);
			else
			{
				// try the .jpw file convention (for .jpg, and .jpeg extensions)
				// get the first letter and the last letter of the extension
				string firstLetter = ext.Substring(1, 1);
				// Using the first and last letters of the extension, .tif gives .tfw, .jpeg gives
				// .jgw and .png gives .pgw. ext needs at least two characters; every caller passes
				// one from the image switch.
				string lastLetter = ext.Substring(ext.Length - 1, 1);
				worldFilePath = fpathNoExt + "." + firstLetter + lastLetter + "w";
				if (System.IO.File.Exists(worldFilePath))
					return CalculateDrawingCoordinatesFromWorldFile(worldFilePath, width, height);
			}

			return null;
		}

		/// <summary>
		/// convert the 6 parameters of the world file to the drawing coordinates
		/// </summary>
		private List<double> CalculateDrawingCoordinatesFromWorldFile(string worldFilePath, int width, int height)
		{
			// Lines are read in world-file order A, D, B, E, C, F: the scale and rotation terms,
			// then the translation. The file must hold exactly six numeric lines; a missing,
			// non-numeric or seventh line returns null.
			List<double> drawingCoordinates = new List<double>();
			// right holds the last row index and middle the last column index; the corners below
			// sit half a pixel beyond them.
			double right = height - 1;
			double middle = width - 1;
			try
			{
				using (System.IO.StreamReader sr = new System.IO.StreamReader(worldFilePath))
				{
					System.Globalization.NumberFormatInfo nfi = System.Globalization.CultureInfo.InvariantCulture.NumberFormat;

					string line = sr.ReadLine();
					if (line == null) return null;
					double xpA = StringLibrary.ParseDouble(line, double.NaN, System.Globalization.NumberStyles.Any);
					if (double.IsNaN(xpA)) return null;

					line = sr.ReadLine();
					if (line == null) return null;
					double xpD = StringLibrary.ParseDouble(line, double.NaN, System.Globalization.NumberStyles.Any);
					if (double.IsNaN(xpD)) return null;

					line = sr.ReadLine();
					if (line == null) return null;
					double xpB = StringLibrary.ParseDouble(line, double.NaN, System.Globalization.NumberStyles.Any);
					if (double.IsNaN(xpB)) return null;

					line = sr.ReadLine();
					if (line == null) return null;
					double xpE = StringLibrary.ParseDouble(line, double.NaN, System.Globalization.NumberStyles.Any);
					if (double.IsNaN(xpE)) return null;

					line = sr.ReadLine();
					if (line == null) return null;
					double xpC = StringLibrary.ParseDouble(line, double.NaN, System.Globalization.NumberStyles.Any);
					if (double.IsNaN(xpC)) return null;

					line = sr.ReadLine();
					if (line == null) return null;
					double xpF = StringLibrary.ParseDouble(line, double.NaN, System.Globalization.NumberStyles.Any);
					if (double.IsNaN(xpF)) return null;

					if (sr.ReadLine() != null) return null;

					// topLeft point (image point row=0, col=0)
					double xp1 = xpA * 0.5 * -1 + xpB * (right + 0.5) + xpC;
					double yp1 = xpD * 0.5 * -1 + xpE * (right + 0.5) + xpF;
					// Worked example: A 1, D 0, B 0, E -1, C 100, F 200 on a 10 x 5 image give
					// right 4 and middle 9. The four corners come out as (99.5,195.5),
					// (99.5,200.5), (109.5,200.5) and (109.5,195.5).
					drawingCoordinates.Add(xp1);
					drawingCoordinates.Add(yp1);

					// bottomLeft point (image point row = rows-1, col = 0)
					double xp2 = xpA * 0.5 * -1 + xpB * 0.5 * -1 + xpC;
					double yp2 = xpD * 0.5 * -1 + xpE * 0.5 * -1 + xpF;
					drawingCoordinates.Add(xp2);
					drawingCoordinates.Add(yp2);

					// bottomRight point (image point row = rows-1, col = columns-1)
					double xp3 = xpA * (middle + 0.5) + xpB * 0.5 * -1 + xpC;
					double yp3 = xpD * (middle + 0.5) + xpE * 0.5 * -1 + xpF;
					drawingCoordinates.Add(xp3);
					drawingCoordinates.Add(yp3);

					// topRight point (image point row=0, col=columns-1)
					double xp4 = xpA * (middle + 0.5) + xpB * (right + 0.5) + xpC;
					double yp4 = xpD * (middle + 0.5) + xpE * (right + 0.5) + xpF;
					drawingCoordinates.Add(xp4);
					drawingCoordinates.Add(yp4);

				}
			}
			catch (Exception exc)
			{
				// Read or I/O errors are traced and treated as if there were no world file.
				TraceLibrary.WriteLine(HmTraceLevel.Release, this, "CalculateDrawingCoordinatesFromWorldFile : " + worldFilePath, exc);
				return null;
			}
			// Eight values: x and y for each of the four corners, in the order they were added
			// above.
			return drawingCoordinates;
		}

		/// <summary>
		/// Shows the file picker for the supported background formats and returns the chosen path
		/// in a one-element array, or null when cancelled.
		/// </summary>
		private string[] GetLocalBackgroundFilename()
		{
			DialogResult dialogReturn = DialogResult.Cancel;
			using (OpenFileDialog openFileDialog = new OpenFileDialog())
			{
				Syrofen.Framework.Windows.Forms.Support.FileFilterBuilder filterBuilder =
				  new Syrofen.Framework.Windows.Forms.Support.FileFilterBuilder(Syrofen.Framework.Windows.Forms.Support.FileFilterBuilder.BuildOption.ShowAll);
				filterBuilder.AllSupportedLabel = TextManager.Current["hdwf.FilterAllBackgroundFiles"];
				filterBuilder.Append(TextManager.Current["hdwf.FilterDXF"], "*.dxf");
				filterBuilder.Append(TextManager.Current["hdwf.FilterDgnDb"], "*.idgndb");
				filterBuilder.Append(TextManager.Current["hdwf.FilterIModel"], "*.imodel");
				filterBuilder.Append(TextManager.Current["hdwf.FilterDgnV8"], "*.dgn");
				filterBuilder.Append(TextManager.Current["hdwf.FilterShapefile"], "*.shp");
				filterBuilder.Append(TextManager.Current["hdwf.FilterBitmap"], "*.bmp");
				filterBuilder.Append(TextManager.Current["hdwf.FilterJpeg"], "*.jpg;*.jpeg;*.jpe;*.jfif");
				filterBuilder.Append(TextManager.Current["hdwf.FilterTiff"], "*.tif;*.tiff");
				filterBuilder.Append(TextManager.Current["hdwf.FilterPng"], "*.png");
				filterBuilder.Append(TextManager.Current["hdwf.FilterGif"], "*.gif");

				openFileDialog.AddExtension = true;
				openFileDialog.CheckFileExists = true;
				openFileDialog.CheckPathExists = true;
				openFileDialog.Filter = filterBuilder.ToString();
				openFileDialog.FilterIndex = filterBuilder.Count;
				openFileDialog.RestoreDirectory = true;
				openFileDialog.ShowReadOnly = false;
				openFileDialog.ShowHelp = false;
				openFileDialog.Title = TextManager.Current["DXFSHPFileSelectorTitle"];
				openFileDialog.ValidateNames = true;

				dialogReturn = openFileDialog.ShowDialog();

				if (dialogReturn == DialogResult.OK)
				{
					// The wait cursor and DoEvents let pending window messages, such as repainting
					// under the closed dialog, run before the caller starts loading.
					Cursor.Current = Cursors.WaitCursor;
					System.Windows.Forms.Application.DoEvents();
					return new string[] { openFileDialog.FileName };
				}
			}
			return null;
		}

		/// <summary>
		/// Adds a file announced by ReferenceFileAdded. The path goes into m_strSelectedFileName
		/// for OpenShapeFile, and the tree add targets m_ParentNode, or no parent when it is null.
		/// </summary>
		private void HandleBackgroundFileAddEvent(object sender, ReferenceFileEventArgs e)
		{
			m_strSelectedFileName = e.ReferenceFilename;
			if (m_ParentNode == null)
			{
				m_backgroundLayerTreeEditorModel.AddElement(null, (int)BackgroundLayerTreeNodeType.File);
			}
			else
			{
				m_backgroundLayerTreeEditorModel.AddElement(m_ParentNode, (int)BackgroundLayerTreeNodeType.File);
			}
		}

        /// <summary>
        /// Converts the world coordinates from the selected unit to the storage unit, which in this case is feet
        /// </summary>
        private void ConvertImageWorldPointsToStorageUnit(BackgroundLayerFileDefinitionData element)
		{
			// Each point's world X and Y are converted from the layer's LengthUnit to feet; with
			// LengthUnit in metres, 100 becomes about 328.08. Running it twice without the reverse
			// conversion would scale the points twice.
			BackgroundLayerImageManager imageManager = element.BackgroundLayerImageManager;
			IList pointMaps = imageManager.Elements();
			if (pointMaps.Count > 0)
			{
				IImagePointMap imagePointMap = (IImagePointMap)pointMaps[0];

				for (int i = 0; i < pointMaps.Count; i++)
				{
					imagePointMap = (IImagePointMap)pointMaps[i];
					imagePointMap.WorldX = Unit.Feet.ConvertFrom(imagePointMap.WorldX, element.LengthUnit);
					imagePointMap.WorldY = Unit.Feet.ConvertFrom(imagePointMap.WorldY, element.LengthUnit);
				}
			}

		}

		/// <summary>
		/// Converts the world coordinates from the storage unit, which in this case is feet, to the selected unit
		/// </summary>
		private void ConvertImageWorldPointsToSelectedUnit(BackgroundLayerFileDefinitionData element)
		{
			// Inverse of the storage conversion, from feet to the layer's LengthUnit, so 328.08
			// feet becomes about 100 when the unit is metres.
			BackgroundLayerImageManager imageManager = element.BackgroundLayerImageManager;
			IList pointMaps = imageManager.Elements();
			if (pointMaps.Count > 0)
			{
				IImagePointMap imagePointMap = (IImagePointMap)pointMaps[0];

				for (int i = 0; i < pointMaps.Count; i++)
				{
					imagePointMap = (IImagePointMap)pointMaps[i];
					imagePointMap.WorldX = element.LengthUnit.ConvertFrom(imagePointMap.WorldX, Unit.Feet);
					imagePointMap.WorldY = element.LengthUnit.ConvertFrom(imagePointMap.WorldY, Unit.Feet);
				}
			}
		}

		/// <summary>
		/// Returns whether the node type is a container of items or not
		/// </summary>
		private bool IsContainerNodeType(BackgroundLayerTreeNodeType nodeType)
		{
			switch (nodeType)
			{
				case BackgroundLayerTreeNodeType.Root:
				case BackgroundLayerTreeNodeType.Folder:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Length formatter of the open current project, otherwise the formatter given to the
		/// constructor.
		/// </summary>
		private NumericFormatter BackgroundLayerFormatter
		{
			get
			{
				if (DomainApplicationModel.ProjectManager.CurrentProject != null && DomainApplicationModel.ProjectManager.CurrentProject.IsOpen)
					return DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length)];
				else return m_backgroundLayerUnit;
			}
		}

		/// <summary>
		/// Needs a current project; with none open, reading the property on the null cast result
		/// throws.
		/// </summary>
		private bool InProjectWise { get { return ((IProjectWiseAwareProject)Project).InProjectWise; } }

        /// <summary>
        /// The project manager's current project, read fresh on each access.
        /// </summary>
        private IProject Project
        {
            get { return DomainApplicationModel.ProjectManager.CurrentProject; }
        }

		/// <summary>
		/// Raised through NotifyElementsChanged.
		/// </summary>
		public event BackgroundLayerEventHandler ElementsChanged;

		/// <summary>
		/// Marks the project dirty when the tree editor reports an added node; the removal handler
		/// below does the same.
		/// </summary>
		private void m_backgroundLayerTreeEditorModel_TreeNodeAdded(object aobject, TreeNodeAddedEventArgs e)
		{
			((ProjectBase)Project).MakeDirty();
		}

		private void m_backgroundLayerTreeEditorModel_TreeNodeRemoved(object aobject, TreeNodeRemovedEventArgs e)
		{
			((ProjectBase)Project).MakeDirty();
		}

		/// <summary>
		/// Reacts only to AddBackgroundFile changes, whose data carries the path passed to
		/// AddFileToRoot.
		/// </summary>
		private void BackgroundAddHandler(object sender, ApplicationChangedArgs args)
		{
			if (args.ChangeType == ApplicationChangeType.AddBackgroundFile)
			{
				AddBackgroundFileEventArgs e = (AddBackgroundFileEventArgs)args.Data;
				AddFileToRoot(e.BackgroundFilename);
			}
		}


		/// <summary>
		/// Shows the message as a warning, captioned with the application label.
		/// </summary>
		public void ShowWarning(string astringMessage)
		{
			MessageBoxLibrary.ShowWarning(astringMessage, ApplicationModel.Description.Label);
		}

		/// <summary>
		/// Signature of ElementsChanged handlers.
		/// </summary>
		public delegate void BackgroundLayerEventHandler(object sender, BackgroundLayerEventArgs e);
	}
}
