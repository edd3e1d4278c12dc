/*
 * Edits a list of storage chambers in a dialog: a list of chambers, and for the selected one a
 * property grid, notes/manufacturer/website fields, library synchronization details, a
 * level-volume chart and a cross-section chart. Selection changes, property-grid edits and inserts
 * from either insert menu all lead to the same three refreshes: DisplayStorageChamber for the
 * bound fields, RefreshGraph for both charts, and RefreshPropertyGrid for the grid. A position of
 * -1 means nothing is selected: the graphs are cleared and the grid keeps its last model. The
 * cross-section outline is painted by FreeDraw after the chart's own drawing, and it first
 * rescales the axes so both use the same data units per pixel. Edits are committed to the list
 * model on insert, on the close button and when the form closes.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;

using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;
using Steema.TeeChart.Tools;

using Syrofen.Support.Support;
using Syrofen.StormSewer;
using Syrofen.StormSewer.Forms.Components.Hydraulics;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Manager;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Steema.Components;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.StormSewerProduct.Application.Components.Hydraulics;
using Syrofen.StormSewerProduct.EditorModel.Components.Hydraulics;
using Syrofen.StormSewerProduct.Support.Components.Hydraulics;

namespace Syrofen.StormSewerProduct.Forms.Components.Hydraulics
{
    /// <summary>
    /// Dialog over a StorageChamberEditorFormModel; all data access goes through that model's
    /// StorageChamberControlModel.
    /// </summary>
    public class StorageChamberEditorForm : SyrofenForm
    {
        #region class members

        /// <summary>
        /// Text keys looked up in TextManager for the five insert commands; NewInsertMenu and the
        /// list's context menu both use them, so each label reads the same in both menus.
        /// </summary>
        private const string InsertCircularStorage = "InsertCircularStorage";
        private const string InsertBoxStorage = "InsertBoxStorage";
        private const string InsertLevelWidthStorage = "InsertLevelWidthStorage";
        private const string InsertPipeArchStorage = "InsertPipeArchStorage";
        private const string InsertVolumePerLengthStorage = "InsertVolumePerLengthStorage";

        private List<FieldDefinitionControl> _FieldDefinitionControls = new List<FieldDefinitionControl>();
        /// <summary>
        /// Created once from the list editor model and takes no position, so the refresh methods
        /// use their position argument only to decide whether to ask it for a graph model at all.
        /// </summary>
        private StorageChamberGraphDataBuilder _graphModelBuilder;
        /// <summary>
        /// Replaced with a fresh model from the control model on each RefreshPropertyGrid call that
        /// has a selection.
        /// </summary>
        private StorageChamberPropertyGridEditorModel _propertyGridEditorModel;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelOuter;
        private System.Windows.Forms.SplitContainer splitContainerVertical;
        private SupportElementListViewControl storageChambersListViewControl;
        private System.Windows.Forms.SplitContainer splitContainerHorizontal;
        private System.Windows.Forms.TabControl tabControlStorageChambers;
        private System.Windows.Forms.TabPage tabPageStorageChambers;
        private System.Windows.Forms.TabPage tabPageLibrary;
        private System.Windows.Forms.TabPage tabPageNotes;
        private NotesFieldDefinitionControl notesFieldDefinitionControl;
        private System.Windows.Forms.TabControl tabControlGraphs;
        private System.Windows.Forms.TabPage tabPageLevelVolume;
        private System.Windows.Forms.TabPage tabPageCrossSection;
        private LineChartControl lineChartControlLevelVolume;
        private AfterDrawLineChartControl lineChartCrossSection;
        private ListViewControlEx listViewControlLibrary;
        private PropertyGridControl propertyGridControl;
        private FieldDefinitionControl fieldDefinitionControlManufacturer;
        private FieldDefinitionControl fieldDefinitionControlWebsite;

        #endregion


        #region constructor

        public StorageChamberEditorForm(SyrofenFormModel formModel)
            : base(formModel)
        {
            InitializeComponent();
            // The builder keeps the list editor model reached through the form model handed to the
            // base constructor.
            _graphModelBuilder = new StorageChamberGraphDataBuilder(StorageChamberEditorFormModel.StorageChamberControlModel.StorageChamberListViewEditorModel);
        }

        #endregion


        #region override methods

        /// <summary>
        /// Binds every data control to the form model, then draws the grid and both graphs for the
        /// list's current position; the cross-section chart gets FreeDraw as its after-draw
        /// handler, so the outline is painted on each repaint.
        /// </summary>
        protected override void InitializeBindings()
        {
            base.InitializeBindings();

            InitializeHelpEx(this, "81040");
            // The list control receives the five-item drop-down built by NewInsertMenu.
            storageChambersListViewControl.LoadUserControl(StorageChamberEditorFormModel.StorageChamberControlModel, NewInsertMenu());
            StorageChamberListViewEditorModel storageChamberListViewEditorModel = StorageChamberEditorFormModel.StorageChamberControlModel.StorageChamberListViewEditorModel;

            // The library tab lists the synchronization details of the same control model.
            listViewControlLibrary.ListViewModel = StorageChamberEditorFormModel.StorageChamberControlModel.SynchronizableElementEditorModel.SynchronizationDetails;
            listViewControlLibrary.BindToListViewModel();
            notesFieldDefinitionControl.FieldDefinition = storageChamberListViewEditorModel.BindingFieldDefinitionNamed("Notes");
            fieldDefinitionControlManufacturer.FieldDefinition = storageChamberListViewEditorModel.BindingFieldDefinitionNamed("StorageChamber_Manufacturer");
            fieldDefinitionControlWebsite.FieldDefinition = storageChamberListViewEditorModel.BindingFieldDefinitionNamed("StorageChamber_Website");
            lineChartCrossSection.SetHandleChartAfterDraw(FreeDraw);

            // Uses the list model's current position, so a selection of -1 starts with blank
            // graphs and an empty grid.
            RefreshPropertyGrid(StorageChamberEditorFormModel.StorageChamberControlModel.StorageChamberListViewEditorModel.Position);
            RefreshGraph(StorageChamberEditorFormModel.StorageChamberControlModel.StorageChamberListViewEditorModel.Position);
        }

        /// <summary>
        /// Only these two subscriptions are made here, and DisposeEvents must remove the same pair;
        /// the list's PositionChanged and ItemsChanged are wired in InitializeComponent.
        /// </summary>
        protected override void InitializeEvents()
        {
            storageChambersListViewControl.HelpClicked += storageChambersListViewControl_HelpClicked;
            storageChambersListViewControl.ListViewControl.MenuRequested += ListViewControl_MenuRequested;
        }

        protected override void DisposeEvents()
        {
            storageChambersListViewControl.HelpClicked -= storageChambersListViewControl_HelpClicked;
            storageChambersListViewControl.ListViewControl.MenuRequested -= ListViewControl_MenuRequested;
        }

        /// <summary>
        /// Most captions use the control's own Name as the text key; the data tab and the
        /// level-volume tab use fixed keys instead.
        /// </summary>
        protected override void InitializeText()
        {
            Text = TextManager.Current[Name];
            tabPageLibrary.Text = TextManager.Current[tabPageLibrary.Name];
            tabPageNotes.Text = TextManager.Current[tabPageNotes.Name];
            tabPageStorageChambers.Text = TextManager.Current["StorageChamberData"];
            tabPageLevelVolume.Text = TextManager.Current["tabPageDepthVolume"];
            tabPageCrossSection.Text = TextManager.Current[tabPageCrossSection.Name];
        }

        protected override void InitializeVisually()
        {
            Icon = (System.Drawing.Icon)GraphicResourceManager.Current["storagechamber"];
        }

        /// <summary>
        /// Runs only when something is selected; the new grid model is positioned by the current
        /// list element's id rather than by the position argument, so the grid follows the element,
        /// not the row index.
        /// </summary>
        private void RefreshPropertyGrid(int position)
        {
            if (position > -1)
            {
                _propertyGridEditorModel = StorageChamberEditorFormModel.StorageChamberControlModel.GetPropertyGridEditorModel();
                _propertyGridEditorModel.Position = _propertyGridEditorModel.GetPositionFromId(StorageChamberEditorFormModel.StorageChamberControlModel.StorageChamberListViewEditorModel.ElementId);
                propertyGridControl.ElementEditorModel = _propertyGridEditorModel;
                propertyGridControl.RefreshControls();
            }
        }

        /// <summary>
        /// The as cast yields null if the base holds a form model of another type, and every member
        /// reached through this property would then throw.
        /// </summary>
        private StorageChamberEditorFormModel StorageChamberEditorFormModel
        {
            get { return FormModel as StorageChamberEditorFormModel; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
        #region private methods

        /// <summary>
        /// The plotted graph should fit into its graph window, and perhaps have some boundary
        /// to the left, right, and bottom.  If it doesn't fit, resize.
        /// </summary>
        private void SetCrossSectionChartBounds()
        {
            var graphModel = (StorageChamberCrossSectionalGraphModel)(lineChartCrossSection.GraphModel);
            // MaxX is a half-width, since the outline spans -MaxX to MaxX; MaxY is the height
            // above zero.
            double chamberXRange = graphModel.MaxX;
            double chamberYRange = graphModel.MaxY;

            //this gets back the size in pixels
            double widthPixels = lineChartCrossSection.Chart.Axes.Left.IAxisSize;
            double heightPixels = lineChartCrossSection.Chart.Axes.Bottom.IAxisSize;

            //graph runs from -xRange to xRange so total range is 2 times this range, and is bounded at the bottom
            //buffered_x_range is the range we desire
            double dataWidth = 2.0 * chamberXRange;
            double dataHeight = chamberYRange;

            //we plot with a small extra buffer; have the graph range reflect the buffer so we don't violate it when plotting
            double buffer = 1.2;
            double buffered_x_range = dataWidth * buffer;
            double buffered_y_range = dataHeight * buffer;

            //compute screen requirements with extra data thrown on the edgesand extra space for the bottom so the graph
            //is comfortably bounded by them
            double _x = buffered_x_range / heightPixels;
            double _y = buffered_y_range / widthPixels;

            //we need extra data and screen on the bottom; do get even spacing on the sides we'll scale up
            //everything proportionately until we find a size that fits the data in both dimensions
            double req_width = _y * heightPixels;
            double req_height = _x * widthPixels;

            // Both conditions hold only when the two scales are exactly equal, because each
            // inequality is the reverse of the other. Example: MaxX 2, MaxY 3, Left 200 px, Bottom
            // 400 px give buffered ranges 4.8 and 3.6, _x 0.012, _y 0.018, req_width 7.2 and
            // req_height 2.4, so the first branch sets Bottom to -3.6..3.6 and Left to 0..3.6,
            // which is 0.018 per pixel on both axes.
            if (req_width >= buffered_x_range && req_height >= buffered_y_range)
            {
                //don't need more room
                return;
            }

            if (req_width >= buffered_x_range)
            {
                //we need more height
                lineChartCrossSection.Chart.Axes.Bottom.SetMinMax(-req_width / 2.0, req_width / 2.0);
                lineChartCrossSection.Chart.Axes.Left.SetMinMax(0, buffered_y_range);
            }
            else
            {
                //we need more width
                lineChartCrossSection.Chart.Axes.Bottom.SetMinMax(-buffered_x_range / 2.0, buffered_x_range / 2.0);
                // In both branches the Left axis starts at 0, so the outline sits on the bottom
                // edge of the plot.
                lineChartCrossSection.Chart.Axes.Left.SetMinMax(0, req_height);
            }
        }

        /// <summary>
        /// After-draw handler that paints the chamber as polygons over the chart. Series 0 is used
        /// only to convert data values to screen pixels, so the handler needs at least one series
        /// and does nothing without one.
        /// </summary>
        void FreeDraw(Graphics3D g)
        {
            if (lineChartCrossSection.Chart.Series.Count < 1)
            {
                return;
            }

            Series series = lineChartCrossSection.Chart.Series[0];
            var screenPoints = new List<System.Drawing.Point>();

            // Any exception from the cast, the rescale or the drawing is discarded, so a failed
            // pass leaves the chart without the outline and does not interrupt the repaint.
            try
            {
                var graphModel = (StorageChamberCrossSectionalGraphModel)(lineChartCrossSection.GraphModel);
                // Rescales the axes before any conversion, so the screen points below are computed
                // against the new ranges.
                SetCrossSectionChartBounds();

                //dump the graph
                List<double> xValues, yValues;
                graphModel.GetStorageValuesInWorkingUnits(out xValues, out yValues);

                int count = xValues.Count;
                for (int i = 0; i < count; ++i)
                {
                    var pt = series.ValuePointToScreenPoint(xValues[i], yValues[i]);
                    screenPoints.Add(pt);
                }

                //dump the thickness
                if (graphModel.HasThickness)
                {
                    // The thickness band is drawn first in gray, so the white chamber polygon
                    // painted afterwards lies over its inner part.
                    List<double> tVals, zVals;
                    graphModel.GetSpatialValuesInWorkingUnits(out tVals, out zVals);

                    var tScreenPts = new List<System.Drawing.Point>();
                    count = tVals.Count;
                    for (int i = 0; i < count; ++i)
                    {
                        var pt = series.ValuePointToScreenPoint(tVals[i], zVals[i]);
                        tScreenPts.Add(pt);
                    }

                    //render the thickness points
                    if (tScreenPts != null && tScreenPts.Count > 0)
                    {
                        //setup color, brush and render
                        g.Pen.Style = System.Drawing.Drawing2D.DashStyle.Solid;
                        g.Pen.Color = System.Drawing.Color.Black;
                        g.Pen.Transparency = 70;
                        g.Brush.Visible = true;
                        g.Brush.Color = System.Drawing.Color.Gray;
                        g.Brush.Transparency = 70;
                        g.Polygon(0, tScreenPts.ToArray());
                    }
                }


                //dump the chamber
                if (screenPoints != null && screenPoints.Count > 0)
                {
                    //setup color, brush and render
                    g.Pen.Style = System.Drawing.Drawing2D.DashStyle.Solid;
                    g.Pen.Color = System.Drawing.Color.Black;
                    g.Pen.Transparency = 70;
                    g.Brush.Visible = true;
                    g.Brush.Color = System.Drawing.Color.White;
                    g.Brush.Transparency = 70;
                    g.Polygon(0, screenPoints.ToArray());
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds five ToolStrip items in a fixed order, each bound to the matching HandleInsert
        /// handler; ListViewControl_MenuRequested builds the same five as context-menu items.
        /// </summary>
        ToolStripDropDownMenu NewInsertMenu()
        {
            ToolStripDropDownMenu insertMenu = new ToolStripDropDownMenu();
            ToolStripMenuItem menuItem = null;

            menuItem = new ToolStripMenuItem(TextManager.Current[InsertCircularStorage], null, HandleInsertCircularStorage);
            insertMenu.Items.Add(menuItem);

            menuItem = new ToolStripMenuItem(TextManager.Current[InsertBoxStorage], null, HandleInsertBoxStorage);
            insertMenu.Items.Add(menuItem);

            menuItem = new ToolStripMenuItem(TextManager.Current[InsertLevelWidthStorage], null, HandleInsertLevelWidthStorage);
            insertMenu.Items.Add(menuItem);

            menuItem = new ToolStripMenuItem(TextManager.Current[InsertPipeArchStorage], null, HandleInsertPipeArchStorage);
            insertMenu.Items.Add(menuItem);

            menuItem = new ToolStripMenuItem(TextManager.Current[InsertVolumePerLengthStorage], null, HandleInsertVolumePerLengthStorage);
            insertMenu.Items.Add(menuItem);

            return insertMenu;
        }

        private NumericPresentationManager GetNumericPresentationManager()
        {
            return StorageChamberEditorFormModel.StorageChamberControlModel.StorageChamberListViewEditorModel.NumericPresentationManager;
        }

        /// <summary>
        /// Redraws the cross section first, then the level-volume graph; both clear their chart
        /// when position is -1.
        /// </summary>
        private void RefreshGraph(int position)
        {
            RefreshCrossSectionalGraph(position);
            RefreshDepthVolumeGraph(position);
        }

        private void RefreshCrossSectionalGraph(int position)
        {
            StorageChamberCrossSectionalGraphModel model = null;

            //only go if we've actually selected something
            if (position > -1)
            {
                model = _graphModelBuilder.GetCrossSectionGraphModel();
            }
            else
            {
                //dalete current graph
                model = null;
            }

            //set it
            lineChartCrossSection.GraphModel = model;

            //resize the operative chart
            if (model != null)
            {
                SetCrossSectionChartBounds();
            }

            //redraw 
            lineChartCrossSection.Refresh();
            // Clearing the series when there is no model leaves the chart blank.
            if (lineChartCrossSection.GraphModel == null)
            {
                lineChartCrossSection.Chart.Series.Clear();
            }
            else
            {
                // Bounds are set again after the refresh, so they are measured against the axes as
                // they stand once the new model has been drawn.
                SetCrossSectionChartBounds();
                lineChartCrossSection.Chart.Refresh();
            }
        }

        private void RefreshDepthVolumeGraph(int position)
        {
            StorageChamberLevelVolumeGraphModel lvGraphModel = null;

            //only go if we've actually selected something
            if (position > -1)
            {
                lvGraphModel = _graphModelBuilder.GetLevelVolumeGraphModel();
            }
            else
            {
                //delete current graph
                lvGraphModel = null;
            }

            lineChartControlLevelVolume.GraphModel = lvGraphModel;
            lineChartControlLevelVolume.Refresh();

            //hack to get rid of chart headings if nothing is present
            if (lineChartControlLevelVolume.GraphModel == null)
            {
                lineChartControlLevelVolume.Chart.Series.Clear();
            }
            else
            {
                lineChartControlLevelVolume.Chart.Legend.Visible = false;
            }

            // Panel styling is applied on every refresh, whether or not a model is present.
            lineChartControlLevelVolume.Chart.Panel.Color = System.Drawing.Color.White;
            lineChartControlLevelVolume.Chart.Panel.Bevel.Inner = BevelStyles.None;
            lineChartControlLevelVolume.Chart.Panel.Bevel.Outer = BevelStyles.None;
        }

        /// <summary>
        /// AddNew returns the new row's index; the shape is written through the StorageChamberType
        /// binding field before the commit, and then the bound fields and the grid are refreshed
        /// for that row.
        /// </summary>
        private void AddStorageChamber(StorageChamberTypeEnum storageChamberType)
        {
            int position = StorageChamberEditorFormModel.StorageChamberControlModel.StorageChamberListViewEditorModel.AddNew();
            IBindingFieldDefinition bindingFieldDefinition = StorageChamberEditorFormModel.StorageChamberControlModel.StorageChamberListViewEditorModel.BindingFieldDefinitionNamed("StorageChamberType");
            bindingFieldDefinition.Value = storageChamberType;
            StorageChamberEditorFormModel.StorageChamberControlModel.StorageChamberListViewEditorModel.Position = -1;//try to disassociate the propertygrid with the wrong selection based on being in the process of making a new one
            StorageChamberEditorFormModel.StorageChamberControlModel.StorageChamberListViewEditorModel.Position = position;
            StorageChamberEditorFormModel.StorageChamberControlModel.StorageChamberListViewEditorModel.Commit();
            DisplayStorageChamber(position);
            RefreshPropertyGrid(position);
        }

        /// <summary>
        /// Refreshes the notes, manufacturer and website fields through RefreshBoundControls.
        /// </summary>
        private void DisplayStorageChamber(int position)
        {
            RefreshBoundControls(this, EventArgs.Empty);
        }

        /// <summary>
        /// Only the notes refresh is guarded, so a failure while refreshing the website or
        /// manufacturer field still propagates.
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            try
            {
                notesFieldDefinitionControl.RefreshControls();
            }
            catch
            {
                // Swallow the error in case the user is inputing notes that may be improper.
            }
            fieldDefinitionControlWebsite.RefreshControls();
            fieldDefinitionControlManufacturer.RefreshControls();
        }

        #endregion


        #region event handlers

        /// <summary>
        /// Opens the same help topic id that InitializeBindings registers.
        /// </summary>
        private void storageChambersListViewControl_HelpClicked(object sender, EventArgs e)
        {
            HtmlHelp.ShowHelp(this, HtmlHelp.HelpWindowType.TopicOnly, "81040");
        }

        /// <summary>
        /// Each insert handler, called from either menu, adds one chamber of its shape through
        /// AddStorageChamber.
        /// </summary>
        private void HandleInsertCircularStorage(object aobject, EventArgs e)
        {
            AddStorageChamber(StorageChamberTypeEnum.CircularPipeStorageType);
        }

        private void HandleInsertBoxStorage(object aobject, EventArgs e)
        {
            AddStorageChamber(StorageChamberTypeEnum.BoxPipeStorageType);
        }

        private void HandleInsertLevelWidthStorage(object aobject, EventArgs e)
        {
            AddStorageChamber(StorageChamberTypeEnum.LevelWidthStorageType);
        }

        private void HandleInsertPipeArchStorage(object aobject, EventArgs e)
        {
            AddStorageChamber(StorageChamberTypeEnum.PipeArchStorageType);
        }

        private void HandleInsertVolumePerLengthStorage(object aobject, EventArgs e)
        {
            AddStorageChamber(StorageChamberTypeEnum.VolumePerLengthStorageType);
        }

        /// <summary>
        /// Commits pending edits before closing with OK; SyrofenForm_Closing commits again as the
        /// form closes.
        /// </summary>
        private void buttonClose_Click(object sender, EventArgs e)
        {
            StorageChamberEditorFormModel.StorageChamberControlModel.StorageChamberListViewEditorModel.Commit();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void propertyGridControl_PropertyEditorModelChanged(object sender, PropertyEditorModelChangedArgs e)
        {
            // Blank handler to satisfy designer; not sure where else to put it.
        }

        /// <summary>
        /// Only value edits (ItemsModified) redraw the graphs here; other kinds of change are
        /// handled by the list's ItemsChanged handler.
        /// </summary>
        private void propertyGridControl_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            if (e.ItemChangeType == ItemChangeType.ItemsModified)
            {
                RefreshGraph(StorageChamberEditorFormModel.StorageChamberControlModel.StorageChamberListViewEditorModel.Position);
            }
        }

        /// <summary>
        /// The counterpart of the grid handler: every change except ItemsModified (such as adds and
        /// removals) refreshes the fields, graphs and grid at the list view model's position.
        /// </summary>
        private void storageChambersListViewControl_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            if (e.ItemChangeType != ItemChangeType.ItemsModified)
            {
                //ensure the graph refreshes as well
                DisplayStorageChamber(storageChambersListViewControl.ListViewControl.ListViewModel.Position);
                RefreshGraph(storageChambersListViewControl.ListViewControl.ListViewModel.Position);
                RefreshPropertyGrid(storageChambersListViewControl.ListViewControl.ListViewModel.Position);
            }
        }

        /// <summary>
        /// Selection path: bound fields, then both graphs, then the grid, all for the new position;
        /// a position of -1 clears the graphs.
        /// </summary>
        private void storageChambersListViewControl_PositionChanged(object aobject, PositionEventArgs apea)
        {
            DisplayStorageChamber(apea.Position);
            RefreshGraph(apea.Position);
            RefreshPropertyGrid(apea.Position);
        }

        protected override void SyrofenForm_Load(object sender, EventArgs e)
        {
            // This must be done after the data bindings are initialized.
            LoadFormSettings();
            base.SyrofenForm_Load(sender, e);
        }

        /// <summary>
        /// Commits the list model before the base closing logic runs, so pending edits reach the
        /// model on every close path.
        /// </summary>
        protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
        {
            StorageChamberEditorFormModel.StorageChamberControlModel.StorageChamberListViewEditorModel.Commit();
            base.SyrofenForm_Closing(sender, e);
        }

        /// <summary>
        /// Settings are saved only after the form has closed, matching LoadFormSettings in
        /// SyrofenForm_Load.
        /// </summary>
        protected override void SyrofenForm_Closed(object sender, EventArgs e)
        {
            SaveFormSettings();
            base.SyrofenForm_Closed(sender, e);
        }

        /// <summary>
        /// Reacts to a change of the control's TabIndex property, not of the selected page; page
        /// selection is handled in tabControlGraphs_SelectedIndexChanged.
        /// </summary>
        private void tabControlGraphs_TabIndexChanged(object sender, EventArgs e)
        {
            if (tabControlGraphs.TabIndex == 1)
            {
                RefreshCrossSectionalGraph(StorageChamberEditorFormModel.StorageChamberControlModel.StorageChamberListViewEditorModel.Position);
            }
        }

        private void tabControlGraphs_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Setting SelectedIndex back to 0 raises this event again with index 0, which does
            // nothing, so after the warning the user stays on the level-volume tab.
            if (tabControlGraphs.SelectedIndex == 1)   // Cross Section Tab - 1 is zero based.
            {
                if (!StorageChamberEditorFormModel.StorageChamberControlModel.StorageChamberListViewEditorModel.SupportsCrossSectionGraph())
                {
                    MessageBoxLibrary.ShowWarning(this, TextManager.Current["ChamberTypeDoesNotSupportCrossSection"], FormModel.ApplicationDescription.Label);
                    tabControlGraphs.SelectedIndex = 0;
                    return;
                }
                RefreshCrossSectionalGraph(StorageChamberEditorFormModel.StorageChamberControlModel.StorageChamberListViewEditorModel.Position);
            }
        }

        /// <summary>
        /// If the context menu's first item is the New item (matched by its localized text), the
        /// five shape items are appended and New is removed, so the other original items stay and
        /// the five follow them. When the first item differs, the menu is left untouched and the
        /// five new items are never used.
        /// </summary>
        private void ListViewControl_MenuRequested(object aobject, ListViewControlMenuEventArgs e)
        {
            MenuItem menuItemCircle = new MenuItem(TextManager.Current[InsertCircularStorage], HandleInsertCircularStorage);
            MenuItem menuItemBox = new MenuItem(TextManager.Current[InsertBoxStorage], HandleInsertBoxStorage);
            MenuItem menuItemLevelWidth = new MenuItem(TextManager.Current[InsertLevelWidthStorage], HandleInsertLevelWidthStorage);
            MenuItem menuItemPipeArch = new MenuItem(TextManager.Current[InsertPipeArchStorage], HandleInsertPipeArchStorage);
            MenuItem menuItemVolumePerLength = new MenuItem(TextManager.Current[InsertVolumePerLengthStorage], HandleInsertVolumePerLengthStorage);

            // old menu will have one item (the "New" item handled in fc);
            // this new menu will have five more.  Remove the "New" item, by replacing it.
            if (e.ContextMenu.MenuItems.Count > 0 && e.ContextMenu.MenuItems[0].Text == TextManager.Current["hfwfc.menu.New"])
            {
                // New is removed only after the five items are added.
                MenuItem replaceItem = e.ContextMenu.MenuItems[0];

                //order is per 1.4 spec document
                e.ContextMenu.MenuItems.Add(menuItemCircle);
                e.ContextMenu.MenuItems.Add(menuItemBox);
                e.ContextMenu.MenuItems.Add(menuItemLevelWidth);
                e.ContextMenu.MenuItems.Add(menuItemPipeArch);
                e.ContextMenu.MenuItems.Add(menuItemVolumePerLength);

                e.ContextMenu.MenuItems.Remove(replaceItem);
            }
        }

        #endregion


        #region designer

        /// <summary>
        /// Designer layout: an outer panel holds a vertical split with the chamber list in its
        /// first panel and a horizontal split in its second, with the data, notes and library tabs
        /// on one side and the two graph tabs on the other. Sizes and texts come from the form's
        /// resources. The handlers for list position, list items, grid items and graph tab changes
        /// are hooked up here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StorageChamberEditorForm));
            this.panelOuter = new System.Windows.Forms.Panel();
            this.splitContainerVertical = new System.Windows.Forms.SplitContainer();
            this.storageChambersListViewControl = new SupportElementListViewControl();
            this.splitContainerHorizontal = new System.Windows.Forms.SplitContainer();
            this.tabControlStorageChambers = new System.Windows.Forms.TabControl();
            this.tabPageStorageChambers = new System.Windows.Forms.TabPage();
            this.propertyGridControl = new PropertyGridControl();
            this.tabPageNotes = new System.Windows.Forms.TabPage();
            this.fieldDefinitionControlWebsite = new FieldDefinitionControl();
            this.fieldDefinitionControlManufacturer = new FieldDefinitionControl();
            this.notesFieldDefinitionControl = new NotesFieldDefinitionControl();
            this.tabPageLibrary = new System.Windows.Forms.TabPage();
            this.listViewControlLibrary = new ListViewControlEx();
            this.tabControlGraphs = new System.Windows.Forms.TabControl();
            this.tabPageLevelVolume = new System.Windows.Forms.TabPage();
            this.lineChartControlLevelVolume = new LineChartControl();
            this.tabPageCrossSection = new System.Windows.Forms.TabPage();
            this.lineChartCrossSection = new AfterDrawLineChartControl();
            this.panelOuter.SuspendLayout();
            this.splitContainerVertical.Panel1.SuspendLayout();
            this.splitContainerVertical.Panel2.SuspendLayout();
            this.splitContainerVertical.SuspendLayout();
            this.splitContainerHorizontal.Panel1.SuspendLayout();
            this.splitContainerHorizontal.Panel2.SuspendLayout();
            this.splitContainerHorizontal.SuspendLayout();
            this.tabControlStorageChambers.SuspendLayout();
            this.tabPageStorageChambers.SuspendLayout();
            this.tabPageNotes.SuspendLayout();
            this.tabPageLibrary.SuspendLayout();
            this.tabControlGraphs.SuspendLayout();
            this.tabPageLevelVolume.SuspendLayout();
            this.tabPageCrossSection.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelOuter
            // 
            resources.ApplyResources(this.panelOuter, "panelOuter");
            this.panelOuter.Controls.Add(this.splitContainerVertical);
            this.panelOuter.Name = "panelOuter";
            // 
            // splitContainerVertical
            // 
            resources.ApplyResources(this.splitContainerVertical, "splitContainerVertical");
            this.splitContainerVertical.Name = "splitContainerVertical";
            this.splitContainerVertical.Panel1.Controls.Add(this.storageChambersListViewControl);
            this.splitContainerVertical.Panel2.Controls.Add(this.splitContainerHorizontal);
            // 
            // storageChambersListViewControl
            // 
            this.storageChambersListViewControl.CanEditDelegate = null;
            this.storageChambersListViewControl.ClearContextMenu = true;
            resources.ApplyResources(this.storageChambersListViewControl, "storageChambersListViewControl");
            this.storageChambersListViewControl.SyrofenContainerControlModel = null;
            this.storageChambersListViewControl.IsDuplicable = true;
            this.storageChambersListViewControl.IsEditable = false;
            this.storageChambersListViewControl.IsGraphable = false;
            this.storageChambersListViewControl.IsReportable = true;
            this.storageChambersListViewControl.IsSynchronizableObject = true;
            this.storageChambersListViewControl.Name = "storageChambersListViewControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.storageChambersListViewControl, ((bool)(resources.GetObject("storageChambersListViewControl.ShowHelp"))));
            this.storageChambersListViewControl.SupportsBatchLibraryImport = false;
            this.storageChambersListViewControl.SupportsComputations = false;
            this.storageChambersListViewControl.SupportsHelpButton = true;
            this.storageChambersListViewControl.SupportsImport = false;
            this.storageChambersListViewControl.PositionChanged += new PositionChangeHandler(this.storageChambersListViewControl_PositionChanged);
            this.storageChambersListViewControl.ItemsChanged += new ItemsChangedEventHandler(this.storageChambersListViewControl_ItemsChanged);
            // 
            // splitContainerHorizontal
            // 
            resources.ApplyResources(this.splitContainerHorizontal, "splitContainerHorizontal");
            this.splitContainerHorizontal.Name = "splitContainerHorizontal";
            this.splitContainerHorizontal.Panel1.Controls.Add(this.tabControlStorageChambers);
            this.splitContainerHorizontal.Panel2.Controls.Add(this.tabControlGraphs);
            // 
            // tabControlStorageChambers
            // 
            this.tabControlStorageChambers.Controls.Add(this.tabPageStorageChambers);
            this.tabControlStorageChambers.Controls.Add(this.tabPageNotes);
            this.tabControlStorageChambers.Controls.Add(this.tabPageLibrary);
            resources.ApplyResources(this.tabControlStorageChambers, "tabControlStorageChambers");
            this.tabControlStorageChambers.Name = "tabControlStorageChambers";
            this.tabControlStorageChambers.SelectedIndex = 0;
            // 
            // tabPageStorageChambers
            // 
            this.tabPageStorageChambers.Controls.Add(this.propertyGridControl);
            resources.ApplyResources(this.tabPageStorageChambers, "tabPageStorageChambers");
            this.tabPageStorageChambers.Name = "tabPageStorageChambers";
            // 
            // propertyGridControl
            // 
            this.propertyGridControl.AllowModelChange = true;
            this.propertyGridControl.AmbiguousSelectionLabel = "Ambiguous selection.  Select a single element.";
            resources.ApplyResources(this.propertyGridControl, "propertyGridControl");
            this.propertyGridControl.ElementEditorModel = null;
            this.propertyGridControl.HasUserDefinedAmbiguousSelectionLabel = false;
            this.propertyGridControl.IgnoreEqualCheck = false;
            this.propertyGridControl.Name = "propertyGridControl";
            this.propertyGridControl.PropertyGridHelpVisible = true;
            this.propertyGridControl.PropertyGridToolbarVisible = true;
            this.propertyGridControl.ShowCustomizations = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.propertyGridControl, ((bool)(resources.GetObject("propertyGridControl.ShowHelp"))));
            this.propertyGridControl.ShowToolbar = false;
            this.propertyGridControl.PropertyEditorModelChanged += new PropertyEditorModelChangedHandler(this.propertyGridControl_PropertyEditorModelChanged);
            this.propertyGridControl.ItemsChanged += new ItemsChangedEventHandler(this.propertyGridControl_ItemsChanged);
            // 
            // tabPageNotes
            // 
            this.tabPageNotes.Controls.Add(this.fieldDefinitionControlWebsite);
            this.tabPageNotes.Controls.Add(this.fieldDefinitionControlManufacturer);
            this.tabPageNotes.Controls.Add(this.notesFieldDefinitionControl);
            resources.ApplyResources(this.tabPageNotes, "tabPageNotes");
            this.tabPageNotes.Name = "tabPageNotes";
            // 
            // fieldDefinitionControlWebsite
            // 
            resources.ApplyResources(this.fieldDefinitionControlWebsite, "fieldDefinitionControlWebsite");
            this.fieldDefinitionControlWebsite.ControlWidthPercent = 60;
            this.fieldDefinitionControlWebsite.FieldDefinition = null;
            this.fieldDefinitionControlWebsite.FieldDefinitionName = null;
            this.fieldDefinitionControlWebsite.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlWebsite.LabelWidthPercent = 40;
            this.fieldDefinitionControlWebsite.ManualSizing = true;
            this.fieldDefinitionControlWebsite.Name = "fieldDefinitionControlWebsite";
            this.fieldDefinitionControlWebsite.ReadOnlyDelegate = null;
            this.fieldDefinitionControlWebsite.SupportsTooltips = false;
            this.fieldDefinitionControlWebsite.TabStop = false;
            this.fieldDefinitionControlWebsite.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlWebsite.UnitWidth = 0;
            // 
            // fieldDefinitionControlManufacturer
            // 
            resources.ApplyResources(this.fieldDefinitionControlManufacturer, "fieldDefinitionControlManufacturer");
            this.fieldDefinitionControlManufacturer.ControlWidthPercent = 60;
            this.fieldDefinitionControlManufacturer.FieldDefinition = null;
            this.fieldDefinitionControlManufacturer.FieldDefinitionName = null;
            this.fieldDefinitionControlManufacturer.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlManufacturer.LabelWidthPercent = 40;
            this.fieldDefinitionControlManufacturer.ManualSizing = true;
            this.fieldDefinitionControlManufacturer.Name = "fieldDefinitionControlManufacturer";
            this.fieldDefinitionControlManufacturer.ReadOnlyDelegate = null;
            this.fieldDefinitionControlManufacturer.SupportsTooltips = false;
            this.fieldDefinitionControlManufacturer.TabStop = false;
            this.fieldDefinitionControlManufacturer.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlManufacturer.UnitWidth = 0;
            // 
            // notesFieldDefinitionControl
            // 
            resources.ApplyResources(this.notesFieldDefinitionControl, "notesFieldDefinitionControl");
            this.notesFieldDefinitionControl.FieldDefinition = null;
            this.notesFieldDefinitionControl.Name = "notesFieldDefinitionControl";
            this.notesFieldDefinitionControl.NotesLabel = "<label>";
            this.helpProviderSyrofenForm.SetShowHelp(this.notesFieldDefinitionControl, ((bool)(resources.GetObject("notesFieldDefinitionControl.ShowHelp"))));
            // 
            // tabPageLibrary
            // 
            this.tabPageLibrary.Controls.Add(this.listViewControlLibrary);
            resources.ApplyResources(this.tabPageLibrary, "tabPageLibrary");
            this.tabPageLibrary.Name = "tabPageLibrary";
            // 
            // listViewControlLibrary
            // 
            this.listViewControlLibrary.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.listViewControlLibrary, "listViewControlLibrary");
            this.listViewControlLibrary.ListViewLargeImageList = null;
            this.listViewControlLibrary.ListViewModel = null;
            this.listViewControlLibrary.ListViewSmallImageList = null;
            this.listViewControlLibrary.Name = "listViewControlLibrary";
            this.listViewControlLibrary.OverrideDoubleClick = false;
            // 
            // tabControlGraphs
            // 
            this.tabControlGraphs.Controls.Add(this.tabPageLevelVolume);
            this.tabControlGraphs.Controls.Add(this.tabPageCrossSection);
            resources.ApplyResources(this.tabControlGraphs, "tabControlGraphs");
            this.tabControlGraphs.Name = "tabControlGraphs";
            this.tabControlGraphs.SelectedIndex = 0;
            this.tabControlGraphs.SelectedIndexChanged += new System.EventHandler(this.tabControlGraphs_SelectedIndexChanged);
            this.tabControlGraphs.TabIndexChanged += new System.EventHandler(this.tabControlGraphs_TabIndexChanged);
            // 
            // tabPageLevelVolume
            // 
            this.tabPageLevelVolume.Controls.Add(this.lineChartControlLevelVolume);
            resources.ApplyResources(this.tabPageLevelVolume, "tabPageLevelVolume");
            this.tabPageLevelVolume.Name = "tabPageLevelVolume";
            // 
            // lineChartControlLevelVolume
            // 
            this.lineChartControlLevelVolume.AllowZoomAndScrollAndDrags = false;
            this.lineChartControlLevelVolume.ClearSeriesOnInitialization = false;
            resources.ApplyResources(this.lineChartControlLevelVolume, "lineChartControlLevelVolume");
            this.lineChartControlLevelVolume.FactorySettingsStream = null;
            this.lineChartControlLevelVolume.GraphModel = null;
            this.lineChartControlLevelVolume.IsAddExtraSpaceToAxis = true;
            this.lineChartControlLevelVolume.IsComponentGraph = true;
            this.lineChartControlLevelVolume.IsDetailedLabels = false;
            this.lineChartControlLevelVolume.IsLegendVisible = false;
            this.lineChartControlLevelVolume.IsStepWiseFormat = false;
            this.lineChartControlLevelVolume.IsVerticalAxisAlwaysAboveZero = false;
            this.lineChartControlLevelVolume.LegendAlignment = Steema.TeeChart.LegendAlignments.Right;
            this.lineChartControlLevelVolume.MergeChart = false;
            this.lineChartControlLevelVolume.Name = "lineChartControlLevelVolume";
            this.lineChartControlLevelVolume.OverrideUserSettings = false;
            this.lineChartControlLevelVolume.SettingsStream = null;
            // 
            // tabPageCrossSection
            // 
            this.tabPageCrossSection.Controls.Add(this.lineChartCrossSection);
            resources.ApplyResources(this.tabPageCrossSection, "tabPageCrossSection");
            this.tabPageCrossSection.Name = "tabPageCrossSection";
            // 
            // lineChartCrossSection
            // 
            this.lineChartCrossSection.AllowZoomAndScrollAndDrags = false;
            this.lineChartCrossSection.ClearSeriesOnInitialization = false;
            resources.ApplyResources(this.lineChartCrossSection, "lineChartCrossSection");
            this.lineChartCrossSection.FactorySettingsStream = null;
            this.lineChartCrossSection.GraphModel = null;
            this.lineChartCrossSection.IsAddExtraSpaceToAxis = true;
            this.lineChartCrossSection.IsComponentGraph = true;
            this.lineChartCrossSection.IsDetailedLabels = false;
            this.lineChartCrossSection.IsLegendVisible = false;
            this.lineChartCrossSection.IsStepWiseFormat = false;
            this.lineChartCrossSection.IsVerticalAxisAlwaysAboveZero = false;
            this.lineChartCrossSection.LegendAlignment = Steema.TeeChart.LegendAlignments.Right;
            this.lineChartCrossSection.MergeChart = false;
            this.lineChartCrossSection.Name = "lineChartCrossSection";
            this.lineChartCrossSection.OverrideUserSettings = false;
            this.lineChartCrossSection.SettingsStream = null;
            // 
            // StorageChamberEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelOuter);
            this.Name = "StorageChamberEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.panelOuter.ResumeLayout(false);
            this.splitContainerVertical.Panel1.ResumeLayout(false);
            this.splitContainerVertical.Panel2.ResumeLayout(false);
            this.splitContainerVertical.ResumeLayout(false);
            this.splitContainerHorizontal.Panel1.ResumeLayout(false);
            this.splitContainerHorizontal.Panel2.ResumeLayout(false);
            this.splitContainerHorizontal.ResumeLayout(false);
            this.tabControlStorageChambers.ResumeLayout(false);
            this.tabPageStorageChambers.ResumeLayout(false);
            this.tabPageNotes.ResumeLayout(false);
            this.tabPageLibrary.ResumeLayout(false);
            this.tabControlGraphs.ResumeLayout(false);
            this.tabPageLevelVolume.ResumeLayout(false);
            this.tabPageCrossSection.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
