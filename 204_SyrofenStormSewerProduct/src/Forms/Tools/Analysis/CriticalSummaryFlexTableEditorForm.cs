#region Namespace References and Licensing Information
using System; using Syrofen.StormSewerProduct.Support.Tools.Analysis;

using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.XtraReports;
using Syrofen.Framework.Windows.Forms.XtraReports.Forms;
using Syrofen.Framework.Windows.Forms.XtraReports.Library;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.EditorModel.Domain;
using Syrofen.StormSewerProduct.Application.EditorModel.Tools.Analysis;
using Syrofen.StormSewerProduct.EditorModel.Tools.Analysis;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
#endregion

namespace Syrofen.StormSewerProduct.Forms.Tools.Analysis
{
	/// <summary>
	/// Flex table editor form for critical summary results.
	/// </summary>
	public class CriticalSummaryFlexTableEditorForm : Syrofen.Framework.Windows.Forms.XtraReports.Forms.XtraReportFlexTableForm
	{
		#region Component Designer Generated Code

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="CriticalSummaryFlexTableEditorForm"/> class with default behavior.
		/// </summary>
		public CriticalSummaryFlexTableEditorForm()
			: base()
		{
			// Only this constructor runs InitializeComponent.
			InitializeComponent();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CriticalSummaryFlexTableEditorForm"/> class with the specified form model.
		/// </summary>
		/// <param name="formmodel">The form model.</param>
		public CriticalSummaryFlexTableEditorForm(SyrofenFormModel formmodel)
			: base(formmodel)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CriticalSummaryFlexTableEditorForm"/> class with the specified form model and zoom to element event handler.
		/// </summary>
		/// <param name="formmodel">The form model.</param>
		/// <param name="zoomToElement">Contextual zoom to acton.</param>
		public CriticalSummaryFlexTableEditorForm(SyrofenFormModel formmodel, ZoomToElementHandler zoomToElement)
			: base(formmodel, zoomToElement)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="CriticalSummaryFlexTableEditorForm"/> class with the specified form model, table model, and zoom to element event handler.
		/// </summary>
		/// <param name="aformModel">A form model.</param>
		/// <param name="amodel">A table editor model.</param>
		/// <param name="zoomToElement">Contextual zoom to acton.</param>
		public CriticalSummaryFlexTableEditorForm(SyrofenFormModel aformModel, ITableEditorModel amodel, ZoomToElementHandler zoomToElement)
			: base(aformModel, amodel, zoomToElement)
		{
		}
		#endregion

		#region Event Handling

		/// <summary>
		/// Initializes the visual components.
		/// </summary>
		protected override void InitializeVisually()
		{
			base.InitializeVisually();

			// Replace the export button with the export drop down.

			toolBarButtonExport.Visible = false;
			toolBarButtonExportDropDown.Visible = true;
		}

		/// <summary>
		/// Initializes the text.
		/// </summary>
		protected override void InitializeText()
		{
			// The base text is set first, since the analysis type is appended to it, giving "<base
			// text>  -  <analysis text>".
			base.InitializeText();
			 
			// Set menu item text for exporting critical scenarios to ScenarioComparison.
            this.menuItemExportFlowArrows.Text = TextManager.Current["CSA_ExportCriticalScenarios"];
            
			// Appent the current analysis type to the form text.
			Text = Text + "  -  " + CriticalSummaryFlexTableFormModel.GetCSAFormText();
		}

		/// <summary>
		/// Show a flex table editor.
		/// </summary>
		protected override void ShowFlexTableEditor()
		{
			// Setting Frozen column must be set after ShowDialog().
			bool isFrozenColumnSet = (TableModel.ColumnDefinitions.Count == 0);

			if (FormModel is Syrofen.Framework.Windows.Forms.Application.FlexTableFormModel && ((Syrofen.Framework.Windows.Forms.Application.FlexTableFormModel) this.FormModel).IsCurrentProjectAssociated)
			{
				// Tag must hold a FlexTableManagerElement here, or this cast throws.
				FlexTableManagerElement managerElement = (FlexTableManagerElement) Tag;
				
				SyrofenFormModel formModel = new SyrofenFormModel("FlexTableFormModel", ((Syrofen.Framework.Windows.Forms.Application.FlexTableFormModel) this.FormModel).FlexTableApplicationModel);
                FlexTableColumnPickerControlModel controlModel = NewFlexTableColumnPickerControlModel(managerElement, false);
				FlexTableEditorForm flexTableEditorForm = new FlexTableEditorForm(formModel,
                    base.FlexTableFormModel.TableEditorModel as FlexTableEditorModel, false, "35058");
				flexTableEditorForm.SupportsQuickAttributeSelection = false;
                flexTableEditorForm.Text += TextManager.Current["CriticalSummaryTable"];

                flexTableEditorForm.ControlModel = controlModel;
				FormLibrary.ShowDialog(flexTableEditorForm, this, true);
			}

			// If the table had no columns before the editor and has some after, any freeze is
			// cleared so column 0 is not left frozen.
			if (isFrozenColumnSet && flexGridControl.TableModel.ColumnDefinitions.Count > 0)
			{
				flexGridControl.SetColumnFreeze(0, false);
				flexGridControl.SetFrozenColumnIndex(-1);
			}
		}

		/// <summary>
		/// Creates the save file wrapper, without initializing the file path
		/// </summary>
		/// <param name="filterCount">Places the number of valid filter options in this parameter</param>
		/// <returns>SaveFileWrapper with all relevant properties initialized for Export To File</returns>
		protected override Syrofen.ProjectWiseFacade.SaveFileWrapper NewExportToFileSaveDialog(ref int filterCount)
		{
			Syrofen.ProjectWiseFacade.SaveFileWrapper saveFileWrapper = new Syrofen.ProjectWiseFacade.SaveFileWrapper();
			saveFileWrapper.AddExtension = true;
			saveFileWrapper.CheckFileExists = false;
			saveFileWrapper.CheckPathExists = true;
			saveFileWrapper.CreatePrompt = false;
			// Matches the first filter entry, so text is the default export format.
			saveFileWrapper.DefaultExt = "txt";
			saveFileWrapper.Filter = TextManager.Current["TextFileFilterLabel"] + " (*.txt)|*.txt|" +
				TextManager.Current["CommaDelimitedFilterLabel"] + " (*.csv)|*.csv";
			saveFileWrapper.OverwritePrompt = true;
			saveFileWrapper.ShowHelp = false;
			saveFileWrapper.Title = TextManager.Current["flexTableExportTitle"];

			// Must equal the number of description and pattern pairs in Filter, here text and CSV.
			filterCount = 2;
			return saveFileWrapper;
		}

		/// <summary>
		/// Export table.
		/// </summary>
		/// <param name="fileName">File name.</param>
		protected override void ExportData(string fileName)
		{
			// need to sort and filter.
			if (TableModel is ISelectableTableEditorModel)
			{
				// The sort and filter are applied first so the export follows the grid's current
				// order and rows; the finally block resets the cursor even if this throws.
				Cursor.Current = Cursors.WaitCursor;
				try
				{
					((ISelectableTableEditorModel) this.TableModel).ApplySortFilter();
				}
				finally
				{
					Cursor.Current = Cursors.Default;
				}
			}

			IProgressIndicator progressIndicator = new ProgressIndicatorForm(true, this);
			// Tables that are not ISelectableTableEditorModel are exported without applying sort
			// or filter.
			Export(fileName, progressIndicator, false);
		}

		/// <summary>
		/// Makes a new <see cref="FlexTableColumnPickerControlModel"/>.
		/// </summary>
		/// <param name="flexTableElement">Flex table element related to the picker.</param>
		/// <param name="addingFlexTable">Indicates whether the <see cref="FlexTableColumnPickerControlModel"/> is being used to add a table.</param>
		/// <returns>The FlexTableColumnPicker to be used to view and edit column attributes</returns>
        protected override FlexTableColumnPickerControlModel NewFlexTableColumnPickerControlModel(FlexTableManagerElement flexTableElement, bool addingFlexTable)
		{
            // Hydraulic grade line results use the node column picker; every other result type
            // uses the conduit picker.
            if (CriticalSummaryFlexTableFormModel.CriticalStormSummaryOptions.CSAAnalysisType == CSAAnalysisType.RENDATIA)
            {
                return new CriticalSummaryNodeFlexTableColumnPickerControlModel(
                    "CriticalSummaryFlexTableColumnPickerControlModel", base.FlexTableFormModel.FlexTableApplicationModel, NewFlexTableManagerElement(), base.FlexTableFormModel.FlexTableDefinitionEventChannel, addingFlexTable);
            }
            else
            {
                return new CriticalSummaryConduitFlexTableColumnPickerControlModel(
                    "CriticalSummaryFlexTableColumnPickerControlModel", base.FlexTableFormModel.FlexTableApplicationModel, NewFlexTableManagerElement(), base.FlexTableFormModel.FlexTableDefinitionEventChannel, addingFlexTable);
            }
		}

		/// <summary>
		/// Initializes the bindings.
		/// </summary>
		protected override void InitializeBindings()
		{
			base.InitializeBindings();

			// Disable querying.

			base.FlexGridControl.AllowQueryBasedFiltering = false;
		}

		/// <summary>
		/// Initializes the events.
		/// </summary>
		protected override void InitializeEvents()
		{
			base.InitializeEvents();
			base.FlexGridRowMenuRequested += new FlexGridRowMenuRequestedHandler(CriticalSummaryFlexTableEditorForm_FlexGridRowMenuRequested);
		}

		/// <summary>
		/// Disposes the events.
		/// </summary>
		protected override void DisposeEvents()
		{
			base.DisposeEvents();
			// Removing with a new delegate works because delegates compare equal by target and
			// method; this must pair with the subscription in InitializeEvents.
			base.FlexGridRowMenuRequested -= new FlexGridRowMenuRequestedHandler(CriticalSummaryFlexTableEditorForm_FlexGridRowMenuRequested);
		}

		/// <summary>
		/// Initializes the table for diplay.
		/// </summary>
		protected override void InitializeTable()
		{
			base.InitializeTable();

			// Force grid refresh.
			base.FlexGridControl.ForceRefreshIfNeeded();

			// Set Status to be the last frozen column.

			if (base.FlexGridControl.TableModel.ColumnDefinitions.Count > 1)
			{
				ColumnDefinition firstColumnDefinition = (ColumnDefinition) base.FlexGridControl.TableModel.ColumnDefinitions[0];
				ColumnDefinition secondColumnDefinition = (ColumnDefinition) base.FlexGridControl.TableModel.ColumnDefinitions[1];
				// Columns are frozen through Status only when StatusColor and Status are the first
				// two columns; otherwise freezing is turned off.
				if ( firstColumnDefinition.FieldDefinition.Name == "StatusColor" && secondColumnDefinition.FieldDefinition.Name == "Status")
				{
					base.FlexGridControl.SetColumnFreeze(1, true);
					base.FlexGridControl.SetFrozenColumnIndex(1);
				}
				else
				{
					base.FlexGridControl.SetColumnFreeze(0, false);
					base.FlexGridControl.SetFrozenColumnIndex(-1);
				}
			}
		}
        
		/// <summary>
		/// Get visible filter context (NOT including row color filter)
		/// </summary>
		/// <returns>Visible filter contexts.</returns>
		protected override TableEditorFilterContext[] GetVisibleFilterContext()
		{
			// TableModel must implement ISelectableTableEditorModel, or this cast throws.
			TableEditorFilterContext[] filterContexts = ((ISelectableTableEditorModel) this.TableModel).FilterContext;

			// The first filter context is dropped, per the summary the row color filter; for
			// example 3 contexts give back contexts 1 and 2.
			if (filterContexts.Length > 1)
			{ 
				TableEditorFilterContext[] visibleFilterContext = new TableEditorFilterContext[filterContexts.Length - 1];
				for (int i = 1; i < filterContexts.Length; i ++)
				{
					visibleFilterContext[i-1] = filterContexts[i];
				}
				return visibleFilterContext;

			}
			else if (filterContexts.Length > 0)
			{
				// should not happen
				return filterContexts;
			}
			else
			{
				// With no filter contexts an empty array is returned, never null.
				return new TableEditorFilterContext[0];
			}
		}

		#endregion		

		#region Private Methods

		/// <summary>
		/// Creates a new manager element for the associated flex table.
		/// </summary>
		/// <returns>A new manager element for the associated flex table.</returns>
		private FlexTableManagerElement NewFlexTableManagerElement()
		{
			return CriticalSummaryFlexTableFormModel.NewFlexTableManagerElement();
		}

		/// <summary>
		/// Gets the critical summary form model.
		/// </summary>
		/// <value>The critical summary form model.</value>
		private CriticalSummaryNodeFlexTableFormModel CriticalSummaryFlexTableFormModel
		{
			get
			{
				// The form model must be a CriticalSummaryNodeFlexTableFormModel, or every member
				// that reads this property throws an InvalidCastException.
				return (CriticalSummaryNodeFlexTableFormModel) base.FormModel;
			}
		}

		/// <summary>
		/// Handles the critical summary flex grid CriticalSummaryFlexTableEditorForm_FlexGrid row menu requested.
		/// </summary>
		/// <param name="aobject">The aobject.</param>
		/// <param name="e">The <see cref="Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridMenuEventArgs"/> instance containing the event data.</param>
		private void CriticalSummaryFlexTableEditorForm_FlexGridRowMenuRequested(object aobject, Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridMenuEventArgs e)
		{
			// Add separator menuitem.
			e.ContextMenu.MenuItems.Add("-");
   
            // Only the menu text depends on the analysis type; both items run the same handler.
            if (CriticalSummaryFlexTableFormModel.CriticalStormSummaryOptions.CSAAnalysisType == CSAAnalysisType.RENDATIA)
            {
                // Add new menuitem.
                e.ContextMenu.MenuItems.Add(new MenuItem(TextManager.Current["OpenCriticalStormRENDATIAGraph"],
                    new EventHandler(HandleOpenCriticalStormGraph)));
            }
            else
            {
                // Add new menuitem.
                e.ContextMenu.MenuItems.Add(new MenuItem(TextManager.Current["OpenCriticalStormGraph"],
                    new EventHandler(HandleOpenCriticalStormGraph)));
            }
		}

        /// <summary>
        /// Handles the open critical storm graph.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
		private void HandleOpenCriticalStormGraph(object sender, EventArgs e)
		{
			CriticalSummaryFlexTableFormModel.OpenCriticalStormGraph(this);
		}

        /// <summary>
        /// Handles when the column menu has been requested
        /// </summary>
        /// <param name="aobject">The sender objet.</param>
        /// <param name="e">Arguments of the event.</param>
        protected override void HandleColumnMenuRequested(object aobject, FlexGridColumnMenuEventArgs e)
        {
            base.HandleColumnMenuRequested(aobject, e);

            // Remove the menu items that we will substitute for ours

            e.ContextMenuStrip.Items.RemoveAt(e.ContextMenuStrip.Items.Count -1); // Remove select all
            e.ContextMenuStrip.Items.RemoveAt(e.ContextMenuStrip.Items.Count -1); // Remove separator
            e.ContextMenuStrip.Items.RemoveAt(e.ContextMenuStrip.Items.Count -1); // Remove filter

            // create our custom items
            
            e.ContextMenuStrip.Items.Add(new ToolStripSeparator());
            e.ContextMenuStrip.Items.Add(new ToolStripMenuItem(TextManager.Current["SortUKUpstreamToDownstream"], null, HandleSortDendritic));
        }

        /// <summary>
        /// Handles when the user selects the sort dendritic option
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Arguments of the event</param>
        private void HandleSortDendritic(object sender, EventArgs e)
        {
            try
            {
                // The cursor is reset in finally, so a failed sort does not leave the wait cursor
                // showing.
                Cursor = Cursors.WaitCursor;
                // The current project must be an IDomainProject, or this line throws.
                IDomainDataSet dataSet = (((Syrofen.Framework.Windows.Forms.Application.FlexTableFormModel)this.FormModel).CurrentProject as IDomainProject).DomainDataSet;
                HmIDCollection dendriticOrder = StormSewerParentFormUIModelBase.Current.GetElementsInUKUpstreamToDownstreamOrder(dataSet
                                                                                           , ((IDomainElementEditorModel)this.FlexGridControl.TableModel).ElementTypeID
                                                                                           , FormModel.ApplicationDescription.HmiProduct
                                                                                           , true);

                ISelectableDomainTableEditorModel model = (ISelectableDomainTableEditorModel)base.FlexGridControl.TableModel;

                // With a selection, only the selected rows are kept in the sorted order.

                if (model.SelectedIds != null)
                {
                    IDictionary<int, int> idToGridIndex = new Dictionary<int, int>(this.FlexGridControl.TableModel.Count);
                    HmIDCollection origSelectedIds = model.SelectedIds;
                    // The wrapped table model must be a CriticalSummaryNodeTableEditorModel, or
                    // this cast throws.
                    IDictionary<int, int> gridIndexByID = ((CriticalSummaryNodeTableEditorModel) ((TableEditorModelWrapperBase)model).TableEditorModel).GetElementIdToIndexMap();

                    for (int i = 0; i < origSelectedIds.Count; i++)
                    {
                        idToGridIndex[origSelectedIds[i]] = i;
                    }

                    HmIDCollection sortedSelectedIDCollection = new HmIDCollection(idToGridIndex.Count);

                    // Walking dendriticOrder keeps the upstream-to-downstream order in the result;
                    // ids without a grid index in the table's map are dropped.
                    for (int i = 0; i < dendriticOrder.Count; i++)
                    {
                        if (gridIndexByID.ContainsKey(dendriticOrder[i]))
                        {
                            int gridIndex = gridIndexByID[dendriticOrder[i]];
                            if (idToGridIndex.ContainsKey(gridIndex))
                            {
                                sortedSelectedIDCollection.Add(dendriticOrder[i]);
                            }
                        }
                    }
                    // The narrowed list replaces the full order, so only rows that pass the checks
                    // above are handed to UpdateElementIDs.
                    dendriticOrder = sortedSelectedIDCollection;

                }
                // Column sort contexts are cleared before the ids are pushed, so any column sort
                // does not reorder the upstream-to-downstream sequence.
                model.SortContext = new TableEditorSortContext[0];
                ((INetworkSelectableTableEditorModel)((TableEditorModelWrapperBase)model).TableEditorModel).UpdateElementIDs(dendriticOrder);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Select elements in the table from the drawing being edited.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected override void HandleSelectFromDrawing(object sender, EventArgs e)
        {
            object[] arguments = new object[] { this.FlexTableFormModel.FlexTableApplicationModel, this.FlexTableFormModel.CurrentProject };

            ActionBase<ElementIdentifier[], IQueryApplicationState> selectedNodesAction =
                this.FlexTableFormModel.FlexTableApplicationModel.GetActionFactory<ActionFactory>().GetFindSelectedDrawingElementsAction(arguments);

            ElementIdentifier[] drawingSelectedIdentifiers = selectedNodesAction.Execute();

            CriticalSummaryNodeFlexTableEditorModel criticalSummaryModel = FlexGridControl.TableModel as CriticalSummaryNodeFlexTableEditorModel;
            IDomainFieldDefinition nodeIDFieldDef = criticalSummaryModel.FieldDefinitionNamed("NodeID") as IDomainFieldDefinition;
            IDictionary<int, int> nodeIdToIndex = DictionaryLibrary.NewDictionary<int, int>(criticalSummaryModel.Count);
            for (int i = 0; i < criticalSummaryModel.Count; i++)
            {
                // Maps each row's NodeID to that row's element id, so drawing selections by node
                // can be turned into row ids.
                nodeIdToIndex.Add((int)nodeIDFieldDef.GetValue(i), criticalSummaryModel.ElementIdAt(i));
            }

            List<ElementIdentifier> elementIDs = new List<ElementIdentifier>();

            for (int i = 0; i < drawingSelectedIdentifiers.Length; i++)
            {
                if (nodeIdToIndex.ContainsKey(drawingSelectedIdentifiers[i].ID))
                {
                    // Drawing ids with no matching NodeID row are skipped; a match is sent with
                    // the drawing element's type id and the row's element id.
                    elementIDs.Add(new ElementIdentifier(drawingSelectedIdentifiers[i].ElementTypeID, nodeIdToIndex[drawingSelectedIdentifiers[i].ID]));
                }
            }

            // The second argument is the negation of SupportsUnrestrictiveSelectFromDrawing.
            flexGridControl.SelectRowsFromElementIDs(elementIDs.ToArray(), !this.SupportsUnrestrictiveSelectFromDrawing);
        }

        /// <summary>
        /// Allows the user to relaunch critical summary scenarios in the ScenarioComparison tool window.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected override void menuItemExportFlowArrows_Click(object sender, EventArgs e)
        {
            // The inherited flow-arrow menu item is reused here to export critical scenarios; its
            // text is set in InitializeText.
            CriticalSummaryFlexTableFormModel.ExportCriticalScenarios(this);
        }

		#endregion

        #region Disposable Pattern Methods

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
                
            }
            base.Dispose( disposing );
        }

        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CriticalSummaryFlexTableEditorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(624, 441);
            this.Name = "CriticalSummaryFlexTableEditorForm";
            this.Text = "CriticalSummaryFlexTableEditorForm";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
