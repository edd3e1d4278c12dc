/*
 * Maintains the editable tree of background layers (folders, file layers and a single Bing map
 * node) on top of the folder and file definition managers held by the tree user-control model. The
 * tree view reads node models through the overridden query methods and calls back into the Basic
 * methods when the user adds, drops, removes, relabels or checks a node. Those methods change the
 * definition objects directly, then raise tree-node change notifications so the view redraws.
 * Within each parent, files and folders share one Index sequence from 0 to the parent's
 * ElementCount minus 1, and every move or delete renumbers siblings to keep it gap-free. On
 * project open, stored layer files are loaded and failures are grouped into one message per error
 * kind.
 */
using System.Collections;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Maps.Domain;
using Support=Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Control.Application;
using LibraryHelpers=Syrofen.Framework.Windows.Forms.Library;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Text;
using Syrofen.Framework.Windows.Forms.Steema;
using Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image;
using Syrofen.GraphicsFileLibrary.VectorFileLibrary;
using Syrofen.GraphicsLibrary.GDI;
using Syrofen.Maps;
using System.IO;
using Syrofen.Support.Storage;
using Syrofen.Support.Cad;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using User=Syrofen.Support.User;

namespace Syrofen.Drawing.Control.Adapting
{
	using IBitmap = Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image.IBitmap;
	/// <summary>
	/// Tree editor model for the background-layer panel; subscribes to project open, change and
	/// closing events on construction and must be disposed to release them.
	/// </summary>
	public class BackgroundLayerTreeEditorModel : TreeEditorModelBase
	{
		#region Fields

		/// <summary>
		/// Owner of the live folder and file definition managers; every add, move and delete here
		/// goes through its managers.
		/// </summary>
		private BackgroundLayerTreeUserControlModel m_treeUserControlModel;
		/// <summary>
		/// Application model the project, ProjectWise flag and licensed feature set are reached
		/// through.
		/// </summary>
		private IApplicationModel m_applicationModel = null;
		/// <summary>
		/// Numeric presentation manager handed to new editor models; replaced with the opened
		/// project's manager in the ProjectOpened handler.
		/// </summary>
		private NumericPresentationManager m_npm;
		/// <summary>
		/// Unit formatter passed unchanged into each background-layer input editor model.
		/// </summary>
		private NumericFormatter m_backgroundLayerUnit;
		/// <summary>
		/// Name passed as the first argument to every editor model this class creates.
		/// </summary>
		private string m_stringName;
		/// <summary>
		/// Project event source; subscribed in InitializeEvents and released in DisposeEvents.
		/// </summary>
		private IProjectEventChannel m_projecteventchannel;
		/// <summary>
		/// Cap on file names listed per load-error message; further files are reported only as a
		/// count.
		/// </summary>
		private const int MAX_NUM_FILENAMES_IN_ERROR_MSG = 5;
		#endregion

		#region Construction

		/// <summary>
		/// All collaborators are stored before InitializeEvents runs, since the event handlers read
		/// the tree user-control model and the application model.
		/// </summary>
		public BackgroundLayerTreeEditorModel(string astringName,
			BackgroundLayerTreeUserControlModel atreeUserControlModel,
			NumericPresentationManager anpm, IProjectEventChannel aprojecteventchannel,
			NumericFormatter backgroundLayerUnit, IApplicationModel applicationModel)
			: base(atreeUserControlModel)
		{
			m_treeUserControlModel = atreeUserControlModel;
			m_npm = anpm;
			m_backgroundLayerUnit = backgroundLayerUnit;
			m_stringName = astringName;
			m_projecteventchannel = aprojecteventchannel;
			m_applicationModel = applicationModel;

			// Subscribing here means a project opened after construction triggers loading of its
			// background layer files.
			InitializeEvents();
        }

		/// <summary>
		/// Hooks the three project events; pair each call with DisposeEvents so the handlers are
		/// not added twice.
		/// </summary>
		public void InitializeEvents()
		{
			m_projecteventchannel.ProjectOpened += ProjectEventChannel_ProjectOpened;
			m_projecteventchannel.ProjectChanged += ProjectEventChannel_ProjectChanged;
			m_projecteventchannel.ProjectClosing += ProjectEventChannel_ProjectClosing;
		}
		
		/// <summary>
		/// Removes the same three handlers InitializeEvents added.
		/// </summary>
		public void DisposeEvents()
		{
			m_projecteventchannel.ProjectOpened -= ProjectEventChannel_ProjectOpened;
			m_projecteventchannel.ProjectChanged -= ProjectEventChannel_ProjectChanged;
			m_projecteventchannel.ProjectClosing -= ProjectEventChannel_ProjectClosing;
		}

		/// <summary>
		/// Unsubscribes from project events before base disposal so the channel no longer holds a
		/// reference to this model.
		/// </summary>
		public override void Dispose()
		{
			DisposeEvents();
			base.Dispose();
		}

		/// <summary>
		/// Builds the input editor for a layer type; file-based types share the definition manager
		/// and unit formatter, while the Bing map editor is built from the Bing definition, global
		/// user options and help file instead.
		/// </summary>
		public IElementEditorModel NewBackgroundLayerInputEditorModel(BackgroundLayerType abackgroundLayerType)
		{
			switch (abackgroundLayerType)
			{
				case BackgroundLayerType.DXF:
					return new BackgroundLayerInputDXFEditorModel(m_stringName, m_treeUserControlModel.BackgroundLayerDefinitionManager, m_npm, m_backgroundLayerUnit, m_applicationModel);
				case BackgroundLayerType.ShpLine:
					return new BackGroundLayerInputShpLineEditorModel(m_stringName, m_treeUserControlModel.BackgroundLayerDefinitionManager, m_npm, m_backgroundLayerUnit, m_applicationModel);
				case BackgroundLayerType.ShpPoint:
					return new BackGroundLayerInputShpPointEditorModel(m_stringName, m_treeUserControlModel.BackgroundLayerDefinitionManager, m_npm, m_backgroundLayerUnit, m_applicationModel);
				case BackgroundLayerType.ShpPolygon:
					return new BackGroundLayerInputShpPolygonEditorModel(m_stringName, m_treeUserControlModel.BackgroundLayerDefinitionManager, m_npm, m_backgroundLayerUnit, m_applicationModel);
				case BackgroundLayerType.Image:
					return new BackgroundLayerInputImageEditorModel(m_stringName, m_treeUserControlModel.BackgroundLayerDefinitionManager, m_npm, m_backgroundLayerUnit, m_applicationModel);
				case BackgroundLayerType.BingMap:
					return new BackGroundLayerInputBingMapEditorModel(m_treeUserControlModel.BingMapsBackgroundDefinition, m_npm,
						m_treeUserControlModel.LazyGlobalUserOptions, ApplicationModel.LicensedFeatureSet, ApplicationModel.Description.HelpFile);
				// Any type not listed falls back to the DXF editor rather than returning null.
				default:
					return new BackgroundLayerInputDXFEditorModel(m_stringName, m_treeUserControlModel.BackgroundLayerDefinitionManager, m_npm, m_backgroundLayerUnit, m_applicationModel);
			}
		}

		/// <summary>
		/// Returns an image-table editor only for Image layers with an editor model given;
		/// otherwise null.
		/// </summary>
		public BackgroundLayerImageTableEditorModel NewBackgroundLayerImageTableEditorModel(BackgroundLayerType abackgroundLayerType, BackgroundLayerDefinitionEditorModelBase abackgroundLayerDefinitionEditorModel)
		{
			if (abackgroundLayerType == BackgroundLayerType.Image && abackgroundLayerDefinitionEditorModel != null)
			{
				// A negative position means the selected node could not be matched, in which case
				// no editor is created.
				int position = GetCurrentlySelectedElementPosition(abackgroundLayerDefinitionEditorModel);
				if (position>=0) 
					return new BackgroundLayerImageTableEditorModel(m_stringName, ((IBackgroundLayerFileDefinitionData)m_treeUserControlModel.BackgroundLayerDefinitionManager.ElementAt(position)).BackgroundLayerImageManager, m_npm);
				else
					return null;
			}
			else
				return null;
		}

		/// <summary>
		/// Overload for callers that already know the position in the definition manager; a
		/// negative position yields null.
		/// </summary>
		public BackgroundLayerImageTableEditorModel NewBackgroundLayerImageTableEditorModel(BackgroundLayerType abackgroundLayerType, BackgroundLayerDefinitionEditorModelBase abackgroundLayerDefinitionEditorModel, int position)
		{
			if (abackgroundLayerType == BackgroundLayerType.Image && abackgroundLayerDefinitionEditorModel != null && position >=0)
				return new BackgroundLayerImageTableEditorModel(m_stringName, ((IBackgroundLayerFileDefinitionData)m_treeUserControlModel.BackgroundLayerDefinitionManager.ElementAt(position)).BackgroundLayerImageManager, m_npm);
			else
				return null;
		}


        /// <summary>
        /// Adds a folder through the base AddElement path, then renames it with the next unused
        /// untitled name.
        /// </summary>
        public void AddFolder(BackgroundLayerTreeNodeModel parentNode, int backgroundLayerTreeNodeType)
        {
            // The rename that follows takes the last folder in the manager, so it relies on
            // AddElement having appended the new folder at the end.
            AddElement(parentNode, backgroundLayerTreeNodeType);
            ((BackgroundLayerFolderData)BackgroundLayerFolderDefinitionManager.Elements()[BackgroundLayerFolderDefinitionManager.Count - 1]).Label =
                BackgroundLayerFolderDefinitionManager.CalcNextUntitledName(TextManager.Current["hdca.BackgroundLayerTreeEditorModelAddFolderNextUntitledNameFolderWithTrailingSpace"]);
            // Resets the selected node's subtree so the new folder and its computed label appear.
            RefreshSelectedTreeNodeModel();
        }

		/// <summary>
		/// Copies the selected subtree to the clipboard: a depth-first walk collects every folder
		/// and file definition under the node, including the node itself, into fresh managers that
		/// are then serialized into a memory stream.
		/// </summary>
		public void CopyModel(BackgroundLayerTreeNodeModel nodeModel)
		{
			BackgroundLayerDefinitionManager backgroundLayerDefinitionManager =
				new BackgroundLayerDefinitionManager();
			BackgroundLayerFolderDefinitionManager backgroundLayerFolderDefinitionManager =
				new BackgroundLayerFolderDefinitionManager();

			Stack<BackgroundLayerTreeNodeModel> elements =
				new Stack<BackgroundLayerTreeNodeModel>();
			// Stack-based walk; children are pushed before the node is classified, so visiting
			// order is depth-first.
			elements.Push(nodeModel);
			while (elements.Count > 0)
			{
				BackgroundLayerTreeNodeModel node = elements.Pop();

				foreach (BackgroundLayerTreeNodeModel tnm in GetChildTreeNodeModels(node))
				{
					elements.Push(tnm);
				}

				// The Bing map node is left out of the copy even when its identifier is a file
				// definition.
				if (node.Identifier is BackgroundLayerFolderData)
				{
					BackgroundLayerFolderData bg =
						(BackgroundLayerFolderData)node.Identifier;
					backgroundLayerFolderDefinitionManager.Elements().Add(bg);
				}
				else if (node.Identifier is BackgroundLayerFileDefinitionData && !(node is BackgroundLayerBingMapTreeNodeModel))
				{
					BackgroundLayerFileDefinitionData bg =
						(BackgroundLayerFileDefinitionData)node.Identifier;
					backgroundLayerDefinitionManager.Elements().Add(bg);
				}
			}

			// The stream layout is a ProjectWise flag, then file definitions, then folders;
			// PasteModel reads the same three parts in this order.
			MemoryStream m = new MemoryStream();
			IStorageFileHeader header = new BinaryStorageFileHeaderBase("Background Layer Copy");
			BinaryWriter w = new BinaryWriter(m);
			IStorageBinaryWriteStream s = new BinaryStorageWriteStream(header, w);

			// The ProjectWise state of the current project is stored first so a paste into a
			// project with a different state can be refused.
			s.Write(((IProjectWiseAwareProject)((ProjectApplicationModelBase)m_applicationModel).ProjectManager.CurrentProject).InProjectWise);
			backgroundLayerDefinitionManager.Write(s);
			backgroundLayerFolderDefinitionManager.Write(s);

			// Flushes the writer so all buffered bytes are in the memory stream before it goes to
			// the clipboard.
			w.Flush();

			// The stream object itself is placed on the clipboard; PasteModel fetches it back by
			// the MemoryStream type.
			Clipboard.SetDataObject(m);
		}

		/// <summary>
		/// Pastes a copied subtree under the target: into the node itself when it is a folder,
		/// otherwise into the node's parent folder, rebuilding parent links and indexes while
		/// keeping the copied order.
		/// </summary>
		public void PasteModel(BackgroundLayerTreeNodeModel nodeModel)
		{
			// When the clipboard holds no MemoryStream, GetData gives null and the paste does
			// nothing.
			IDataObject iDataObject = Clipboard.GetDataObject();
			object oData = iDataObject.GetData(typeof(MemoryStream));
			if (oData != null)
			{
				MemoryStream m = (MemoryStream)oData;
				// Rewinds because the stream position is left at the end by the writer.
				m.Seek(0, SeekOrigin.Begin);
				BinaryReader r = new BinaryReader(m);
				IStorageFileHeader header = new BinaryStorageFileHeaderBase("Background Layer Paste");
				BinaryStorageReadStream s = new BinaryStorageReadStream(header, r);

				BackgroundLayerDefinitionManager backgroundLayerDefinitionManager =
					new BackgroundLayerDefinitionManager();
				BackgroundLayerFolderDefinitionManager backgroundLayerFolderDefinitionManager =
					new BackgroundLayerFolderDefinitionManager();

				// Any read failure, including a stream from another source, closes the reader and
				// abandons the paste without a message.
				bool validProject;
				try
				{
					// A ProjectWise flag different from the current project's raises a warning and
					// stops before any definition is read.
					validProject = s.ReadBoolean();
					if (validProject != ((IProjectWiseAwareProject)((ProjectApplicationModelBase)m_applicationModel).ProjectManager.CurrentProject).InProjectWise)
					{
						LibraryHelpers.MessageBoxLibrary.ShowWarning(TextManager.Current["BackgroundLayerCrossProjectWiseWarning"], TextManager.Current["backgroundLayerControlLabel"]);
						return;
					}

					// Each manager reads with its own current version number.
					backgroundLayerDefinitionManager.Read(s, backgroundLayerDefinitionManager.Version);
					backgroundLayerFolderDefinitionManager.Read(s, backgroundLayerFolderDefinitionManager.Version);
				}
				catch
				{
					r.Close();
					return;
				}

				// Maps each pasted folder's FolderID to its pasted children; elements whose
				// ParentID is not among the pasted folders become roots of the paste, such as the
				// copied node itself.
				Dictionary<int, List<BackgroundLayerBase>> elementsByParentId = new Dictionary<int, List<BackgroundLayerBase>>();
				List<BackgroundLayerBase> rootElements = new List<BackgroundLayerBase>();
				// All keys are created first so the second pass can tell pasted parents from
				// outside ones regardless of folder order.
				foreach (BackgroundLayerFolderData bg in backgroundLayerFolderDefinitionManager.Elements())
				{
					elementsByParentId.Add(bg.FolderID, new List<BackgroundLayerBase>());
				}
				// Folders whose parent was not copied go to rootElements.
				foreach (BackgroundLayerFolderData bg in backgroundLayerFolderDefinitionManager.Elements())
				{
					if (elementsByParentId.ContainsKey(bg.ParentID))
						elementsByParentId[bg.ParentID].Add(bg);
					else
						rootElements.Add(bg);
				}
				// File layers are grouped the same way as folders.
				foreach (BackgroundLayerFileDefinitionData bg in backgroundLayerDefinitionManager.Elements())
				{
					if (elementsByParentId.ContainsKey(bg.ParentID))
						elementsByParentId[bg.ParentID].Add(bg);
					else
						rootElements.Add(bg);
				}
				// Sorting by the copied Index restores the original sibling order before the stack
				// walk.
				foreach (List<BackgroundLayerBase> l in elementsByParentId.Values)
				{
					l.Sort((BackgroundLayerBase first, BackgroundLayerBase second) =>
					       {
						       return first.Index.CompareTo(second.Index);
					       });
				}

				// Destination folder: the target itself when it is a folder, else the folder its
				// ParentID names in the live manager.
				BackgroundLayerFolderData parent;
				if (nodeModel.Identifier is BackgroundLayerFolderData) parent = (BackgroundLayerFolderData)nodeModel.Identifier;
				else parent = BackgroundLayerFolderDefinitionManager.GetElementById(((BackgroundLayerBase)nodeModel.Identifier).ParentID);
				//Add elements to parent.
				Stack<BackgroundLayerBase> toWalk = new Stack<BackgroundLayerBase>();

				//Since I want to preserve ordering, I have to walk the list backwards.  
				//Stacks are first-in, last-out
				for (int i = rootElements.Count - 1; i >= 0; i--)
				{
					// Each root of the pasted subtree is re-parented to the destination folder
					// before being walked.
					BackgroundLayerBase bg = rootElements[i];
					bg.ParentID = parent.FolderID;
					toWalk.Push(bg);
				}

				// Pops one element at a time, adds it to the live managers, pushes its children
				// and appends it at the end of its parent's index range.
				while (toWalk.Count > 0)
				{
					BackgroundLayerBase bg = toWalk.Pop();
					BackgroundLayerFolderData bgParent;
					// Folders are added to the live folder manager and their children queued; file
					// layers go to the live file manager.
					if (bg is BackgroundLayerFolderData)
					{
						BackgroundLayerFolderData folder = (BackgroundLayerFolderData)bg;
						// The children list is looked up before Assimilate, by the FolderID the
						// folder had in the copied data.
						List<BackgroundLayerBase> children = elementsByParentId[folder.FolderID];
						// Count restarts at 0 because it is rebuilt as each pasted child is
						// appended below.
						folder.ElementCount = 0;
						BackgroundLayerFolderDefinitionManager.Assimilate(folder);

						//Since I want to preserve ordering, I have to walk the list backwards.  
						//Stacks are first-in, last-out
						for (int i = children.Count - 1; i >= 0; i--)
						{
							// Children are re-parented with the FolderID read after Assimilate, so
							// they follow the id the folder carries in the live manager.
							BackgroundLayerBase child = children[i];
							child.ParentID = folder.FolderID;
							toWalk.Push(child);
						}
					}
					else if (bg is BackgroundLayerFileDefinitionData)
					{
						// File layers have no children; they are added and then refreshed through
						// the user-control model.
						BackgroundLayerFileDefinitionData shape = (BackgroundLayerFileDefinitionData)bg;
						BackgroundLayerDefinitionManager.Assimilate(shape);

						// Refreshes the layer in the user-control model after it joins the live
						// definition manager.
						m_treeUserControlModel.RefreshBackgroundLayer(shape);
					}

					// Parent is found in the live manager, so it is either the destination folder
					// or a folder assimilated earlier in this walk.
					bgParent = BackgroundLayerFolderDefinitionManager.GetElementById(bg.ParentID);
					// Appends at the end: with a parent holding 3 elements, the pasted element
					// gets Index 3 and the count becomes 4.
					bg.Index = bgParent.ElementCount;
					bgParent.ElementCount++;

					//+CQ8562 - BackgroundLayer - Paste sets added shapefile layers to visible/not-active
					bg.Active = bg.Visible && bgParent.Active;
					//-CQ8562
				}

				// Rebuilds the whole tree because elements may have been added at several levels.
				RefreshTreeNodes();

				r.Close();
			}
		}

		#endregion // Construction

		#region Properties

		/// <summary>
		/// True only while RefreshTreeNodes(true) or the ProjectChanged handler runs; passed to the
		/// Bing map properties dialog.
		/// </summary>
		private bool IsOpening { get; set;}
		
		private IApplicationModel ApplicationModel
		{
			get { return m_applicationModel; }
		}

		/// <summary>
		/// Null when the application model is not a domain application model.
		/// </summary>
		private IDomainApplicationModel DomainApplicationModel
		{
			get { return ApplicationModel as IDomainApplicationModel; }
		}

		/// <summary>
		/// Null when the current project is not a graphical project.
		/// </summary>
		private IGraphicalProject GraphicalProject
		{
			get { return DomainApplicationModel.ProjectManager.CurrentProject as IGraphicalProject; }
		}

		private IDrawing Drawing
		{
			get { return GraphicalProject.Drawing; }
		}

		/// <summary>
		/// Node model for the Bing map layer, or null when none is shown; kept in step with the
		/// Bing definition's Active flag by GetRootTreeNodeModels.
		/// </summary>
		private ITreeNodeModel BingMapsTreeNodeModel
		{
			get;
			set;
		}

		#endregion // Properties

		#region ITreeEditorModel Members

		/// <summary>
		/// File nodes cannot be drop targets, and a virtual-maps node can be neither source nor
		/// target.
		/// </summary>
		public override bool AllowDrop(ITreeNodeModel asourceNodemodel,
			ITreeNodeModel atargetNodeModel)
		{
			//Don't drop onto file nodes
			if (atargetNodeModel.Type == (int)BackgroundLayerTreeNodeType.Node) return false;

			//Background Layers may not be dragged or dropped under Virtual Maps
			if (asourceNodemodel != null && asourceNodemodel.Identifier is IBackgroundLayerVirtualMapsDefinitionData) return false;
			if (atargetNodeModel != null && atargetNodeModel.Identifier is IBackgroundLayerVirtualMapsDefinitionData) return false;

			return true;
		}

		/// <summary>
		/// Only the root node is read-only here.
		/// </summary>
		public override bool AllowEdit(ITreeNodeModel anodeModel)
		{
			if (anodeModel.Type == (int)BackgroundLayerTreeNodeType.Root) return false;

			return true;
		}

		public override bool AllowNew(ITreeNodeModel aparentNodeModelOrNull)
		{
			//Background Layers may not be added under Virtual Maps
			if (aparentNodeModelOrNull != null && aparentNodeModelOrNull.Identifier is IBackgroundLayerVirtualMapsDefinitionData) return false;

			return true;
		}

		/// <summary>
		/// The root cannot be removed; RemoveElementBasic checks the same rule again.
		/// </summary>
		public override bool AllowRemove(ITreeNodeModel anodeModel)
		{
			if (anodeModel.Type == (int)BackgroundLayerTreeNodeType.Root)
				return false;

			return true;
		}

		/// <summary>
		/// Null and root nodes are refused; otherwise the node model's own AllowLabelEdit flag
		/// decides.
		/// </summary>
		public override bool AllowLabelEdit(ITreeNodeModel anodeModel)
		{
			if (anodeModel == null) return false;

			if (anodeModel.Type == (int)BackgroundLayerTreeNodeType.Root)
				return false;

			return ((BackgroundLayerTreeNodeModel)anodeModel).AllowLabelEdit;
		}

		public override bool SupportsCheckBoxes
		{
			get { return true; }
		}

		public override bool SupportsDragDrop
		{
			get { return true; }
		}

		#endregion

		#region ISupportsCommandItemToolStrip Members

		/// <summary>
		/// Get the number of outstanding commmits
		/// </summary>
		public override int Commit()
		{
			// Edits are written straight into the definition objects, so nothing is held back to
			// commit.
			return 0;
		}

		/// <summary>
		/// Always false, matching Commit reporting no outstanding changes.
		/// </summary>
		public override bool IsDirty
		{
			get { return false; }
		}

		public override string Label
		{
			get { return TextManager.Current["BackgroundLayerTreeEditorModel"]; }
		}

	    #endregion ISupportsCommandItemToolStrip Members

        /// <summary>
        /// Builds the "New" submenu; the Bing map entry appears only when a Bing definition exists
        /// and is not yet active, so at most one Bing layer can be added.
        /// </summary>
        public override ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull)
        {
            // Always add File CommandItem
            // Add Bing map CommandItem when not active
            // Add Group CommandItem
            ICompositeCommandItem newBackgroundLayer = new CompositeCommandItem(TextManager.Current["backgroundlayer_menuoption_new"]);

            newBackgroundLayer.CommandItems.Add(new CommandItem(TextManager.Current["backgroundlayer_menuoption_file"], new SimpleCommand(AddFile)));

			// Null or already active Bing definitions suppress the Bing map entry.
			if (m_treeUserControlModel.BingMapsBackgroundDefinition != null  && !m_treeUserControlModel.BingMapsBackgroundDefinition.Active)
	            newBackgroundLayer.CommandItems.Add(new CommandItem(TextManager.Current["backgroundlayer_menuoption_bingmap"], new SimpleCommand(AddBingMap)));

            // Separator
            newBackgroundLayer.CommandItems.Add(new CommandItem("-"));

            // Entry after the separator adds a folder under the selected node.
            newBackgroundLayer.CommandItems.Add(new CommandItem(TextManager.Current["backgroundlayer_menuoption_folder"], new SimpleCommand(AddGroup)));
             
            return newBackgroundLayer;
        }

        public override bool GetChecked(ITreeNodeModel anodeModel)
        {
            return ((BackgroundLayerTreeNodeModel)anodeModel).Checked;
        }

        public override ITreeNodeModel[] GetChildTreeNodeModels(ITreeNodeModel aparentNodeModel)
        {
            return ((BackgroundLayerTreeNodeModel)aparentNodeModel).GetChildren();
        }

		/// <summary>
		/// Returns the top-level nodes: the Bing map node, when present, followed by the root
		/// folder node.
		/// </summary>
		public override ITreeNodeModel[] GetRootTreeNodeModels()
		{
			ArrayList elements = new ArrayList();
			// Without a folder manager there is nothing to show, so an empty array is returned.
			if (BackgroundLayerFolderDefinitionManager == null) return new ITreeNodeModel[]{};
			BackgroundLayerTreeNodeModel root = null;
			//Create a Nominal Root if there is a problem
			if (BackgroundLayerFolderDefinitionManager.GetRootElement() == null)
			{
				// When no root folder exists, one is created in place so the tree always has a
				// root.
				int index = BackgroundLayerFolderDefinitionManager.Add();
				BackgroundLayerFolderData element = BackgroundLayerFolderDefinitionManager.ElementAt(index);
				// ParentID -2 differs from the -1 that marks children of the root.
				element.ParentID = -2;
				element.Label = TextManager.Current["hdca.BackgroundLayerTreeEditorModelRootTreeNodeModelLabelBackgroundLayers"];
				root = new BackgroundLayerRootTreeNodeModel(element, TextManager.Current["hdca.BackgroundLayerTreeEditorModelRootTreeNodeModelLabelBackgroundLayers"], BackgroundLayerFolderDefinitionManager, BackgroundLayerDefinitionManager);
				element.Expanded = true;
				element.Visible = true;
				element.Active = true;
				// The new root's count is set to the number of file layers currently in the file
				// manager.
				element.ElementCount = BackgroundLayerDefinitionManager.Count;
			}
			else
			{
				root = new BackgroundLayerRootTreeNodeModel(BackgroundLayerFolderDefinitionManager.GetRootElement(), TextManager.Current["hdca.BackgroundLayerTreeEditorModelRootTreeNodeModelLabelBackgroundLayers"],
															BackgroundLayerFolderDefinitionManager, BackgroundLayerDefinitionManager);
			}

			// Creates the Bing node when the definition is active and no node exists, and drops it
			// when the definition is gone or inactive.
			if (BingMapsTreeNodeModel == null && m_treeUserControlModel.BingMapsBackgroundDefinition!= null &&
				m_treeUserControlModel.BingMapsBackgroundDefinition.Active)
			{
				BingMapsTreeNodeModel = NewBingMapTreeNodeModel();
			}
			else if (BingMapsTreeNodeModel != null && 
				(m_treeUserControlModel.BingMapsBackgroundDefinition == null ||
				 !m_treeUserControlModel.BingMapsBackgroundDefinition.Active))
			{
				BingMapsTreeNodeModel = null;
			}

			// Bing node is listed first, ahead of the root.
			if (BingMapsTreeNodeModel != null) elements.Add(BingMapsTreeNodeModel);

			// The root node is always the last element of the returned array.
			elements.Add(root);

			return (ITreeNodeModel[])elements.ToArray(typeof(ITreeNodeModel));
		}

		public override bool GetHasChildren(ITreeNodeModel anodeModel)
		{
			return ((BackgroundLayerTreeNodeModel)anodeModel).HasChildren;
		}

		public override int GetIndexOfImage(ITreeNodeModel anodeModel)
		{
			return m_treeUserControlModel.GetImageIndex((BackgroundLayerTreeNodeModel)anodeModel);
		}

		public override bool GetInitiallyExpanded(ITreeNodeModel anodeModel)
		{
			return ((BackgroundLayerTreeNodeModel)anodeModel).Expanded;
		}

		public override string GetLabel(ITreeNodeModel anodeModel)
		{
			if (anodeModel != null)
			{
				return ((BackgroundLayerTreeNodeModel)anodeModel).Label;
			}
			else
			{
				return string.Empty;
			}
		}

		protected override bool SetLabelBasic(ITreeNodeModel anodeModel, string alabel)
		{
			if (anodeModel != null)
			{
				((BackgroundLayerTreeNodeModel)anodeModel).Label = alabel;
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Builds the path from the root down by walking Parent links: for root, then folder A,
		/// then file B, the result is [root, A, B].
		/// </summary>
		public override ITreeNodeModel[] GetNodeModelPathBasic(ITreeNodeModel anodeModel)
		{
			ArrayList path = new ArrayList();

			BackgroundLayerTreeNodeModel node = (BackgroundLayerTreeNodeModel)anodeModel;
			while (node != null)
			{
				// Inserting at the front reverses the upward walk into root-first order.
				path.Insert(0, node);
				node = node.Parent;
			}

			return (ITreeNodeModel[])path.ToArray(typeof(ITreeNodeModel));
		}

		public override void SetExpanded(ITreeNodeModel anodeModel, bool aboolexpanded)
		{
			((BackgroundLayerTreeNodeModel)anodeModel).Expanded = aboolexpanded;
		}

		public void RefreshTreeNodes()
		{
			RefreshTreeNodes(false);
		}

		/// <summary>
		/// Rebuilds the full tree, with IsOpening holding the given value during the rebuild.
		/// </summary>
		public void RefreshTreeNodes(bool isOpening)
		{
			// Handlers reached during the reset read IsOpening through CreateNodeModelForBingMap.
			IsOpening = isOpening;
			try
			{
				// The whole tree is rebuilt: the tree view takes an empty path as the whole tree
				// only with Reset (an empty path with All names no node).
				OnTreeNodeChanged(new ITreeNodeModel[] {}, TreeNodeChangedType.Reset);
			}
			finally
			{
				// Reset in finally so an exception during the rebuild cannot leave IsOpening set.
				IsOpening = false;
			}
		}

        // This is used to notify childern that the resetItem has changed.  I don't
        // think the Children should know there is a Label.  They should have an
        // event available to register for if they are interested in being notified.
        public void NotifyTreeNodeAdded(ITreeNodeModel aselectedNode)
        {
            // Announces the new node under its parent's path, then selects it unless it is null.
            OnTreeNodeAdded(base.GetNodeModelPath(((BackgroundLayerTreeNodeModel)aselectedNode).Parent), aselectedNode);
            if (aselectedNode != null)
                base.SelectedNodeModel = aselectedNode;
        }

        // This is used to notify childern that the resetItem has changed.  I don't
        // think the Children should know there is a Label.  They should have an
        // event available to register for if they are interested in being notified.
        public void NotifyImagesUpdated(ITreeNodeModel aselectedNode)
        {
            OnTreeNodeChanged(base.GetNodeModelPath(aselectedNode), TreeNodeChangedType.ImageChanged);
        }

        // This is used to notify childern that the resetItem has changed.  I don't
        // think the Children should know there is a Label.  They should have an
        // event available to register for if they are interested in being notified.
        public void NotifyImagesUpdatedRecursive(ITreeNodeModel aselectedNode)
        {
            // Notifies this node first and then each descendant depth-first, one ImageChanged per
            // node.
            OnTreeNodeChanged(base.GetNodeModelPath(aselectedNode), TreeNodeChangedType.ImageChanged);
            ITreeNodeModel[] childs = GetChildTreeNodeModels(aselectedNode);
            if (childs != null)
            {
                for (int i = 0; i < childs.Length; i++)
                {
                    NotifyImagesUpdatedRecursive(childs[i]);
                }
            }
        }

        // This is used to notify childern that the resetItem has changed.  I don't
        // think the Children should know there is a Label.  They should have an
        // event available to register for if they are interested in being notified.
        public void NotifyTreeNodeExpanded(ITreeNodeModel aselectedNode)
        {
            OnTreeNodeChanged(base.GetNodeModelPath((BackgroundLayerTreeNodeModel)aselectedNode), TreeNodeChangedType.ImageChanged);
        }

		/// <summary>
		/// Forwards the virtual maps object to BackgroundLayerVirtualMapReset subscribers, if any.
		/// </summary>
		public void NotifyVirtualMapReset(IVirtualMaps virtualmaps)
		{
			if (BackgroundLayerVirtualMapReset != null) 
				BackgroundLayerVirtualMapReset(virtualmaps);
		}

		//expand tree nodes
		public void ExpandAll()
		{
			// Sets the flag on every folder definition; the tree reads it back through
			// GetInitiallyExpanded on the reset that follows.
			for (int i = 0; i < BackgroundLayerFolderDefinitionManager.Count; i++) 
			{
				BackgroundLayerFolderDefinitionManager.ElementAt(i).Expanded = true;
			}

			// Full reset so the view re-reads the expanded state of every folder.
			OnTreeNodeChanged(new ITreeNodeModel[] {}, TreeNodeChangedType.Reset);
		}
    
		/// <summary>
		/// Collapse all tree nodes.  An event is fired to notify that an operation has been completed.
		/// The name has been changed because there is an inherited collapse method in this object.
		/// </summary>
		public void CollapseAll()
		{
			for (int i = 0; i < BackgroundLayerFolderDefinitionManager.Count; i++) 
			{
				BackgroundLayerFolderDefinitionManager.ElementAt(i).Expanded = false;
			}

			OnTreeNodeChanged(new ITreeNodeModel[] {}, TreeNodeChangedType.Reset);
		}

		/// <summary>
		/// Notify event handlers that the selected element has changed properties displayed in the property browser
		/// </summary>
        public void NotifyResetItemsChanged()
        {
            // Re-raises the current selection so listeners reload the properties of the selected
            // element.
            OnTreeNodeSelectionChanged(SelectedNodeModel);
        }

        /// <summary>
        /// Shift background node.  This can be used for file and folder nodes only. 
        /// The sequence of node (definition id)doesn't change after shift.
        /// </summary>
        public void ShiftUpOrDown(ShiftType aShiftType)
        {
            // Kept so the same node can be reselected after the parent's subtree is reset.
            ITreeNodeModel selectedNodeModel = SelectedNodeModel;
            switch (SelectedNodeModel.Type)
            {
                case (int)BackgroundLayerTreeNodeType.Root:
                    return; //we don't support shift the root.
                case (int)BackgroundLayerTreeNodeType.Node:
                case (int)BackgroundLayerTreeNodeType.Folder:
                    if (SwapTheIndexofSibling(aShiftType))
                    {
                        //here we just need to update the tree nodes.
                        OnTreeNodeChanged(base.GetNodeModelPath(((BackgroundLayerTreeNodeModel)SelectedNodeModel).Parent), TreeNodeChangedType.Reset);
                        OnTreeNodeSelectionChanged(selectedNodeModel);
                    }
                    break;
                default:
                    break;
            }
        }

		/// <summary>
		/// Swaps Index with the adjacent sibling under the same parent, searching file layers first
		/// and then folders. For Up, the sibling at index+1 drops by one and the selected element
		/// rises by one: with the selection at 2, the sibling at 3 becomes 2 and the selection
		/// becomes 3. Down does the reverse with index-1. Returns false when no sibling holds that
		/// index.
		/// </summary>
		private bool SwapTheIndexofSibling(ShiftType aShiftType)
		{
			// Root or other node types give -1 for both parent id and index.
			int parentid = GetParentIdOfCurrentlySelectedItem();
			int index = GetCurrentlySelectedElementIndex();
			//find the sibling element next to the selected one;
			for (int i = 0; i < BackgroundLayerDefinitionManager.Count; i++)
			{
				// Files and folders share one index sequence per parent, so a match may be found
				// in either manager.
				IBackgoundLayer backgoundLayer = BackgroundLayerDefinitionManager.ElementAt(i);
				if (aShiftType == ShiftType.Up)	{
					if (backgoundLayer.ParentID == parentid && backgoundLayer.Index == index + 1)
					{
						backgoundLayer.Index = backgoundLayer.Index - 1;
						ChangeTheIndexOfCurrentlySelectedElement(aShiftType);
						return true;
					}
				}
				else if (aShiftType == ShiftType.Down)
				{
					if (backgoundLayer.ParentID == parentid && backgoundLayer.Index == index - 1) 
					{
						backgoundLayer.Index = backgoundLayer.Index + 1;
						ChangeTheIndexOfCurrentlySelectedElement(aShiftType);
						return true;
					}
				}
			}
			//find the sibling folder element next to the selected one;
			for (int i = 0; i < BackgroundLayerFolderDefinitionManager.Count; i ++)
			{
				BackgroundLayerFolderData backgroundLayerFolder = BackgroundLayerFolderDefinitionManager.ElementAt(i);
				if (aShiftType == ShiftType.Up)
				{
					if (backgroundLayerFolder.ParentID == parentid && backgroundLayerFolder.Index == index + 1) 
					{
						backgroundLayerFolder.Index = backgroundLayerFolder.Index - 1;
						ChangeTheIndexOfCurrentlySelectedElement(aShiftType);
						return true;
					}
				}
				else if (aShiftType == ShiftType.Down)
				{
					if (backgroundLayerFolder.ParentID == parentid && backgroundLayerFolder.Index == index - 1) 
					{
						backgroundLayerFolder.Index = backgroundLayerFolder.Index + 1;
						ChangeTheIndexOfCurrentlySelectedElement(aShiftType);
						return true;
					}
				}
			}
			// No neighbour at the edge of the sibling range, so nothing changes.
			return false;
		}

		/// <summary>
		/// Both file and folder identifiers are read through IBackgoundLayer; any other type yields
		/// -1.
		/// </summary>
		private int GetParentIdOfCurrentlySelectedItem()
		{
			if (SelectedNodeModel.Type == (int)BackgroundLayerTreeNodeType.Node)
			{
				return ((IBackgoundLayer)SelectedNodeModel.Identifier).ParentID;
			}
			else if (SelectedNodeModel.Type == (int)BackgroundLayerTreeNodeType.Folder)
			{
				return ((IBackgoundLayer)SelectedNodeModel.Identifier).ParentID;
			}
			else
			{
				return -1;
			}
		}

		/// <summary>
		/// Index within the parent's sibling sequence, or -1 for other node types.
		/// </summary>
		private int GetCurrentlySelectedElementIndex()
		{
			if (SelectedNodeModel.Type == (int)BackgroundLayerTreeNodeType.Node)
			{
				return ((IBackgoundLayer)SelectedNodeModel.Identifier).Index;
			}
			else if (SelectedNodeModel.Type == (int)BackgroundLayerTreeNodeType.Folder)
			{
				return ((IBackgoundLayer)SelectedNodeModel.Identifier).Index;
			}
			else
			{
				return -1;
			}
		}

		/// <summary>
		/// For a file node, searches the given editor model's definition list for the selected
		/// layer's Id and returns its list position. For a folder node, returns the folder's Index.
		/// Gives -1 when nothing matches or for other node types.
		/// </summary>
		private int GetCurrentlySelectedElementPosition(BackgroundLayerDefinitionEditorModelBase abackgroundLayerDefinitionEditorModel)
		{	
			if (SelectedNodeModel.Type == (int)BackgroundLayerTreeNodeType.Node)
			{
				// Matching is by Id, so the position is found even when the list holds other
				// definition objects.
				int id = ((IBackgroundLayerFileDefinitionData)SelectedNodeModel.Identifier).Id;
				IList definitionList =  abackgroundLayerDefinitionEditorModel.BackgroundLayerDefinitionManager.Elements();
				for (int i = 0; i < definitionList.Count; i ++)
				{
					IBackgroundLayerFileDefinitionData layerDefinition = definitionList[i] as IBackgroundLayerFileDefinitionData;
					if (layerDefinition != null && layerDefinition.Id == id)
						return i;				
				}
			}
			else if (SelectedNodeModel.Type == (int)BackgroundLayerTreeNodeType.Folder)
			{
				return ((BackgroundLayerFolderData)SelectedNodeModel.Identifier).Index;
			}
			return -1;		
		}

		/// <summary>
		/// Second half of the swap in SwapTheIndexofSibling: moves the selected element one index
		/// in the shift direction after its neighbour moved the opposite way.
		/// </summary>
		private void ChangeTheIndexOfCurrentlySelectedElement(ShiftType aShiftType)	{
			if (SelectedNodeModel.Type == (int)BackgroundLayerTreeNodeType.Node)
			{
				if (aShiftType == ShiftType.Up) ((IBackgoundLayer)SelectedNodeModel.Identifier).Index++;
				else ((IBackgoundLayer)SelectedNodeModel.Identifier).Index--;
			}
			else if (SelectedNodeModel.Type == (int)BackgroundLayerTreeNodeType.Folder)
			{
				if (aShiftType == ShiftType.Up) ((BackgroundLayerFolderData)SelectedNodeModel.Identifier).Index += 1;
				else ((BackgroundLayerFolderData)SelectedNodeModel.Identifier).Index -= 1;
			}
		}

		/// <summary>
		/// Creates the definition for a new child and returns its node model, or null when nothing
		/// was created; new elements inherit the parent's Visible and Active flags and are appended
		/// at the end of the parent's index range.
		/// </summary>
		protected override ITreeNodeModel AddElementBasic(ITreeNodeModel aparentNodeModel, int atype)
		{
			ITreeNodeModel nodeModel = null;
			if (atype == (int)BackgroundLayerTreeNodeType.Node)
			{
				// Filled by OpenShapeFile with where the new definition sits in the file manager.
				int position = 0;
				// OpenShapeFile returning false means no file was added, so the method returns
				// null.
				if (m_treeUserControlModel.OpenShapeFile(aparentNodeModel, atype, ref position))
				{
					BackgroundLayerFileDefinitionData fileDefinition = (BackgroundLayerFileDefinitionData)m_treeUserControlModel.BackgroundLayerDefinitionManager.ElementAt(position);
					BackgroundLayerFolderData parentFolder = (BackgroundLayerFolderData)aparentNodeModel.Identifier;
					// Inherits state from the parent folder, which this cast requires the parent
					// node's identifier to be.
					fileDefinition.Active = parentFolder.Active;
					fileDefinition.Visible = parentFolder.Visible;
					// Appended last: a parent with 2 children gives Index 2 and a count of 3.
					fileDefinition.Index = parentFolder.ElementCount;
					parentFolder.ElementCount = fileDefinition.Index + 1;

					// BackgroundLayerAdded subscribers can reject the layer through
					// args.Successful.
					BackgroundLayerChangedEventArgs args = new BackgroundLayerChangedEventArgs(fileDefinition);
					if (BackgroundLayerAdded != null) BackgroundLayerAdded(args);
					// On acceptance a file node is built over the definition.
					if (args.Successful)
					{
						nodeModel = new BackgroundLayerFileTreeNodeModel(fileDefinition, (BackgroundLayerTreeNodeModel)aparentNodeModel, fileDefinition.Label, m_treeUserControlModel.BackgroundLayerDefinitionManager);
					}
					else
					{
						// Rejection undoes the count change and deletes the definition that was
						// just created.
						parentFolder.ElementCount--;
						m_treeUserControlModel.BackgroundLayerDefinitionManager.Delete(position);
						nodeModel = null;
					}
				}
			}
			else if (atype == (int)BackgroundLayerTreeNodeType.Folder)
			{
				// New folder is appended to the folder manager; its index there is used to fetch
				// it.
				int index = m_treeUserControlModel.BackgroundLayerFolderDefinitionManager.Add();
				BackgroundLayerFolderData folder = m_treeUserControlModel.BackgroundLayerFolderDefinitionManager.ElementAt(index);
				folder.Label = TextManager.Current["hdca.BackgroundLayerTreeEditorModelFolderElementLabel"];
				// Children of the root carry ParentID -1; under a folder they carry that folder's
				// FolderID.
				if (aparentNodeModel.Type == (int)BackgroundLayerTreeNodeType.Root)
					folder.ParentID = -1;
				else if (aparentNodeModel.Type == (int)BackgroundLayerTreeNodeType.Folder)
					folder.ParentID = ((BackgroundLayerFolderData)aparentNodeModel.Identifier).FolderID;

				// Root and folders both have a BackgroundLayerFolderData identifier, so this cast
				// holds for either parent type.
				BackgroundLayerFolderData parentFolder = (BackgroundLayerFolderData)aparentNodeModel.Identifier;
				folder.Active = parentFolder.Active;
				folder.Visible = parentFolder.Visible;
				// Appended last, as with files.
				folder.Index = parentFolder.ElementCount;
				parentFolder.ElementCount = folder.Index + 1;
				nodeModel = new BackgroundLayerFolderTreeNodeModel(folder, (BackgroundLayerTreeNodeModel)aparentNodeModel, folder.Label,
					m_treeUserControlModel.BackgroundLayerFolderDefinitionManager, m_treeUserControlModel.BackgroundLayerDefinitionManager);
			}
			else if (atype == (int)BackgroundLayerTreeNodeType.VirtualMaps)
			{
				// Opens the Bing map properties dialog and returns null; the Bing node is added
				// later through the BingMapAdded handler.
				nodeModel = CreateNodeModelForBingMap(aparentNodeModel, true);
			}

			// Marks the project dirty on every path through this method.
			m_treeUserControlModel.MakeCurrentProjectDirty();
			return nodeModel;
		}

		/// <summary>
		/// Moves a file or folder under a target folder: closes the gap in its old sibling
		/// sequence, appends it to the target's range, recomputes its flags and resets both the old
		/// and new parent subtrees.
		/// </summary>
		protected override void DropElementBasic(ITreeNodeModel asourceNodeModel, ITreeNodeModel atargetNodeModel)
		{
			BackgroundLayerTreeNodeModel sourceNodeModel = (BackgroundLayerTreeNodeModel)asourceNodeModel;
			BackgroundLayerTreeNodeModel targetNodeModel = (BackgroundLayerTreeNodeModel)atargetNodeModel;
			BackgroundLayerTreeNodeModel oldParentNodeModel = sourceNodeModel.Parent;

			// Drops onto file nodes are ignored here as well as in AllowDrop.
			if (atargetNodeModel.Type == (int)BackgroundLayerTreeNodeType.Node) return;

			// Files and folders follow the same steps; folders also pass the new Active state down
			// to their descendants.
			if (asourceNodeModel.Type == (int)BackgroundLayerTreeNodeType.Node)
			{
				// Must run before Parent is reassigned, since it renumbers the siblings under the
				// current parent.
				ReorderTheIndexOfSiblings(asourceNodeModel);
				IBackgoundLayer layer = (IBackgoundLayer)asourceNodeModel.Identifier;
				BackgroundLayerFolderData targetFolder = (BackgroundLayerFolderData)atargetNodeModel.Identifier;
				if (atargetNodeModel.Type == (int)BackgroundLayerTreeNodeType.Folder)
					layer.ParentID = targetFolder.FolderID;
				else if (atargetNodeModel.Type == (int)BackgroundLayerTreeNodeType.Root)
					layer.ParentID = -1;

				// Appended last in the target.
				layer.Index = targetFolder.ElementCount;
				targetFolder.ElementCount += 1;
				// A visible target makes the layer visible; a hidden target leaves the layer's own
				// Visible value.
				if (targetFolder.Visible) layer.Visible = targetFolder.Visible;
				layer.Active = layer.Visible && targetFolder.Active;
			}
			else if (asourceNodeModel.Type == (int)BackgroundLayerTreeNodeType.Folder)
			{
				// Closes the gap among the old siblings while Parent still points at the old
				// parent.
				ReorderTheIndexOfSiblings(asourceNodeModel);
				BackgroundLayerFolderData sourceFolder = (BackgroundLayerFolderData)asourceNodeModel.Identifier;
				BackgroundLayerFolderData targetFolder = (BackgroundLayerFolderData)atargetNodeModel.Identifier;
				if (atargetNodeModel.Type == (int)BackgroundLayerTreeNodeType.Folder)
					sourceFolder.ParentID = targetFolder.FolderID;
				else if (atargetNodeModel.Type == (int)BackgroundLayerTreeNodeType.Root)
					sourceFolder.ParentID = -1;

				sourceFolder.Index = targetFolder.ElementCount;
				targetFolder.ElementCount += 1;
				if (targetFolder.Visible) sourceFolder.Visible = targetFolder.Visible;
				sourceFolder.Active = sourceFolder.Visible && targetFolder.Active;
				// Descendants keep their own Visible values but get Active recomputed against this
				// folder.
				UpdateVisibleStateRecursively(asourceNodeModel, sourceFolder.Visible);
			}

			// Parent changes only after the index bookkeeping, which reads the old parent.
			sourceNodeModel.Parent = targetNodeModel;
			// Both parent subtrees are reset so the node disappears from one and appears in the
			// other.
			OnTreeNodeChanged(base.GetNodeModelPath(oldParentNodeModel), TreeNodeChangedType.Reset);
			OnTreeNodeChanged(base.GetNodeModelPath(atargetNodeModel), TreeNodeChangedType.Reset);
			OnTreeNodeSelectionChanged(asourceNodeModel);
			m_treeUserControlModel.MakeCurrentProjectDirty();
		}

		protected override ITreeNodeModel[] GetParentNodeModelPath(ITreeNodeModel anodeModel)
		{
			return base.GetNodeModelPath(((BackgroundLayerTreeNodeModel)anodeModel).Parent);
		}

		/// <summary>
		/// Deletes the node and, for folders, everything under it; returns false for the root or
		/// when the user cancels the warning.
		/// </summary>
		protected override bool RemoveElementBasic(ITreeNodeModel anodeModel)
		{
			if (anodeModel.Type == (int)BackgroundLayerTreeNodeType.Root) return false;
			// The user can cancel here before anything is changed.
			if (!m_treeUserControlModel.ShowWarningBeforeDelete()) return false;

			// Position in the relevant manager, taken before any deletion shifts later elements.
			int index = GetElementIndex(anodeModel);
			if (anodeModel.Type == (int)BackgroundLayerTreeNodeType.Node)
			{
				ReorderTheIndexOfSiblings(anodeModel);
				IBackgroundLayerDefinitionData definition = m_treeUserControlModel.BackgroundLayerDefinitionManager.ElementAt(index);
				BackgroundLayerChangedEventArgs args = new BackgroundLayerChangedEventArgs(definition);
				// BackgroundLayerRemoved subscribers are told before the definition is deleted, so
				// it is still present when they handle it.
				if (BackgroundLayerRemoved != null) BackgroundLayerRemoved(args);
				m_treeUserControlModel.DeleteBackgroundFile(index);
			}
			else if (anodeModel.Type == (int)BackgroundLayerTreeNodeType.VirtualMaps)
			{
				((IBackgoundLayer)BingMapsTreeNodeModel.Identifier).Active = false;
				BingMapsTreeNodeModel = null;
			}
			else if (anodeModel.Type == (int)BackgroundLayerTreeNodeType.Folder)
			{
				ReorderTheIndexOfSiblings(anodeModel);
				RemoveElementRecursively(anodeModel);
				// The folder is deleted only after its descendants.
				m_treeUserControlModel.BackgroundLayerFolderDefinitionManager.Delete(index);
			}

			m_treeUserControlModel.MakeCurrentProjectDirty();
			return true;
		}

		/// <summary>
		/// Deletes all descendants depth-first, renumbering each one's siblings before deleting it.
		/// </summary>
		private void RemoveElementRecursively(ITreeNodeModel anodeModel)
		{
			ITreeNodeModel[] childs = GetChildTreeNodeModels(anodeModel);
			if (childs != null)
			{
				for (int i = 0; i < childs.Length; i++)
				{
					// Looked up by identity in the manager just before each deletion, since
					// earlier deletions shift positions.
					int index = GetElementIndex(childs[i]);
					if (childs[i].Type == (int)BackgroundLayerTreeNodeType.Node)
					{
						ReorderTheIndexOfSiblings(childs[i]);
						m_treeUserControlModel.DeleteBackgroundFile(index);
					}
					else if (childs[i].Type == (int)BackgroundLayerTreeNodeType.Folder)
					{
						ReorderTheIndexOfSiblings(childs[i]);
						RemoveElementRecursively(childs[i]);
						m_treeUserControlModel.BackgroundLayerFolderDefinitionManager.Delete(index);
					}
				}
			}
		}

		/// <summary>
		/// Removes the node from its parent's index sequence: the parent's count drops by one and
		/// every sibling above the node moves down. With siblings at 0, 1, 2, 3 and the node at 1,
		/// the ones at 2 and 3 become 1 and 2 and the count goes from 4 to 3.
		/// </summary>
		private void ReorderTheIndexOfSiblings(ITreeNodeModel anodeModel)
		{
			// Siblings under the root are found by ParentID -1.
			int parentId = -1;
			BackgroundLayerTreeNodeModel parentNodeModel = ((BackgroundLayerTreeNodeModel)anodeModel).Parent;
			if (parentNodeModel.Type == (int)BackgroundLayerTreeNodeType.Root)
			{
				parentId = -1;
			}
			else if (parentNodeModel.Type == (int)BackgroundLayerTreeNodeType.Folder)
			{
				parentId = ((BackgroundLayerFolderData)parentNodeModel.Identifier).FolderID;
			}
			((BackgroundLayerFolderData)parentNodeModel.Identifier).ElementCount -= 1;

			// The node's own Index is left unchanged; only siblings above it move.
			int index = GetIndexofTreeNodeModel(anodeModel);
			for (int i = 0; i < m_treeUserControlModel.BackgroundLayerDefinitionManager.Count; i++)
			{
				IBackgoundLayer backgoundLayer = m_treeUserControlModel.BackgroundLayerDefinitionManager.ElementAt(i);
				// Files and folders are scanned separately because they live in different
				// managers.
				if (backgoundLayer.ParentID == parentId && backgoundLayer.Index > index)
				{
					backgoundLayer.Index -= 1;
				}
			}
			for (int i = 0; i < m_treeUserControlModel.BackgroundLayerFolderDefinitionManager.Count; i++)
			{
				BackgroundLayerFolderData backgroundLayerFolder = m_treeUserControlModel.BackgroundLayerFolderDefinitionManager.ElementAt(i);
				if (backgroundLayerFolder.ParentID == parentId && backgroundLayerFolder.Index > index)
				{
					backgroundLayerFolder.Index -= 1;
				}
			}
		}

		/// <summary>
		/// Sibling index of a file or folder node, -1 otherwise.
		/// </summary>
		private int GetIndexofTreeNodeModel(ITreeNodeModel anodeModel)
		{
			if (anodeModel.Type == (int)BackgroundLayerTreeNodeType.Node)
				return ((IBackgoundLayer)anodeModel.Identifier).Index;
			else if (anodeModel.Type == (int)BackgroundLayerTreeNodeType.Folder)
				return ((BackgroundLayerFolderData)anodeModel.Identifier).Index;
			else
				return -1;
		}

		/// <summary>
		/// Position of the node's identifier in the file or folder manager, found by Equals; gives
		/// 0 when nothing matches or the node is neither a file nor a folder.
		/// </summary>
		public int GetElementIndex(ITreeNodeModel anodeModel)
		{
			if (anodeModel.Type == (int)BackgroundLayerTreeNodeType.Node)
			{
				for (int i = 0; i < m_treeUserControlModel.BackgroundLayerDefinitionManager.Count; i++)
				{
					if (((IBackgoundLayer)anodeModel.Identifier).Equals(m_treeUserControlModel.BackgroundLayerDefinitionManager.ElementAt(i)))
					{
						return i;
					}
				}
			}
			else if (anodeModel.Type == (int)BackgroundLayerTreeNodeType.Folder)
			{
				for (int i = 0; i < m_treeUserControlModel.BackgroundLayerFolderDefinitionManager.Count; i++)
				{
					if (((BackgroundLayerFolderData)anodeModel.Identifier).Equals(m_treeUserControlModel.BackgroundLayerFolderDefinitionManager.ElementAt(i)))
					{
						return i;
					}
				}
			}
			// 0 is also the position of the first element in either manager.
			return 0;
		}

		/// <summary>
		/// Applies a check-box change, recomputing Active as Visible and the parent's Active, and
		/// notifies the view of check and image changes.
		/// </summary>
		protected override void SetCheckedBasic(ITreeNodeModel anodeModel, bool aboolchecked)
		{
			// Drawing refresh is held off while flags change and restored on both exit paths.
			SuspendDrawing();
			if (anodeModel.Type == (int)BackgroundLayerTreeNodeType.Root)
			{
				BackgroundLayerFolderData rootFolder = (BackgroundLayerFolderData)anodeModel.Identifier;
				rootFolder.Visible = aboolchecked;
				rootFolder.Active = aboolchecked;
				UpdateVisibleStateRecursively(anodeModel, aboolchecked);
			}
			else if (anodeModel.Type == (int)BackgroundLayerTreeNodeType.Node)
			{
				BackgroundLayerFileDefinitionData fileDefinition = (BackgroundLayerFileDefinitionData)anodeModel.Identifier;
				// A file whose path is invalid cannot be toggled; drawing is resumed first so the
				// warning dialog runs with refresh enabled.
				if (!fileDefinition.IsFilePathValid)
				{
					ResumeDrawing();
					m_treeUserControlModel.ShowFilePathInValidWarning(fileDefinition);
					return;
				}
				fileDefinition.Visible = aboolchecked;
				// A file with no parent node takes Active straight from Visible.
				BackgroundLayerTreeNodeModel parentNodeModel = ((BackgroundLayerTreeNodeModel)anodeModel).Parent;
				if (parentNodeModel != null)
					fileDefinition.Active = fileDefinition.Visible && ((BackgroundLayerFolderData)parentNodeModel.Identifier).Active;
				else
					fileDefinition.Active = fileDefinition.Visible;
			}
			else if (anodeModel.Type == (int)BackgroundLayerTreeNodeType.VirtualMaps)
			{
				// Usage of the Bing layer is recorded only when it is switched on.
				if (aboolchecked) ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.BingBackgroundLayer);
				IBackgoundLayer bingLayer = (IBackgoundLayer)anodeModel.Identifier;
				bingLayer.Visible = aboolchecked;
				// The Bing layer stays active and only its visibility follows the check box.
				bingLayer.Active = true;
				if (BingMapsBackgroundDefinition != null)
				{
					// Virtual maps are initialized on first use rather than when the project
					// opens.
					if (!BingMapsBackgroundDefinition.VirtualMaps.IsInitialized)
						BingMapsBackgroundDefinition.VirtualMaps.Initialize();
				}
			}
			else if (anodeModel.Type == (int)BackgroundLayerTreeNodeType.Folder)
			{
				BackgroundLayerFolderData folder = (BackgroundLayerFolderData)anodeModel.Identifier;
				folder.Visible = aboolchecked;
				BackgroundLayerTreeNodeModel parentNodeModel = ((BackgroundLayerTreeNodeModel)anodeModel).Parent;
				if (parentNodeModel != null)
					folder.Active = folder.Visible && ((BackgroundLayerFolderData)parentNodeModel.Identifier).Active;
				else
					folder.Active = folder.Visible;
				// Descendants keep their check state; only their Active flags follow this folder.
				UpdateVisibleStateRecursively(anodeModel, aboolchecked);
			}

			// Both notifications are needed: one redraws the check box, the other the node image.
			OnTreeNodeChanged(base.GetNodeModelPath(anodeModel), TreeNodeChangedType.CheckChanged);
			OnTreeNodeChanged(base.GetNodeModelPath(anodeModel), TreeNodeChangedType.ImageChanged);
			ResumeDrawing();
		}

		/// <summary>
		/// Walks all descendants recomputing Active from each element's own Visible and its
		/// parent's Active, so a hidden folder deactivates everything under it while descendants'
		/// check states stay as they were.
		/// </summary>
		private void UpdateVisibleStateRecursively(ITreeNodeModel anodeModel, bool aboolchecked)
		{
			ITreeNodeModel[] childs = GetChildTreeNodeModels(anodeModel);
			if (childs != null)
			{
				for (int i = 0; i < childs.Length; i++)
				{
					// Each child's parent is read from the node model; with no parent, a folder's
					// Active falls back to its own Visible.
					BackgroundLayerTreeNodeModel parentNodeModel = ((BackgroundLayerTreeNodeModel)childs[i]).Parent;
					if (childs[i].Type == (int)BackgroundLayerTreeNodeType.Node)
					{
						BackgroundLayerFileDefinitionData fileDefinition = (BackgroundLayerFileDefinitionData)childs[i].Identifier;
						if (parentNodeModel != null)
							fileDefinition.Active = fileDefinition.Visible && ((BackgroundLayerFolderData)parentNodeModel.Identifier).Active;
						else
							fileDefinition.Active = ((BackgroundLayerFileDefinitionData)anodeModel.Identifier).Visible;
					}
					else if (childs[i].Type == (int)BackgroundLayerTreeNodeType.Folder)
					{
						BackgroundLayerFolderData folder = (BackgroundLayerFolderData)childs[i].Identifier;
						if (parentNodeModel != null)
							folder.Active = folder.Visible && ((BackgroundLayerFolderData)parentNodeModel.Identifier).Active;
						else
							folder.Active = folder.Visible;
						// Recursion runs after the folder's own Active is set, so its children see
						// the new value.
						UpdateVisibleStateRecursively(childs[i], aboolchecked);
					}

					OnTreeNodeChanged(base.GetNodeModelPath(childs[i]), TreeNodeChangedType.CheckChanged);
					OnTreeNodeChanged(base.GetNodeModelPath(childs[i]), TreeNodeChangedType.ImageChanged);
				}
			}
		}

		/// <summary>
		/// Only null or empty labels are rejected; no error text is set.
		/// </summary>
		protected override bool ValidateLabel(ITreeNodeModel anodeModel, string alabel, ref string aerror)
		{
			if (alabel != null && alabel.Length > 0)
				return true;
			else
				return false;
		}

		#region Commands

		/// <summary>
		/// Menu command: asks the user-control model to add a folder under the selected node.
		/// </summary>
		private void AddGroup()
		{
			m_treeUserControlModel.AddFolder((BackgroundLayerTreeNodeModel)base.SelectedNodeModel);
		}

		public void AddFile()
		{
			m_treeUserControlModel.ShowShapefileOpenDialog((BackgroundLayerTreeNodeModel)base.SelectedNodeModel);
		}

		public void AddBingMap()
		{
			m_treeUserControlModel.AddBingMap((BackgroundLayerTreeNodeModel)base.SelectedNodeModel);
		}

        #endregion Commands

        #region Public Helper Functions

		// This is used to notify children that the resetItem has changed.  I don't
		// think the Children should know there is a Label.  They should have an
		// event available to register for if they are interested in being notified.
		public void RefreshSelectedTreeNodeModel()
		{
			OnTreeNodeChanged(base.GetNodeModelPath(SelectedNodeModel),
				TreeNodeChangedType.Reset);
		}

        #endregion

        #region Private Helper Functions

        /// <summary>
        /// Live folder manager, read through the user-control model on each access.
        /// </summary>
        private BackgroundLayerFolderDefinitionManager BackgroundLayerFolderDefinitionManager
		{
            get
            {
                return m_treeUserControlModel.BackgroundLayerFolderDefinitionManager;
            }
		}

		private BackgroundLayerDefinitionManager BackgroundLayerDefinitionManager
		{
			get
			{
				return m_treeUserControlModel.BackgroundLayerDefinitionManager;
			}
		}

		/// <summary>
		/// Bing definition of the current graphical project, or null when there is none.
		/// </summary>
		private IBackgroundLayerBingMapsDefinitionData BingMapsBackgroundDefinition
		{
            get
            {
                if (GraphicalProject != null)
                    return GraphicalProject.BingMapsBackgroundDefinition;
                return null;
            }
		}

		#endregion Private Helper Functions

		#region Event Handling

		/// <summary>
		/// Loads every background layer file of the newly opened current project, attaches images
		/// or vector data sets and extents, then reports load failures grouped by error kind.
		/// </summary>
		private void ProjectEventChannel_ProjectOpened(object aobject, ProjectEventArgs apea)
		{
			// Events for projects other than the current one are ignored.
			if (apea.Project != apea.Project.ProjectManager.CurrentProject) return;

			// Editor models created after opening use the new project's numeric presentation.
			m_npm = apea.Project.NumericPresentationManager;

			BackgroundLayerDefinitionManager manager = ((GraphicalDomainProjectBase)apea.Project).BackgroundLayerManager;

			//As soon as the project opens, load up our background layers.
			IDictionary types = new Hashtable();

			// Wait cursor stays up through loading and the error messages, then the previous
			// cursor is restored.
			Cursor oldcursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			// Layers are processed from last to first.
			for (int i = manager.Count - 1; i >= 0; i--)
			{
				// Image layers load one bitmap each; other types load vector data sets and report
				// a load error code.
				BackgroundLayerType bgt = ((IBackgroundLayerShapefileDefinitionData)manager.Elements()[i]).BackgroundLayerType;
				if (bgt == BackgroundLayerType.Image)
				{
					m_treeUserControlModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.LoadBackgroundLayer, "Layer Type", Enum.GetName(typeof(BackgroundLayerType), bgt));
					IBitmap image;
					m_treeUserControlModel.LoadBackgroundFile((BackgroundLayerFileDefinitionData)manager.Elements()[i], out image);
					if (image != null)
					{
						((IBackgroundLayerFileDefinitionData)manager.Elements()[i]).Image = image;
						((IBackgroundLayerShapefileDefinitionData)manager.Elements()[i]).Extents =
							m_treeUserControlModel.GetExtents(((IBackgroundLayerFileDefinitionData)manager.Elements()[i]).BackgroundLayerImageManager, apea.Project as IGraphicalProject);
					}
				}
				else
				{
					IVectorFileDataSet[] vs;
					// The loader also returns the layer type, which overwrites bgt before it is
					// recorded for feature tracking.
					ShapeFileLoadErrorType error = m_treeUserControlModel.LoadBackgroundFile((BackgroundLayerFileDefinitionData)manager.Elements()[i], out vs, out bgt);
					m_treeUserControlModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.LoadBackgroundLayer, "Layer Type", Enum.GetName(typeof(BackgroundLayerType), bgt));
					// Failed file names are collected per error kind so each kind gives a single
					// message.
					if (error != ShapeFileLoadErrorType.NoError)
					{
						if (!types.Contains(error))
							types.Add(error, new StringCollection());
						((StringCollection)types[error]).Add(((BackgroundLayerFileDefinitionData)manager.Elements()[i]).Filename);
					}
					if (vs != null)
					{
						((IBackgroundLayerShapefileDefinitionData)manager.Elements()[i]).DataSets = vs;
						((IBackgroundLayerShapefileDefinitionData)manager.Elements()[i]).Extents =
							m_treeUserControlModel.GetExtents(vs, apea.Project as IGraphicalProject);
					}
				}

			}
			// One message per error kind, listing at most MAX_NUM_FILENAMES_IN_ERROR_MSG names.
			IDictionaryEnumerator en = types.GetEnumerator();
			while (en.MoveNext())
			{
				ShapeFileLoadErrorType error = (ShapeFileLoadErrorType)en.Key;
				StringCollection filenames = (StringCollection)en.Value;
				// An empty list is skipped, though lists are only created when a name is added.
				if (filenames.Count <= 0) continue;
				StringBuilder msg;
				// Missing files show only the file name; other errors show the full stored path.
				if (error == ShapeFileLoadErrorType.FilePathInvalid) msg = new StringBuilder(Path.GetFileName(filenames[0]));
				else msg = new StringBuilder(filenames[0]);
				// With 7 failed files the first 5 names are listed, and the "More" text gets the
				// remaining count 7 - 5 = 2.
				for (int i = 1; i < filenames.Count && i < MAX_NUM_FILENAMES_IN_ERROR_MSG; i++)
				{
					msg.Append('\n');
					if (error == ShapeFileLoadErrorType.FilePathInvalid) msg.Append(Path.GetFileName(filenames[i]));
					else msg.Append(filenames[i]);
				}
				// Error kinds other than these three produce no message.
				switch (error)
				{
					case ShapeFileLoadErrorType.FilePathInvalid:
						if (filenames.Count <= MAX_NUM_FILENAMES_IN_ERROR_MSG)
							MessageBox.Show(string.Format(CultureInfo.InvariantCulture, TextManager.Current["backgroundFilesDoNotExist"], msg.ToString()), TextManager.Current["errorLoadingBackgroundFiles"], MessageBoxButtons.OK, MessageBoxIcon.Information);
						else
							MessageBox.Show(string.Format(CultureInfo.InvariantCulture, TextManager.Current["backgroundFilesDoNotExistMore"], msg.ToString(), (filenames.Count-MAX_NUM_FILENAMES_IN_ERROR_MSG).ToString(CultureInfo.InvariantCulture)), TextManager.Current["errorLoadingBackgroundFiles"], MessageBoxButtons.OK, MessageBoxIcon.Information);
						break;
					case ShapeFileLoadErrorType.InvalidShapeFileDataSet:
						if (filenames.Count <= MAX_NUM_FILENAMES_IN_ERROR_MSG)
							MessageBox.Show(string.Format(CultureInfo.InvariantCulture, TextManager.Current["invalidFiles"], msg.ToString(), TextManager.Current["shapefiles"]), TextManager.Current["errorLoadingBackgroundFiles"], MessageBoxButtons.OK, MessageBoxIcon.Error);
						else
							MessageBox.Show(string.Format(CultureInfo.InvariantCulture, TextManager.Current["invalidFilesMore"], msg.ToString(), TextManager.Current["shapefiles"], (filenames.Count - MAX_NUM_FILENAMES_IN_ERROR_MSG).ToString(CultureInfo.InvariantCulture)), TextManager.Current["errorLoadingBackgroundFiles"], MessageBoxButtons.OK, MessageBoxIcon.Error);
						break;
					case ShapeFileLoadErrorType.InvalidDXFDataSet:
						if (filenames.Count <= MAX_NUM_FILENAMES_IN_ERROR_MSG)
							MessageBox.Show(string.Format(CultureInfo.InvariantCulture, TextManager.Current["invalidFiles"], msg.ToString(), TextManager.Current["cadFiles"]), TextManager.Current["errorLoadingBackgroundFiles"], MessageBoxButtons.OK, MessageBoxIcon.Error);
						else
							MessageBox.Show(string.Format(CultureInfo.InvariantCulture, TextManager.Current["invalidFilesMore"], msg.ToString(), TextManager.Current["cadFiles"], (filenames.Count - MAX_NUM_FILENAMES_IN_ERROR_MSG).ToString(CultureInfo.InvariantCulture)), TextManager.Current["errorLoadingBackgroundFiles"], MessageBoxButtons.OK, MessageBoxIcon.Error);
						break;
				}
			}
			// Restored only after all messages have been shown.
			Cursor.Current = oldcursor;

			// Bing usage is recorded when the layer opens both active and visible, and its refresh
			// event is forwarded while the project stays open.
			IBackgroundLayerBingMapsDefinitionData bingLayer = (apea.Project as IGraphicalProject).BingMapsBackgroundDefinition;
			if (bingLayer != null)
			{
				if (bingLayer.Active && bingLayer.Visible)
					ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.BingBackgroundLayer);
				// Removed again in the ProjectClosing handler.
				bingLayer.VirtualMaps.RefreshVirtualMapHandler += BackgroundLayerTreeEditorModel_RefreshVirtualMapHandler;
			}
		}
		
		/// <summary>
		/// Rebuilds the Bing node when an open project changes, with IsOpening set for the
		/// duration.
		/// </summary>
		void ProjectEventChannel_ProjectChanged(object aobject, ProjectEventArgs apea)
		{
			if (apea.Project != null && apea.Project.IsOpen)
			{
				IsOpening = true;
				try
				{
					BingMapsTreeNodeModel = NewBingMapTreeNodeModel();
				}
				finally
				{
					IsOpening = false;
				}
			}
		}
		
		/// <summary>
		/// Detaches the refresh handler attached in ProjectOpened.
		/// </summary>
		void ProjectEventChannel_ProjectClosing(object aobject, ProjectEventArgs apea)
		{
			IBackgroundLayerBingMapsDefinitionData bingLayer = (apea.Project as IGraphicalProject).BingMapsBackgroundDefinition;
			if (bingLayer != null)
			{
				bingLayer.VirtualMaps.RefreshVirtualMapHandler -= BackgroundLayerTreeEditorModel_RefreshVirtualMapHandler;
			}
		}

		#endregion // Event Handling

		/// <summary>
		/// Does nothing when no drawing is available.
		/// </summary>
		private void SuspendDrawing()
		{
			if (Drawing != null) Drawing.AllowRefresh = false;
		}

		private void ResumeDrawing()
		{
			if (Drawing != null) Drawing.AllowRefresh = true;
		}

		/// <summary>
		/// Uses the Bing definition of the current graphical project, whose label becomes the node
		/// text.
		/// </summary>
		ITreeNodeModel NewBingMapTreeNodeModel()
		{
			return new BackgroundLayerBingMapTreeNodeModel(BingMapsBackgroundDefinition, 
				BingMapsBackgroundDefinition.Label, m_treeUserControlModel.BackgroundLayerDefinitionManager);
		}

		/// <summary>
		/// Subscribes handlers for the dialog's outcome, then opens the Bing map properties dialog;
		/// the node is created later by the added handler, not by this method.
		/// </summary>
		ITreeNodeModel CreateNodeModelForBingMap(ITreeNodeModel aparentNodeModel, bool isAdding)
		{
			// On confirmation the Bing node is created, usage is recorded and the view is told a
			// node was added.
			m_treeUserControlModel.BingMapAdded += (object sender, EventArgs args) =>
			{
				BingMapsTreeNodeModel = NewBingMapTreeNodeModel();
				ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.BingBackgroundLayer);
				OnTreeNodeAdded(GetParentNodeModelPath(BingMapsTreeNodeModel), BingMapsTreeNodeModel);
			};
			// On cancel the node is cleared and the whole tree reset.
			m_treeUserControlModel.BingMapCancelled += (object sender, EventArgs args) =>
			{
				BingMapsTreeNodeModel = null;
				OnTreeNodeChanged(new ITreeNodeModel[] {}, TreeNodeChangedType.Reset);
			};

			m_treeUserControlModel.OpenBingMapProperties(IsOpening, isAdding, false);

			// Null tells the base class no node was added yet.
			return null;
		}

		/// <summary>
		/// Forwards the virtual maps refresh to BackgroundLayerVirtualMapRefresh subscribers, if
		/// any.
		/// </summary>
		private void BackgroundLayerTreeEditorModel_RefreshVirtualMapHandler()
		{
			if (BackgroundLayerVirtualMapRefresh != null) BackgroundLayerVirtualMapRefresh();
		}

		#region Delegates

		/// <summary>
		/// Raised for each new file layer before its node is created; subscribers decide through
		/// args.Successful whether it is kept.
		/// </summary>
		public event BackgroundLayerAddedDelegate BackgroundLayerAdded;

		/// <summary>
		/// Raised just before a file layer's definition is deleted.
		/// </summary>
		public event BackgroundLayerRemovedDelegate BackgroundLayerRemoved;

		/// <summary>
		/// Raised whenever the Bing virtual maps of the open project signal a refresh.
		/// </summary>
		public event BackgroundLayerVirtualMapRefreshDelegate BackgroundLayerVirtualMapRefresh;

		/// <summary>
		/// Raised by NotifyVirtualMapReset with the virtual maps to reset.
		/// </summary>
		public event BackgroundLayerVirtualMapResetDelegate BackgroundLayerVirtualMapReset;

		#endregion //Delegates
	}
}
