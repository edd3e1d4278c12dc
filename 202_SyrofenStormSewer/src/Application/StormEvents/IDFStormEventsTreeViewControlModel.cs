/*
 * Model behind the IDF storm events tree view. It lazily creates a tree editor model for the
 * element id given at construction and routes engineering-library work through that model, always
 * acting on the currently selected tree node: browsing, selecting, importing, exporting,
 * synchronizing and connecting. Library dialogs are shown modally over the application's owner
 * window, and their choices come back as object arrays or references. Export chains library
 * selection, an optional ProjectWise check-out and the export itself, turning known failures into
 * warnings. The class also serves as an IMessageHandler by forwarding warnings to the handler
 * passed in.
 */
using System;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.StormSewer.Application.EngineeringLibrary;
using Syrofen.StormSewer.EditorModel.StormEvents;
using Syrofen.StormSewer.Forms.EngineeringLibraries;

namespace Syrofen.StormSewer.Application.StormEvents
{
	public class IDFStormEventsTreeViewControlModel : SyrofenUserControlModel, IMessageHandler
	{
		#region Private Member Variables

		/// <summary>
		/// Created on first read of IDFStormEventsTreeViewEditorModel and released in Dispose.
		/// </summary>
		private IDFStormEventsTreeViewEditorModel m_editorModelIDFStormEvents;
		private IMessageHandler m_messageHandler;

		#endregion
		
		#region Constructors
		public IDFStormEventsTreeViewControlModel(IApplicationModel aapplicationModel, IMessageHandler messageHandler, int elementID)
			: base("IDFStormEventsTreeViewControlModel", aapplicationModel)
		{
			m_messageHandler = messageHandler;
			// Stored before any editor model exists, because the lazy getter passes it to the
			// factory.
			SelectedElementId = elementID;
		}
		#endregion

		#region IDisposable
		public override void Dispose()
		{

			// The editor model exists only if the property was read at least once.
			if (m_editorModelIDFStormEvents != null)
			{
				m_editorModelIDFStormEvents.Dispose();
			}

			// Cleared so the disposed instance is not kept; a later property read would build a
			// new one.
			m_editorModelIDFStormEvents = null;

			base.Dispose();
		}
		#endregion

		public void ShowWarning(string astringMessage)
		{
			MessageHandler.ShowWarning(astringMessage);
		}

		public void BrowseEngineeringLibrary()
		{
			// Browse-only dialog limited to storm event group libraries with library nodes; its
			// dialog result is not used.
			var model = new StormSewerEngineeringLibraryEditorFormModel(DomainApplicationModel,
				false,
				new[] { "StormEventGroupLibrary" },
				new[] { EngineeringLibraryExplorerTreeNodeType.Library },
				false);
			var form = new StormSewerEngineeringLibrariesForm(model);

			FormLibrary.ShowDialog(form, DomainApplicationModel.UserInterface.OwnerWindow, true);
		}

		/// <summary>
		/// Select an EngineeringLibrary and element (reference or folder) to import from or export to.
		/// </summary>
		/// <returns>Object array - [0] = EngineeringLibrary
		///							[1] = ITreeElement (either IEngineeringReference or IEngineeringFolder).
		///								This value will equal null if no reference/folder was selected.
		///							[2] = artifact - the currently selected engineering reference or folder in the projects tree view</returns>
		public object[] SelectEngineeringLibrary()
		{
			// The cast requires the selected node to be synchronizable. Only a storm event group
			// maps to a library type; any other element type passes an empty type string to the
			// overload.
			int elementID = ((ISynchronizableTreeNodeModel)SynchronizableTreeEditorModel.SelectedNodeModel).ElementID;
			int elementType = DomainDataSet.SupportElementTypeID(elementID);
			string engineeringLibraryType = string.Empty;

			switch ((SupportElementType)elementType)
			{
				case SupportElementType.StormEventGroup:
					engineeringLibraryType = "StormEventGroupLibrary";
					break;
			}

			return SelectEngineeringLibrary(engineeringLibraryType);

		}


		/// <summary>
		/// On OK, returns three items: the library, the selected element if it is an ITreeElement
		/// (otherwise null), and the label of the tree view's selected node. On any other result it
		/// returns an empty array. The form model is disposed in the finally block, whichever way
		/// the dialog ends.
		/// </summary>
		public object[] SelectEngineeringLibrary(string engineeringLibraryType)
		{


			var model = new StormSewerEngineeringLibraryEditorFormModel(DomainApplicationModel,
				true,
				engineeringLibraryType,
				new[] { EngineeringLibraryExplorerTreeNodeType.Library, EngineeringLibraryExplorerTreeNodeType.Folder },
				false);
			var form = new StormSewerEngineeringLibrariesForm(model);

			try
			{
				if (FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK)
				{
					return new object[] {
						form.SelectedEngineeringLibrary,
						(form.SelectedEngineeringElement is ITreeElement) ? form.SelectedEngineeringElement : null,
						IDFStormEventsTreeViewEditorModel.GetLabel(IDFStormEventsTreeViewEditorModel.SelectedNodeModel)
					};
				}
			}
			finally
			{
				model.Dispose();
			}

			// An empty array rather than null signals cancellation, so callers test Length.
			return new object[0];
		}

		public IEngineeringReference SelectEngineeringReference(string[] engineeringLibraryTypes)
		{
			// This form is built directly from the application model rather than from an editor
			// form model, and only reference nodes can be picked.
			var form = new StormSewerEngineeringLibrariesForm(DomainApplicationModel,
				true,
				engineeringLibraryTypes,
				new[] { EngineeringLibraryExplorerTreeNodeType.Reference },
				false);
			form.StartPosition = FormStartPosition.CenterParent;
			IEngineeringReference engineeringReference = null;

			// A value is returned only when the user confirmed and picked a reference; picking a
			// folder or library yields null.
			if (FormLibrary.ShowDialog(form, DomainApplicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK
				&& form.SelectedEngineeringElement is IEngineeringReference)
				engineeringReference = (IEngineeringReference)form.SelectedEngineeringElement;

			form.Dispose();
			return engineeringReference;
		}

		public void SynchronizeFromLibrary()
		{
			// Synchronizes the selected node; the cast throws if that node is not synchronizable.
			SynchronizableTreeEditorModel.SynchronizeFromLibrary((ISynchronizableTreeNodeModel)SynchronizableTreeEditorModel.SelectedNodeModel);
		}

		public void SynchronizeToLibrary()
		{
			SynchronizableTreeEditorModel.SynchronizeToLibrary(
				(ISynchronizableTreeNodeModel)SynchronizableTreeEditorModel.SelectedNodeModel);
		}

		public void ImportFromLibrary(IEngineeringReference reference)
		{
			SynchronizableTreeEditorModel.ImportFromLibrary(reference);
		}

		/// <summary>
		/// Exports the selected node and returns the Guid array produced by the tree editor model.
		/// </summary>
		public Guid[] ExportToLibrary(IEngineeringLibrary library, ITreeElement folder, string referenceLabel)
		{
			return SynchronizableTreeEditorModel.ExportToLibrary(
				(ISynchronizableTreeNodeModel)SynchronizableTreeEditorModel.SelectedNodeModel,
				library,
				folder,
				referenceLabel);
		}

		public void ExportToLibrary(ISynchronizableTreeNodeModel node,
						DialogResult exportStormEvents)
		{
			// The selection dialog decides everything here. A cancelled dialog returns an empty
			// array and the method does nothing.
			object[] objArray = SelectEngineeringLibrary();

			if (objArray != null && objArray.Length > 0 && objArray[0] != null)
			{
				var library = (IEngineeringLibrary)objArray[0];

				// check to see if the IEngineeringLibrary is in a state where we can export to it.  
				if (library.IsSourceAvailable())
				{
					try
					{
						// if project wise folder then check it out.
						if (library.IsInProjectWise == true)
						{
							var pwEngLibToCheckOut = (IProjectWiseEngineeringLibrary)library;
							if (pwEngLibToCheckOut.IsCheckedOut() != true)
							{
								pwEngLibToCheckOut.CheckOut();
							}
						}

						try
						{
							// Index meaning depends on length. With two items the label sits at
							// index 1 and no folder is given. With three items, for example
							// {library, folder, "Group A"}, the folder comes from index 1 when it
							// is an ITreeElement and "Group A" becomes the reference label.
							if (objArray != null && objArray.Length == 2 && objArray[0] != null)
							{
								var exportType = (string)objArray[1];
								ExportToLibrary(library, null, exportType);
							}
							else if (objArray != null && objArray.Length == 3 && objArray[0] != null)
							{
								var exportType = (string)objArray[2];
								ExportToLibrary(library,
									(objArray[1] is ITreeElement) ? (ITreeElement)objArray[1] : null,
									exportType);
							}
						}
						catch (NotSupportedException)
						{
							// The export reports a non-editable library through
							// NotSupportedException, which becomes this warning.
							MessageBoxLibrary.ShowWarning(TextManager.Current["hfwfc.libraryNotEditable"], ApplicationDescription.Label);
						}
						finally
						{
							// Runs after the export attempt whether it succeeded or threw.
							if (library != null)
								library.Dispose();
						}
					}
					catch (ProjectWiseFacade.ProjectWiseException ex)
					{
						// ProjectWise failures from check-out or export are shown using the
						// exception's friendly message.
						MessageBoxLibrary.ShowWarning(ex.FriendlyMessage, ApplicationDescription.Label);

					}
				}
			}
		}

		/// <summary>
		/// Pops up a dialog form that allows the user to select an engineering reference from an engineering library to use
		/// as a template for the current StormEventGroup
		/// </summary>
		/// <returns>the selected engineering reference or null if a reference wasn't selected</returns>
		public IEngineeringReference SelectEngineeringReferenceFromCurrentAsTemplate()
		{
			// The selected node's label is handed to the form.
			var label = IDFStormEventsTreeViewEditorModel.GetLabel(IDFStormEventsTreeViewEditorModel.SelectedNodeModel);
			var form = new EngineeringLibrariesForm(DomainApplicationModel,
				true,
				new[] { "StormEventGroupLibrary" },
				new[] { EngineeringLibraryExplorerTreeNodeType.Reference },
				label);
			form.StartPosition = FormStartPosition.CenterParent;
			FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow, false);
			IEngineeringReference engineeringReference = null;

			// Reads the form's DialogResult after the dialog closes; only an OK that picked a
			// reference yields a value.
			if (form.DialogResult == DialogResult.OK
				&& form.SelectedEngineeringElement is IEngineeringReference)
				engineeringReference = (IEngineeringReference)form.SelectedEngineeringElement;

			form.Dispose();

			return engineeringReference;

		}

		public void ConnectToLibrary(IEngineeringReference engReference)
		{
			// Links the selected node to the given reference; the cast throws if that node is not
			// synchronizable.
			IDFStormEventsTreeViewEditorModel.ConnectToLibrary((ISynchronizableTreeNodeModel)IDFStormEventsTreeViewEditorModel.SelectedNodeModel, engReference);
		}

        public void SelectNodeByID(int id)
        {
            // Ids below 1, and ids the data set does not contain, leave the selection unchanged.
            if (id < 1 || (id > 0 && !DomainDataSet.Exists(id)))
            {
                return;
            }

            var manager = DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);

            // Two-level search. Root nodes stand for storm event group types, and their children
            // carry element ids as Identifier. For example, id 42 is found among the children of
            // the root whose Type equals 42's StormEventGroupType value.
            var nodeModels = IDFStormEventsTreeViewEditorModel.GetRootTreeNodeModels();
            int groupType = (int)manager.SupportElementField("StormEventGroupType").GetValue(id);

            ITreeNodeModel group = null;
            for (int i = 0; i < nodeModels.Length; i++)
            {
                if (nodeModels[i].Type == (int)(StormEventGroupTypeEnum)manager.SupportElementField("StormEventGroupType").GetValue(id))
                {
                    group = nodeModels[i];
                    break;
                }
            }

            if (group != null)
            {
                var subModels = IDFStormEventsTreeViewEditorModel.GetChildTreeNodeModels(group);
                for (int i = 0; i < subModels.Length; i++)
                {
                    // Identifier is unboxed as int. When no child matches, the selection is left
                    // as it was.
                    if ((int)subModels[i].Identifier == id)
                    {
                        IDFStormEventsTreeViewEditorModel.SelectedNodeModel = subModels[i];
                        return;
                    }
                }
            }
        }

		#region Public Properties

		public IDFStormEventsTreeViewEditorModel IDFStormEventsTreeViewEditorModel
		{
			get
			{
				if (null == m_editorModelIDFStormEvents)
				{
					// The casts require a GraphicalApplicationModel whose factory is a
					// StormSewerEditorModelFactory. The model is built once for the constructor's
					// element id.
					m_editorModelIDFStormEvents = ((StormSewerEditorModelFactory)((GraphicalApplicationModel)ApplicationModel).EditorModelFactory).NewIDFStormEventsTreeViewEditorModel(SelectedElementId);
				}

				return m_editorModelIDFStormEvents;
			}
		}

		private IMessageHandler MessageHandler
		{
			get
			{
				return m_messageHandler;
			}
		}

		private IDomainDataSet DomainDataSet
		{
			get
			{
				return ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet;
			}
		}

		/// <summary>
		/// The same instance seen through the synchronizable interface, so sync, import and export
		/// act on the tree shown.
		/// </summary>
		private ISynchronizableTreeEditorModel SynchronizableTreeEditorModel
		{
			get
			{
				return IDFStormEventsTreeViewEditorModel;
			}
		}

		private ISupportElementManager StormEventGroupManager
		{
			get
			{
				return DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
			}
		}

		/// <summary>
		/// Set once in the constructor and read only when the editor model is first built.
		/// </summary>
		private int SelectedElementId
		{
			get;
			set;
		}

		#endregion
	}
}
