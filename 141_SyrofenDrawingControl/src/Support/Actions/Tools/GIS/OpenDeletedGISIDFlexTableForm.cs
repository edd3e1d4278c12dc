/*
 * Shows a modal grid of deleted GIS-ID records after a confirmation prompt, and ties its toolbar,
 * row menu and close handling back to the project and the drawing. ExecuteImpl records feature
 * usage, asks a stored-response question, defines a five-column table element on a
 * GISIDFlexTableManager, then stacks a DeletedGISIDTableEditorModel, a GISIDFlexTableEditorModel
 * and a DeletedGISIDFlexTableFormModel under an XtraReportFlexTableEditorForm shown as a dialog.
 * The row context menu reaches HandleRestoreElement through a menu Tag carrying the form and table
 * model, because that handler is an ordinary method with no access to ExecuteImpl's locals.
 * ShowWarning relies on the description and owner window cached by the constructor, and the action
 * also hands itself to the table model.
 */
using System;
using Syrofen.Framework.Support.Actions;
using Syrofen.Support.User;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Drawing.Control.Support.Tools.GIS;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.XtraReports.Forms;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Support.Support;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Application.Tools.GIS;
using Syrofen.Framework.Adapting;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Control.EditorModel.Tools.GIS;
using System.Drawing;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Domain;

namespace Syrofen.Drawing.Control.Support.Actions.Tools.GIS
{
    /// <summary>
    /// Class to handle the opening of our deleted GIS-ID form.
    /// </summary>
    public class OpenDeletedGISIDFlexTableForm : FeatureTrackingActionBase<bool, IQueryGraphicalApplicationState>, IMessageHandler 
    {
        /// <summary>
        /// Caches the application description and owner window here because ShowWarning receives no
        /// application state and must find both on the instance.
        /// </summary>
        public OpenDeletedGISIDFlexTableForm(IQueryGraphicalApplicationState queryApplicationState)
			: base("OpenDeletedGISIDFlexTableForm", queryApplicationState)
		{
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            Description = applicationModel.Description;
            OwnerWindow = applicationModel.UserInterface.OwnerWindow;
        }

        /// <summary>
        /// IMessageHandler custom overridden method used to display warnings.
        /// </summary>
        /// <param name="astringMessage">Warning message to display.</param>
        public void ShowWarning(string astringMessage)
        {
            // The owner is cast with 'as', so an owner object that is not an IWin32Window reaches
            // the message box as null; the caption is the application description's label.
            MessageBoxLibrary.ShowInfo(OwnerWindow as IWin32Window, astringMessage, Description.Label);
        }

        /// <summary>
        /// Returns false only when the user answers No to the prompt; otherwise it returns true
        /// once the dialog has closed, whatever was restored or removed.
        /// </summary>
        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            IDomainApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();
            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
            var parentFormUIModel = queryApplicationState.QueryUIAdapter<GraphicalParentFormUIModelBase>();
            ILicensedFeatureSet lfs = applicationModel.LicensedFeatureSet;
            // Usage is marked before the prompt, so a run that the user declines is still recorded
            // under this action's FeatureTrackingMark.
            lfs.FeatureTrackingMark(this.FeatureTrackingMark);

             // The prompt key and the Yes default are handed to the library's stored-response
             // handling; whatever result comes back, only No stops the action.
             DialogResult result = MessageBoxLibrary.ShowStoredResponseMessageBox(
                PromptKey.PreserveDeletedGISIDsQuestion,
                DialogResult.Yes,
                applicationModel.UserInterface.OwnerWindow as IWin32Window,
                TextManager.Current["Prompt_UseDeletedGISIDTable"],
                TextManager.Current["Prompt_UseDeletedGISIDTable_Caption"],
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button1,
                string.Empty, string.Empty);

            if (result == DialogResult.No)
            {
                return false;
            }

            // The wait cursor covers the building of the manager, models and form below.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            GISIDFlexTableManager gisidFlexTableManager = new GISIDFlexTableManager(project.DomainDataSet,
                                                                                    new FlexTableManagerStorageElement(
                                                                                        100008).FlexTableManagerCache,
                                                                                    false, true, new Version(1, 0, 0, 0));

            // Add returns the index of a new element, which ElementAt then fetches and the 'as'
            // cast narrows to FlexTableManagerElement for the table-type and column calls.
            int index = gisidFlexTableManager.Add();

            FlexTableManagerElement elem = gisidFlexTableManager.ElementAt(index) as FlexTableManagerElement;

            elem.SetTableType(0);

            // Five columns are collected in this order, each 15 wide with its field's label as
            // header: element ID, label, element type, GIS-ID count and the GIS-ID list.
            FlexTableColumnDefinitionCollection flexTableColumnDefinitions = new FlexTableColumnDefinitionCollection();

            IField field = project.DomainDataSet.FieldManager.ModelingElementField("ElementID", ModelingElementType.SystemAttribute, 0);
            FlexTableColumnDefinition colDef = new FlexTableColumnDefinition(field, 15, field.Label);
            flexTableColumnDefinitions.Add(colDef);
          
            field = project.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.SystemAttribute, 0);
            colDef = new FlexTableColumnDefinition(field, 15, field.Label);
            flexTableColumnDefinitions.Add(colDef);
            
            // The element-type column is not looked up by name; it wraps the ElementID field
            // together with the data set in a GISIDElementTypeField.
            field = new GISIDElementTypeField(project.DomainDataSet, project.DomainDataSet.FieldManager.ModelingElementField("ElementID", ModelingElementType.SystemAttribute, 0));
            colDef = new FlexTableColumnDefinition(field, 15, field.Label);
            flexTableColumnDefinitions.Add(colDef);
            
            field = project.DomainDataSet.FieldManager.ModelingElementField("HMIModelingElementGISIDsCount", ModelingElementType.SystemAttribute, 0);
            colDef = new FlexTableColumnDefinition(field, 15, field.Label);
            flexTableColumnDefinitions.Add(colDef);
            
            field = project.DomainDataSet.FieldManager.ModelingElementField("GISIDs", ModelingElementType.SystemAttribute, 0);
            colDef = new FlexTableColumnDefinition(field, 15, field.Label);
            flexTableColumnDefinitions.Add(colDef);
           
            // Stores the column list on the element, which is later given to the flex-table model,
            // the form model and the form's Tag.
            elem.SetSelectedFields(flexTableColumnDefinitions);

            // The table model gets its own new event channel and undo manager, apart from the
            // project's undo manager that the flex-table model receives below.
            DeletedGISIDTableEditorModel tableModel = new DeletedGISIDTableEditorModel("GISIDs", 
                0, project.NumericPresentationManager, 
                new DomainElementEventChannel(), new UndoManager(10), project, applicationModel, this, parentFormUIModel);

            // Row count snapshot taken before the form opens; FormClosed compares against it.
            // Example: 12 rows at open and 2 restored leaves 10 at close, so the project is made
            // dirty and its undo history reset.
            int startCount = tableModel.UnfilteredCount;

            // Joins the table model to the column element and to the application's scenario and
            // element event channels, with the form title taken from the text manager.
            GISIDFlexTableEditorModel flexTableModel = new GISIDFlexTableEditorModel(tableModel, elem,
                                                                                     applicationModel.ScenarioEventChannel,
                                                                                     new FlexTableDefinitionEventChannel(),
                                                                                     TextManager.Current["DeletedGISIDsFormTitle"],
                                                                                     project.NumericPresentationManager,
                                                                                     project.UndoManager,
                                                                                     applicationModel.DomainElementEventChannel,
                                                                                     project);

            // The layout controller supplies both the domain manager, cast with 'as' to
            // ISelectionSetInteraction, and the feature manager used by the form model and the
            // zoom handler.
            LayoutControllerBase layoutController = queryApplicationState.QueryLayoutController<LayoutControllerBase>();
            DeletedGISIDFlexTableFormModel formModel = new DeletedGISIDFlexTableFormModel(applicationModel, flexTableModel, new FlexTableDefinitionEventChannel(), layoutController.DomainManager as ISelectionSetInteraction, "81460", layoutController.FeatureManager, elem);
			// Zoom handler for a row's element: it builds a one-item selection keyed by the
			// element's type, selects it in the drawing, then centres on it at the current zoom so
			// the zoom level stays the same.
			ZoomToElementHandler zoomHandler = new ZoomToElementHandler(delegate(int id){
				// IDs below 1 are ignored, the same cutoff HandleRestoreElement applies when it
				// filters the grid selection.
				if (id < 1)
				{
					return;
				}

				int elementTypeId = project.DomainDataSet.DomainElementTypeID(id);
				SelectionSetItemCollection tempSelection = new SelectionSetItemCollection();
				tempSelection.Add(new SelectionSetItem(elementTypeId, new HmIDCollection(new int[] { id })));

				layoutController.FeatureManager.SelectElements(project, tempSelection, true);
				layoutController.FeatureManager.CenterOn(project, elementTypeId, id, layoutController.FeatureManager.GetCurrentZoom());
			});

            //we have to keep this as XtraReportFlexTableEditorForm instead of IFlexTableEditorForm to access the
            //custom methods DeleteSelectedItems() and HandleRestoreElements()
            XtraReportFlexTableEditorForm totalFlexTableForm = new XtraReportFlexTableEditorForm(formModel, zoomHandler);
			
            // Read-only setup: editing, relabelling, report drop-down, paste, selection-set
            // options, zoom-to and query filtering are all off; only unrestricted
            // select-from-drawing stays on.
            totalFlexTableForm.ShowInTaskbar = false;

            totalFlexTableForm.SupportsEdit = false;
            totalFlexTableForm.SupportsRelabel = false;
            totalFlexTableForm.SupportsReportDropDown = false;
            totalFlexTableForm.SupportsUnrestrictiveSelectFromDrawing = true;

            totalFlexTableForm.SupportsPasteFromClipboard = false;
            totalFlexTableForm.SupportsSelectionSetOptions = false;
            totalFlexTableForm.SupportsZoomTo = false;
            totalFlexTableForm.SupportsFilterByQuery = false;
            
            // Each row-menu request adds a fresh Restore item whose Tag holds the form at index 0
            // and the table model at index 1, the order HandleRestoreElement reads them back in.
            totalFlexTableForm.FlexGridRowMenuRequested += delegate(object aobject, FlexGridMenuEventArgs e) {
                TaggedMenuItem restoreItem = new TaggedMenuItem(TextManager.Current["GISIDCC_RestoreElement"], new EventHandler(HandleRestoreElement));
                restoreItem.Tag = new object[]{ totalFlexTableForm, tableModel };
                e.ContextMenu.MenuItems.Add(restoreItem);
            };            
            
            // The form's Tag holds the column element.
            totalFlexTableForm.Tag = elem;

            //Add Separator to the toolbar
            ToolBarButton toolbarButton = new ToolBarButton();
            toolbarButton.Style = ToolBarButtonStyle.Separator;
            // Both toolbar inserts go to index 0, so the Remove button inserted next ends up
            // first, with this separator right after it.
            totalFlexTableForm.FlexTableToolbar.Buttons.Insert(0, toolbarButton);
            
            //Add REMOVE button
            ToolBarButton removeButton = new ToolBarButton();
            removeButton.ToolTipText = TextManager.Current["DGISID_RemoveToolbarButton"];
            removeButton.Tag = "Remove";
            // Remove starts enabled only when the table has rows.
            removeButton.Enabled = tableModel.Count > 0;
            totalFlexTableForm.FlexTableToolbar.Buttons.Insert(0, removeButton);
            // Buttons are told apart by their Tag string; only "Remove" is handled, and any other
            // button click does nothing here.
            totalFlexTableForm.FlexTableToolbar.ButtonClick += delegate(object sender, ToolBarButtonClickEventArgs e)
            {
                string tag = (string)e.Button.Tag;                
                switch (tag)
                {                   
                    case "Remove":
                        totalFlexTableForm.DeleteSelectedItems();
                        break;               
                }
            };
            // After any item change the Remove button follows the row count alone.
            tableModel.ItemsChanged += delegate(object aobject, ItemsChangedEventArgs ice) {
                removeButton.Enabled = tableModel.Count > 0;
            };
            // A position change also needs a current row: with 3 rows and position -1 the button
            // is disabled, with position 0 it is enabled.
            tableModel.PositionChanged += delegate(object aobject, PositionEventArgs apea) {
                removeButton.Enabled = (tableModel.Count > 0) && (apea.Position > -1);
            };
            
            // Runs once the form loads, so the icons and toolbar images go onto the form's real
            // toolbar image list.
            totalFlexTableForm.Load += delegate(object sender, EventArgs e)
            {
                totalFlexTableForm.Icon = GraphicResourceManager.Current["dgisidtable"] as Icon;
                totalFlexTableForm.FlexTableToolbar.ImageList.Images.Add(GraphicResourceManager.Current["delete"] as System.Drawing.Icon);
                // The delete icon was just appended, so its index is the list's count minus one;
                // this line must come after the Add.
                removeButton.ImageIndex = totalFlexTableForm.FlexTableToolbar.ImageList.Images.Count - 1;

                // hide the separator images that show up on the toolbar
                totalFlexTableForm.toolBarButtonSep1.Visible = false;
                totalFlexTableForm.toolBarButtonSep2.Visible = false;
                totalFlexTableForm.toolBarButtonSep3.Visible = false;
                totalFlexTableForm.toolBarButtonSep4.Visible = false;

                //form size
                FormSettingsStorageElement formSettings = formModel.LoadFormSettings();
                // Saved size and location are applied only when the stored height is not 0; with a
                // height of 0 the form keeps its default size and position.
                if (formSettings.Height != default(int))
                {
                    totalFlexTableForm.Size = new Size(formSettings.Width, formSettings.Height);
                    totalFlexTableForm.Location = new Point(formSettings.Left, formSettings.Top);
                }

                // Query-based filtering is switched off here as well, matching
                // SupportsFilterByQuery set before the form was shown.
                totalFlexTableForm.AllowQueryBasedFiltering = false;
            };
            totalFlexTableForm.FormClosed += delegate(object sender, FormClosedEventArgs e)
            {
                // The drawing is synchronised, with a progress form, only when the table model
                // still holds selection-set items at close.
                if (tableModel.SelectionSetItems.Count > 0)
                {
                    applicationModel.GetActionFactory<GraphicalActionFactory>().GetSynchronizeDrawingAction(
                        new ProgressIndicatorForm(true, applicationModel.UserInterface.OwnerWindow)).Execute();                    
                }

                // Only the row count is compared, against the snapshot taken at open.
                if (tableModel.Count != startCount)
                {
                    //Make project dirty so we can prompt for save if needed.
                    ((ProjectBase)project).MakeDirty();

                    //Undo of actions for this form not allowed
                    project.UndoManager.Reset();
                }

                //form size
                formModel.SaveFormSettings(totalFlexTableForm.Left, totalFlexTableForm.Top, totalFlexTableForm.Width,
                totalFlexTableForm.Height, totalFlexTableForm.WindowState == FormWindowState.Maximized);
            };

            //show dialog
            FormLibrary.ShowDialog(totalFlexTableForm, applicationModel.UserInterface.OwnerWindow, true);
            // Reached after the modal dialog returns, since ShowDialog blocks until the form
            // closes.
            return true;
        }

        protected override Guid FeatureTrackingMark
        {
            // The GUID passed to FeatureTrackingMark in ExecuteImpl.
            get { return FeatureTrackingGUIDs.ToolsDeletedGISIDTable; }
        }

        /// <summary>
        /// Custom method used to store the Application Description
        /// </summary>
        private IApplicationDescription Description { get; set; }
        /// <summary>
        /// Custom method used to store the owner window
        /// </summary>
        private object OwnerWindow { get; set; }

        /// <summary>
        /// Method to handle the RestoreElement menu item.
        /// </summary>
        private void HandleRestoreElement(object sender, EventArgs e)
        {
            // Reads the pair stored on the menu item: index 0 is the form, index 1 the table
            // model.
            TaggedMenuItem item = sender as TaggedMenuItem;
            object[] tagArray = item.Tag as object[];
            XtraReportFlexTableEditorForm form = tagArray[0] as XtraReportFlexTableEditorForm;
            DeletedGISIDTableEditorModel model = tagArray[1] as DeletedGISIDTableEditorModel;
          
            // Nothing happens unless both casts succeed.
            if (form != null && model != null)
            {
                // The grid selection is filtered to IDs above 0. Example: {0, 14, 27} becomes {14,
                // 27}; if every ID is filtered out the collection is set to null and the fallback
                // below applies.
                HmIDCollection selectedIds = form.GetIDsForSelection();
                if (selectedIds != null)
                {
                    //Make sure the column remains on the flextable.
                    HmIDCollection selectedCollection = new HmIDCollection();
                    for (int i = 0; i < selectedIds.Count; i++)
                    {
                        if(selectedIds[i] > 0)
                            selectedCollection.Add(selectedIds[i]);
                    }
                    selectedIds = new HmIDCollection(selectedCollection);
                   
                    if (selectedIds.Count == 0)
                        selectedIds = null;
                }

                // With no usable selection, the current row's element is restored, or the first
                // row's when there is no current position (-1).
                if (selectedIds == null)
                {
                    selectedIds = new HmIDCollection();
                    if(model.Position > -1)
                        selectedIds.Add(model.ElementIdAt(model.Position));
                    else
                        selectedIds.Add(model.ElementIdAt(0));
                }

                // When the chosen elements have missing nodes the user must confirm; No ends the
                // handler without restoring anything.
                if (model.HasMissingNodes(selectedIds))
                {
                    DialogResult result = MessageBoxLibrary.ShowQuestion(form, TextManager.Current["DGISID_RestoreElementsQuestion"], TextManager.Current["DGISID_RestoreElementsCaption"]);
                    if (result == DialogResult.No)
                        return;
                }

                //This will call notify events so other forms need to see it as dirty.
                model.RestoreElements(selectedIds);
               
            }
        }
    }
}
