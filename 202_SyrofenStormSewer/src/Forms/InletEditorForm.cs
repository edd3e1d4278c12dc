/*
 * Edits a library of stormwater inlets. A list view picks the current inlet through a shared
 * editor model, and field controls, curve grids and line charts are bound to that model's field
 * definitions by name. The inlet type read from the "InletType" binding decides which
 * type-specific panel is visible, whether the Design tab is present and which design grid shows;
 * RefreshInletTypePanels recomputes this on every bound refresh. Edits in the generic and
 * depth-flow curve grids redraw their charts, and the AllowRefreshGraph and IsSorting flags hold
 * redraws back while a sort runs or an update is already in progress. ShouldRefresh is cleared
 * while a library synchronization runs, so most handlers return early until it finishes.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.StormSewer;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.EditorModel;
using Syrofen.StormSewer.EditorModel.Collections;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Steema.Components;

namespace Syrofen.StormSewer.Forms
{
	/// <summary>
	/// Windows form built on SyrofenForm. Every data access goes through the InletEditorFormModel
	/// handed to the base class as FormModel and through the inlet editor model that it exposes.
	/// </summary>
	public class InletEditorForm : SyrofenForm
	{
		private System.ComponentModel.Container components = null;
		#region private windows controls

		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.TabControl tabControlInlets;
		private System.Windows.Forms.TabPage tabPageInlet;
		private System.Windows.Forms.GroupBox groupBoxGeneral;
		private FieldDefinitionControl fieldDefinitionControlStructureLength;
		private FieldDefinitionControl fieldDefinitionControlStructureWidth;
		private TabPage tabPageLibrary;
		private TabPage tabPageNotes;
		private SupportElementListViewControl supportElementListViewControl;
		private Panel panelCurb;
		private GroupBox groupBoxCurb;
		private FieldDefinitionControl fieldDefinitionControlCurbOpeningHeight;
		private FieldDefinitionControl fieldDefinitionControlCurbDefaultOpeningLength;
		private FieldDefinitionControl fieldDefinitionControlCurbLocalDepression;
		private FieldDefinitionControl fieldDefinitionControlCurbDepressionWidth;
		private FieldDefinitionControl fieldDefinitionControlCurbThroatType;
		private FieldDefinitionControl fieldDefinitionControlCurbThroatAngle;
		private Panel panelGrate;
		private GroupBox groupBoxGrate;
		private FieldDefinitionControl fieldDefinitionControlGrateType;
		private FieldDefinitionControl fieldDefinitionControlGrateWidth;
		private FieldDefinitionControl fieldDefinitionControlGrateLength;
		private Panel panelSlot;
		private GroupBox groupBoxSlot;
		private FieldDefinitionControl fieldDefinitionControlSlotWidth;
		private FieldDefinitionControl fieldDefinitionControlSlotLength;
		private FieldDefinitionControl fieldDefinitionControlInletType;
		private Panel panelGenericTop;
		private LineChartControl lineChartControlGeneric;
        private CollectionFieldDefinitionControl collectionFieldDefinitionControlGeneric;
		private ToolBar toolBarGeneric;
		private ToolBarButton toolBarButtonNew;
		private ToolBarButton toolBarButtonDelete;
		private Panel panelGeneric;
		private GroupBox groupBoxGeneric;
		private TabPage tabPageDesign;
		private GroupBox groupBoxDesign;
		private TabPage tabPageDepthFlow;
		private GroupBox groupBoxDepthFlow;
		private Panel panelDesign;
		protected CollectionFieldDefinitionControl collectionFieldDefinitionControlDesign;
		protected CollectionFieldDefinitionControl collectionFieldDefinitionControlDesignGratingTypes;
		protected ToolBar toolBarDesign;
		private ToolBarButton toolBarButtonDesignNew;
		private ToolBarButton toolBarButtonDesignDelete;
		private ListViewControl listViewControlLibrary;
		private NotesFieldDefinitionControl notesFieldDefinitionControlNotes;
		protected Panel panelDesignSettings;
		private Panel panelDepthFlow;
		private Panel panelDepthFlowLower;
		private LineChartControl lineChartControlDepthFlow;
		private Panel panelDepthFlowUpper;
		private CollectionFieldDefinitionControl collectionFieldDefinitionControlDepthFlow;
		private ToolBar toolBarDepthFlow;
		private ToolBarButton toolBarButtonDepthFlowNew;
		private ToolBarButton toolBarButtonDepthFlowDelete;
		private Splitter splitterDepthFlow;
        private Splitter splitterGeneric;
		private Panel panelInletInnerTop;
		private Panel panelInletTop;
		protected Panel panelInletBottom;
		private Panel panelKerbUK;
		private GroupBox groupBoxKerbUK;
		private FieldDefinitionControl fieldDefinitionControlKerbAngleBeta;
		private FieldDefinitionControl fieldDefinitionControlKerbAngleAlpha;
		private FieldDefinitionControl fieldDefinitionControlKerbDefaultOpeningLength;
		private Panel panelGratingUK;
		private GroupBox groupBoxGratingUK;
		private FieldDefinitionControl fieldDefinitionControlGrating;
		private FieldDefinitionControl fieldDefinitionControlGratingLength;
		private FieldDefinitionControl fieldDefinitionControlGratingWidth;
		private Button buttonClose;
		#endregion
		#region private members

		private bool m_boolIsLoading = false;
        /// <summary>
        /// Starts true. SynchronizationStarted clears it and SynchronizationExecuted sets it again;
        /// while it is false, RefreshBoundControls and most handlers return without touching
        /// controls or charts.
        /// </summary>
        private bool m_boolShouldRefresh = true;
		/// <summary>
		/// Re-entrancy guard for chart updates. Handlers set it to true around HandleLeave and a
		/// redraw, so a position change raised inside that work does not start a second redraw. It
		/// also stays true from BeforeSortAndFilter until AfterSortAndFilter.
		/// </summary>
		private bool m_AllowRefreshGraph = false;
		/// <summary>
		/// Set by the BeforeSortAndFilter handlers and cleared by the next grid position change.
		/// While it is true, every graph update method returns at once.
		/// </summary>
		private bool m_IsSorting = false;
		/// <summary>
		/// When false, the Design tab is removed in InitializeVisually, and RefreshInletTypePanels
		/// never inserts it again because each insert checks this flag.
		/// </summary>
		private bool m_SupportsDesign = true;
		/// <summary>
		/// Created on first read of the Graphics property and kept for the form's lifetime so the
		/// list view's MeasureString delegate can keep using it; released in Dispose.
		/// </summary>
		private Graphics m_graphics = null;

		#endregion

		#region Construction and disposal

		/// <summary>
		/// Designer constructor. No form model is passed, so the model-dependent overrides below
		/// only work with the other constructor.
		/// </summary>
		public InletEditorForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Runtime constructor. The base class keeps formModel as FormModel, which the
		/// InletEditorFormModel property later casts back.
		/// </summary>
		public InletEditorForm(SyrofenFormModel formModel)
			: base(formModel)
		{
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Managed resources are released only on an explicit dispose; base.Dispose runs in
			// both cases.
			if (disposing)
			{
				if (m_graphics != null)
				{
					m_graphics.Dispose();
				}
				// Reset so that a later read of the Graphics property creates a new object instead
				// of returning the disposed one.
				m_graphics = null;

				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Initailization

		/// <summary>
		/// Connects each control to a field definition looked up by name on the inlet editor model,
		/// so every name string must match a definition the model provides. It also hooks the list
		/// view and grid events that drive refreshes and chart redraws.
		/// </summary>
		protected override void InitializeBindings()
		{
			#region supportElementListViewControl
			// These three handlers refresh the whole form when the selected inlet, the display
			// format or the inlet list changes.
			this.supportElementListViewControl.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(InletFormEditorModel_PositionChanged);
			this.supportElementListViewControl.FormatChanged += new Syrofen.Framework.Support.FormatChangeHandler(InletFormEditorModel_FormatChanged);
			this.supportElementListViewControl.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(InletFormEditorModel_ItemsChanged);

			// The list view runs on the inlet list view control model; its
			// InletListViewEditorModel is the same object the InletFormEditorModel property
			// returns.
			this.supportElementListViewControl.LoadUserControl(InletEditorFormModel.InletListViewControlModel);

			// When the list view model asks for a graph image, GetGraphImage supplies the current
			// chart's GraphModel for generic or depth-flow inlets, or null for any other type.
			InletEditorFormModel.InletListViewControlModel.GraphImageDelegate = new GraphImageDelegate(GetGraphImage);

			// Reading this.Graphics here creates the cached Graphics object, which then stays
			// alive for text measuring until the form is disposed.
			InletEditorFormModel.InletListViewControlModel.MeasureStringDelegate = new MeasureStringDelegate(this.Graphics.MeasureString);
			#endregion

			#region General

			// This binding also supplies the value that GetCurrentInletType reads to choose
			// panels. The next line widens the combo by 75 pixels; for example, a 150 px combo
			// becomes 225 px.
			this.fieldDefinitionControlInletType.FieldDefinition = this.InletFormEditorModel.BindingFieldDefinitionNamed("InletType");
			// Widen the inlet type combo slightly
			this.fieldDefinitionControlInletType.ActiveInputControl.Width = this.fieldDefinitionControlInletType.ActiveInputControl.Width + 75;

			this.fieldDefinitionControlStructureLength.FieldDefinition = this.InletFormEditorModel.BindingFieldDefinitionNamed("Inlet_StructureLength");

			this.fieldDefinitionControlStructureWidth.FieldDefinition = this.InletFormEditorModel.BindingFieldDefinitionNamed("Inlet_StructureWidth");

			#endregion

			#region Curb Panel

			this.fieldDefinitionControlCurbOpeningHeight.FieldDefinition = this.InletFormEditorModel.BindingFieldDefinitionNamed("InletType_CurbOpeningHeight");

			// The same "InletType_DefaultCurbOpeningLength" definition is bound again to the kerb
			// control further down, so both controls edit one value; only the control on the
			// visible panel is refreshed.
			this.fieldDefinitionControlCurbDefaultOpeningLength.FieldDefinition = this.InletFormEditorModel.BindingFieldDefinitionNamed("InletType_DefaultCurbOpeningLength");

			this.fieldDefinitionControlCurbLocalDepression.FieldDefinition = this.InletFormEditorModel.BindingFieldDefinitionNamed("InletType_LocalDepression");

			this.fieldDefinitionControlCurbThroatAngle.FieldDefinition = this.InletFormEditorModel.BindingFieldDefinitionNamed("InletType_ThroatAngle");

			this.fieldDefinitionControlCurbDepressionWidth.FieldDefinition = this.InletFormEditorModel.BindingFieldDefinitionNamed("InletType_DepressionWidth");

			this.fieldDefinitionControlCurbThroatType.FieldDefinition = this.InletFormEditorModel.BindingFieldDefinitionNamed("CurbInletThroatType");
			// Committing a throat type runs a full refresh of the bound controls.
			this.fieldDefinitionControlCurbThroatType.ComboSelectionCommitted += new ComboSelectionCommittedHandler(fieldDefinitionControlCurbThroatType_ComboSelectionCommitted);

			#endregion

			#region Kerb UK Panel

			// The kerb controls reuse the curb opening-length field and add their own two angle
			// fields.
			this.fieldDefinitionControlKerbAngleAlpha.FieldDefinition = this.InletFormEditorModel.BindingFieldDefinitionNamed("KerbUK_AngleAlpha");

			this.fieldDefinitionControlKerbDefaultOpeningLength.FieldDefinition = this.InletFormEditorModel.BindingFieldDefinitionNamed("InletType_DefaultCurbOpeningLength");

			this.fieldDefinitionControlKerbAngleBeta.FieldDefinition = this.InletFormEditorModel.BindingFieldDefinitionNamed("KerbUK_AngleBeta");

			#endregion

			#region Grating UK Panel

			// The grating control is bound to "CatchBasinGratingType", and the grating panel's
			// width and length come from its own GratingUKType fields.
			this.fieldDefinitionControlGrating.FieldDefinition = this.InletFormEditorModel.BindingFieldDefinitionNamed("CatchBasinGratingType");

			this.fieldDefinitionControlGratingWidth.FieldDefinition = this.InletFormEditorModel.BindingFieldDefinitionNamed("GratingUKType_GratingWidth");

			this.fieldDefinitionControlGratingLength.FieldDefinition = this.InletFormEditorModel.BindingFieldDefinitionNamed("GratingUKType_GratingLength");

			#endregion

			#region Grate Panel

			this.fieldDefinitionControlGrateLength.FieldDefinition = this.InletFormEditorModel.BindingFieldDefinitionNamed("InletType_DefaultGrateLength");

			this.fieldDefinitionControlGrateType.FieldDefinition = this.InletFormEditorModel.BindingFieldDefinitionNamed("GrateType");

			// After this binding, the grate type combo's drop-down list is set to 1.5 times the
			// combo width, truncated to int; for example, a 121 px combo gives a 181 px list. The
			// combo itself keeps its width, and the cast requires the active input to be a
			// ComboBox.
			this.fieldDefinitionControlGrateWidth.FieldDefinition = this.InletFormEditorModel.BindingFieldDefinitionNamed("InletType_GrateWidth");
			((ComboBox)this.fieldDefinitionControlGrateType.ActiveInputControl).DropDownWidth = (int)(((ComboBox)(this.fieldDefinitionControlGrateType.ActiveInputControl)).Width * 1.5);

			#endregion
			
			#region Slot Panel
			// Initialize the FieldDefinitionControls
			this.fieldDefinitionControlSlotLength.FieldDefinition = this.InletFormEditorModel.BindingFieldDefinitionNamed("SlotType_DefaultSlotLength");
			// Slot length and width are the only fields on the slot panel.
			this.fieldDefinitionControlSlotWidth.FieldDefinition = this.InletFormEditorModel.BindingFieldDefinitionNamed("SlotType_SlotWidth");
			#endregion

			#region Generic Panel
			// The `as` cast leaves the grid without a collection definition if the bound
			// definition is not a CollectionDomainFieldDefinition.
			this.collectionFieldDefinitionControlGeneric.CollectionDomainFieldDefinition = this.InletFormEditorModel.BindingFieldDefinitionNamed("InletInflowCaptureCurve") as CollectionDomainFieldDefinition;

			// Item edits redraw the chart, and entering the grid refreshes every bound control.
			this.collectionFieldDefinitionControlGeneric.ItemsChanged += new ItemsChangedEventHandler(collectionFieldDefinitionControlGeneric_ItemsChanged);
			this.collectionFieldDefinitionControlGeneric.FlexGridControl.Enter += new EventHandler(this.FlexGridControl_Enter);
			// Position changes redraw the chart. The table model's sort and filter events, hooked
			// on the next two lines, bracket a sort so that the position change it causes does not
			// trigger a redraw.
			this.collectionFieldDefinitionControlGeneric.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(collectionFieldDefinitionControlGeneric_PositionChanged);

			((SelectableCollectionElementTableEditorModelBase)this.collectionFieldDefinitionControlGeneric.CollectionTableModel).BeforeSortAndFilter += new EventHandler(InletEditorForm_BeforeSortAndFilter);
			((SelectableCollectionElementTableEditorModelBase)this.collectionFieldDefinitionControlGeneric.CollectionTableModel).AfterSortAndFilter += new EventHandler(InletEditorForm_AfterSortAndFilter);

			// Delete is enabled only when the curve has rows; for example, an empty curve leaves
			// it disabled. The grid's PositionChanged handler keeps it current after that.
			this.toolBarButtonDelete.Enabled = this.collectionFieldDefinitionControlGeneric.Count > 0;
			// The chart is drawn only when the inlet list has items, and UpdateGraph still returns
			// unless the current inlet is generic.
			if (this.InletFormEditorModel.Count > 0)
			{
				this.UpdateGraph();
            }
            #endregion

			#region Depth Flow Panel
			// The depth-flow curve grid uses the same pattern as the generic grid, with its own
			// handlers and sort hooks.
			this.collectionFieldDefinitionControlDepthFlow.CollectionDomainFieldDefinition = this.InletFormEditorModel.BindingFieldDefinitionNamed("DepthCapturedFlowCurve") as CollectionDomainFieldDefinition;

			this.collectionFieldDefinitionControlDepthFlow.ItemsChanged += new ItemsChangedEventHandler(collectionFieldDefinitionControlDepthFlow_ItemsChanged);
			this.collectionFieldDefinitionControlDepthFlow.FlexGridControl.Enter += new EventHandler(this.DepthFlowFlexGridControl_Enter);
			this.collectionFieldDefinitionControlDepthFlow.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.collectionFieldDefinitionControlDepthFlow_PositionChanged);

            ((SelectableCollectionElementTableEditorModelBase)this.collectionFieldDefinitionControlDepthFlow.CollectionTableModel).BeforeSortAndFilter += new EventHandler(DepthFlow_BeforeSortAndFilter);
			((SelectableCollectionElementTableEditorModelBase)this.collectionFieldDefinitionControlDepthFlow.CollectionTableModel).AfterSortAndFilter += new EventHandler(DepthFlow_AfterSortAndFilter);

			// With no depth-flow rows, Delete starts disabled; the depth-flow PositionChanged
			// handler updates it later.
			this.toolBarButtonDepthFlowDelete.Enabled = this.collectionFieldDefinitionControlDepthFlow.Count > 0;
			if (this.InletFormEditorModel.Count > 0)
			{
				// UpdateDepthFlowGraph accepts generic and depth-flow inlets; with no selection,
				// it clears the chart.
				this.UpdateDepthFlowGraph();
			}
            #endregion

			#region Design Panel
			// Two design grids share one toolbar. RefreshInletTypePanels shows one of them and
			// toolBarDesign_ButtonClick acts on the same one, both chosen by inlet type.
			this.collectionFieldDefinitionControlDesign.CollectionDomainFieldDefinition = this.InletFormEditorModel.BindingFieldDefinitionNamed("DesignLengthCollection") as CollectionDomainFieldDefinition;
			this.collectionFieldDefinitionControlDesign.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(collectionFieldDefinitionControlDesign_PositionChanged);

            this.collectionFieldDefinitionControlDesignGratingTypes.CollectionDomainFieldDefinition = this.InletFormEditorModel.BindingFieldDefinitionNamed("DesignGratingTypes") as CollectionDomainFieldDefinition;
			this.collectionFieldDefinitionControlDesignGratingTypes.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(collectionFieldDefinitionControlDesignGratingTypes_PositionChanged);

			// Delete needs a selected inlet and rows in at least one design grid. For example,
			// Position -1 disables it even if a grid reports rows. The same expression is repeated
			// in InletFormEditorModel_PositionChanged.
			this.toolBarButtonDesignDelete.Enabled = (this.InletFormEditorModel.Position > -1) &&
													 (this.collectionFieldDefinitionControlDesign.Count > 0 ||
                                                     this.collectionFieldDefinitionControlDesignGratingTypes.Count > 0);
			// New rows can be added only when an inlet is selected.
			this.toolBarButtonDesignNew.Enabled = this.InletFormEditorModel.Position > -1;
			#endregion

			#region Notes panel

			// Notes are bound to the same inlet editor model as the other fields, so they follow
			// the selected inlet.
			this.notesFieldDefinitionControlNotes.FieldDefinition = this.InletEditorFormModel.InletListViewControlModel.InletListViewEditorModel.BindingFieldDefinitionNamed("Notes");

			#endregion

			#region Library

			// Attach the ListViewController to the ListView
			this.listViewControlLibrary.ListViewModel = this.InletEditorFormModel.InletListViewControlModel.InletListViewEditorModel.SynchronizationDetails;
			// The library tab lists the editor model's SynchronizationDetails and must be bound
			// after its ListViewModel is assigned.
			this.listViewControlLibrary.BindToListViewModel();

			#endregion

			// Connects the help button to the help topic identifier given here.
			this.InitializeHelpEx(this.buttonHelp, "45003");
		}

		/// <summary>
		/// Adds the inlet-type combo and Close button handlers on top of the base events. The cast
		/// requires the inlet type's active input to be a ComboBox.
		/// </summary>
		protected override void InitializeEvents()
		{
			base.InitializeEvents();

			((ComboBox)(this.fieldDefinitionControlInletType.ActiveInputControl)).SelectionChangeCommitted += new EventHandler(InletType_SelectionChangeCommitted);

			this.buttonClose.Click += new EventHandler(buttonClose_Click);
		}

		/// <summary>
		/// Detaches the handlers added in InitializeBindings and InitializeEvents, each removed
		/// with the same method it was attached with.
		/// </summary>
		protected override void DisposeEvents()
		{
			base.DisposeEvents();

			this.supportElementListViewControl.PositionChanged -= new Syrofen.Framework.Adapting.PositionChangeHandler(this.InletFormEditorModel_PositionChanged);
			this.supportElementListViewControl.FormatChanged -= new Syrofen.Framework.Support.FormatChangeHandler(this.InletFormEditorModel_FormatChanged);
			this.supportElementListViewControl.ItemsChanged -= new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.InletFormEditorModel_ItemsChanged);

			((ComboBox)(this.fieldDefinitionControlInletType.ActiveInputControl)).SelectionChangeCommitted -= new EventHandler(InletType_SelectionChangeCommitted);
			// The generic grid and its table model are checked for null before detaching, so
			// detaching still works if bindings never set a table model.
			if (collectionFieldDefinitionControlGeneric != null)
			{
				this.collectionFieldDefinitionControlGeneric.ItemsChanged -= new ItemsChangedEventHandler(collectionFieldDefinitionControlGeneric_ItemsChanged);
				this.collectionFieldDefinitionControlGeneric.FlexGridControl.Enter -= new EventHandler(this.FlexGridControl_Enter);
				this.collectionFieldDefinitionControlGeneric.PositionChanged -= new Syrofen.Framework.Adapting.PositionChangeHandler(this.collectionFieldDefinitionControlGeneric_PositionChanged);
				if (this.collectionFieldDefinitionControlGeneric.CollectionTableModel != null)
				{
					((SelectableCollectionElementTableEditorModelBase)this.collectionFieldDefinitionControlGeneric.CollectionTableModel).BeforeSortAndFilter -= new EventHandler(InletEditorForm_BeforeSortAndFilter);
					((SelectableCollectionElementTableEditorModelBase)this.collectionFieldDefinitionControlGeneric.CollectionTableModel).AfterSortAndFilter -= new EventHandler(InletEditorForm_AfterSortAndFilter);
				}
			}

			this.buttonClose.Click -= new EventHandler(this.buttonClose_Click);
		}

		/// <summary>
		/// Loads display strings from the current TextManager by key. The form title is keyed by
		/// the form's Name, and the Design tab reuses the Design group box key.
		/// </summary>
		protected override void InitializeText()
		{
			base.InitializeText();

			this.Text = Syrofen.Support.Support.TextManager.Current[this.Name];
			this.groupBoxCurb.Text = Syrofen.Support.Support.TextManager.Current["InletGroupBoxCurb"];
			this.groupBoxKerbUK.Text = Syrofen.Support.Support.TextManager.Current["InletGroupBoxKerbUK"];
			this.groupBoxGratingUK.Text = Syrofen.Support.Support.TextManager.Current["InletGroupBoxGratingUK"];
			this.groupBoxDepthFlow.Text = Syrofen.Support.Support.TextManager.Current["InletGroupBoxDepthFlow"];
			this.groupBoxDesign.Text = Syrofen.Support.Support.TextManager.Current["InletGroupBoxDesign"];
			this.groupBoxGeneral.Text = Syrofen.Support.Support.TextManager.Current["InletGroupBoxGeneral"];
			this.groupBoxGeneric.Text = Syrofen.Support.Support.TextManager.Current["InletGroupBoxGeneric"];
			this.groupBoxGrate.Text = Syrofen.Support.Support.TextManager.Current["InletGroupBoxGrate"];
			this.groupBoxSlot.Text = Syrofen.Support.Support.TextManager.Current["InletGroupBoxSlot"];
			this.tabPageInlet.Text = Syrofen.Support.Support.TextManager.Current["InletTabNameInlets"];
			this.tabPageLibrary.Text = Syrofen.Support.Support.TextManager.Current["tabPageLibrary"];
			this.tabPageNotes.Text = Syrofen.Support.Support.TextManager.Current["tabPageNotes"];
			this.tabPageDesign.Text = Syrofen.Support.Support.TextManager.Current["InletGroupBoxDesign"];
			this.buttonClose.Text = Syrofen.Support.Support.TextManager.Current["buttonClose"];
			this.buttonHelp.Text = Syrofen.Support.Support.TextManager.Current["buttonHelp"];
			this.toolBarButtonNew.ToolTipText = Syrofen.Support.Support.TextManager.Current["newToolBarButton"];
			this.toolBarButtonDelete.ToolTipText = Syrofen.Support.Support.TextManager.Current["deleteToolBarButton"];
			this.toolBarButtonDesignNew.ToolTipText = Syrofen.Support.Support.TextManager.Current["newToolBarButton"];
			this.toolBarButtonDesignDelete.ToolTipText = Syrofen.Support.Support.TextManager.Current["deleteToolBarButton"];
			this.toolBarButtonDepthFlowNew.ToolTipText = Syrofen.Support.Support.TextManager.Current["newToolBarButton"];
			this.toolBarButtonDepthFlowDelete.ToolTipText = Syrofen.Support.Support.TextManager.Current["deleteToolBarButton"];
		}

		/// <summary>
		/// Sets the first panel layout, the icons and the shared toolbar images. Panel visibility
		/// comes from the current inlet type, which is Combination when no inlet is selected.
		/// </summary>
		protected override void InitializeVisually()
		{
			base.InitializeVisually();

			// Display the default panel
			this.RefreshInletTypePanels();


			// Graphic resources are looked up by key and cast to Icon, so each key must hold an
			// Icon.
			this.Icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["inlet"];

			// One ImageList serves all three toolbars. Images are added in order, so index 0 is
			// the new icon and index 1 is the delete icon for every toolbar.
			ImageList list = new ImageList();
			list.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["new"]);
			list.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["delete"]);

			this.toolBarGeneric.ImageList = list;
			this.toolBarButtonNew.ImageIndex = 0;
			this.toolBarButtonDelete.ImageIndex = 1;

			this.toolBarDesign.ImageList = list;
			this.toolBarButtonDesignNew.ImageIndex = 0;
			this.toolBarButtonDesignDelete.ImageIndex = 1;

			this.toolBarDepthFlow.ImageList = list;
			this.toolBarButtonDepthFlowNew.ImageIndex = 0;
			this.toolBarButtonDepthFlowDelete.ImageIndex = 1;

			// If design is not supported, remove it from the TabPages
			if (!this.SupportsDesign && this.tabControlInlets.TabPages.Contains(this.tabPageDesign))
			{
				// RefreshInletTypePanels inserts the Design tab only when SupportsDesign is true,
				// so once removed here it stays removed.
				this.tabControlInlets.TabPages.Remove(this.tabPageDesign);
			}
		}

        /// <summary>
        /// Recomputes which panels show, then refreshes field controls only when the first tab is
        /// selected. Notes are refreshed in every case. Nothing happens while ShouldRefresh is
        /// false, as during a synchronization.
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
			if (!this.ShouldRefresh)
			{
				return;
			}

			// Panel visibility is set before the checks below, so those checks see the layout for
			// the current inlet type.
			this.RefreshInletTypePanels();

			// General panel:
			if(this.tabControlInlets.SelectedIndex == 0)
			{
				// Index 0 is the inlet tab because it is added first and the Design tab is always
				// inserted at index 1.
				this.fieldDefinitionControlInletType.RefreshControls();
				this.fieldDefinitionControlStructureLength.RefreshControls();
				this.fieldDefinitionControlStructureWidth.RefreshControls();
				this.notesFieldDefinitionControlNotes.RefreshControls();

				// All four collection grids are rebound here, including the two on the Design tab,
				// although only the first tab is selected.
				this.collectionFieldDefinitionControlDesign.ForceRefreshBindings();
                this.collectionFieldDefinitionControlDesignGratingTypes.ForceRefreshBindings();
				this.collectionFieldDefinitionControlGeneric.ForceRefreshBindings();
				this.collectionFieldDefinitionControlDepthFlow.ForceRefreshBindings();

				// Only controls on visible panels are refreshed; hidden panels are refreshed when
				// a type change makes them visible.
				if(this.panelCurb.Visible)
				{
					this.fieldDefinitionControlCurbOpeningHeight.RefreshControls();
					this.fieldDefinitionControlCurbDefaultOpeningLength.RefreshControls();
					this.fieldDefinitionControlCurbLocalDepression.RefreshControls();
					this.fieldDefinitionControlCurbThroatAngle.RefreshControls();
					this.fieldDefinitionControlCurbDepressionWidth.RefreshControls();
					this.fieldDefinitionControlCurbThroatType.RefreshControls();
				}

				if(this.panelGrate.Visible)
				{
					this.fieldDefinitionControlGrateType.RefreshControls();
					this.fieldDefinitionControlGrateLength.RefreshControls();
					this.fieldDefinitionControlGrateWidth.RefreshControls();
				}

				if(this.panelSlot.Visible)
				{
					this.fieldDefinitionControlSlotLength.RefreshControls();
					this.fieldDefinitionControlSlotWidth.RefreshControls();
				}

				if(this.panelKerbUK.Visible)
				{
					this.fieldDefinitionControlKerbDefaultOpeningLength.RefreshControls();
					this.fieldDefinitionControlKerbAngleAlpha.RefreshControls();
					this.fieldDefinitionControlKerbAngleBeta.RefreshControls();
				}

				if(this.panelGratingUK.Visible)
				{
					this.fieldDefinitionControlGrating.RefreshControls();
					this.fieldDefinitionControlGratingWidth.RefreshControls();
					this.fieldDefinitionControlGratingLength.RefreshControls();
				}
			}
            
            // Runs on every tab; when the first tab is selected, the notes are therefore refreshed
            // twice.
            this.notesFieldDefinitionControlNotes.RefreshControls();
	    }

		/// <summary>
		/// The form keeps no settings; both overrides are empty.
		/// </summary>
		protected override void SaveSettings()
		{
		}

		protected override void LoadSettings()
		{
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		protected virtual void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InletEditorForm));
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.tabControlInlets = new System.Windows.Forms.TabControl();
            this.tabPageInlet = new System.Windows.Forms.TabPage();
            this.panelInletBottom = new System.Windows.Forms.Panel();
            this.panelDepthFlow = new System.Windows.Forms.Panel();
            this.groupBoxDepthFlow = new System.Windows.Forms.GroupBox();
            this.lineChartControlDepthFlow = new Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl();
            this.splitterDepthFlow = new System.Windows.Forms.Splitter();
            this.panelDepthFlowUpper = new System.Windows.Forms.Panel();
            this.collectionFieldDefinitionControlDepthFlow = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.toolBarDepthFlow = new System.Windows.Forms.ToolBar();
            this.toolBarButtonDepthFlowNew = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonDepthFlowDelete = new System.Windows.Forms.ToolBarButton();
            this.panelDepthFlowLower = new System.Windows.Forms.Panel();
            this.panelSlot = new System.Windows.Forms.Panel();
            this.groupBoxSlot = new System.Windows.Forms.GroupBox();
            this.fieldDefinitionControlSlotLength = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlSlotWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.panelCurb = new System.Windows.Forms.Panel();
            this.groupBoxCurb = new System.Windows.Forms.GroupBox();
            this.fieldDefinitionControlCurbThroatAngle = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlCurbThroatType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlCurbDepressionWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlCurbLocalDepression = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlCurbOpeningHeight = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlCurbDefaultOpeningLength = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.panelKerbUK = new System.Windows.Forms.Panel();
            this.groupBoxKerbUK = new System.Windows.Forms.GroupBox();
            this.fieldDefinitionControlKerbDefaultOpeningLength = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlKerbAngleAlpha = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlKerbAngleBeta = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.panelGratingUK = new System.Windows.Forms.Panel();
            this.groupBoxGratingUK = new System.Windows.Forms.GroupBox();
            this.fieldDefinitionControlGrating = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlGratingLength = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlGratingWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.panelGrate = new System.Windows.Forms.Panel();
            this.groupBoxGrate = new System.Windows.Forms.GroupBox();
            this.fieldDefinitionControlGrateLength = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlGrateWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlGrateType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.panelGeneric = new System.Windows.Forms.Panel();
            this.groupBoxGeneric = new System.Windows.Forms.GroupBox();
            this.lineChartControlGeneric = new Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl();
            this.splitterGeneric = new System.Windows.Forms.Splitter();
            this.panelGenericTop = new System.Windows.Forms.Panel();
            this.collectionFieldDefinitionControlGeneric = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.toolBarGeneric = new System.Windows.Forms.ToolBar();
            this.toolBarButtonNew = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonDelete = new System.Windows.Forms.ToolBarButton();
            this.panelInletTop = new System.Windows.Forms.Panel();
            this.panelInletInnerTop = new System.Windows.Forms.Panel();
            this.groupBoxGeneral = new System.Windows.Forms.GroupBox();
            this.fieldDefinitionControlInletType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlStructureLength = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlStructureWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabPageDesign = new System.Windows.Forms.TabPage();
            this.groupBoxDesign = new System.Windows.Forms.GroupBox();
            this.panelDesign = new System.Windows.Forms.Panel();
            this.panelDesignSettings = new System.Windows.Forms.Panel();
            this.collectionFieldDefinitionControlDesign = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.collectionFieldDefinitionControlDesignGratingTypes = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.toolBarDesign = new System.Windows.Forms.ToolBar();
            this.toolBarButtonDesignNew = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonDesignDelete = new System.Windows.Forms.ToolBarButton();
            this.tabPageLibrary = new System.Windows.Forms.TabPage();
            this.listViewControlLibrary = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
            this.tabPageNotes = new System.Windows.Forms.TabPage();
            this.notesFieldDefinitionControlNotes = new Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl();
            this.supportElementListViewControl = new Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl();
            this.tabControlInlets.SuspendLayout();
            this.tabPageInlet.SuspendLayout();
            this.panelInletBottom.SuspendLayout();
            this.panelDepthFlow.SuspendLayout();
            this.groupBoxDepthFlow.SuspendLayout();
            this.panelDepthFlowUpper.SuspendLayout();
            this.panelSlot.SuspendLayout();
            this.groupBoxSlot.SuspendLayout();
            this.panelCurb.SuspendLayout();
            this.groupBoxCurb.SuspendLayout();
            this.panelKerbUK.SuspendLayout();
            this.groupBoxKerbUK.SuspendLayout();
            this.panelGratingUK.SuspendLayout();
            this.groupBoxGratingUK.SuspendLayout();
            this.panelGrate.SuspendLayout();
            this.groupBoxGrate.SuspendLayout();
            this.panelGeneric.SuspendLayout();
            this.groupBoxGeneric.SuspendLayout();
            this.panelGenericTop.SuspendLayout();
            this.panelInletTop.SuspendLayout();
            this.panelInletInnerTop.SuspendLayout();
            this.groupBoxGeneral.SuspendLayout();
            this.tabPageDesign.SuspendLayout();
            this.groupBoxDesign.SuspendLayout();
            this.panelDesign.SuspendLayout();
            this.panelDesignSettings.SuspendLayout();
            this.tabPageLibrary.SuspendLayout();
            this.tabPageNotes.SuspendLayout();
            this.SuspendLayout();
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Name = "buttonClose";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonClose, ((bool)(resources.GetObject("buttonClose.ShowHelp"))));
            resources.ApplyResources(this.tabControlInlets, "tabControlInlets");
            this.tabControlInlets.Controls.Add(this.tabPageInlet);
            this.tabControlInlets.Controls.Add(this.tabPageDesign);
            this.tabControlInlets.Controls.Add(this.tabPageLibrary);
            this.tabControlInlets.Controls.Add(this.tabPageNotes);
            this.tabControlInlets.Name = "tabControlInlets";
            this.tabControlInlets.SelectedIndex = 0;
            this.helpProviderSyrofenForm.SetShowHelp(this.tabControlInlets, ((bool)(resources.GetObject("tabControlInlets.ShowHelp"))));
            this.tabControlInlets.SelectedIndexChanged += new System.EventHandler(this.tabControlInlets_SelectedIndexChanged);
            this.tabPageInlet.Controls.Add(this.panelInletBottom);
            this.tabPageInlet.Controls.Add(this.panelInletTop);
            resources.ApplyResources(this.tabPageInlet, "tabPageInlet");
            this.tabPageInlet.Name = "tabPageInlet";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageInlet, ((bool)(resources.GetObject("tabPageInlet.ShowHelp"))));
            this.panelInletBottom.Controls.Add(this.panelDepthFlow);
            this.panelInletBottom.Controls.Add(this.panelSlot);
            this.panelInletBottom.Controls.Add(this.panelCurb);
            this.panelInletBottom.Controls.Add(this.panelKerbUK);
            this.panelInletBottom.Controls.Add(this.panelGratingUK);
            this.panelInletBottom.Controls.Add(this.panelGrate);
            this.panelInletBottom.Controls.Add(this.panelGeneric);
            resources.ApplyResources(this.panelInletBottom, "panelInletBottom");
            this.panelInletBottom.Name = "panelInletBottom";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelInletBottom, ((bool)(resources.GetObject("panelInletBottom.ShowHelp"))));
            this.panelDepthFlow.Controls.Add(this.groupBoxDepthFlow);
            this.panelDepthFlow.Controls.Add(this.panelDepthFlowLower);
            resources.ApplyResources(this.panelDepthFlow, "panelDepthFlow");
            this.panelDepthFlow.Name = "panelDepthFlow";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelDepthFlow, ((bool)(resources.GetObject("panelDepthFlow.ShowHelp"))));
            this.panelDepthFlow.Tag = "";
            this.groupBoxDepthFlow.Controls.Add(this.lineChartControlDepthFlow);
            this.groupBoxDepthFlow.Controls.Add(this.splitterDepthFlow);
            this.groupBoxDepthFlow.Controls.Add(this.panelDepthFlowUpper);
            resources.ApplyResources(this.groupBoxDepthFlow, "groupBoxDepthFlow");
            this.groupBoxDepthFlow.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxDepthFlow.Name = "groupBoxDepthFlow";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxDepthFlow, ((bool)(resources.GetObject("groupBoxDepthFlow.ShowHelp"))));
            this.groupBoxDepthFlow.TabStop = false;
            this.groupBoxDepthFlow.Tag = "";
            this.lineChartControlDepthFlow.AllowZoomAndScrollAndDrags = true;
            this.lineChartControlDepthFlow.ClearSeriesOnInitialization = false;
            resources.ApplyResources(this.lineChartControlDepthFlow, "lineChartControlDepthFlow");
            this.lineChartControlDepthFlow.FactorySettingsStream = null;
            this.lineChartControlDepthFlow.GraphModel = null;
            this.lineChartControlDepthFlow.IsAddExtraSpaceToAxis = true;
            this.lineChartControlDepthFlow.IsComponentGraph = true;
            this.lineChartControlDepthFlow.IsDetailedLabels = false;
            this.lineChartControlDepthFlow.IsLegendVisible = true;
            this.lineChartControlDepthFlow.IsStepWiseFormat = false;
            this.lineChartControlDepthFlow.IsVerticalAxisAlwaysAboveZero = false;
            this.lineChartControlDepthFlow.LegendAlignment = Steema.TeeChart.LegendAlignments.Right;
            this.lineChartControlDepthFlow.MergeChart = false;
            this.lineChartControlDepthFlow.Name = "lineChartControlDepthFlow";
            this.lineChartControlDepthFlow.OverrideUserSettings = false;
            this.lineChartControlDepthFlow.SettingsStream = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.lineChartControlDepthFlow, ((bool)(resources.GetObject("lineChartControlDepthFlow.ShowHelp"))));
            resources.ApplyResources(this.splitterDepthFlow, "splitterDepthFlow");
            this.splitterDepthFlow.Name = "splitterDepthFlow";
            this.helpProviderSyrofenForm.SetShowHelp(this.splitterDepthFlow, ((bool)(resources.GetObject("splitterDepthFlow.ShowHelp"))));
            this.splitterDepthFlow.TabStop = false;
            this.panelDepthFlowUpper.Controls.Add(this.collectionFieldDefinitionControlDepthFlow);
            this.panelDepthFlowUpper.Controls.Add(this.toolBarDepthFlow);
            resources.ApplyResources(this.panelDepthFlowUpper, "panelDepthFlowUpper");
            this.panelDepthFlowUpper.Name = "panelDepthFlowUpper";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelDepthFlowUpper, ((bool)(resources.GetObject("panelDepthFlowUpper.ShowHelp"))));
            this.collectionFieldDefinitionControlDepthFlow.CollectionDomainFieldDefinition = null;
            this.collectionFieldDefinitionControlDepthFlow.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.collectionFieldDefinitionControlDepthFlow, "collectionFieldDefinitionControlDepthFlow");
            this.collectionFieldDefinitionControlDepthFlow.Name = "collectionFieldDefinitionControlDepthFlow";
            this.collectionFieldDefinitionControlDepthFlow.NoCollectionDisplayText = "<No Collection>";
            this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlDepthFlow, ((bool)(resources.GetObject("collectionFieldDefinitionControlDepthFlow.ShowHelp"))));
            resources.ApplyResources(this.toolBarDepthFlow, "toolBarDepthFlow");
            this.toolBarDepthFlow.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonDepthFlowNew,
            this.toolBarButtonDepthFlowDelete});
            this.toolBarDepthFlow.Divider = false;
            this.toolBarDepthFlow.Name = "toolBarDepthFlow";
            this.helpProviderSyrofenForm.SetShowHelp(this.toolBarDepthFlow, ((bool)(resources.GetObject("toolBarDepthFlow.ShowHelp"))));
            this.toolBarDepthFlow.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarDepthFlow_ButtonClick);
            this.toolBarButtonDepthFlowNew.Name = "toolBarButtonDepthFlowNew";
            this.toolBarButtonDepthFlowNew.Tag = "New";
            resources.ApplyResources(this.toolBarButtonDepthFlowNew, "toolBarButtonDepthFlowNew");
            this.toolBarButtonDepthFlowDelete.Name = "toolBarButtonDepthFlowDelete";
            this.toolBarButtonDepthFlowDelete.Tag = "Delete";
            resources.ApplyResources(this.toolBarButtonDepthFlowDelete, "toolBarButtonDepthFlowDelete");
            resources.ApplyResources(this.panelDepthFlowLower, "panelDepthFlowLower");
            this.panelDepthFlowLower.Name = "panelDepthFlowLower";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelDepthFlowLower, ((bool)(resources.GetObject("panelDepthFlowLower.ShowHelp"))));
            resources.ApplyResources(this.panelSlot, "panelSlot");
            this.panelSlot.Controls.Add(this.groupBoxSlot);
            this.panelSlot.Name = "panelSlot";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelSlot, ((bool)(resources.GetObject("panelSlot.ShowHelp"))));
            this.groupBoxSlot.Controls.Add(this.fieldDefinitionControlSlotLength);
            this.groupBoxSlot.Controls.Add(this.fieldDefinitionControlSlotWidth);
            resources.ApplyResources(this.groupBoxSlot, "groupBoxSlot");
            this.groupBoxSlot.Name = "groupBoxSlot";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxSlot, ((bool)(resources.GetObject("groupBoxSlot.ShowHelp"))));
            this.groupBoxSlot.TabStop = false;
            this.fieldDefinitionControlSlotLength.FieldDefinition = null;
            this.fieldDefinitionControlSlotLength.FieldDefinitionName = null;
            this.fieldDefinitionControlSlotLength.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlSlotLength, "fieldDefinitionControlSlotLength");
            this.fieldDefinitionControlSlotLength.Name = "fieldDefinitionControlSlotLength";
            this.fieldDefinitionControlSlotLength.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlSlotLength, ((bool)(resources.GetObject("fieldDefinitionControlSlotLength.ShowHelp"))));
            this.fieldDefinitionControlSlotLength.StandardCheckBox = false;
            this.fieldDefinitionControlSlotLength.SupportsTooltips = false;
            this.fieldDefinitionControlSlotLength.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlSlotLength.UseDropdownButton = false;
            this.fieldDefinitionControlSlotLength.UseExtraEditButton2 = false;
            this.fieldDefinitionControlSlotWidth.FieldDefinition = null;
            this.fieldDefinitionControlSlotWidth.FieldDefinitionName = null;
            this.fieldDefinitionControlSlotWidth.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlSlotWidth, "fieldDefinitionControlSlotWidth");
            this.fieldDefinitionControlSlotWidth.Name = "fieldDefinitionControlSlotWidth";
            this.fieldDefinitionControlSlotWidth.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlSlotWidth, ((bool)(resources.GetObject("fieldDefinitionControlSlotWidth.ShowHelp"))));
            this.fieldDefinitionControlSlotWidth.StandardCheckBox = false;
            this.fieldDefinitionControlSlotWidth.SupportsTooltips = false;
            this.fieldDefinitionControlSlotWidth.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlSlotWidth.UseDropdownButton = false;
            this.fieldDefinitionControlSlotWidth.UseExtraEditButton2 = false;
            resources.ApplyResources(this.panelCurb, "panelCurb");
            this.panelCurb.Controls.Add(this.groupBoxCurb);
            this.panelCurb.Name = "panelCurb";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelCurb, ((bool)(resources.GetObject("panelCurb.ShowHelp"))));
            this.groupBoxCurb.Controls.Add(this.fieldDefinitionControlCurbThroatAngle);
            this.groupBoxCurb.Controls.Add(this.fieldDefinitionControlCurbThroatType);
            this.groupBoxCurb.Controls.Add(this.fieldDefinitionControlCurbDepressionWidth);
            this.groupBoxCurb.Controls.Add(this.fieldDefinitionControlCurbLocalDepression);
            this.groupBoxCurb.Controls.Add(this.fieldDefinitionControlCurbOpeningHeight);
            this.groupBoxCurb.Controls.Add(this.fieldDefinitionControlCurbDefaultOpeningLength);
            resources.ApplyResources(this.groupBoxCurb, "groupBoxCurb");
            this.groupBoxCurb.Name = "groupBoxCurb";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxCurb, ((bool)(resources.GetObject("groupBoxCurb.ShowHelp"))));
            this.groupBoxCurb.TabStop = false;
            this.fieldDefinitionControlCurbThroatAngle.FieldDefinition = null;
            this.fieldDefinitionControlCurbThroatAngle.FieldDefinitionName = null;
            this.fieldDefinitionControlCurbThroatAngle.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlCurbThroatAngle, "fieldDefinitionControlCurbThroatAngle");
            this.fieldDefinitionControlCurbThroatAngle.Name = "fieldDefinitionControlCurbThroatAngle";
            this.fieldDefinitionControlCurbThroatAngle.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlCurbThroatAngle, ((bool)(resources.GetObject("fieldDefinitionControlCurbThroatAngle.ShowHelp"))));
            this.fieldDefinitionControlCurbThroatAngle.StandardCheckBox = false;
            this.fieldDefinitionControlCurbThroatAngle.SupportsTooltips = false;
            this.fieldDefinitionControlCurbThroatAngle.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlCurbThroatAngle.UseDropdownButton = false;
            this.fieldDefinitionControlCurbThroatAngle.UseExtraEditButton2 = false;
            this.fieldDefinitionControlCurbThroatType.FieldDefinition = null;
            this.fieldDefinitionControlCurbThroatType.FieldDefinitionName = null;
            this.fieldDefinitionControlCurbThroatType.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlCurbThroatType, "fieldDefinitionControlCurbThroatType");
            this.fieldDefinitionControlCurbThroatType.Name = "fieldDefinitionControlCurbThroatType";
            this.fieldDefinitionControlCurbThroatType.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlCurbThroatType, ((bool)(resources.GetObject("fieldDefinitionControlCurbThroatType.ShowHelp"))));
            this.fieldDefinitionControlCurbThroatType.StandardCheckBox = false;
            this.fieldDefinitionControlCurbThroatType.SupportsTooltips = false;
            this.fieldDefinitionControlCurbThroatType.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlCurbThroatType.UseDropdownButton = false;
            this.fieldDefinitionControlCurbThroatType.UseExtraEditButton2 = false;
            this.fieldDefinitionControlCurbDepressionWidth.FieldDefinition = null;
            this.fieldDefinitionControlCurbDepressionWidth.FieldDefinitionName = null;
            this.fieldDefinitionControlCurbDepressionWidth.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlCurbDepressionWidth, "fieldDefinitionControlCurbDepressionWidth");
            this.fieldDefinitionControlCurbDepressionWidth.Name = "fieldDefinitionControlCurbDepressionWidth";
            this.fieldDefinitionControlCurbDepressionWidth.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlCurbDepressionWidth, ((bool)(resources.GetObject("fieldDefinitionControlCurbDepressionWidth.ShowHelp"))));
            this.fieldDefinitionControlCurbDepressionWidth.StandardCheckBox = false;
            this.fieldDefinitionControlCurbDepressionWidth.SupportsTooltips = false;
            this.fieldDefinitionControlCurbDepressionWidth.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlCurbDepressionWidth.UseDropdownButton = false;
            this.fieldDefinitionControlCurbDepressionWidth.UseExtraEditButton2 = false;
            this.fieldDefinitionControlCurbLocalDepression.FieldDefinition = null;
            this.fieldDefinitionControlCurbLocalDepression.FieldDefinitionName = null;
            this.fieldDefinitionControlCurbLocalDepression.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlCurbLocalDepression, "fieldDefinitionControlCurbLocalDepression");
            this.fieldDefinitionControlCurbLocalDepression.Name = "fieldDefinitionControlCurbLocalDepression";
            this.fieldDefinitionControlCurbLocalDepression.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlCurbLocalDepression, ((bool)(resources.GetObject("fieldDefinitionControlCurbLocalDepression.ShowHelp"))));
            this.fieldDefinitionControlCurbLocalDepression.StandardCheckBox = false;
            this.fieldDefinitionControlCurbLocalDepression.SupportsTooltips = false;
            this.fieldDefinitionControlCurbLocalDepression.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlCurbLocalDepression.UseDropdownButton = false;
            this.fieldDefinitionControlCurbLocalDepression.UseExtraEditButton2 = false;
            this.fieldDefinitionControlCurbOpeningHeight.FieldDefinition = null;
            this.fieldDefinitionControlCurbOpeningHeight.FieldDefinitionName = null;
            this.fieldDefinitionControlCurbOpeningHeight.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlCurbOpeningHeight, "fieldDefinitionControlCurbOpeningHeight");
            this.fieldDefinitionControlCurbOpeningHeight.Name = "fieldDefinitionControlCurbOpeningHeight";
            this.fieldDefinitionControlCurbOpeningHeight.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlCurbOpeningHeight, ((bool)(resources.GetObject("fieldDefinitionControlCurbOpeningHeight.ShowHelp"))));
            this.fieldDefinitionControlCurbOpeningHeight.StandardCheckBox = false;
            this.fieldDefinitionControlCurbOpeningHeight.SupportsTooltips = false;
            this.fieldDefinitionControlCurbOpeningHeight.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlCurbOpeningHeight.UseDropdownButton = false;
            this.fieldDefinitionControlCurbOpeningHeight.UseExtraEditButton2 = false;
            this.fieldDefinitionControlCurbDefaultOpeningLength.FieldDefinition = null;
            this.fieldDefinitionControlCurbDefaultOpeningLength.FieldDefinitionName = null;
            this.fieldDefinitionControlCurbDefaultOpeningLength.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlCurbDefaultOpeningLength, "fieldDefinitionControlCurbDefaultOpeningLength");
            this.fieldDefinitionControlCurbDefaultOpeningLength.Name = "fieldDefinitionControlCurbDefaultOpeningLength";
            this.fieldDefinitionControlCurbDefaultOpeningLength.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlCurbDefaultOpeningLength, ((bool)(resources.GetObject("fieldDefinitionControlCurbDefaultOpeningLength.ShowHelp"))));
            this.fieldDefinitionControlCurbDefaultOpeningLength.StandardCheckBox = false;
            this.fieldDefinitionControlCurbDefaultOpeningLength.SupportsTooltips = false;
            this.fieldDefinitionControlCurbDefaultOpeningLength.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlCurbDefaultOpeningLength.UseDropdownButton = false;
            this.fieldDefinitionControlCurbDefaultOpeningLength.UseExtraEditButton2 = false;
            resources.ApplyResources(this.panelKerbUK, "panelKerbUK");
            this.panelKerbUK.Controls.Add(this.groupBoxKerbUK);
            this.panelKerbUK.Name = "panelKerbUK";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelKerbUK, ((bool)(resources.GetObject("panelKerbUK.ShowHelp"))));
            this.groupBoxKerbUK.Controls.Add(this.fieldDefinitionControlKerbDefaultOpeningLength);
            this.groupBoxKerbUK.Controls.Add(this.fieldDefinitionControlKerbAngleAlpha);
            this.groupBoxKerbUK.Controls.Add(this.fieldDefinitionControlKerbAngleBeta);
            resources.ApplyResources(this.groupBoxKerbUK, "groupBoxKerbUK");
            this.groupBoxKerbUK.Name = "groupBoxKerbUK";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxKerbUK, ((bool)(resources.GetObject("groupBoxKerbUK.ShowHelp"))));
            this.groupBoxKerbUK.TabStop = false;
            this.fieldDefinitionControlKerbDefaultOpeningLength.FieldDefinition = null;
            this.fieldDefinitionControlKerbDefaultOpeningLength.FieldDefinitionName = null;
            this.fieldDefinitionControlKerbDefaultOpeningLength.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlKerbDefaultOpeningLength, "fieldDefinitionControlKerbDefaultOpeningLength");
            this.fieldDefinitionControlKerbDefaultOpeningLength.Name = "fieldDefinitionControlKerbDefaultOpeningLength";
            this.fieldDefinitionControlKerbDefaultOpeningLength.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlKerbDefaultOpeningLength, ((bool)(resources.GetObject("fieldDefinitionControlKerbDefaultOpeningLength.ShowHelp"))));
            this.fieldDefinitionControlKerbDefaultOpeningLength.StandardCheckBox = false;
            this.fieldDefinitionControlKerbDefaultOpeningLength.SupportsTooltips = false;
            this.fieldDefinitionControlKerbDefaultOpeningLength.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlKerbDefaultOpeningLength.UseDropdownButton = false;
            this.fieldDefinitionControlKerbDefaultOpeningLength.UseExtraEditButton2 = false;
            this.fieldDefinitionControlKerbAngleAlpha.FieldDefinition = null;
            this.fieldDefinitionControlKerbAngleAlpha.FieldDefinitionName = null;
            this.fieldDefinitionControlKerbAngleAlpha.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlKerbAngleAlpha, "fieldDefinitionControlKerbAngleAlpha");
            this.fieldDefinitionControlKerbAngleAlpha.Name = "fieldDefinitionControlKerbAngleAlpha";
            this.fieldDefinitionControlKerbAngleAlpha.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlKerbAngleAlpha, ((bool)(resources.GetObject("fieldDefinitionControlKerbAngleAlpha.ShowHelp"))));
            this.fieldDefinitionControlKerbAngleAlpha.StandardCheckBox = false;
            this.fieldDefinitionControlKerbAngleAlpha.SupportsTooltips = false;
            this.fieldDefinitionControlKerbAngleAlpha.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlKerbAngleAlpha.UseDropdownButton = false;
            this.fieldDefinitionControlKerbAngleAlpha.UseExtraEditButton2 = false;
            this.fieldDefinitionControlKerbAngleBeta.FieldDefinition = null;
            this.fieldDefinitionControlKerbAngleBeta.FieldDefinitionName = null;
            this.fieldDefinitionControlKerbAngleBeta.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlKerbAngleBeta, "fieldDefinitionControlKerbAngleBeta");
            this.fieldDefinitionControlKerbAngleBeta.Name = "fieldDefinitionControlKerbAngleBeta";
            this.fieldDefinitionControlKerbAngleBeta.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlKerbAngleBeta, ((bool)(resources.GetObject("fieldDefinitionControlKerbAngleBeta.ShowHelp"))));
            this.fieldDefinitionControlKerbAngleBeta.StandardCheckBox = false;
            this.fieldDefinitionControlKerbAngleBeta.SupportsTooltips = false;
            this.fieldDefinitionControlKerbAngleBeta.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlKerbAngleBeta.UseDropdownButton = false;
            this.fieldDefinitionControlKerbAngleBeta.UseExtraEditButton2 = false;
            resources.ApplyResources(this.panelGratingUK, "panelGratingUK");
            this.panelGratingUK.Controls.Add(this.groupBoxGratingUK);
            this.panelGratingUK.Name = "panelGratingUK";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelGratingUK, ((bool)(resources.GetObject("panelGratingUK.ShowHelp"))));
            this.groupBoxGratingUK.Controls.Add(this.fieldDefinitionControlGrating);
            this.groupBoxGratingUK.Controls.Add(this.fieldDefinitionControlGratingLength);
            this.groupBoxGratingUK.Controls.Add(this.fieldDefinitionControlGratingWidth);
            resources.ApplyResources(this.groupBoxGratingUK, "groupBoxGratingUK");
            this.groupBoxGratingUK.Name = "groupBoxGratingUK";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxGratingUK, ((bool)(resources.GetObject("groupBoxGratingUK.ShowHelp"))));
            this.groupBoxGratingUK.TabStop = false;
            this.fieldDefinitionControlGrating.FieldDefinition = null;
            this.fieldDefinitionControlGrating.FieldDefinitionName = null;
            this.fieldDefinitionControlGrating.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlGrating, "fieldDefinitionControlGrating");
            this.fieldDefinitionControlGrating.Name = "fieldDefinitionControlGrating";
            this.fieldDefinitionControlGrating.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlGrating, ((bool)(resources.GetObject("fieldDefinitionControlGrating.ShowHelp"))));
            this.fieldDefinitionControlGrating.StandardCheckBox = false;
            this.fieldDefinitionControlGrating.SupportsTooltips = false;
            this.fieldDefinitionControlGrating.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlGrating.UseDropdownButton = false;
            this.fieldDefinitionControlGrating.UseExtraEditButton2 = false;
            this.fieldDefinitionControlGratingLength.FieldDefinition = null;
            this.fieldDefinitionControlGratingLength.FieldDefinitionName = null;
            this.fieldDefinitionControlGratingLength.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlGratingLength, "fieldDefinitionControlGratingLength");
            this.fieldDefinitionControlGratingLength.Name = "fieldDefinitionControlGratingLength";
            this.fieldDefinitionControlGratingLength.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlGratingLength, ((bool)(resources.GetObject("fieldDefinitionControlGratingLength.ShowHelp"))));
            this.fieldDefinitionControlGratingLength.StandardCheckBox = false;
            this.fieldDefinitionControlGratingLength.SupportsTooltips = false;
            this.fieldDefinitionControlGratingLength.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlGratingLength.UseDropdownButton = false;
            this.fieldDefinitionControlGratingLength.UseExtraEditButton2 = false;
            this.fieldDefinitionControlGratingWidth.FieldDefinition = null;
            this.fieldDefinitionControlGratingWidth.FieldDefinitionName = null;
            this.fieldDefinitionControlGratingWidth.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlGratingWidth, "fieldDefinitionControlGratingWidth");
            this.fieldDefinitionControlGratingWidth.Name = "fieldDefinitionControlGratingWidth";
            this.fieldDefinitionControlGratingWidth.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlGratingWidth, ((bool)(resources.GetObject("fieldDefinitionControlGratingWidth.ShowHelp"))));
            this.fieldDefinitionControlGratingWidth.StandardCheckBox = false;
            this.fieldDefinitionControlGratingWidth.SupportsTooltips = false;
            this.fieldDefinitionControlGratingWidth.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlGratingWidth.UseDropdownButton = false;
            this.fieldDefinitionControlGratingWidth.UseExtraEditButton2 = false;
            resources.ApplyResources(this.panelGrate, "panelGrate");
            this.panelGrate.Controls.Add(this.groupBoxGrate);
            this.panelGrate.Name = "panelGrate";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelGrate, ((bool)(resources.GetObject("panelGrate.ShowHelp"))));
            this.groupBoxGrate.Controls.Add(this.fieldDefinitionControlGrateLength);
            this.groupBoxGrate.Controls.Add(this.fieldDefinitionControlGrateWidth);
            this.groupBoxGrate.Controls.Add(this.fieldDefinitionControlGrateType);
            resources.ApplyResources(this.groupBoxGrate, "groupBoxGrate");
            this.groupBoxGrate.Name = "groupBoxGrate";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxGrate, ((bool)(resources.GetObject("groupBoxGrate.ShowHelp"))));
            this.groupBoxGrate.TabStop = false;
            this.fieldDefinitionControlGrateLength.FieldDefinition = null;
            this.fieldDefinitionControlGrateLength.FieldDefinitionName = null;
            this.fieldDefinitionControlGrateLength.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlGrateLength, "fieldDefinitionControlGrateLength");
            this.fieldDefinitionControlGrateLength.Name = "fieldDefinitionControlGrateLength";
            this.fieldDefinitionControlGrateLength.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlGrateLength, ((bool)(resources.GetObject("fieldDefinitionControlGrateLength.ShowHelp"))));
            this.fieldDefinitionControlGrateLength.StandardCheckBox = false;
            this.fieldDefinitionControlGrateLength.SupportsTooltips = false;
            this.fieldDefinitionControlGrateLength.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlGrateLength.UseDropdownButton = false;
            this.fieldDefinitionControlGrateLength.UseExtraEditButton2 = false;
            this.fieldDefinitionControlGrateWidth.FieldDefinition = null;
            this.fieldDefinitionControlGrateWidth.FieldDefinitionName = null;
            this.fieldDefinitionControlGrateWidth.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlGrateWidth, "fieldDefinitionControlGrateWidth");
            this.fieldDefinitionControlGrateWidth.Name = "fieldDefinitionControlGrateWidth";
            this.fieldDefinitionControlGrateWidth.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlGrateWidth, ((bool)(resources.GetObject("fieldDefinitionControlGrateWidth.ShowHelp"))));
            this.fieldDefinitionControlGrateWidth.StandardCheckBox = false;
            this.fieldDefinitionControlGrateWidth.SupportsTooltips = false;
            this.fieldDefinitionControlGrateWidth.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlGrateWidth.UseDropdownButton = false;
            this.fieldDefinitionControlGrateWidth.UseExtraEditButton2 = false;
            this.fieldDefinitionControlGrateType.FieldDefinition = null;
            this.fieldDefinitionControlGrateType.FieldDefinitionName = null;
            this.fieldDefinitionControlGrateType.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlGrateType, "fieldDefinitionControlGrateType");
            this.fieldDefinitionControlGrateType.Name = "fieldDefinitionControlGrateType";
            this.fieldDefinitionControlGrateType.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlGrateType, ((bool)(resources.GetObject("fieldDefinitionControlGrateType.ShowHelp"))));
            this.fieldDefinitionControlGrateType.StandardCheckBox = false;
            this.fieldDefinitionControlGrateType.SupportsTooltips = false;
            this.fieldDefinitionControlGrateType.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlGrateType.UseDropdownButton = false;
            this.fieldDefinitionControlGrateType.UseExtraEditButton2 = false;
            this.panelGeneric.Controls.Add(this.groupBoxGeneric);
            resources.ApplyResources(this.panelGeneric, "panelGeneric");
            this.panelGeneric.Name = "panelGeneric";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelGeneric, ((bool)(resources.GetObject("panelGeneric.ShowHelp"))));
            this.panelGeneric.Tag = "0, 112; 400, 304";
            this.groupBoxGeneric.Controls.Add(this.lineChartControlGeneric);
            this.groupBoxGeneric.Controls.Add(this.splitterGeneric);
            this.groupBoxGeneric.Controls.Add(this.panelGenericTop);
            resources.ApplyResources(this.groupBoxGeneric, "groupBoxGeneric");
            this.groupBoxGeneric.Name = "groupBoxGeneric";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxGeneric, ((bool)(resources.GetObject("groupBoxGeneric.ShowHelp"))));
            this.groupBoxGeneric.TabStop = false;
            this.groupBoxGeneric.Tag = "384, 288";
            this.lineChartControlGeneric.AllowZoomAndScrollAndDrags = true;
            this.lineChartControlGeneric.ClearSeriesOnInitialization = false;
            resources.ApplyResources(this.lineChartControlGeneric, "lineChartControlGeneric");
            this.lineChartControlGeneric.FactorySettingsStream = null;
            this.lineChartControlGeneric.GraphModel = null;
            this.lineChartControlGeneric.IsAddExtraSpaceToAxis = true;
            this.lineChartControlGeneric.IsComponentGraph = true;
            this.lineChartControlGeneric.IsDetailedLabels = false;
            this.lineChartControlGeneric.IsLegendVisible = true;
            this.lineChartControlGeneric.IsStepWiseFormat = false;
            this.lineChartControlGeneric.IsVerticalAxisAlwaysAboveZero = false;
            this.lineChartControlGeneric.LegendAlignment = Steema.TeeChart.LegendAlignments.Right;
            this.lineChartControlGeneric.MergeChart = false;
            this.lineChartControlGeneric.Name = "lineChartControlGeneric";
            this.lineChartControlGeneric.OverrideUserSettings = false;
            this.lineChartControlGeneric.SettingsStream = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.lineChartControlGeneric, ((bool)(resources.GetObject("lineChartControlGeneric.ShowHelp"))));
            resources.ApplyResources(this.splitterGeneric, "splitterGeneric");
            this.splitterGeneric.Name = "splitterGeneric";
            this.helpProviderSyrofenForm.SetShowHelp(this.splitterGeneric, ((bool)(resources.GetObject("splitterGeneric.ShowHelp"))));
            this.splitterGeneric.TabStop = false;
            this.panelGenericTop.Controls.Add(this.collectionFieldDefinitionControlGeneric);
            this.panelGenericTop.Controls.Add(this.toolBarGeneric);
            resources.ApplyResources(this.panelGenericTop, "panelGenericTop");
            this.panelGenericTop.Name = "panelGenericTop";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelGenericTop, ((bool)(resources.GetObject("panelGenericTop.ShowHelp"))));
            this.collectionFieldDefinitionControlGeneric.CollectionDomainFieldDefinition = null;
            this.collectionFieldDefinitionControlGeneric.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.collectionFieldDefinitionControlGeneric, "collectionFieldDefinitionControlGeneric");
            this.collectionFieldDefinitionControlGeneric.Name = "collectionFieldDefinitionControlGeneric";
            this.collectionFieldDefinitionControlGeneric.NoCollectionDisplayText = "<No Collection>";
            this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlGeneric, ((bool)(resources.GetObject("collectionFieldDefinitionControlGeneric.ShowHelp"))));
            resources.ApplyResources(this.toolBarGeneric, "toolBarGeneric");
            this.toolBarGeneric.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonNew,
            this.toolBarButtonDelete});
            this.toolBarGeneric.Divider = false;
            this.toolBarGeneric.Name = "toolBarGeneric";
            this.helpProviderSyrofenForm.SetShowHelp(this.toolBarGeneric, ((bool)(resources.GetObject("toolBarGeneric.ShowHelp"))));
            this.toolBarGeneric.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarGeneric_ButtonClick);
            this.toolBarButtonNew.Name = "toolBarButtonNew";
            this.toolBarButtonNew.Tag = "New";
            resources.ApplyResources(this.toolBarButtonNew, "toolBarButtonNew");
            this.toolBarButtonDelete.Name = "toolBarButtonDelete";
            this.toolBarButtonDelete.Tag = "Delete";
            resources.ApplyResources(this.toolBarButtonDelete, "toolBarButtonDelete");
            this.panelInletTop.Controls.Add(this.panelInletInnerTop);
            resources.ApplyResources(this.panelInletTop, "panelInletTop");
            this.panelInletTop.Name = "panelInletTop";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelInletTop, ((bool)(resources.GetObject("panelInletTop.ShowHelp"))));
            this.panelInletInnerTop.Controls.Add(this.groupBoxGeneral);
            resources.ApplyResources(this.panelInletInnerTop, "panelInletInnerTop");
            this.panelInletInnerTop.Name = "panelInletInnerTop";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelInletInnerTop, ((bool)(resources.GetObject("panelInletInnerTop.ShowHelp"))));
            this.groupBoxGeneral.Controls.Add(this.fieldDefinitionControlInletType);
            this.groupBoxGeneral.Controls.Add(this.fieldDefinitionControlStructureLength);
            this.groupBoxGeneral.Controls.Add(this.fieldDefinitionControlStructureWidth);
            resources.ApplyResources(this.groupBoxGeneral, "groupBoxGeneral");
            this.groupBoxGeneral.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxGeneral.Name = "groupBoxGeneral";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxGeneral, ((bool)(resources.GetObject("groupBoxGeneral.ShowHelp"))));
            this.groupBoxGeneral.TabStop = false;
            this.fieldDefinitionControlInletType.FieldDefinition = null;
            this.fieldDefinitionControlInletType.FieldDefinitionName = null;
            this.fieldDefinitionControlInletType.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlInletType, "fieldDefinitionControlInletType");
            this.fieldDefinitionControlInletType.Name = "fieldDefinitionControlInletType";
            this.fieldDefinitionControlInletType.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlInletType, ((bool)(resources.GetObject("fieldDefinitionControlInletType.ShowHelp"))));
            this.fieldDefinitionControlInletType.StandardCheckBox = false;
            this.fieldDefinitionControlInletType.SupportsTooltips = false;
            this.fieldDefinitionControlInletType.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlInletType.UseDropdownButton = false;
            this.fieldDefinitionControlInletType.UseExtraEditButton2 = false;
            this.fieldDefinitionControlStructureLength.FieldDefinition = null;
            this.fieldDefinitionControlStructureLength.FieldDefinitionName = null;
            this.fieldDefinitionControlStructureLength.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlStructureLength, "fieldDefinitionControlStructureLength");
            this.fieldDefinitionControlStructureLength.Name = "fieldDefinitionControlStructureLength";
            this.fieldDefinitionControlStructureLength.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlStructureLength, ((bool)(resources.GetObject("fieldDefinitionControlStructureLength.ShowHelp"))));
            this.fieldDefinitionControlStructureLength.StandardCheckBox = false;
            this.fieldDefinitionControlStructureLength.SupportsTooltips = false;
            this.fieldDefinitionControlStructureLength.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlStructureLength.UseDropdownButton = false;
            this.fieldDefinitionControlStructureLength.UseExtraEditButton2 = false;
            this.fieldDefinitionControlStructureWidth.FieldDefinition = null;
            this.fieldDefinitionControlStructureWidth.FieldDefinitionName = null;
            this.fieldDefinitionControlStructureWidth.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlStructureWidth, "fieldDefinitionControlStructureWidth");
            this.fieldDefinitionControlStructureWidth.Name = "fieldDefinitionControlStructureWidth";
            this.fieldDefinitionControlStructureWidth.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlStructureWidth, ((bool)(resources.GetObject("fieldDefinitionControlStructureWidth.ShowHelp"))));
            this.fieldDefinitionControlStructureWidth.StandardCheckBox = false;
            this.fieldDefinitionControlStructureWidth.SupportsTooltips = false;
            this.fieldDefinitionControlStructureWidth.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlStructureWidth.UseDropdownButton = false;
            this.fieldDefinitionControlStructureWidth.UseExtraEditButton2 = false;
            this.tabPageDesign.Controls.Add(this.groupBoxDesign);
            resources.ApplyResources(this.tabPageDesign, "tabPageDesign");
            this.tabPageDesign.Name = "tabPageDesign";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageDesign, ((bool)(resources.GetObject("tabPageDesign.ShowHelp"))));
            this.groupBoxDesign.Controls.Add(this.panelDesign);
            resources.ApplyResources(this.groupBoxDesign, "groupBoxDesign");
            this.groupBoxDesign.Name = "groupBoxDesign";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxDesign, ((bool)(resources.GetObject("groupBoxDesign.ShowHelp"))));
            this.groupBoxDesign.TabStop = false;
            resources.ApplyResources(this.panelDesign, "panelDesign");
            this.panelDesign.Controls.Add(this.panelDesignSettings);
            this.panelDesign.Name = "panelDesign";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelDesign, ((bool)(resources.GetObject("panelDesign.ShowHelp"))));
            this.panelDesignSettings.Controls.Add(this.collectionFieldDefinitionControlDesign);
            this.panelDesignSettings.Controls.Add(this.collectionFieldDefinitionControlDesignGratingTypes);
            this.panelDesignSettings.Controls.Add(this.toolBarDesign);
            resources.ApplyResources(this.panelDesignSettings, "panelDesignSettings");
            this.panelDesignSettings.Name = "panelDesignSettings";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelDesignSettings, ((bool)(resources.GetObject("panelDesignSettings.ShowHelp"))));
            this.collectionFieldDefinitionControlDesign.CollectionDomainFieldDefinition = null;
            this.collectionFieldDefinitionControlDesign.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.collectionFieldDefinitionControlDesign, "collectionFieldDefinitionControlDesign");
            this.collectionFieldDefinitionControlDesign.Name = "collectionFieldDefinitionControlDesign";
            this.collectionFieldDefinitionControlDesign.NoCollectionDisplayText = "<No Collection>";
            this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlDesign, ((bool)(resources.GetObject("collectionFieldDefinitionControlDesign.ShowHelp"))));
            this.collectionFieldDefinitionControlDesignGratingTypes.CollectionDomainFieldDefinition = null;
            this.collectionFieldDefinitionControlDesignGratingTypes.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.collectionFieldDefinitionControlDesignGratingTypes, "collectionFieldDefinitionControlDesignGratingTypes");
            this.collectionFieldDefinitionControlDesignGratingTypes.Name = "collectionFieldDefinitionControlDesignGratingTypes";
            this.collectionFieldDefinitionControlDesignGratingTypes.NoCollectionDisplayText = "<No Collection>";
            this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlDesignGratingTypes, ((bool)(resources.GetObject("collectionFieldDefinitionControlDesignGratingTypes.ShowHelp"))));
            resources.ApplyResources(this.toolBarDesign, "toolBarDesign");
            this.toolBarDesign.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonDesignNew,
            this.toolBarButtonDesignDelete});
            this.toolBarDesign.Divider = false;
            this.toolBarDesign.Name = "toolBarDesign";
            this.helpProviderSyrofenForm.SetShowHelp(this.toolBarDesign, ((bool)(resources.GetObject("toolBarDesign.ShowHelp"))));
            this.toolBarDesign.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarDesign_ButtonClick);
            this.toolBarButtonDesignNew.Name = "toolBarButtonDesignNew";
            this.toolBarButtonDesignNew.Tag = "New";
            resources.ApplyResources(this.toolBarButtonDesignNew, "toolBarButtonDesignNew");
            this.toolBarButtonDesignDelete.Name = "toolBarButtonDesignDelete";
            this.toolBarButtonDesignDelete.Tag = "Delete";
            resources.ApplyResources(this.toolBarButtonDesignDelete, "toolBarButtonDesignDelete");
            this.tabPageLibrary.Controls.Add(this.listViewControlLibrary);
            resources.ApplyResources(this.tabPageLibrary, "tabPageLibrary");
            this.tabPageLibrary.Name = "tabPageLibrary";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageLibrary, ((bool)(resources.GetObject("tabPageLibrary.ShowHelp"))));
            this.listViewControlLibrary.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.listViewControlLibrary, "listViewControlLibrary");
            this.listViewControlLibrary.ListViewLargeImageList = null;
            this.listViewControlLibrary.ListViewModel = null;
            this.listViewControlLibrary.ListViewSmallImageList = null;
            this.listViewControlLibrary.Name = "listViewControlLibrary";
            this.listViewControlLibrary.OverrideDoubleClick = false;
            this.listViewControlLibrary.Position = -1;
            this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlLibrary, ((bool)(resources.GetObject("listViewControlLibrary.ShowHelp"))));
            this.tabPageNotes.Controls.Add(this.notesFieldDefinitionControlNotes);
            resources.ApplyResources(this.tabPageNotes, "tabPageNotes");
            this.tabPageNotes.Name = "tabPageNotes";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageNotes, ((bool)(resources.GetObject("tabPageNotes.ShowHelp"))));
            resources.ApplyResources(this.notesFieldDefinitionControlNotes, "notesFieldDefinitionControlNotes");
            this.notesFieldDefinitionControlNotes.FieldDefinition = null;
            this.notesFieldDefinitionControlNotes.Name = "notesFieldDefinitionControlNotes";
            this.notesFieldDefinitionControlNotes.NotesLabel = "<label>";
            this.helpProviderSyrofenForm.SetShowHelp(this.notesFieldDefinitionControlNotes, ((bool)(resources.GetObject("notesFieldDefinitionControlNotes.ShowHelp"))));
            resources.ApplyResources(this.supportElementListViewControl, "supportElementListViewControl");
            this.supportElementListViewControl.CanEditDelegate = null;
            this.supportElementListViewControl.ClearContextMenu = true;
            this.supportElementListViewControl.SyrofenContainerControlModel = null;
            this.supportElementListViewControl.IsDuplicable = true;
            this.supportElementListViewControl.IsEditable = true;
            this.supportElementListViewControl.IsGraphable = false;
            this.supportElementListViewControl.IsReportable = true;
            this.supportElementListViewControl.IsSynchronizableObject = true;
            this.supportElementListViewControl.Name = "supportElementListViewControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.supportElementListViewControl, ((bool)(resources.GetObject("supportElementListViewControl.ShowHelp"))));
            this.supportElementListViewControl.SupportsBatchLibraryImport = true;
            this.supportElementListViewControl.SupportsComputations = false;
            this.supportElementListViewControl.SupportsHelpButton = false;
            this.supportElementListViewControl.SupportsImport = false;
            this.supportElementListViewControl.ReportClicked += new System.EventHandler(this.supportElementListViewControl_ReportClicked);
            this.supportElementListViewControl.ToolbarClicked += new System.EventHandler(this.supportElementListViewControl_ToolbarClicked);
            this.supportElementListViewControl.SynchronizationStarted += new System.EventHandler(this.supportElementListViewControl_SynchronizationStarted);
            this.supportElementListViewControl.SynchronizationExecuted += new System.EventHandler(this.supportElementListViewControl_SynchronizationExecuted);
            this.supportElementListViewControl.DuplicateClicked += new System.EventHandler(this.supportElementListViewControl_DuplicateClicked);
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.tabControlInlets);
            this.Controls.Add(this.supportElementListViewControl);
            this.MinimizeBox = false;
            this.Name = "InletEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.tabControlInlets.ResumeLayout(false);
            this.tabPageInlet.ResumeLayout(false);
            this.panelInletBottom.ResumeLayout(false);
            this.panelDepthFlow.ResumeLayout(false);
            this.groupBoxDepthFlow.ResumeLayout(false);
            this.panelDepthFlowUpper.ResumeLayout(false);
            this.panelDepthFlowUpper.PerformLayout();
            this.panelSlot.ResumeLayout(false);
            this.groupBoxSlot.ResumeLayout(false);
            this.panelCurb.ResumeLayout(false);
            this.groupBoxCurb.ResumeLayout(false);
            this.panelKerbUK.ResumeLayout(false);
            this.groupBoxKerbUK.ResumeLayout(false);
            this.panelGratingUK.ResumeLayout(false);
            this.groupBoxGratingUK.ResumeLayout(false);
            this.panelGrate.ResumeLayout(false);
            this.groupBoxGrate.ResumeLayout(false);
            this.panelGeneric.ResumeLayout(false);
            this.groupBoxGeneric.ResumeLayout(false);
            this.panelGenericTop.ResumeLayout(false);
            this.panelGenericTop.PerformLayout();
            this.panelInletTop.ResumeLayout(false);
            this.panelInletInnerTop.ResumeLayout(false);
            this.groupBoxGeneral.ResumeLayout(false);
            this.tabPageDesign.ResumeLayout(false);
            this.groupBoxDesign.ResumeLayout(false);
            this.panelDesign.ResumeLayout(false);
            this.panelDesignSettings.ResumeLayout(false);
            this.panelDesignSettings.PerformLayout();
            this.tabPageLibrary.ResumeLayout(false);
            this.tabPageNotes.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		#region Helper methods

		/// <summary>
		/// Called through the list view model's delegate. Returns the generic or depth-flow chart's
		/// current GraphModel, which is null if that chart was never drawn or was cleared.
		/// </summary>
		private object GetGraphImage()
		{
			switch (this.GetCurrentInletType())
			{
				case Hec22InletType.GenericInletType:
					return this.lineChartControlGeneric.GraphModel;
				case Hec22InletType.DepthCapturedFlowType:
					return this.lineChartControlDepthFlow.GraphModel;
				default:
					return null;
			}
		}

		/// <summary>
		/// Hides all seven type panels, then shows the ones for the current inlet type. It also
		/// inserts the Design tab at index 1 for types with design data, removes it for generic and
		/// depth-flow inlets, and then picks which design grid is visible.
		/// </summary>
		protected virtual void RefreshInletTypePanels()
		{
			// Every panel is hidden first, so types not listed in the switch leave all panels
			// hidden and the tab set unchanged.
			this.panelCurb.Visible = false;
			this.panelKerbUK.Visible = false;
			this.panelGratingUK.Visible = false;
			this.panelGrate.Visible = false;
			this.panelSlot.Visible = false;
			this.panelGeneric.Visible = false;
			this.panelDepthFlow.Visible = false;

			switch (this.GetCurrentInletType())
			{
				case Hec22InletType.Combination:
					this.panelCurb.Visible = true;
					this.panelGrate.Visible = true;

					// Shows curb and grate together and stacks them. For example, a curb panel
					// whose Bottom is 150 puts the grate panel's Top at 153.
					this.panelGrate.Top = this.panelCurb.Bottom + 3;	// so that the two panels won't completely overlap
					if (this.SupportsDesign && (!this.tabControlInlets.TabPages.Contains(this.tabPageDesign)))
					{
						// Inserting at 1 puts Design right after the inlet tab; the Contains check
						// keeps it from being added twice.
						this.tabControlInlets.TabPages.Insert(1, this.tabPageDesign);
					}

					break;
				case Hec22InletType.Curb:
					this.panelCurb.Visible = true;

					if (this.SupportsDesign && (!this.tabControlInlets.TabPages.Contains(this.tabPageDesign)))
					{
						this.tabControlInlets.TabPages.Insert(1, this.tabPageDesign);
					}

					break;
				case Hec22InletType.Ditch:
				case Hec22InletType.Grate:
					this.panelGrate.Visible = true;

					// A grate shown alone takes the generic panel's top position instead of
					// sitting below the curb panel.
					this.panelGrate.Top = this.panelGeneric.Top;

					if (this.SupportsDesign && (!this.tabControlInlets.TabPages.Contains(this.tabPageDesign)))
					{
						this.tabControlInlets.TabPages.Insert(1, this.tabPageDesign);
					}

					break;
				case Hec22InletType.GenericInletType:
					this.panelGeneric.Visible = true;

					// Remove the Design tab if it exists
					if (this.SupportsDesign && this.tabControlInlets.TabPages.Contains(this.tabPageDesign))
					{
						// Generic and depth-flow inlets have no design data, so their tab is
						// removed while the inlet is selected.
						this.tabControlInlets.TabPages.Remove(this.tabPageDesign);
					}

					break;
				case Hec22InletType.DepthCapturedFlowType:
					this.panelDepthFlow.Visible = true;

					// Remove the Design tab if it exists
                    if (this.SupportsDesign && this.tabControlInlets.TabPages.Contains(this.tabPageDesign))
					{
						this.tabControlInlets.TabPages.Remove(this.tabPageDesign);
					}
					break;
				case Hec22InletType.Slot:
					this.panelSlot.Visible = true;

					if (this.SupportsDesign && (!this.tabControlInlets.TabPages.Contains(this.tabPageDesign)))
					{
						this.tabControlInlets.TabPages.Insert(1, this.tabPageDesign);
					}

					break;
				case Hec22InletType.KerbUK:
					this.panelKerbUK.Visible = true;

					if (this.SupportsDesign && (!this.tabControlInlets.TabPages.Contains(this.tabPageDesign)))
					{
						this.tabControlInlets.TabPages.Insert(1, this.tabPageDesign);
					}

					break;
				case Hec22InletType.GratingUK:
					this.panelGratingUK.Visible = true;

					if (this.SupportsDesign && (!this.tabControlInlets.TabPages.Contains(this.tabPageDesign)))
					{
						this.tabControlInlets.TabPages.Insert(1, this.tabPageDesign);
					}

					break;
			}


			// Selectively show the matching Design grid control
			Hec22InletType type = this.GetCurrentInletType();
			// GratingUK inlets use the grating-types grid and every other type uses the
			// design-length grid. Visibility is changed only while the Design tab is present, so
			// otherwise the last setting stays.
			if (type == Hec22InletType.GratingUK)
			{
				if (this.SupportsDesign && (this.tabControlInlets.TabPages.Contains(this.tabPageDesign)))
				{
					this.collectionFieldDefinitionControlDesign.Visible = false;
					this.collectionFieldDefinitionControlDesignGratingTypes.Visible = true;
				}
			}
			else
			{
				if (this.SupportsDesign && (this.tabControlInlets.TabPages.Contains(this.tabPageDesign)))
				{
					this.collectionFieldDefinitionControlDesign.Visible = true;
					this.collectionFieldDefinitionControlDesignGratingTypes.Visible = false;
				}
			}
		}

		/// <summary>
		/// Redraws the generic capture chart for the selected inlet. It returns without drawing
		/// while a sort runs or when the inlet is not generic.
		/// </summary>
		private void UpdateGraph()
		{
            if (this.IsSorting)
            {
                return;
            }

			if (GetCurrentInletType() != Hec22InletType.GenericInletType)
			{
				return;
			}

            UpdateGraphImpl(this.InletFormEditorModel.Position);
		}

		/// <summary>
		/// With a selection, it continues only for depth-flow or generic inlets. With no selection
		/// (Position -1), it skips the type check, and the Impl method then clears the chart.
		/// </summary>
		private void UpdateDepthFlowGraph()
		{
            if (this.IsSorting)
            {
                return;
            }

            if (this.InletFormEditorModel.Position > -1)
            {
                Hec22InletType type = GetCurrentInletType();

                if (type != Hec22InletType.DepthCapturedFlowType &&
                    type != Hec22InletType.GenericInletType)
                {
                    return;
                }
            }

			UpdateDepthFlowGraphImpl(this.InletFormEditorModel.Position);
		}
        /// <summary>
        /// Position -1 clears the chart: the model is detached, the control is repainted and the
        /// series are removed. Any other position rebuilds the chart from the grid's table model.
        /// </summary>
        private void UpdateGraphImpl(int position)
        {
            if (this.IsSorting)
            {
                return;
            }

			if (position == -1)
			{
				this.lineChartControlGeneric.GraphModel = null;
				((Control)this.lineChartControlGeneric).Refresh();
				this.lineChartControlGeneric.Chart.Series.Clear();
				return;
			}

            // Layout is suspended while the chart gets its new model; the finally block resumes it
            // even if the cast or the GraphModel call throws.
            this.panelGeneric.SuspendLayout();
			try
			{

#region Generic Flow Capture Graph
                // The grid's table model builds the graph model, so the grid must hold an
                // InletInflowCaptureCurveTableEditorModel or the cast throws.
                this.lineChartControlGeneric.GraphModel = ((InletInflowCaptureCurveTableEditorModel)this.collectionFieldDefinitionControlGeneric.CollectionTableModel).GraphModel();

				((Control)this.lineChartControlGeneric).Refresh();
				this.lineChartControlGeneric.Chart.BackColor = Color.White;
				this.lineChartControlGeneric.Chart.Legend.Visible = false;
#endregion


			}
			finally
			{
				this.panelGeneric.ResumeLayout();
			}
        }

		/// <summary>
		/// Depth-flow counterpart of UpdateGraphImpl, which builds its chart from the depth-flow
		/// grid's table model.
		/// </summary>
		private void UpdateDepthFlowGraphImpl(int position)
		{
            if (this.IsSorting)
            {
                return;
            }

			if (position == -1)
			{
				this.lineChartControlDepthFlow.GraphModel = null;
				((Control)this.lineChartControlDepthFlow).Refresh();
				this.lineChartControlDepthFlow.Chart.Series.Clear();
				return;
			}

            // Both the lower panel and the depth-flow panel are suspended, and both are resumed in
            // the finally block.
            this.panelDepthFlowLower.SuspendLayout();
			this.panelDepthFlow.SuspendLayout();
			try
			{

#region Depth Captured Flow Capture Graph
                this.lineChartControlDepthFlow.GraphModel = ((DepthCapturedFlowCurveTableEditorModel)this.collectionFieldDefinitionControlDepthFlow.CollectionTableModel).GraphModel();

				((Control)this.lineChartControlDepthFlow).Refresh();
				((Control)this.lineChartControlDepthFlow).BackColor = Color.White;
				this.lineChartControlDepthFlow.Chart.Legend.Visible = false;
#endregion


			}
			finally
			{
                this.panelDepthFlowLower.ResumeLayout();
                this.panelDepthFlow.ResumeLayout();
			}
		}

		#endregion

		#region Event handlers

		/// <summary>
		/// After the base load, the selection is restored from the element id stored on the form
		/// model; InletFormEditorModel_PositionChanged writes that id back.
		/// </summary>
		protected override void SyrofenForm_Load(object sender, EventArgs e)
		{
			base.SyrofenForm_Load(sender, e);

			this.InletFormEditorModel.Position = this.InletFormEditorModel.InitializePositionFromID(this.InletEditorFormModel.SelectedElementId);
		}

		/// <summary>
		/// Updates the Delete button first, even when refreshes are suppressed. Otherwise, if no
		/// update or sort is in progress, it commits the pending cell edit and redraws, with
		/// AllowRefreshGraph blocking nested redraws. During a sort, the first position change only
		/// clears IsSorting, so the sort itself causes no redraw.
		/// </summary>
		private void collectionFieldDefinitionControlGeneric_PositionChanged(object aobject, PositionEventArgs apea)
		{
			this.toolBarButtonDelete.Enabled = this.collectionFieldDefinitionControlGeneric.Count > 0;

            if (this.ShouldRefresh == false)
            {
                return;
            }

            if (this.AllowRefreshGraph == false && this.IsSorting == false)
			{
				this.AllowRefreshGraph = true;
				this.collectionFieldDefinitionControlGeneric.HandleLeave();
				this.UpdateGraph();
				this.AllowRefreshGraph = false;
			}

            if (this.IsSorting)
            {
                // Don't want to handle updating the graph since we are manually doing it ourselves
                this.IsSorting = false;
            }
        }

        /// <summary>
        /// Commits the pending edit in the grating-types grid and enables Delete when that grid has
        /// rows.
        /// </summary>
        private void collectionFieldDefinitionControlDesignGratingTypes_PositionChanged(object aobject, PositionEventArgs apea)
		{
			if (this.ShouldRefresh == false)
			{
				return;
			}

            this.collectionFieldDefinitionControlDesignGratingTypes.HandleLeave();

            this.toolBarButtonDesignDelete.Enabled = this.collectionFieldDefinitionControlDesignGratingTypes.Count > 0;
        }

        /// <summary>
        /// Same handling for the design-length grid. Both handlers write the one shared Delete
        /// button, so whichever grid moved last sets its state.
        /// </summary>
        private void collectionFieldDefinitionControlDesign_PositionChanged(object aobject, PositionEventArgs apea)
        {
            if (this.ShouldRefresh == false)
            {
                return;
            }

            this.collectionFieldDefinitionControlDesign.HandleLeave();

			this.toolBarButtonDesignDelete.Enabled = this.collectionFieldDefinitionControlDesign.Count > 0;
        }

		/// <summary>
		/// Entering the curve grid refreshes every bound control so the grid works on current
		/// values.
		/// </summary>
		private void FlexGridControl_Enter(object sender, EventArgs e)
		{
            this.RefreshBoundControls(this, EventArgs.Empty);
		}

		/// <summary>
		/// Only ItemsModified redraws the chart; other item change types leave the chart to the
		/// position-change path.
		/// </summary>
		private void collectionFieldDefinitionControlGeneric_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
			if (this.ShouldRefresh == false)
			{
				return;
			}
			if (e.ItemChangeType == ItemChangeType.ItemsModified) // Single item updated
			{
				UpdateGraph();
			}
		}

		/// <summary>
		/// Marks a sort as running, then commits the pending cell edit and the model so the sort
		/// works on stored values.
		/// </summary>
		private void InletEditorForm_BeforeSortAndFilter(object sender, EventArgs e)
		{
			this.AllowRefreshGraph = true;
			this.IsSorting = true;
			this.collectionFieldDefinitionControlGeneric.HandleLeave();
			this.InletFormEditorModel.Commit();
		}

		/// <summary>
		/// Refreshes the bound controls and fully repaints the grid after the sort, then re-enables
		/// redraws. IsSorting stays set until the next position change clears it.
		/// </summary>
		private void InletEditorForm_AfterSortAndFilter(object sender, EventArgs e)
		{
			this.RefreshBoundControls(this, EventArgs.Empty);
			this.collectionFieldDefinitionControlGeneric.FlexGridControl.FullRefresh();
			this.AllowRefreshGraph = false;
		}

		/// <summary>
		/// Runs when the list view selects another inlet. It refreshes controls, redraws the
		/// generic chart, refreshes again, updates the design buttons and stores the new element id
		/// so the selection can be restored at load.
		/// </summary>
		private void InletFormEditorModel_PositionChanged(object aobject, PositionEventArgs apea)
		{
			if (this.ShouldRefresh == false)
			{
				return;
			}

			this.RefreshBoundControls(this, EventArgs.Empty);
			UpdateGraph();

			this.RefreshBoundControls(this, EventArgs.Empty);

			// Same rule as in InitializeBindings: an inlet must be selected and at least one
			// design grid must have rows.
			this.toolBarButtonDesignDelete.Enabled = (this.InletFormEditorModel.Position > -1) &&
													 (this.collectionFieldDefinitionControlDesign.Count > 0 ||
													 this.collectionFieldDefinitionControlDesignGratingTypes.Count > 0);
			this.toolBarButtonDesignNew.Enabled = this.InletFormEditorModel.Position > -1;

			this.InletEditorFormModel.SelectedElementId = this.InletFormEditorModel.ElementId;
		}

		/// <summary>
		/// A format change refreshes and redraws without checking ShouldRefresh, although
		/// RefreshBoundControls still makes its own check.
		/// </summary>
		private void InletFormEditorModel_FormatChanged(object aobject, Syrofen.Framework.Support.FormatChangeEventArgs afea)
		{
			this.RefreshBoundControls(this, EventArgs.Empty);
			UpdateGraph();
		}

		/// <summary>
		/// Any list change refreshes controls; only ItemsModified also redraws the chart.
		/// </summary>
		private void InletFormEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
			if (this.ShouldRefresh == false)
			{
				return;
			}

			this.RefreshBoundControls(this, EventArgs.Empty);
			if (e.ItemChangeType == ItemChangeType.ItemsModified)	// Single item updated
			{
				UpdateGraph();
			}
		}

		/// <summary>
		/// Commits pending edits before closing so they are not lost.
		/// </summary>
		private void buttonClose_Click(object sender, EventArgs e)
		{
			this.InletFormEditorModel.Commit();
			this.Close();
		}

		/// <summary>
		/// The commit comes first, so GetCurrentInletType reads the newly chosen type when the
		/// panels are rebuilt. The redraw is skipped if a graph update is already in progress.
		/// </summary>
		private void InletType_SelectionChangeCommitted(object sender, EventArgs e)
		{
			this.InletFormEditorModel.Commit();
			this.RefreshBoundControls(this, EventArgs.Empty);
			if (this.AllowRefreshGraph == false)
			{
				this.AllowRefreshGraph = true;
				UpdateGraph();
				this.AllowRefreshGraph = false;
			}
		}
		#endregion

		private bool IsLoading
		{
			get { return m_boolIsLoading; }
			set { m_boolIsLoading = value; }
		}
		/// <summary>
		/// Casts the base FormModel; a form model of any other type makes this throw.
		/// </summary>
		protected InletEditorFormModel InletEditorFormModel
		{
            get { return (InletEditorFormModel)this.FormModel; }
		}
		/// <summary>
		/// The inlet editor model inside the list view control model, which is the object every
		/// binding, commit and position in this form uses.
		/// </summary>
		private InletFormEditorModel InletFormEditorModel
		{
			get { return this.InletEditorFormModel.InletListViewControlModel.InletListViewEditorModel; }
		}

		private bool AllowRefreshGraph
		{
			get { return this.m_AllowRefreshGraph; }
			set { this.m_AllowRefreshGraph = value; }
		}

		private bool IsSorting
		{
			get { return this.m_IsSorting; }
			set { this.m_IsSorting = value; }
		}

		/// <summary>
		/// Lazily creates the form's Graphics object and returns the same instance on later reads
		/// until Dispose clears it.
		/// </summary>
		private Graphics Graphics
		{
			get
			{
				if ((this.m_graphics == null))
				{
					this.m_graphics = this.CreateGraphics();
				}

				return this.m_graphics;
			}
		}

		/// <summary>
		/// When false, refreshes are suppressed; see the backing field for who sets it.
		/// </summary>
		protected bool ShouldRefresh
		{
			get { return this.m_boolShouldRefresh; }
			set { m_boolShouldRefresh = value; }
		}

		/// <summary>
		/// Public, so callers can turn off the Design tab before InitializeVisually runs.
		/// </summary>
		public bool SupportsDesign
		{
			get { return this.m_SupportsDesign; }
			set { this.m_SupportsDesign = value; }
		}

		/// <summary>
		/// Dispatches on the Tag strings "New" and "Delete" that are set on the toolbar buttons;
		/// any other tag does nothing.
		/// </summary>
		private void toolBarGeneric_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			switch (e.Button.Tag.ToString())
			{
				case "New":
					this.collectionFieldDefinitionControlGeneric.CollectionTableModel.AddNew();
					break;
				case "Delete":
					this.collectionFieldDefinitionControlGeneric.FlexGridControl.DeleteSelectedItems();
					break;
			}
		}

		/// <summary>
		/// Acts on the same design grid that RefreshInletTypePanels shows: the grating-types grid
		/// for GratingUK inlets and the design-length grid for every other type.
		/// </summary>
		private void toolBarDesign_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			switch (e.Button.Tag.ToString())
			{
				case "New":
					if(this.GetCurrentInletType() == Hec22InletType.GratingUK)
					{
                        this.collectionFieldDefinitionControlDesignGratingTypes.CollectionTableModel.AddNew();
					}
					else
					{
                        this.collectionFieldDefinitionControlDesign.CollectionTableModel.AddNew();
					}
					break;
				case "Delete":
					if(this.GetCurrentInletType() == Hec22InletType.GratingUK)
					{
                        this.collectionFieldDefinitionControlDesignGratingTypes.FlexGridControl.DeleteSelectedItems();
					}
					else
					{
                        this.collectionFieldDefinitionControlDesign.FlexGridControl.DeleteSelectedItems();
					}
					break;
			}
		}

		/// <summary>
		/// Reads the bound "InletType" value for the selected inlet. With no form model or no
		/// selection (Position -1), it returns Combination, so the curb and grate panels show by
		/// default.
		/// </summary>
		private Hec22InletType GetCurrentInletType()
		{
			if ((this.InletEditorFormModel != null) && (this.InletFormEditorModel.Position > -1))
			{
				return (Hec22InletType)this.InletEditorFormModel.InletListViewControlModel.InletListViewEditorModel.BindingFieldDefinitionNamed("InletType").Value;
			}

			return Hec22InletType.Combination;
		}

		/// <summary>
		/// Commits pending edits before the report is produced.
		/// </summary>
		private void supportElementListViewControl_ReportClicked(object sender, EventArgs e)
		{
			this.InletFormEditorModel.Commit();
		}

		/// <summary>
		/// Switching tabs refreshes because RefreshBoundControls only updates field controls while
		/// the first tab is selected.
		/// </summary>
		private void tabControlInlets_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.RefreshBoundControls(this, EventArgs.Empty);
		}

		/// <summary>
		/// Only ItemsModified redraws the depth-flow chart.
		/// </summary>
		private void collectionFieldDefinitionControlDepthFlow_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
			if (this.ShouldRefresh == false)
			{
				return;
			}
			if (e.ItemChangeType == ItemChangeType.ItemsModified)	// Single item updated
			{
				UpdateDepthFlowGraph();
			}
		}

		/// <summary>
		/// Entering the depth-flow grid refreshes every bound control, as the generic grid does.
		/// </summary>
		private void DepthFlowFlexGridControl_Enter(object sender, EventArgs e)
		{
			this.RefreshBoundControls(this, EventArgs.Empty);
		}

		/// <summary>
		/// Depth-flow counterpart of the generic grid's position handler, with the same Delete
		/// update, re-entrancy guard and IsSorting reset.
		/// </summary>
		private void collectionFieldDefinitionControlDepthFlow_PositionChanged(object aobject, PositionEventArgs apea)
		{
			this.toolBarButtonDepthFlowDelete.Enabled = this.collectionFieldDefinitionControlDepthFlow.Count > 0;

            if (this.ShouldRefresh == false)
            {
                return;
            }

            if (this.AllowRefreshGraph == false && this.IsSorting == false)
			{
				this.AllowRefreshGraph = true;
				this.collectionFieldDefinitionControlDepthFlow.HandleLeave();
				this.UpdateDepthFlowGraph();
				this.AllowRefreshGraph = false;
			}

            if (this.IsSorting)
            {
                // Don't want to handle updating the graph since we are manually doing it ourselves
                this.IsSorting = false;
            }
        }

		/// <summary>
		/// Marks a depth-flow sort, commits the pending cell edit and the model before sorting.
		/// </summary>
		private void DepthFlow_BeforeSortAndFilter(object sender, EventArgs e)
		{
			this.AllowRefreshGraph = true;
			this.IsSorting = true;
			this.collectionFieldDefinitionControlDepthFlow.HandleLeave();
			this.InletFormEditorModel.Commit();
		}

		/// <summary>
		/// After a depth-flow sort, refreshes the controls, repaints the grid and re-enables
		/// redraws.
		/// </summary>
		private void DepthFlow_AfterSortAndFilter(object sender, EventArgs e)
		{
			this.RefreshBoundControls(this, EventArgs.Empty);
			this.collectionFieldDefinitionControlDepthFlow.FlexGridControl.FullRefresh();
			this.AllowRefreshGraph = false;
		}

		/// <summary>
		/// Casts the Tag directly to string, and "New" calls AddNew on the grid control rather than
		/// on its table model.
		/// </summary>
		private void toolBarDepthFlow_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			switch ((string)e.Button.Tag)
			{
				case "New":
					this.collectionFieldDefinitionControlDepthFlow.AddNew();
					break;

				case "Delete":
					this.collectionFieldDefinitionControlDepthFlow.FlexGridControl.DeleteSelectedItems();
					break;
			}
		}

		/// <summary>
		/// Moves focus to the form, then commits the inlet editor model before the duplicate is
		/// made.
		/// </summary>
		private void supportElementListViewControl_DuplicateClicked(object sender, EventArgs e)
		{
			this.Select();
			this.Focus();
			this.InletEditorFormModel.InletListViewControlModel.InletListViewEditorModel.Commit();
		}

		/// <summary>
		/// A new throat type can change what the curb controls show, so every bound control is
		/// refreshed.
		/// </summary>
		private void fieldDefinitionControlCurbThroatType_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
		{
			this.RefreshBoundControls(this, EventArgs.Empty);
		}

		/// <summary>
		/// Suppresses refreshes for the whole synchronization and clears the selection.
		/// </summary>
		private void supportElementListViewControl_SynchronizationStarted(object sender, System.EventArgs e)
		{
			this.ShouldRefresh = false;

			// This prevents pop-ups from DataBindings from appearing 
			// if an element is selected while synchronization runs.
			this.InletFormEditorModel.Position = -1;
		}

		/// <summary>
		/// Turns refreshes back on and refreshes once to show the synchronized data.
		/// </summary>
		private void supportElementListViewControl_SynchronizationExecuted(object sender, System.EventArgs e)
		{
			this.ShouldRefresh = true;
			this.RefreshBoundControls(this, EventArgs.Empty);
		}

		/// <summary>
		/// Moves focus to the Close button, commits the pending depth-flow grid edit, then
		/// refreshes the bound controls.
		/// </summary>
		private void supportElementListViewControl_ToolbarClicked(object sender, System.EventArgs e)
		{
			this.buttonClose.Select();

			// Commit Inlet grid
			this.collectionFieldDefinitionControlDepthFlow.HandleLeave();

			this.RefreshBoundControls(this, EventArgs.Empty);
		}

	}
}
