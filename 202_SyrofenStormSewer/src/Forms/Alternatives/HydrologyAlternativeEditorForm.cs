/*
 * Hosts a modeless editor for a hydrology alternative with three tabbed grids, one per element
 * type, plus a filter list that chooses which column group the first grid shows. The Initialize
 * overrides bind the filter list and the first grid, load captions and tooltips, build tool-strip
 * and tab icons, and subscribe to availability and dirty-cell events, which DisposeEvents removes
 * again. The second and third grids get a table model only the first time their tab is selected.
 * Tool-strip commands, row context menus, row-header double-clicks and Enter act on the grid of
 * the selected tab and pass element IDs to the form model for selection sets, drawing selection,
 * zooming and reports.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using static Syrofen.Framework.Windows.Forms.Support.HtmlHelp;
using Syrofen.StormSewer.Application.Alternatives;
using Syrofen.StormSewer.EditorModel.Alternatives;
using Syrofen.Support.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.NumericalMethods;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewer.Forms.Alternatives
{
	/// <summary>
	/// Summary description for HydrologyAlternativeEditorForm.
	/// </summary>
	public class HydrologyAlternativeEditorForm : SyrofenModelessForm
	{
        /// <summary>
        /// Project captured at construction; availability events for any other project are ignored
        /// by comparing against it, and UpdateAvailabilityStatus casts it to DomainProjectBase.
        /// </summary>
        IDomainProject m_associatedProject;

		private System.ComponentModel.IContainer components;
        private Label labelAsterisk;
        private PictureBox pictureBoxBase;
        private Label labelBase;
        private PictureBox pictureBoxLocal;
        private PictureBox pictureBoxInherited;
        private Label labelLocal;
        private Label labelInherited;
        private ToolStrip toolStripHydrology;
        private ToolStripDropDownButton toolStripDropDownButtonSelectionSet;
        private ToolStripDropDownButton toolStripDropDownButtonSelection;
        private ToolStripButton toolStripButtonReport;
        private ToolStripButton toolStripButtonHelp;
        /// <summary>
        /// Tab order matters: index 0 is the catchment tab, 1 the LID tab and 2 the catch-basin
        /// tab, and GetCurrentFlexGridControl, HandleZoomToElement and the SelectedIndexChanged
        /// handler all test these raw indices.
        /// </summary>
        private TabControl tabControlElementTypes;
        private TabPage tabPageCatchment;
        private ListViewControlEx listViewControlFilters;
        private SplitContainer splitContainerCatchment;
        /// <summary>
        /// The only grid filled during initialization; its table model is detached and re-attached
        /// whenever the filter list position changes.
        /// </summary>
        private FlexGridControl flexGridControlHydrology;
        private ToolStripMenuItem createSelectionSetToolStripMenuItem;
        private ToolStripMenuItem addToSelectionSetToolStripMenuItem;
        private ToolStripMenuItem removeFromSelectionSetToolStripMenuItem;
        private ToolStripMenuItem selectInDrawingToolStripMenuItem;
        private ToolStripMenuItem addToSelectionToolStripMenuItem;
        private ToolStripMenuItem removeFromSelectionToolStripMenuItem;
        private TabPage tabPageLID;
        private FlexGridControl flexGridControlLID;
        private TabPage tabPageCatchBasin;
        private FlexGridControl flexGridControlCatchBasin;

        public HydrologyAlternativeEditorForm(SyrofenFormModel formModel)
			: base(formModel)
		{
			InitializeComponent();

            // The project is read once here, so this form stays tied to the project that was
            // current when it was opened.
            AssociatedProject = HydrologyAlternativeEditorFormModel.CurrentProject;

            // Tags hold element type IDs as boxed ints; the availability handler compares them
            // with e.ElementTypeID and UpdateAvailabilityStatus unboxes them, so they must stay
            // int. The LID and catch-basin values equal the IDs later passed to
            // GetNewTableEditorModel for those grids.
            tabPageCatchment.Tag = 6;
            tabPageLID.Tag = 701;
            tabPageCatchBasin.Tag = 2;
        }

		#region SyrofenForm virtual methods

		protected override void InitializeBindings()
		{
            // The filter list must be bound before UpdateAlternativeTable below, because that
            // method asks FilterListView for the filter type at a position.
            listViewControlFilters.ListViewModel = HydrologyAlternativeEditorFormModel.FilterListView;
            listViewControlFilters.BindToListViewModel();

            listViewControlFilters.ListView.FullRowSelect = true;

            InitializeHelpEx(this, "45024");

            // Each grid commits its pending edit when it loses focus; the closing handler relies
            // on this by moving focus before settings are saved.
            flexGridControlHydrology.MakeCommitOnLeave();
            flexGridControlCatchBasin.MakeCommitOnLeave();
            flexGridControlLID.MakeCommitOnLeave();

            // Loads the first grid with filter position 0, the first entry in the filter list.
            UpdateAlternativeTable(0);
		}

		protected override void InitializeText()
		{
			// The title comes from one resource key formatted with three arguments: alternative
			// type name, alternative label and project label.
			Text = TextManager.Current["hfwfsf.AlternativeRecordTableFormAlternativeTypeNameAlternativeLabel",
                HydrologyAlternativeEditorFormModel.AlternativeTypeName,
				HydrologyAlternativeEditorFormModel.AlternativeLabel,
				HydrologyAlternativeEditorFormModel.CurrentProjectLabel];

			toolStripDropDownButtonSelectionSet.ToolTipText = TextManager.Current["toolBarButtonSelectionSet"];

			toolStripDropDownButtonSelection.ToolTipText = TextManager.Current["toolBarButtonSelectInDrawing"];

			toolStripButtonReport.ToolTipText = TextManager.Current["toolBarButtonReport"];

			toolStripButtonHelp.ToolTipText = TextManager.Current["toolBarButtonHelp"];

			selectInDrawingToolStripMenuItem.Text = TextManager.Current["toolBarButtonSelectInDrawing"];

			addToSelectionToolStripMenuItem.Text = TextManager.Current["addToSelection"];

			removeFromSelectionToolStripMenuItem.Text = TextManager.Current["removeFromSelection"];

            // Captions are copied from the form model's selection-set menu by index 0, 1 and 2;
            // the click handlers later call PerformClick on the same indices, so both orders must
            // match.
            createSelectionSetToolStripMenuItem.Text = HydrologyAlternativeEditorFormModel.SelectionSetContextMenu.MenuItems[0].Text;
            addToSelectionSetToolStripMenuItem.Text = HydrologyAlternativeEditorFormModel.SelectionSetContextMenu.MenuItems[1].Text;
            removeFromSelectionSetToolStripMenuItem.Text = HydrologyAlternativeEditorFormModel.SelectionSetContextMenu.MenuItems[2].Text;

            tabPageCatchment.Text = TextManager.Current["tabPageCatchment"];
            labelBase.Text = TextManager.Current["labelBaseData"];
            labelInherited.Text = TextManager.Current["labelInheritedData"];
            labelLocal.Text = TextManager.Current["labelLocalData"];

            // These assignments run after the earlier catchment caption, so this key decides the
            // catchment tab's final text.
            tabPageCatchment.Text = TextManager.Current["Catchment"];
            tabPageLID.Text = TextManager.Current["LID"];
            tabPageCatchBasin.Text = TextManager.Current["CatchBasin"];
		}

		protected override void InitializeVisually()
		{
			// Visual initializations.
            ImageList imageList = new ImageList();
            // The order of the images added here fixes the ImageIndex values 0 to 3 assigned to
            // the tool-strip buttons below.
            imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["selectionsets"]);
            imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["selectindrawing"]);
            imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["report"]);
            imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["help"]);
            toolStripHydrology.ImageList = imageList;

            toolStripDropDownButtonSelectionSet.ImageIndex = 0;
            toolStripDropDownButtonSelection.ImageIndex = 1;
            toolStripButtonReport.ImageIndex = 2;
            toolStripButtonHelp.ImageIndex = 3;

            Icon = (System.Drawing.Icon)GraphicResourceManager.Current["alternatives"];

            // Index 0 marks an available element type and index 1 an unavailable one;
            // UpdateAvailabilityStatus picks between them by these positions.
            ImageList tabImages = new ImageList();
            tabImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["flextable"]);
            tabImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["unavailable"]);
            tabControlElementTypes.ImageList = tabImages;

            // Sets the starting icon of every tab; afterwards an icon only changes when an
            // availability event arrives for the associated project.
            UpdateAvailabilityStatus(tabPageCatchment);
            UpdateAvailabilityStatus(tabPageLID);
            UpdateAvailabilityStatus(tabPageCatchBasin);
		}

		protected override void InitializeEvents()
		{
            // Each subscription here has a matching removal in DisposeEvents; a handler added in
            // one must be removed in the other so the channel and grids stop calling this form
            // once it is disposed.
            HydrologyAlternativeEditorFormModel.DomainElementAvailabilityEventChannel.ElementAvailabilityChanged += HandleDomainElementAvailabilityChanged;

            flexGridControlCatchBasin.GridCurrentCellBecameDirty += HandleCurrentCellBecameDirty;
            flexGridControlHydrology.GridCurrentCellBecameDirty += HandleCurrentCellBecameDirty;
            flexGridControlLID.GridCurrentCellBecameDirty += HandleCurrentCellBecameDirty;
		}

        protected override void DisposeEvents()
        {
            HydrologyAlternativeEditorFormModel.DomainElementAvailabilityEventChannel.ElementAvailabilityChanged -= HandleDomainElementAvailabilityChanged;

            flexGridControlCatchBasin.GridCurrentCellBecameDirty -= HandleCurrentCellBecameDirty;
            flexGridControlHydrology.GridCurrentCellBecameDirty -= HandleCurrentCellBecameDirty;
            flexGridControlLID.GridCurrentCellBecameDirty -= HandleCurrentCellBecameDirty;
        }

        /// <summary>
        /// Updates the icon of the first tab whose Tag equals the changed element type ID and stops
        /// there; events for other projects or for type IDs no tab carries change nothing.
        /// </summary>
        void HandleDomainElementAvailabilityChanged(object sender, DomainElementAvailabilityChangedEventArgs e)
        {
            if (e.Project != AssociatedProject)
            {
                return;
            }

            foreach (TabPage tabPage in tabControlElementTypes.TabPages)
            {
                // The unboxing cast throws if any tab's Tag is not a boxed int.
                if ((int)tabPage.Tag == e.ElementTypeID)
                {
                    UpdateAvailabilityStatus(tabPage);
                    return;
                }
            }
        }

        /// <summary>
        /// Collects the element ID of every row of the model in row order, with capacity preset to
        /// the row count; an empty model yields an empty collection. Selection commands use it when
        /// the grid is not in cell selection mode.
        /// </summary>
        HmIDCollection GetCurrentElementIDs(IDomainElementEditorModel domainElementEditorModel)
        {
            HmIDCollection hmIDCollection = new HmIDCollection(domainElementEditorModel.Count);

            for (int index = 0; index < domainElementEditorModel.Count; ++index)
            {
                hmIDCollection.Add(domainElementEditorModel.ElementIdAt(index));
            }

            return hmIDCollection;
        }

        void UpdateAvailabilityStatus(TabPage tabPage)
        {
            // The tab's Tag supplies the element type ID queried from the project's availability
            // monitor against its data set.
            int elementTypeID = (int)tabPage.Tag;

            DomainProjectBase domainProject = (DomainProjectBase) AssociatedProject;

            bool available = domainProject.DomainElementAvailabilityMonitor.IsAvailable(domainProject.DomainDataSet, elementTypeID);

            tabPage.ImageIndex = available ? 0 : 1;
        }

        /// <summary>
        /// Rebuilds the first grid for a filter list position. The grid is detached from its model
        /// and held in BeginUpdate while the model is refiltered, and the finally block guarantees
        /// EndUpdate even if filtering or refreshing throws.
        /// </summary>
        void UpdateAlternativeTable(int position)
        {
            flexGridControlHydrology.TableModel = null;
            flexGridControlHydrology.BeginUpdate();

            try
            {
                HydrologyAlternativeRecordTableEditorModel hydrologyAlternativeRecordTableEditorModel =
                    HydrologyAlternativeEditorFormModel.HydrologyAlternativeTableModel;

                // The filter type at the given position selects the column group; sort and filter
                // contexts are then reset to empty arrays and applied, so every filter change
                // shows the rows unsorted and unfiltered.
                hydrologyAlternativeRecordTableEditorModel.FilterColumns(HydrologyAlternativeEditorFormModel.FilterListView.GetFilterType(position));
                hydrologyAlternativeRecordTableEditorModel.SortContext = new TableEditorSortContext[0];
                hydrologyAlternativeRecordTableEditorModel.FilterContext = new TableEditorFilterContext[0];
                hydrologyAlternativeRecordTableEditorModel.ApplySortFilter();

                // Reattaching the model before FullRefresh and ResizeHeaderRow lets the grid
                // rebuild its columns and header height from the refiltered model.
                flexGridControlHydrology.TableModel = hydrologyAlternativeRecordTableEditorModel;
                flexGridControlHydrology.FullRefresh();
                flexGridControlHydrology.ResizeHeaderRow();
            }
            finally
            {
                flexGridControlHydrology.EndUpdate();
            }
        }

		#endregion

		#region SyrofenForm additional properties.

		HydrologyAlternativeEditorFormModel HydrologyAlternativeEditorFormModel
		{
            // The cast throws if the form was built with a model of another type.
            get { return (HydrologyAlternativeEditorFormModel)FormModel; }
		}

        IDomainProject AssociatedProject
        {
            get { return m_associatedProject; }
            set { m_associatedProject = value; }
        }

		#endregion

		#region Event handling

		void HandleCurrentCellBecameDirty(object sender, DataGridViewCellEventArgs e)
		{
            //If checkbox is clicked, get old value, flips it and commits it to the DB.  Refreshes the selected cell.
            FlexGridControl flexGridControl = (FlexGridControl)sender;
            // Column 0 of the grid's table model is taken as the boolean checkbox column.
            ITableEditorModel tableEditorModel = flexGridControl.TableModel;
            ColumnDefinition checkboxColumn = (ColumnDefinition)tableEditorModel.ColumnDefinitions[0];
            IPositioningFieldDefinition fieldDefinition = checkboxColumn.FieldDefinition;
            // X of the current cell address is the column index, so position 0 means the checkbox
            // column itself.
            int position = flexGridControl.GridCurrentCellAddress.X;

			if (position == 0) //Only do this if checkbox is clicked
			{
                // Reads and writes the value at the table model's current Position, not at the
                // grid address. Clicking the box flips the stored value and commits it at once.
                fieldDefinition.SetValueAt(tableEditorModel.Position, !((bool)fieldDefinition.GetValueAt(tableEditorModel.Position)));

                tableEditorModel.Commit();
			}
            else if (!(bool)fieldDefinition.GetValueAt(tableEditorModel.Position)) {
                fieldDefinition.SetValueAt(tableEditorModel.Position, true);
                flexGridControl.RefreshCell(0, flexGridControl.GridCurrentCellAddress.Y);
            }
		}

		void listViewControlFilters_PositionChanged(object aobject, PositionEventArgs apea)
		{
			// A new filter choice rebuilds the first grid for that position.
			UpdateAlternativeTable(apea.Position);
		}

		void createSelectionSetToolStripMenuItem_Click(object sender, EventArgs e)
		{
            // The IDs of the rows in the active selection of the current tab's grid are handed to
            // the form model's menu first, and then its matching item is clicked, so that item's
            // handler works on these IDs.
            HydrologyAlternativeEditorFormModel.SelectionSetContextMenu.SetIDs(
                GetCurrentFlexGridControl().GetIDsForSelection(GetCurrentFlexGridControl().GetActiveSelection()));

			HydrologyAlternativeEditorFormModel.SelectionSetContextMenu.MenuItems[0].PerformClick();
		}

		void addToSelectionSetToolStripMenuItem_Click(object sender, EventArgs e)
		{
			HydrologyAlternativeEditorFormModel.SelectionSetContextMenu.SetIDs(
                GetCurrentFlexGridControl().GetIDsForSelection(GetCurrentFlexGridControl().GetActiveSelection()));

			HydrologyAlternativeEditorFormModel.SelectionSetContextMenu.MenuItems[1].PerformClick();
		}

		void removeFromSelectionSetToolStripMenuItem_Click(object sender, EventArgs e)
		{
			HydrologyAlternativeEditorFormModel.SelectionSetContextMenu.SetIDs(
                GetCurrentFlexGridControl().GetIDsForSelection(GetCurrentFlexGridControl().GetActiveSelection()));

			HydrologyAlternativeEditorFormModel.SelectionSetContextMenu.MenuItems[2].PerformClick();
		}

		void selectInDrawingToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// In cell selection mode only the IDs of the selected cells' rows are sent; in any
			// other mode every row of the current table model is sent through
			// GetCurrentElementIDs.
			HydrologyAlternativeEditorFormModel.CreateSelection((IDomainElementEditorModel)GetCurrentFlexGridControl().TableModel,
                GetCurrentFlexGridControl().GridSelectionMode == FlexGridControl.SelectionMode.Cell 
                    ? GetCurrentFlexGridControl().GetIDsForSelection(GetCurrentFlexGridControl().GetActiveSelection())
                    : GetCurrentElementIDs((IDomainElementEditorModel)GetCurrentFlexGridControl().TableModel));
		}

		void addToSelectionToolStripMenuItem_Click(object sender, EventArgs e)
		{
            // Same choice of IDs as selecting in the drawing, but the form model adds them to the
            // existing selection.
            HydrologyAlternativeEditorFormModel.AddToSelection((IDomainElementEditorModel)GetCurrentFlexGridControl().TableModel,
                GetCurrentFlexGridControl().GridSelectionMode == FlexGridControl.SelectionMode.Cell
                    ? GetCurrentFlexGridControl().GetIDsForSelection(GetCurrentFlexGridControl().GetActiveSelection())
                    : GetCurrentElementIDs((IDomainElementEditorModel)GetCurrentFlexGridControl().TableModel));
		}

		void removeFromSelectionToolStripMenuItem_Click(object sender, EventArgs e)
		{
            // Same choice of IDs, but the form model removes them from the existing selection.
            HydrologyAlternativeEditorFormModel.RemoveFromSelection((IDomainElementEditorModel)GetCurrentFlexGridControl().TableModel,
                GetCurrentFlexGridControl().GridSelectionMode == FlexGridControl.SelectionMode.Cell
                    ? GetCurrentFlexGridControl().GetIDsForSelection(GetCurrentFlexGridControl().GetActiveSelection())
                    : GetCurrentElementIDs((IDomainElementEditorModel)GetCurrentFlexGridControl().TableModel));
		}

        /// <summary>
        /// Maps the selected tab index to its grid; any other index, such as -1 with no tab
        /// selected, gives null.
        /// </summary>
        FlexGridControl GetCurrentFlexGridControl()
        {
            if (tabControlElementTypes.SelectedIndex == 0)
            {
                return flexGridControlHydrology;
            }

            if (tabControlElementTypes.SelectedIndex == 1)
            {
                return flexGridControlLID;
            }

            if (tabControlElementTypes.SelectedIndex == 2)
            {
                return flexGridControlCatchBasin;
            }

            return null;
        }

        //****************************************************************************************
        //  startup/shutdown events
        //****************************************************************************************
        protected override void SyrofenForm_Load(object sender, EventArgs e)
        {
            // The base load runs first, and the saved form settings are applied after it.
            base.SyrofenForm_Load(sender, e);
            LoadFormSettings();
        }

        protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
        {
            // Moving focus away from the active control lets a grid set up with MakeCommitOnLeave
            // commit its pending edit before settings are saved and the base closing logic runs.
            SelectNextControl(this, true, true, true, true);

            SaveFormSettings();
            
            base.SyrofenForm_Closing(sender, e);
        }

        private void toolStripButtonReport_Click(object sender, EventArgs e)
        {
            // The graphics object is disposed when ShowReport returns, so the measuring delegate
            // given to the form model is only meant to be used during that call. The report always
            // uses the first grid's table model, whatever tab is selected.
            using (var graphics = CreateGraphics())
            {
                HydrologyAlternativeEditorFormModel.MeasureStringDelegate = new MeasureStringDelegate(graphics.MeasureString);
                HydrologyAlternativeEditorFormModel.ShowReport(flexGridControlHydrology.TableModel);
            }
        }

        private void toolStripButtonHelp_Click(object sender, EventArgs e)
        {
            // Opens help at the same topic ID that InitializeHelpEx registers for the form.
            HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.Help, "45024");
        }

        /// <summary>
        /// Builds the LID or catch-basin table model only while that grid's model is null, so later
        /// visits reuse it; the catchment grid was loaded in InitializeBindings. Each build
        /// requests a model by element type ID, clears sort and filter contexts, applies them,
        /// initializes the editor model, then attaches and refreshes the grid.
        /// </summary>
        private void tabControlElementTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControlElementTypes.SelectedIndex == 1)
            {
                if (flexGridControlLID.TableModel == null)
                {
                    flexGridControlLID.BeginUpdate();

                    try
                    {
                        // These casts throw if the returned model does not implement the
                        // selectable interface or does not derive from
                        // AlternativeRecordTableEditorModelBase.
                        ISelectableTableEditorModel lidControlTableEditorModel =
                            (ISelectableTableEditorModel)HydrologyAlternativeEditorFormModel.GetNewTableEditorModel(701);

                        lidControlTableEditorModel.SortContext = new TableEditorSortContext[0];
                        lidControlTableEditorModel.FilterContext = new TableEditorFilterContext[0];
                        lidControlTableEditorModel.ApplySortFilter();

                        ((AlternativeRecordTableEditorModelBase)lidControlTableEditorModel).InitializeEditorModel();

                        flexGridControlLID.TableModel = (ITableEditorModel) lidControlTableEditorModel;
                        flexGridControlLID.FullRefresh();
                        flexGridControlLID.ResizeHeaderRow();
                    }
                    finally
                    {
                        flexGridControlLID.EndUpdate();
                    }
                }
            }
            else if (tabControlElementTypes.SelectedIndex == 2 && flexGridControlCatchBasin.TableModel == null)
            {
                flexGridControlCatchBasin.BeginUpdate();

                try
                {
                    ISelectableDomainTableEditorModel inletTableEditorModel =
                        (ISelectableDomainTableEditorModel)HydrologyAlternativeEditorFormModel.GetNewTableEditorModel(2);

                    inletTableEditorModel.SortContext = new TableEditorSortContext[0];
                    inletTableEditorModel.FilterContext = new TableEditorFilterContext[0];
                    inletTableEditorModel.ApplySortFilter();

                    ((AlternativeRecordTableEditorModelBase)inletTableEditorModel).InitializeEditorModel();

                    flexGridControlCatchBasin.TableModel = (ITableEditorModel)inletTableEditorModel;
                    flexGridControlCatchBasin.FullRefresh();
                    flexGridControlCatchBasin.ResizeHeaderRow();
                }
                finally
                {
                    flexGridControlCatchBasin.EndUpdate();
                }
            }
        }

        private void flexGridControlHydrology_FlexGridRowMenuRequested(object aobject, FlexGridMenuEventArgs e)
        {
            // Adds a zoom entry to the row context menu. The row is captured in a new
            // FlexGridRowEventArgs when the menu is built, so a click zooms to the right-clicked
            // row even if the current row has changed since.
            TaggedMenuItem taggedMenuItemZoom = new TaggedMenuItem(TextManager.Current["ZoomToElementLabel"]);
            // The Tag holds this grid's model, but HandleZoomToElement does not read it and
            // resolves the model from the selected tab instead.
            taggedMenuItemZoom.Tag = flexGridControlHydrology.TableModel;

            var rowE = new FlexGridRowEventArgs(e.Row);
            taggedMenuItemZoom.Click += (sender, e2) => HandleZoomToElement(sender, rowE);

            e.ContextMenu.MenuItems.Add(taggedMenuItemZoom);
        }

        private void flexGridControlLID_FlexGridRowMenuRequested(object aobject, FlexGridMenuEventArgs e)
        {
            TaggedMenuItem taggedMenuItemZoom = new TaggedMenuItem(TextManager.Current["ZoomToElementLabel"]);
            taggedMenuItemZoom.Tag = flexGridControlLID.TableModel;

            var rowE = new FlexGridRowEventArgs(e.Row);
            taggedMenuItemZoom.Click += (sender, e2) => HandleZoomToElement(sender, rowE);
            e.ContextMenu.MenuItems.Add(taggedMenuItemZoom);
        }

        private void flexGridControlCatchBasin_FlexGridRowMenuRequested(object aobject, FlexGridMenuEventArgs e)
        {
            TaggedMenuItem taggedMenuItemZoom = new TaggedMenuItem(TextManager.Current["ZoomToElementLabel"]);

            var rowE = new FlexGridRowEventArgs(e.Row);
            taggedMenuItemZoom.Click += (sender, e2) => HandleZoomToElement(sender, rowE);
            e.ContextMenu.MenuItems.Add(taggedMenuItemZoom);
        }

        private void HandleZoomToElement(object sender, FlexGridRowEventArgs rowE)
        {
            // Picks the model of the selected tab's grid with an as-cast; if that grid has no
            // model yet or it is not an IDomainElementEditorModel, nothing happens.
            IDomainElementEditorModel currentTableModel = null;

            if (tabControlElementTypes.SelectedIndex == 0)
            {
                currentTableModel = flexGridControlHydrology.TableModel as IDomainElementEditorModel;
            }
            else if (tabControlElementTypes.SelectedIndex == 1)
            {
                currentTableModel = flexGridControlLID.TableModel as IDomainElementEditorModel;
            }
            else if (tabControlElementTypes.SelectedIndex == 2)
            {
                currentTableModel = flexGridControlCatchBasin.TableModel as IDomainElementEditorModel;
            }  

            if (currentTableModel != null)
            {
                // The row index from the event is turned into an element ID by the model, and the
                // form model zooms to that element.
                int id = currentTableModel.ElementIdAt(rowE.Row);
                HydrologyAlternativeEditorFormModel.ZoomToElement(id);
            }
        }

        private void flexGridControlHydrology_FlexGridRowHeaderEnterKeyPressed(object aobject, FlexGridRowEventArgs e)
        {
            // Enter on a row header and a row-header double-click, on any of the three grids, all
            // route to the same zoom handler.
            this.HandleZoomToElement(aobject, e);
        }

        private void flexGridControlLID_FlexGridRowHeaderEnterKeyPressed(object aobject, FlexGridRowEventArgs e)
        {
            this.HandleZoomToElement(aobject, e);
        }

        private void flexGridControlCatchBasin_FlexGridRowHeaderEnterKeyPressed(object aobject, FlexGridRowEventArgs e)
        {
            this.HandleZoomToElement(aobject, e);
        }

        private void flexGridControlHydrology_FlexGridRowHeaderDoubleClick(object aobject, FlexGridRowEventArgs e)
        {
            this.HandleZoomToElement(aobject, e);
        }

        private void flexGridControlLID_FlexGridRowHeaderDoubleClick(object aobject, FlexGridRowEventArgs e)
        {
            this.HandleZoomToElement(aobject, e);
        }

        private void flexGridControlCatchBasin_FlexGridRowHeaderDoubleClick(object aobject, FlexGridRowEventArgs e)
        {
            this.HandleZoomToElement(aobject, e);
        }
		#endregion

		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are disposed only on an explicit Dispose call, not from a
			// finalizer; the base class then releases the rest.
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HydrologyAlternativeEditorForm));
            this.flexGridControlHydrology = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.listViewControlFilters = new Syrofen.Framework.Windows.Forms.Components.ListViewControlEx();
            this.labelAsterisk = new System.Windows.Forms.Label();
            this.pictureBoxBase = new System.Windows.Forms.PictureBox();
            this.labelBase = new System.Windows.Forms.Label();
            this.pictureBoxLocal = new System.Windows.Forms.PictureBox();
            this.pictureBoxInherited = new System.Windows.Forms.PictureBox();
            this.labelLocal = new System.Windows.Forms.Label();
            this.labelInherited = new System.Windows.Forms.Label();
            this.toolStripHydrology = new System.Windows.Forms.ToolStrip();
            this.toolStripDropDownButtonSelectionSet = new System.Windows.Forms.ToolStripDropDownButton();
            this.createSelectionSetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addToSelectionSetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeFromSelectionSetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripDropDownButtonSelection = new System.Windows.Forms.ToolStripDropDownButton();
            this.selectInDrawingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addToSelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeFromSelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButtonReport = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
            this.tabControlElementTypes = new System.Windows.Forms.TabControl();
            this.tabPageCatchment = new System.Windows.Forms.TabPage();
            this.splitContainerCatchment = new System.Windows.Forms.SplitContainer();
            this.tabPageLID = new System.Windows.Forms.TabPage();
            this.flexGridControlLID = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.tabPageCatchBasin = new System.Windows.Forms.TabPage();
            this.flexGridControlCatchBasin = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.panelTopLevelClientArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBase)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLocal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxInherited)).BeginInit();
            this.toolStripHydrology.SuspendLayout();
            this.tabControlElementTypes.SuspendLayout();
            this.tabPageCatchment.SuspendLayout();
            this.splitContainerCatchment.Panel1.SuspendLayout();
            this.splitContainerCatchment.Panel2.SuspendLayout();
            this.splitContainerCatchment.SuspendLayout();
            this.tabPageLID.SuspendLayout();
            this.tabPageCatchBasin.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTopLevelClientArea
            // 
            this.panelTopLevelClientArea.Controls.Add(this.tabControlElementTypes);
            this.panelTopLevelClientArea.Controls.Add(this.toolStripHydrology);
            this.panelTopLevelClientArea.Controls.Add(this.labelAsterisk);
            this.panelTopLevelClientArea.Controls.Add(this.pictureBoxBase);
            this.panelTopLevelClientArea.Controls.Add(this.labelBase);
            this.panelTopLevelClientArea.Controls.Add(this.pictureBoxLocal);
            this.panelTopLevelClientArea.Controls.Add(this.pictureBoxInherited);
            this.panelTopLevelClientArea.Controls.Add(this.labelLocal);
            this.panelTopLevelClientArea.Controls.Add(this.labelInherited);
            this.helpProviderSyrofenForm.SetShowHelp(this.panelTopLevelClientArea, false);
            this.panelTopLevelClientArea.Size = new System.Drawing.Size(624, 442);
            // 
            // flexGridControlHydrology
            // 
            this.flexGridControlHydrology.AllowGlobalEdit = true;
            this.flexGridControlHydrology.AllowQueryBasedFiltering = false;
            this.flexGridControlHydrology.ApplicationModel = null;
            this.flexGridControlHydrology.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlHydrology.CausesValidation = false;
            this.flexGridControlHydrology.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flexGridControlHydrology.IsDockingWindow = false;
            this.flexGridControlHydrology.Location = new System.Drawing.Point(0, 0);
            this.flexGridControlHydrology.Name = "flexGridControlHydrology";
            this.flexGridControlHydrology.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
            this.flexGridControlHydrology.RefreshAfterGlobalEdit = false;
            this.flexGridControlHydrology.Size = new System.Drawing.Size(444, 352);
            this.flexGridControlHydrology.SupportsColumnTooltips = false;
            this.flexGridControlHydrology.TabIndex = 0;
            this.flexGridControlHydrology.TableModel = null;
            this.flexGridControlHydrology.FlexGridRowMenuRequested += new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridRowMenuRequestedHandler(this.flexGridControlHydrology_FlexGridRowMenuRequested);
            this.flexGridControlHydrology.FlexGridRowHeaderDoubleClick += new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridRowHeaderActionHandler(this.flexGridControlHydrology_FlexGridRowHeaderDoubleClick);
            this.flexGridControlHydrology.FlexGridRowHeaderEnterKeyPressed += new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridRowHeaderActionHandler(this.flexGridControlHydrology_FlexGridRowHeaderEnterKeyPressed);
            // 
            // listViewControlFilters
            // 
            this.listViewControlFilters.BackColor = System.Drawing.SystemColors.Window;
            this.listViewControlFilters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewControlFilters.ListViewLargeImageList = null;
            this.listViewControlFilters.ListViewModel = null;
            this.listViewControlFilters.ListViewSmallImageList = null;
            this.listViewControlFilters.Location = new System.Drawing.Point(0, 0);
            this.listViewControlFilters.Name = "listViewControlFilters";
            this.listViewControlFilters.OverrideDoubleClick = false;
            this.listViewControlFilters.Position = -1;
            this.listViewControlFilters.Size = new System.Drawing.Size(159, 352);
            this.listViewControlFilters.TabIndex = 0;
            this.listViewControlFilters.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.listViewControlFilters_PositionChanged);
            // 
            // labelAsterisk
            // 
            this.labelAsterisk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelAsterisk.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.labelAsterisk.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelAsterisk.Location = new System.Drawing.Point(3, 418);
            this.labelAsterisk.Name = "labelAsterisk";
            this.labelAsterisk.Size = new System.Drawing.Size(10, 15);
            this.labelAsterisk.TabIndex = 44;
            this.labelAsterisk.Text = "*";
            // 
            // pictureBoxBase
            // 
            this.pictureBoxBase.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pictureBoxBase.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxBase.Image")));
            this.pictureBoxBase.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pictureBoxBase.Location = new System.Drawing.Point(16, 418);
            this.pictureBoxBase.Name = "pictureBoxBase";
            this.pictureBoxBase.Size = new System.Drawing.Size(21, 15);
            this.pictureBoxBase.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxBase.TabIndex = 43;
            this.pictureBoxBase.TabStop = false;
            // 
            // labelBase
            // 
            this.labelBase.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelBase.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelBase.Location = new System.Drawing.Point(38, 419);
            this.labelBase.Name = "labelBase";
            this.labelBase.Size = new System.Drawing.Size(120, 15);
            this.labelBase.TabIndex = 42;
            this.labelBase.Text = "= Base data";
            // 
            // pictureBoxLocal
            // 
            this.pictureBoxLocal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pictureBoxLocal.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxLocal.Image")));
            this.pictureBoxLocal.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pictureBoxLocal.Location = new System.Drawing.Point(165, 418);
            this.pictureBoxLocal.Name = "pictureBoxLocal";
            this.pictureBoxLocal.Size = new System.Drawing.Size(21, 15);
            this.pictureBoxLocal.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxLocal.TabIndex = 41;
            this.pictureBoxLocal.TabStop = false;
            // 
            // pictureBoxInherited
            // 
            this.pictureBoxInherited.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pictureBoxInherited.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxInherited.Image")));
            this.pictureBoxInherited.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pictureBoxInherited.Location = new System.Drawing.Point(314, 419);
            this.pictureBoxInherited.Name = "pictureBoxInherited";
            this.pictureBoxInherited.Size = new System.Drawing.Size(21, 14);
            this.pictureBoxInherited.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxInherited.TabIndex = 40;
            this.pictureBoxInherited.TabStop = false;
            // 
            // labelLocal
            // 
            this.labelLocal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelLocal.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelLocal.Location = new System.Drawing.Point(187, 419);
            this.labelLocal.Name = "labelLocal";
            this.labelLocal.Size = new System.Drawing.Size(120, 15);
            this.labelLocal.TabIndex = 38;
            this.labelLocal.Text = "= Local data";
            // 
            // labelInherited
            // 
            this.labelInherited.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelInherited.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelInherited.Location = new System.Drawing.Point(336, 420);
            this.labelInherited.Name = "labelInherited";
            this.labelInherited.Size = new System.Drawing.Size(120, 15);
            this.labelInherited.TabIndex = 39;
            this.labelInherited.Text = "= Inherited data";
            // 
            // toolStripHydrology
            // 
            this.toolStripHydrology.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripHydrology.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownButtonSelectionSet,
            this.toolStripDropDownButtonSelection,
            this.toolStripButtonReport,
            this.toolStripButtonHelp});
            this.toolStripHydrology.Location = new System.Drawing.Point(0, 0);
            this.toolStripHydrology.Name = "toolStripHydrology";
            this.toolStripHydrology.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStripHydrology.Size = new System.Drawing.Size(624, 25);
            this.toolStripHydrology.TabIndex = 45;
            this.toolStripHydrology.Text = "toolStrip1";
            // 
            // toolStripDropDownButtonSelectionSet
            // 
            this.toolStripDropDownButtonSelectionSet.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownButtonSelectionSet.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createSelectionSetToolStripMenuItem,
            this.addToSelectionSetToolStripMenuItem,
            this.removeFromSelectionSetToolStripMenuItem});
            this.toolStripDropDownButtonSelectionSet.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButtonSelectionSet.Image")));
            this.toolStripDropDownButtonSelectionSet.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButtonSelectionSet.Name = "toolStripDropDownButtonSelectionSet";
            this.toolStripDropDownButtonSelectionSet.Size = new System.Drawing.Size(29, 22);
            this.toolStripDropDownButtonSelectionSet.Text = "toolStripDropDownButton1";
            // 
            // createSelectionSetToolStripMenuItem
            // 
            this.createSelectionSetToolStripMenuItem.Name = "createSelectionSetToolStripMenuItem";
            this.createSelectionSetToolStripMenuItem.Size = new System.Drawing.Size(225, 22);
            this.createSelectionSetToolStripMenuItem.Text = "Create Selection Set...";
            this.createSelectionSetToolStripMenuItem.Click += new System.EventHandler(this.createSelectionSetToolStripMenuItem_Click);
            // 
            // addToSelectionSetToolStripMenuItem
            // 
            this.addToSelectionSetToolStripMenuItem.Name = "addToSelectionSetToolStripMenuItem";
            this.addToSelectionSetToolStripMenuItem.Size = new System.Drawing.Size(225, 22);
            this.addToSelectionSetToolStripMenuItem.Text = "Add to Selection Set...";
            this.addToSelectionSetToolStripMenuItem.Click += new System.EventHandler(this.addToSelectionSetToolStripMenuItem_Click);
            // 
            // removeFromSelectionSetToolStripMenuItem
            // 
            this.removeFromSelectionSetToolStripMenuItem.Name = "removeFromSelectionSetToolStripMenuItem";
            this.removeFromSelectionSetToolStripMenuItem.Size = new System.Drawing.Size(225, 22);
            this.removeFromSelectionSetToolStripMenuItem.Text = "Remove from Selection Set...";
            this.removeFromSelectionSetToolStripMenuItem.Click += new System.EventHandler(this.removeFromSelectionSetToolStripMenuItem_Click);
            // 
            // toolStripDropDownButtonSelection
            // 
            this.toolStripDropDownButtonSelection.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownButtonSelection.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectInDrawingToolStripMenuItem,
            this.addToSelectionToolStripMenuItem,
            this.removeFromSelectionToolStripMenuItem});
            this.toolStripDropDownButtonSelection.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButtonSelection.Image")));
            this.toolStripDropDownButtonSelection.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButtonSelection.Name = "toolStripDropDownButtonSelection";
            this.toolStripDropDownButtonSelection.Size = new System.Drawing.Size(29, 22);
            this.toolStripDropDownButtonSelection.Text = "toolStripDropDownButton1";
            // 
            // selectInDrawingToolStripMenuItem
            // 
            this.selectInDrawingToolStripMenuItem.Name = "selectInDrawingToolStripMenuItem";
            this.selectInDrawingToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.selectInDrawingToolStripMenuItem.Text = "Select in Drawing";
            this.selectInDrawingToolStripMenuItem.Click += new System.EventHandler(this.selectInDrawingToolStripMenuItem_Click);
            // 
            // addToSelectionToolStripMenuItem
            // 
            this.addToSelectionToolStripMenuItem.Name = "addToSelectionToolStripMenuItem";
            this.addToSelectionToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.addToSelectionToolStripMenuItem.Text = "Add to Selection";
            this.addToSelectionToolStripMenuItem.Click += new System.EventHandler(this.addToSelectionToolStripMenuItem_Click);
            // 
            // removeFromSelectionToolStripMenuItem
            // 
            this.removeFromSelectionToolStripMenuItem.Name = "removeFromSelectionToolStripMenuItem";
            this.removeFromSelectionToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.removeFromSelectionToolStripMenuItem.Text = "Remove from Selection";
            this.removeFromSelectionToolStripMenuItem.Click += new System.EventHandler(this.removeFromSelectionToolStripMenuItem_Click);
            // 
            // toolStripButtonReport
            // 
            this.toolStripButtonReport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonReport.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonReport.Image")));
            this.toolStripButtonReport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonReport.Name = "toolStripButtonReport";
            this.toolStripButtonReport.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonReport.Text = "toolStripButton1";
            this.toolStripButtonReport.Click += new System.EventHandler(this.toolStripButtonReport_Click);
            // 
            // toolStripButtonHelp
            // 
            this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonHelp.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonHelp.Image")));
            this.toolStripButtonHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonHelp.Name = "toolStripButtonHelp";
            this.toolStripButtonHelp.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonHelp.Text = "toolStripButton1";
            this.toolStripButtonHelp.Click += new System.EventHandler(this.toolStripButtonHelp_Click);
            // 
            // tabControlElementTypes
            // 
            this.tabControlElementTypes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControlElementTypes.Controls.Add(this.tabPageCatchment);
            this.tabControlElementTypes.Controls.Add(this.tabPageLID);
            this.tabControlElementTypes.Controls.Add(this.tabPageCatchBasin);
            this.tabControlElementTypes.Location = new System.Drawing.Point(3, 28);
            this.tabControlElementTypes.Name = "tabControlElementTypes";
            this.tabControlElementTypes.SelectedIndex = 0;
            this.tabControlElementTypes.Size = new System.Drawing.Size(621, 384);
            this.tabControlElementTypes.TabIndex = 46;
            this.tabControlElementTypes.SelectedIndexChanged += new System.EventHandler(this.tabControlElementTypes_SelectedIndexChanged);
            // 
            // tabPageCatchment
            // 
            this.tabPageCatchment.Controls.Add(this.splitContainerCatchment);
            this.tabPageCatchment.Location = new System.Drawing.Point(4, 22);
            this.tabPageCatchment.Name = "tabPageCatchment";
            this.tabPageCatchment.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageCatchment.Size = new System.Drawing.Size(613, 358);
            this.tabPageCatchment.TabIndex = 0;
            this.tabPageCatchment.Text = "Catchment";
            // 
            // splitContainerCatchment
            // 
            this.splitContainerCatchment.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerCatchment.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerCatchment.Location = new System.Drawing.Point(3, 3);
            this.splitContainerCatchment.Name = "splitContainerCatchment";
            // 
            // splitContainerCatchment.Panel1
            // 
            this.splitContainerCatchment.Panel1.Controls.Add(this.listViewControlFilters);
            // 
            // splitContainerCatchment.Panel2
            // 
            this.splitContainerCatchment.Panel2.Controls.Add(this.flexGridControlHydrology);
            this.splitContainerCatchment.Size = new System.Drawing.Size(607, 352);
            this.splitContainerCatchment.SplitterDistance = 159;
            this.splitContainerCatchment.TabIndex = 1;
            // 
            // tabPageLID
            // 
            this.tabPageLID.Controls.Add(this.flexGridControlLID);
            this.tabPageLID.Location = new System.Drawing.Point(4, 22);
            this.tabPageLID.Name = "tabPageLID";
            this.tabPageLID.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageLID.Size = new System.Drawing.Size(613, 358);
            this.tabPageLID.TabIndex = 1;
            this.tabPageLID.Text = "tabPageLIDText";
            this.tabPageLID.UseVisualStyleBackColor = true;
            // 
            // flexGridControlLID
            // 
            this.flexGridControlLID.AllowGlobalEdit = true;
            this.flexGridControlLID.AllowQueryBasedFiltering = false;
            this.flexGridControlLID.ApplicationModel = null;
            this.flexGridControlLID.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlLID.CausesValidation = false;
            this.flexGridControlLID.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flexGridControlLID.IsDockingWindow = false;
            this.flexGridControlLID.Location = new System.Drawing.Point(3, 3);
            this.flexGridControlLID.Name = "flexGridControlLID";
            this.flexGridControlLID.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
            this.flexGridControlLID.RefreshAfterGlobalEdit = false;
            this.flexGridControlLID.Size = new System.Drawing.Size(607, 352);
            this.flexGridControlLID.SupportsColumnTooltips = false;
            this.flexGridControlLID.TabIndex = 1;
            this.flexGridControlLID.TableModel = null;
            this.flexGridControlLID.FlexGridRowMenuRequested += new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridRowMenuRequestedHandler(this.flexGridControlLID_FlexGridRowMenuRequested);
            this.flexGridControlLID.FlexGridRowHeaderDoubleClick += new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridRowHeaderActionHandler(this.flexGridControlLID_FlexGridRowHeaderDoubleClick);
            this.flexGridControlLID.FlexGridRowHeaderEnterKeyPressed += new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridRowHeaderActionHandler(this.flexGridControlLID_FlexGridRowHeaderEnterKeyPressed);
            // 
            // tabPageCatchBasin
            // 
            this.tabPageCatchBasin.Controls.Add(this.flexGridControlCatchBasin);
            this.tabPageCatchBasin.Location = new System.Drawing.Point(4, 22);
            this.tabPageCatchBasin.Name = "tabPageCatchBasin";
            this.tabPageCatchBasin.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageCatchBasin.Size = new System.Drawing.Size(613, 358);
            this.tabPageCatchBasin.TabIndex = 2;
            this.tabPageCatchBasin.Text = "tabPageCatchBasin";
            // 
            // flexGridControlCatchBasin
            // 
            this.flexGridControlCatchBasin.AllowGlobalEdit = true;
            this.flexGridControlCatchBasin.AllowQueryBasedFiltering = false;
            this.flexGridControlCatchBasin.ApplicationModel = null;
            this.flexGridControlCatchBasin.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlCatchBasin.CausesValidation = false;
            this.flexGridControlCatchBasin.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flexGridControlCatchBasin.IsDockingWindow = false;
            this.flexGridControlCatchBasin.Location = new System.Drawing.Point(3, 3);
            this.flexGridControlCatchBasin.Name = "flexGridControlCatchBasin";
            this.flexGridControlCatchBasin.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
            this.flexGridControlCatchBasin.RefreshAfterGlobalEdit = false;
            this.flexGridControlCatchBasin.Size = new System.Drawing.Size(607, 352);
            this.flexGridControlCatchBasin.SupportsColumnTooltips = false;
            this.flexGridControlCatchBasin.TabIndex = 2;
            this.flexGridControlCatchBasin.TableModel = null;
            this.flexGridControlCatchBasin.FlexGridRowMenuRequested += new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridRowMenuRequestedHandler(this.flexGridControlCatchBasin_FlexGridRowMenuRequested);
            this.flexGridControlCatchBasin.FlexGridRowHeaderDoubleClick += new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridRowHeaderActionHandler(this.flexGridControlCatchBasin_FlexGridRowHeaderDoubleClick);
            this.flexGridControlCatchBasin.FlexGridRowHeaderEnterKeyPressed += new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridRowHeaderActionHandler(this.flexGridControlCatchBasin_FlexGridRowHeaderEnterKeyPressed);
            // 
            // HydrologyAlternativeEditorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(624, 442);
            this.Name = "HydrologyAlternativeEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, false);
            this.Text = "HydrologyAlternativeEditorForm";
            this.panelTopLevelClientArea.ResumeLayout(false);
            this.panelTopLevelClientArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBase)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLocal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxInherited)).EndInit();
            this.toolStripHydrology.ResumeLayout(false);
            this.toolStripHydrology.PerformLayout();
            this.tabControlElementTypes.ResumeLayout(false);
            this.tabPageCatchment.ResumeLayout(false);
            this.splitContainerCatchment.Panel1.ResumeLayout(false);
            this.splitContainerCatchment.Panel2.ResumeLayout(false);
            this.splitContainerCatchment.ResumeLayout(false);
            this.tabPageLID.ResumeLayout(false);
            this.tabPageCatchBasin.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
