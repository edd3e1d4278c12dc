/*
 * Provides a dialog for editing a catalog of conduit entries. The left side lists the entries, and
 * the right side is a tab set with the entry's fields, its library synchronization details and its
 * notes. The current entry's CatalogConduitShape value decides, through DisplayControl, which
 * field definitions are bound to the generic shape slots and which controls are visible. The
 * CatalogConduitRoughnessType value then decides, through InitializeRoughnessTypeFieldsVisually,
 * which roughness group is shown. Between the list control's SynchronizationStarted and
 * SynchronizationExecuted events, ShouldRefresh is false, and RefreshBoundControls does nothing.
 * On closing, pending edits are committed and DialogResult is set to tell the caller what
 * happened.
 */
namespace Syrofen.StormSewer.Forms.Support.Hydraulics
{
   using System;
   using System.Windows.Forms;
   using Syrofen.Framework;
   using Syrofen.Framework.EditorModel;
   using Syrofen.Framework.Windows.Forms.Components;
   using Syrofen.Framework.Application;
   using Syrofen.Framework.Adapting;
   using Syrofen.Framework.Support;
   using Syrofen.Framework.Windows.Forms.Forms;
   using Syrofen.Framework.Windows.Forms.Support;
   using Syrofen.Support.Support;
   using Syrofen.Support.User;
   using Syrofen.Domain.StormSewer;
   using Syrofen.Mapping;
   using Syrofen.Domain;
   using Syrofen.StormSewer.Application;
   using Syrofen.StormSewer.Components.Editors;
   using Syrofen.StormSewer.EditorModel;

   using Syrofen.Framework.Windows.Forms.Grid.Components;
   using System.ComponentModel;
   using Steema.TeeChart.Styles;
   using System.Drawing;

   /// <summary>
   /// The FormModel passed to the constructor must be a CatalogConduitEditorFormModel, because the
   /// CatalogConduitFormModel property casts it unconditionally and every override relies on that
   /// property.
   /// </summary>
   public class CatalogConduitEditorForm : SyrofenForm
   {
      private System.Windows.Forms.Button buttonClose;
      private System.Windows.Forms.Button buttonHelp;
      /// <summary>
      /// Master list of catalog entries. Its position decides which element the field controls on
      /// the right are showing.
      /// </summary>
      private Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl catalogPipeManagerListViewControl;
      private System.Windows.Forms.TabControl tabControlSupportElement;
      private System.Windows.Forms.TabPage tabPageSupportElementFields;
      private System.Windows.Forms.TabPage tabPageLibrary;
      private System.Windows.Forms.GroupBox groupBoxCrossSectionShape;
      private Syrofen.Framework.Windows.Forms.Components.ListViewControl listViewControlLibrary;
      private System.Windows.Forms.TabPage tabPageNotes;
      private Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl notesFieldDefinitionControlNotes;
      /// <summary>
      /// Slots 2 through 8 are generic. DisplayControl rebinds each one to a shape-specific field,
      /// such as CatalogConduitSpan or PipeArchType_TopRadius, and shows or hides it, so one
      /// control carries different quantities for different shapes.
      /// </summary>
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlConduitShape3;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlConduitShape2;
      /// <summary>
      /// Bound to CatalogConduitShape in InitializeBindings. Setting that field's value raises
      /// ValueSet, which re-runs DisplayControl for the new shape.
      /// </summary>
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlConduitShape;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlConduitShape4;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlConduitShape5;
      private System.Windows.Forms.Panel panelMain;
      private System.Windows.Forms.Panel panelRight;
      private System.Windows.Forms.Splitter splitterVertical;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlConduitShape6;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlConduitShape8;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlConduitShape7;
      private System.Windows.Forms.GroupBox groupBoxAvailability;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlAvailableForDesign;
      private System.Windows.Forms.GroupBox groupBoxRoughness;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlHazenWilliamsC;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlDarcyWeisbachE;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlKuttersN;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlManningsN;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlMaterial;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlRoughnessType;
      private System.Windows.Forms.GroupBox groupBoxRoughnessFlow;
      private System.Windows.Forms.GroupBox groupBoxRoughnessDepthCurve;
      private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripRoughnessFlow;
      private System.Windows.Forms.ToolStripButton toolStripButtonRoughnessFlowNew;
      private System.Windows.Forms.ToolStripButton toolStripButtonRoughnessFlowDelete;
      private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripRoughnessDepth;
      private System.Windows.Forms.ToolStripButton toolStripButtonRoughnessDepthNew;
      private System.Windows.Forms.ToolStripButton toolStripButtonRoughnessDepthDelete;
      /// <summary>
      /// The depth and flow curve grids are bound only when CatalogConduitFormModel.IsSupported()
      /// returns true. Otherwise their definitions stay null and their groups are never shown.
      /// </summary>
      private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlRoughnessDepth;
      private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlRoughnessFlow;
      /// <summary>
      /// Grid bound to the ElevationWidthCurve collection. It is visible only in the
      /// IrregularClosedSectionPipe layout.
      /// </summary>
      private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlIrregularClosedSection;
      /// <summary>
      /// Visible only in the IrregularChannel layout. The constructor hands its TeeChart to the
      /// list view editor model, so that model can draw on the chart this control displays.
      /// </summary>
      private Syrofen.StormSewer.Components.Editors.IrregularChannelEditorUserControl irregularChannelEditorUserControl;
      private System.Windows.Forms.Button buttonSelect;
      private System.Windows.Forms.GroupBox groupBoxRoughnessFrictionType;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlFrictionMethod;
      private System.Windows.Forms.ColorDialog colorDialog1;
      private System.ComponentModel.Container components;
      /// <summary>
      /// Created on first read of the Graphics property and released in Dispose. InitializeBindings
      /// uses it for string measuring.
      /// </summary>
      private Graphics m_graphics;
      /// <summary>
      /// Starts true. It is false only between SynchronizationStarted and SynchronizationExecuted,
      /// and while false it makes RefreshBoundControls return at once.
      /// </summary>
      private bool m_boolShouldRefresh = true;

      /// <summary>
      /// The constructor builds the controls, then connects the master list and the library tab to
      /// the catalog control model taken from the form model.
      /// </summary>
      public CatalogConduitEditorForm(SyrofenFormModel formmodel)
         : base(formmodel)
      {
         // Must run first, because every following statement dereferences controls that are
         // created here.
         InitializeComponent();

         // The Select button is shown only when SelectedElementId is -1 or greater. For example,
         // -2 hides it, while -1 or 7 shows it.
         buttonSelect.Visible = CatalogConduitFormModel.SelectedElementId > -2;

         // Each row change in the master list re-lays out the editor for that row's shape and
         // records the row's element id.
         catalogPipeManagerListViewControl.PositionChanged += new PositionChangeHandler(this.catalogPipeManagerListViewControl_PositionChanged);
         
         catalogPipeManagerListViewControl.ItemsChanged += new ItemsChangedEventHandler(this.ListViewEditorModel_ItemsChanged);
         // A display format change in the list re-reads every bound control, so the values are
         // shown in the new format.
         catalogPipeManagerListViewControl.FormatChanged += new FormatChangeHandler(ListViewEditorModel_FormatChanged);
              
         // Overrides the false that InitializeComponent assigned, so the list offers reporting.
         // ReportClicked is handled in InitializeEvents.
         catalogPipeManagerListViewControl.IsReportable = true;
         // Connects the master list to the catalog control model. The editor model that the
         // remaining methods read comes from this same control model.
         this.catalogPipeManagerListViewControl.LoadUserControl(CatalogConduitFormModel.CatalogConduitControlModel);
         // The library tab lists the synchronization details of the same synchronizable element
         // model. RefreshBoundControls later casts this ListViewModel to
         // SynchronizationDetailListViewEditorModel.
         listViewControlLibrary.ListViewModel = CatalogConduitFormModel.CatalogConduitControlModel.SynchronizableElementEditorModel.SynchronizationDetails;
         listViewControlLibrary.BindToListViewModel();

         ((CatalogConduitElementListViewEditorModel)CatalogConduitFormModel.CatalogConduitControlModel.ListViewEditorModel).TeeChart = irregularChannelEditorUserControl.TeeChart;
      }
      #region Overrides
      /// <summary>
      /// Handlers are detached before the form model is disposed, because DisposeEvents reaches the
      /// editor model through FormModel. Disposing the model first could leave those lookups
      /// working on a disposed object.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            DisposeEvents();
            if(FormModel != null)
            {
               // The form owns the model it was constructed with and disposes it along with
               // itself.
               FormModel.Dispose();
            }

            if (m_graphics != null)
            {
               m_graphics.Dispose();
            }

            // Cleared after disposal, so a later read of Graphics builds a new object instead of
            // returning a disposed one.
            m_graphics = null;

            if (components != null)
            {
               components.Dispose();
            }
         }
         base.Dispose(disposing);
      }
      #endregion

      #region Initialization
      #region InitializeComponent
      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CatalogConduitEditorForm));
         this.buttonClose = new System.Windows.Forms.Button();
         this.buttonHelp = new System.Windows.Forms.Button();
         this.catalogPipeManagerListViewControl = new Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl();
         this.tabControlSupportElement = new System.Windows.Forms.TabControl();
         this.tabPageSupportElementFields = new System.Windows.Forms.TabPage();
         this.groupBoxRoughness = new System.Windows.Forms.GroupBox();
         this.fieldDefinitionControlMaterial = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlHazenWilliamsC = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlDarcyWeisbachE = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlKuttersN = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlManningsN = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.groupBoxRoughnessDepthCurve = new System.Windows.Forms.GroupBox();
         this.collectionFieldDefinitionControlRoughnessDepth = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
         this.toolStripRoughnessDepth = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
         this.toolStripButtonRoughnessDepthNew = new System.Windows.Forms.ToolStripButton();
         this.toolStripButtonRoughnessDepthDelete = new System.Windows.Forms.ToolStripButton();
         this.groupBoxRoughnessFlow = new System.Windows.Forms.GroupBox();
         this.toolStripRoughnessFlow = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
         this.toolStripButtonRoughnessFlowNew = new System.Windows.Forms.ToolStripButton();
         this.toolStripButtonRoughnessFlowDelete = new System.Windows.Forms.ToolStripButton();
         this.collectionFieldDefinitionControlRoughnessFlow = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
         this.groupBoxAvailability = new System.Windows.Forms.GroupBox();
         this.fieldDefinitionControlAvailableForDesign = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.groupBoxCrossSectionShape = new System.Windows.Forms.GroupBox();
         this.irregularChannelEditorUserControl = new Syrofen.StormSewer.Components.Editors.IrregularChannelEditorUserControl();
         this.collectionFieldDefinitionControlIrregularClosedSection = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
         this.fieldDefinitionControlConduitShape8 = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlConduitShape7 = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlConduitShape6 = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlConduitShape5 = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlConduitShape4 = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlConduitShape3 = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlConduitShape2 = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlConduitShape = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.groupBoxRoughnessFrictionType = new System.Windows.Forms.GroupBox();
         this.fieldDefinitionControlFrictionMethod = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.fieldDefinitionControlRoughnessType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
         this.tabPageLibrary = new System.Windows.Forms.TabPage();
         this.listViewControlLibrary = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
         this.tabPageNotes = new System.Windows.Forms.TabPage();
         this.notesFieldDefinitionControlNotes = new Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl();
         this.panelMain = new System.Windows.Forms.Panel();
         this.panelRight = new System.Windows.Forms.Panel();
         this.splitterVertical = new System.Windows.Forms.Splitter();
         this.buttonSelect = new System.Windows.Forms.Button();
         this.colorDialog1 = new System.Windows.Forms.ColorDialog();
         this.tabControlSupportElement.SuspendLayout();
         this.tabPageSupportElementFields.SuspendLayout();
         this.groupBoxRoughness.SuspendLayout();
         this.groupBoxRoughnessDepthCurve.SuspendLayout();
         this.toolStripRoughnessDepth.SuspendLayout();
         this.groupBoxRoughnessFlow.SuspendLayout();
         this.toolStripRoughnessFlow.SuspendLayout();
         this.groupBoxAvailability.SuspendLayout();
         this.groupBoxCrossSectionShape.SuspendLayout();
         this.groupBoxRoughnessFrictionType.SuspendLayout();
         this.tabPageLibrary.SuspendLayout();
         this.tabPageNotes.SuspendLayout();
         this.panelMain.SuspendLayout();
         this.panelRight.SuspendLayout();
         this.SuspendLayout();
         // 
         // buttonClose
         // 
         resources.ApplyResources(this.buttonClose, "buttonClose");
         this.buttonClose.Name = "buttonClose";
         this.helpProviderSyrofenForm.SetShowHelp(this.buttonClose, ((bool)(resources.GetObject("buttonClose.ShowHelp"))));
         // 
         // buttonHelp
         // 
         resources.ApplyResources(this.buttonHelp, "buttonHelp");
         this.buttonHelp.Name = "buttonHelp";
         this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
         // 
         // catalogPipeManagerListViewControl
         // 
         this.catalogPipeManagerListViewControl.CanEditDelegate = null;
         this.catalogPipeManagerListViewControl.ClearContextMenu = true;
         resources.ApplyResources(this.catalogPipeManagerListViewControl, "catalogPipeManagerListViewControl");
         this.catalogPipeManagerListViewControl.SyrofenContainerControlModel = null;
         this.catalogPipeManagerListViewControl.IsDuplicable = true;
         this.catalogPipeManagerListViewControl.IsEditable = false;
         this.catalogPipeManagerListViewControl.IsGraphable = false;
         this.catalogPipeManagerListViewControl.IsReportable = false;
         this.catalogPipeManagerListViewControl.IsSynchronizableObject = true;
         this.catalogPipeManagerListViewControl.Name = "catalogPipeManagerListViewControl";
         this.helpProviderSyrofenForm.SetShowHelp(this.catalogPipeManagerListViewControl, ((bool)(resources.GetObject("catalogPipeManagerListViewControl.ShowHelp"))));
         this.catalogPipeManagerListViewControl.SupportsBatchLibraryImport = true;
         this.catalogPipeManagerListViewControl.SupportsComputations = false;
         this.catalogPipeManagerListViewControl.SupportsHelpButton = false;
         this.catalogPipeManagerListViewControl.SupportsImport = false;
         this.catalogPipeManagerListViewControl.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.catalogPipeManagerListViewControl_ItemsChanged);
         this.catalogPipeManagerListViewControl.SynchronizationStarted += new System.EventHandler(this.catalogPipeManagerListViewControl_SynchronizationStarted);
         this.catalogPipeManagerListViewControl.SynchronizationExecuted += new System.EventHandler(this.catalogPipeManagerListViewControl_SynchronizationExecuted);
         // 
         // tabControlSupportElement
         // 
         this.tabControlSupportElement.Controls.Add(this.tabPageSupportElementFields);
         this.tabControlSupportElement.Controls.Add(this.tabPageLibrary);
         this.tabControlSupportElement.Controls.Add(this.tabPageNotes);
         resources.ApplyResources(this.tabControlSupportElement, "tabControlSupportElement");
         this.tabControlSupportElement.Name = "tabControlSupportElement";
         this.tabControlSupportElement.SelectedIndex = 0;
         this.helpProviderSyrofenForm.SetShowHelp(this.tabControlSupportElement, ((bool)(resources.GetObject("tabControlSupportElement.ShowHelp"))));
         // 
         // tabPageSupportElementFields
         // 
         this.tabPageSupportElementFields.Controls.Add(this.groupBoxRoughness);
         this.tabPageSupportElementFields.Controls.Add(this.groupBoxRoughnessDepthCurve);
         this.tabPageSupportElementFields.Controls.Add(this.groupBoxRoughnessFlow);
         this.tabPageSupportElementFields.Controls.Add(this.groupBoxAvailability);
         this.tabPageSupportElementFields.Controls.Add(this.groupBoxCrossSectionShape);
         this.tabPageSupportElementFields.Controls.Add(this.groupBoxRoughnessFrictionType);
         resources.ApplyResources(this.tabPageSupportElementFields, "tabPageSupportElementFields");
         this.tabPageSupportElementFields.Name = "tabPageSupportElementFields";
         this.helpProviderSyrofenForm.SetShowHelp(this.tabPageSupportElementFields, ((bool)(resources.GetObject("tabPageSupportElementFields.ShowHelp"))));
         // 
         // groupBoxRoughness
         // 
         resources.ApplyResources(this.groupBoxRoughness, "groupBoxRoughness");
         this.groupBoxRoughness.Controls.Add(this.fieldDefinitionControlMaterial);
         this.groupBoxRoughness.Controls.Add(this.fieldDefinitionControlHazenWilliamsC);
         this.groupBoxRoughness.Controls.Add(this.fieldDefinitionControlDarcyWeisbachE);
         this.groupBoxRoughness.Controls.Add(this.fieldDefinitionControlKuttersN);
         this.groupBoxRoughness.Controls.Add(this.fieldDefinitionControlManningsN);
         this.groupBoxRoughness.FlatStyle = System.Windows.Forms.FlatStyle.System;
         this.groupBoxRoughness.Name = "groupBoxRoughness";
         this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxRoughness, ((bool)(resources.GetObject("groupBoxRoughness.ShowHelp"))));
         this.groupBoxRoughness.TabStop = false;
         // 
         // fieldDefinitionControlMaterial
         // 
         this.fieldDefinitionControlMaterial.FieldDefinition = null;
         this.fieldDefinitionControlMaterial.FieldDefinitionName = null;
         resources.ApplyResources(this.fieldDefinitionControlMaterial, "fieldDefinitionControlMaterial");
         this.fieldDefinitionControlMaterial.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlMaterial.Name = "fieldDefinitionControlMaterial";
         this.fieldDefinitionControlMaterial.ReadOnlyDelegate = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlMaterial, ((bool)(resources.GetObject("fieldDefinitionControlMaterial.ShowHelp"))));
         this.fieldDefinitionControlMaterial.SupportsTooltips = false;
         this.fieldDefinitionControlMaterial.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlMaterial.UseDropdownButton = false;
         this.fieldDefinitionControlMaterial.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlHazenWilliamsC
         // 
         this.fieldDefinitionControlHazenWilliamsC.FieldDefinition = null;
         this.fieldDefinitionControlHazenWilliamsC.FieldDefinitionName = null;
         this.fieldDefinitionControlHazenWilliamsC.InputBackColor = System.Drawing.Color.Empty;
         resources.ApplyResources(this.fieldDefinitionControlHazenWilliamsC, "fieldDefinitionControlHazenWilliamsC");
         this.fieldDefinitionControlHazenWilliamsC.Name = "fieldDefinitionControlHazenWilliamsC";
         this.fieldDefinitionControlHazenWilliamsC.ReadOnlyDelegate = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlHazenWilliamsC, ((bool)(resources.GetObject("fieldDefinitionControlHazenWilliamsC.ShowHelp"))));
         this.fieldDefinitionControlHazenWilliamsC.SupportsTooltips = false;
         this.fieldDefinitionControlHazenWilliamsC.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlHazenWilliamsC.UseDropdownButton = false;
         this.fieldDefinitionControlHazenWilliamsC.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlDarcyWeisbachE
         // 
         this.fieldDefinitionControlDarcyWeisbachE.FieldDefinition = null;
         this.fieldDefinitionControlDarcyWeisbachE.FieldDefinitionName = null;
         this.fieldDefinitionControlDarcyWeisbachE.InputBackColor = System.Drawing.Color.Empty;
         resources.ApplyResources(this.fieldDefinitionControlDarcyWeisbachE, "fieldDefinitionControlDarcyWeisbachE");
         this.fieldDefinitionControlDarcyWeisbachE.Name = "fieldDefinitionControlDarcyWeisbachE";
         this.fieldDefinitionControlDarcyWeisbachE.ReadOnlyDelegate = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlDarcyWeisbachE, ((bool)(resources.GetObject("fieldDefinitionControlDarcyWeisbachE.ShowHelp"))));
         this.fieldDefinitionControlDarcyWeisbachE.SupportsTooltips = false;
         this.fieldDefinitionControlDarcyWeisbachE.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlDarcyWeisbachE.UseDropdownButton = false;
         this.fieldDefinitionControlDarcyWeisbachE.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlKuttersN
         // 
         this.fieldDefinitionControlKuttersN.FieldDefinition = null;
         this.fieldDefinitionControlKuttersN.FieldDefinitionName = null;
         this.fieldDefinitionControlKuttersN.InputBackColor = System.Drawing.Color.Empty;
         resources.ApplyResources(this.fieldDefinitionControlKuttersN, "fieldDefinitionControlKuttersN");
         this.fieldDefinitionControlKuttersN.Name = "fieldDefinitionControlKuttersN";
         this.fieldDefinitionControlKuttersN.ReadOnlyDelegate = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlKuttersN, ((bool)(resources.GetObject("fieldDefinitionControlKuttersN.ShowHelp"))));
         this.fieldDefinitionControlKuttersN.SupportsTooltips = false;
         this.fieldDefinitionControlKuttersN.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlKuttersN.UseDropdownButton = false;
         this.fieldDefinitionControlKuttersN.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlManningsN
         // 
         this.fieldDefinitionControlManningsN.FieldDefinition = null;
         this.fieldDefinitionControlManningsN.FieldDefinitionName = null;
         this.fieldDefinitionControlManningsN.InputBackColor = System.Drawing.Color.Empty;
         resources.ApplyResources(this.fieldDefinitionControlManningsN, "fieldDefinitionControlManningsN");
         this.fieldDefinitionControlManningsN.Name = "fieldDefinitionControlManningsN";
         this.fieldDefinitionControlManningsN.ReadOnlyDelegate = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlManningsN, ((bool)(resources.GetObject("fieldDefinitionControlManningsN.ShowHelp"))));
         this.fieldDefinitionControlManningsN.SupportsTooltips = false;
         this.fieldDefinitionControlManningsN.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlManningsN.UseDropdownButton = false;
         this.fieldDefinitionControlManningsN.UseExtraEditButton2 = false;
         // 
         // groupBoxRoughnessDepthCurve
         // 
         resources.ApplyResources(this.groupBoxRoughnessDepthCurve, "groupBoxRoughnessDepthCurve");
         this.groupBoxRoughnessDepthCurve.Controls.Add(this.collectionFieldDefinitionControlRoughnessDepth);
         this.groupBoxRoughnessDepthCurve.Controls.Add(this.toolStripRoughnessDepth);
         this.groupBoxRoughnessDepthCurve.Name = "groupBoxRoughnessDepthCurve";
         this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxRoughnessDepthCurve, ((bool)(resources.GetObject("groupBoxRoughnessDepthCurve.ShowHelp"))));
         this.groupBoxRoughnessDepthCurve.TabStop = false;
         // 
         // collectionFieldDefinitionControlRoughnessDepth
         // 
         resources.ApplyResources(this.collectionFieldDefinitionControlRoughnessDepth, "collectionFieldDefinitionControlRoughnessDepth");
         this.collectionFieldDefinitionControlRoughnessDepth.CollectionDomainFieldDefinition = null;
         this.collectionFieldDefinitionControlRoughnessDepth.Name = "collectionFieldDefinitionControlRoughnessDepth";
         this.collectionFieldDefinitionControlRoughnessDepth.NoCollectionDisplayText = "<No Collection>";
         this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlRoughnessDepth, ((bool)(resources.GetObject("collectionFieldDefinitionControlRoughnessDepth.ShowHelp"))));
         // 
         // toolStripRoughnessDepth
         // 
         this.toolStripRoughnessDepth.GripStyle = ToolStripGripStyle.Hidden;
         this.toolStripRoughnessDepth.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonRoughnessDepthNew,
            this.toolStripButtonRoughnessDepthDelete});
         resources.ApplyResources(this.toolStripRoughnessDepth, "toolStripRoughnessDepth");
         this.toolStripRoughnessDepth.Name = "toolStripRoughnessDepth";
         this.toolStripRoughnessDepth.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
         this.helpProviderSyrofenForm.SetShowHelp(this.toolStripRoughnessDepth, ((bool)(resources.GetObject("toolStripRoughnessDepth.ShowHelp"))));
         this.toolStripRoughnessDepth.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripRoughnessDepth_ItemClicked);
         // 
         // toolStripButtonRoughnessDepthNew
         // 
         this.toolStripButtonRoughnessDepthNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         resources.ApplyResources(this.toolStripButtonRoughnessDepthNew, "toolStripButtonRoughnessDepthNew");
         this.toolStripButtonRoughnessDepthNew.Name = "toolStripButtonRoughnessDepthNew";
         this.toolStripButtonRoughnessDepthNew.Tag = "New";
         // 
         // toolStripButtonRoughnessDepthDelete
         // 
         this.toolStripButtonRoughnessDepthDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         resources.ApplyResources(this.toolStripButtonRoughnessDepthDelete, "toolStripButtonRoughnessDepthDelete");
         this.toolStripButtonRoughnessDepthDelete.Name = "toolStripButtonRoughnessDepthDelete";
         this.toolStripButtonRoughnessDepthDelete.Tag = "Delete";
         // 
         // groupBoxRoughnessFlow
         // 
         resources.ApplyResources(this.groupBoxRoughnessFlow, "groupBoxRoughnessFlow");
         this.groupBoxRoughnessFlow.Controls.Add(this.toolStripRoughnessFlow);
         this.groupBoxRoughnessFlow.Controls.Add(this.collectionFieldDefinitionControlRoughnessFlow);
         this.groupBoxRoughnessFlow.Name = "groupBoxRoughnessFlow";
         this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxRoughnessFlow, ((bool)(resources.GetObject("groupBoxRoughnessFlow.ShowHelp"))));
         this.groupBoxRoughnessFlow.TabStop = false;
         // 
         // toolStripRoughnessFlow
         // 
         this.toolStripRoughnessFlow.GripStyle = ToolStripGripStyle.Hidden;
         this.toolStripRoughnessFlow.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonRoughnessFlowNew,
            this.toolStripButtonRoughnessFlowDelete});
         resources.ApplyResources(this.toolStripRoughnessFlow, "toolStripRoughnessFlow");
         this.toolStripRoughnessFlow.Name = "toolStripRoughnessFlow";
         this.toolStripRoughnessFlow.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
         this.helpProviderSyrofenForm.SetShowHelp(this.toolStripRoughnessFlow, ((bool)(resources.GetObject("toolStripRoughnessFlow.ShowHelp"))));
         this.toolStripRoughnessFlow.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripRoughnessFlow_ItemClicked);
         // 
         // toolStripButtonRoughnessFlowNew
         // 
         this.toolStripButtonRoughnessFlowNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         resources.ApplyResources(this.toolStripButtonRoughnessFlowNew, "toolStripButtonRoughnessFlowNew");
         this.toolStripButtonRoughnessFlowNew.Name = "toolStripButtonRoughnessFlowNew";
         this.toolStripButtonRoughnessFlowNew.Tag = "New";
         // 
         // toolStripButtonRoughnessFlowDelete
         // 
         this.toolStripButtonRoughnessFlowDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         resources.ApplyResources(this.toolStripButtonRoughnessFlowDelete, "toolStripButtonRoughnessFlowDelete");
         this.toolStripButtonRoughnessFlowDelete.Name = "toolStripButtonRoughnessFlowDelete";
         this.toolStripButtonRoughnessFlowDelete.Tag = "Delete";
         // 
         // collectionFieldDefinitionControlRoughnessFlow
         // 
         resources.ApplyResources(this.collectionFieldDefinitionControlRoughnessFlow, "collectionFieldDefinitionControlRoughnessFlow");
         this.collectionFieldDefinitionControlRoughnessFlow.CollectionDomainFieldDefinition = null;
         this.collectionFieldDefinitionControlRoughnessFlow.Name = "collectionFieldDefinitionControlRoughnessFlow";
         this.collectionFieldDefinitionControlRoughnessFlow.NoCollectionDisplayText = "<No Collection>";
         this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlRoughnessFlow, ((bool)(resources.GetObject("collectionFieldDefinitionControlRoughnessFlow.ShowHelp"))));
         // 
         // groupBoxAvailability
         // 
         resources.ApplyResources(this.groupBoxAvailability, "groupBoxAvailability");
         this.groupBoxAvailability.Controls.Add(this.fieldDefinitionControlAvailableForDesign);
         this.groupBoxAvailability.FlatStyle = System.Windows.Forms.FlatStyle.System;
         this.groupBoxAvailability.Name = "groupBoxAvailability";
         this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxAvailability, ((bool)(resources.GetObject("groupBoxAvailability.ShowHelp"))));
         this.groupBoxAvailability.TabStop = false;
         // 
         // fieldDefinitionControlAvailableForDesign
         // 
         this.fieldDefinitionControlAvailableForDesign.FieldDefinition = null;
         this.fieldDefinitionControlAvailableForDesign.FieldDefinitionName = null;
         this.fieldDefinitionControlAvailableForDesign.InputBackColor = System.Drawing.Color.Empty;
         resources.ApplyResources(this.fieldDefinitionControlAvailableForDesign, "fieldDefinitionControlAvailableForDesign");
         this.fieldDefinitionControlAvailableForDesign.Name = "fieldDefinitionControlAvailableForDesign";
         this.fieldDefinitionControlAvailableForDesign.ReadOnlyDelegate = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlAvailableForDesign, ((bool)(resources.GetObject("fieldDefinitionControlAvailableForDesign.ShowHelp"))));
         this.fieldDefinitionControlAvailableForDesign.SupportsTooltips = false;
         this.fieldDefinitionControlAvailableForDesign.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlAvailableForDesign.UseDropdownButton = false;
         this.fieldDefinitionControlAvailableForDesign.UseExtraEditButton2 = false;
         // 
         // groupBoxCrossSectionShape
         // 
         resources.ApplyResources(this.groupBoxCrossSectionShape, "groupBoxCrossSectionShape");
         this.groupBoxCrossSectionShape.Controls.Add(this.irregularChannelEditorUserControl);
         this.groupBoxCrossSectionShape.Controls.Add(this.collectionFieldDefinitionControlIrregularClosedSection);
         this.groupBoxCrossSectionShape.Controls.Add(this.fieldDefinitionControlConduitShape8);
         this.groupBoxCrossSectionShape.Controls.Add(this.fieldDefinitionControlConduitShape7);
         this.groupBoxCrossSectionShape.Controls.Add(this.fieldDefinitionControlConduitShape6);
         this.groupBoxCrossSectionShape.Controls.Add(this.fieldDefinitionControlConduitShape5);
         this.groupBoxCrossSectionShape.Controls.Add(this.fieldDefinitionControlConduitShape4);
         this.groupBoxCrossSectionShape.Controls.Add(this.fieldDefinitionControlConduitShape3);
         this.groupBoxCrossSectionShape.Controls.Add(this.fieldDefinitionControlConduitShape2);
         this.groupBoxCrossSectionShape.Controls.Add(this.fieldDefinitionControlConduitShape);
         this.groupBoxCrossSectionShape.FlatStyle = System.Windows.Forms.FlatStyle.System;
         this.groupBoxCrossSectionShape.Name = "groupBoxCrossSectionShape";
         this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxCrossSectionShape, ((bool)(resources.GetObject("groupBoxCrossSectionShape.ShowHelp"))));
         this.groupBoxCrossSectionShape.TabStop = false;
         // 
         // irregularChannelEditorUserControl
         // 
         resources.ApplyResources(this.irregularChannelEditorUserControl, "irregularChannelEditorUserControl");
         this.irregularChannelEditorUserControl.SyrofenContainerControlModel = null;
         this.irregularChannelEditorUserControl.Name = "irregularChannelEditorUserControl";
         this.helpProviderSyrofenForm.SetShowHelp(this.irregularChannelEditorUserControl, ((bool)(resources.GetObject("irregularChannelEditorUserControl.ShowHelp"))));
         // 
         // collectionFieldDefinitionControlIrregularClosedSection
         // 
         this.collectionFieldDefinitionControlIrregularClosedSection.CollectionDomainFieldDefinition = null;
         resources.ApplyResources(this.collectionFieldDefinitionControlIrregularClosedSection, "collectionFieldDefinitionControlIrregularClosedSection");
         this.collectionFieldDefinitionControlIrregularClosedSection.Name = "collectionFieldDefinitionControlIrregularClosedSection";
         this.collectionFieldDefinitionControlIrregularClosedSection.NoCollectionDisplayText = "<No Collection>";
         this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlIrregularClosedSection, ((bool)(resources.GetObject("collectionFieldDefinitionControlIrregularClosedSection.ShowHelp"))));
         // 
         // fieldDefinitionControlConduitShape8
         // 
         this.fieldDefinitionControlConduitShape8.FieldDefinition = null;
         this.fieldDefinitionControlConduitShape8.FieldDefinitionName = null;
         this.fieldDefinitionControlConduitShape8.InputBackColor = System.Drawing.Color.Empty;
         resources.ApplyResources(this.fieldDefinitionControlConduitShape8, "fieldDefinitionControlConduitShape8");
         this.fieldDefinitionControlConduitShape8.Name = "fieldDefinitionControlConduitShape8";
         this.fieldDefinitionControlConduitShape8.ReadOnlyDelegate = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlConduitShape8, ((bool)(resources.GetObject("fieldDefinitionControlConduitShape8.ShowHelp"))));
         this.fieldDefinitionControlConduitShape8.SupportsTooltips = false;
         this.fieldDefinitionControlConduitShape8.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlConduitShape8.UseDropdownButton = false;
         this.fieldDefinitionControlConduitShape8.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlConduitShape7
         // 
         this.fieldDefinitionControlConduitShape7.FieldDefinition = null;
         this.fieldDefinitionControlConduitShape7.FieldDefinitionName = null;
         this.fieldDefinitionControlConduitShape7.InputBackColor = System.Drawing.Color.Empty;
         resources.ApplyResources(this.fieldDefinitionControlConduitShape7, "fieldDefinitionControlConduitShape7");
         this.fieldDefinitionControlConduitShape7.Name = "fieldDefinitionControlConduitShape7";
         this.fieldDefinitionControlConduitShape7.ReadOnlyDelegate = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlConduitShape7, ((bool)(resources.GetObject("fieldDefinitionControlConduitShape7.ShowHelp"))));
         this.fieldDefinitionControlConduitShape7.SupportsTooltips = false;
         this.fieldDefinitionControlConduitShape7.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlConduitShape7.UseDropdownButton = false;
         this.fieldDefinitionControlConduitShape7.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlConduitShape6
         // 
         this.fieldDefinitionControlConduitShape6.FieldDefinition = null;
         this.fieldDefinitionControlConduitShape6.FieldDefinitionName = null;
         this.fieldDefinitionControlConduitShape6.InputBackColor = System.Drawing.Color.Empty;
         resources.ApplyResources(this.fieldDefinitionControlConduitShape6, "fieldDefinitionControlConduitShape6");
         this.fieldDefinitionControlConduitShape6.Name = "fieldDefinitionControlConduitShape6";
         this.fieldDefinitionControlConduitShape6.ReadOnlyDelegate = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlConduitShape6, ((bool)(resources.GetObject("fieldDefinitionControlConduitShape6.ShowHelp"))));
         this.fieldDefinitionControlConduitShape6.SupportsTooltips = false;
         this.fieldDefinitionControlConduitShape6.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlConduitShape6.UseDropdownButton = false;
         this.fieldDefinitionControlConduitShape6.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlConduitShape5
         // 
         this.fieldDefinitionControlConduitShape5.FieldDefinition = null;
         this.fieldDefinitionControlConduitShape5.FieldDefinitionName = null;
         this.fieldDefinitionControlConduitShape5.InputBackColor = System.Drawing.Color.Empty;
         resources.ApplyResources(this.fieldDefinitionControlConduitShape5, "fieldDefinitionControlConduitShape5");
         this.fieldDefinitionControlConduitShape5.Name = "fieldDefinitionControlConduitShape5";
         this.fieldDefinitionControlConduitShape5.ReadOnlyDelegate = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlConduitShape5, ((bool)(resources.GetObject("fieldDefinitionControlConduitShape5.ShowHelp"))));
         this.fieldDefinitionControlConduitShape5.SupportsTooltips = false;
         this.fieldDefinitionControlConduitShape5.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlConduitShape5.UseDropdownButton = false;
         this.fieldDefinitionControlConduitShape5.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlConduitShape4
         // 
         this.fieldDefinitionControlConduitShape4.FieldDefinition = null;
         this.fieldDefinitionControlConduitShape4.FieldDefinitionName = null;
         this.fieldDefinitionControlConduitShape4.InputBackColor = System.Drawing.Color.Empty;
         resources.ApplyResources(this.fieldDefinitionControlConduitShape4, "fieldDefinitionControlConduitShape4");
         this.fieldDefinitionControlConduitShape4.Name = "fieldDefinitionControlConduitShape4";
         this.fieldDefinitionControlConduitShape4.ReadOnlyDelegate = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlConduitShape4, ((bool)(resources.GetObject("fieldDefinitionControlConduitShape4.ShowHelp"))));
         this.fieldDefinitionControlConduitShape4.SupportsTooltips = false;
         this.fieldDefinitionControlConduitShape4.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlConduitShape4.UseDropdownButton = false;
         this.fieldDefinitionControlConduitShape4.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlConduitShape3
         // 
         this.fieldDefinitionControlConduitShape3.FieldDefinition = null;
         this.fieldDefinitionControlConduitShape3.FieldDefinitionName = null;
         this.fieldDefinitionControlConduitShape3.InputBackColor = System.Drawing.Color.Empty;
         resources.ApplyResources(this.fieldDefinitionControlConduitShape3, "fieldDefinitionControlConduitShape3");
         this.fieldDefinitionControlConduitShape3.Name = "fieldDefinitionControlConduitShape3";
         this.fieldDefinitionControlConduitShape3.ReadOnlyDelegate = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlConduitShape3, ((bool)(resources.GetObject("fieldDefinitionControlConduitShape3.ShowHelp"))));
         this.fieldDefinitionControlConduitShape3.SupportsTooltips = false;
         this.fieldDefinitionControlConduitShape3.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlConduitShape3.UseDropdownButton = false;
         this.fieldDefinitionControlConduitShape3.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlConduitShape2
         // 
         this.fieldDefinitionControlConduitShape2.FieldDefinition = null;
         this.fieldDefinitionControlConduitShape2.FieldDefinitionName = null;
         this.fieldDefinitionControlConduitShape2.InputBackColor = System.Drawing.Color.Empty;
         resources.ApplyResources(this.fieldDefinitionControlConduitShape2, "fieldDefinitionControlConduitShape2");
         this.fieldDefinitionControlConduitShape2.Name = "fieldDefinitionControlConduitShape2";
         this.fieldDefinitionControlConduitShape2.ReadOnlyDelegate = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlConduitShape2, ((bool)(resources.GetObject("fieldDefinitionControlConduitShape2.ShowHelp"))));
         this.fieldDefinitionControlConduitShape2.SupportsTooltips = false;
         this.fieldDefinitionControlConduitShape2.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlConduitShape2.UseDropdownButton = false;
         this.fieldDefinitionControlConduitShape2.UseExtraEditButton2 = false;
         // 
         // fieldDefinitionControlConduitShape
         // 
         this.fieldDefinitionControlConduitShape.ExpandInputControlOverUnitLabel = true;
         this.fieldDefinitionControlConduitShape.FieldDefinition = null;
         this.fieldDefinitionControlConduitShape.FieldDefinitionName = null;
         this.fieldDefinitionControlConduitShape.InputBackColor = System.Drawing.Color.Empty;
         resources.ApplyResources(this.fieldDefinitionControlConduitShape, "fieldDefinitionControlConduitShape");
         this.fieldDefinitionControlConduitShape.Name = "fieldDefinitionControlConduitShape";
         this.fieldDefinitionControlConduitShape.ReadOnlyDelegate = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlConduitShape, ((bool)(resources.GetObject("fieldDefinitionControlConduitShape.ShowHelp"))));
         this.fieldDefinitionControlConduitShape.SupportsTooltips = false;
         this.fieldDefinitionControlConduitShape.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlConduitShape.UseDropdownButton = false;
         this.fieldDefinitionControlConduitShape.UseExtraEditButton2 = false;
         this.fieldDefinitionControlConduitShape.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlConduitShape_ComboSelectionCommitted);
         // 
         // groupBoxRoughnessFrictionType
         // 
         resources.ApplyResources(this.groupBoxRoughnessFrictionType, "groupBoxRoughnessFrictionType");
         this.groupBoxRoughnessFrictionType.Controls.Add(this.fieldDefinitionControlFrictionMethod);
         this.groupBoxRoughnessFrictionType.Controls.Add(this.fieldDefinitionControlRoughnessType);
         this.groupBoxRoughnessFrictionType.Name = "groupBoxRoughnessFrictionType";
         this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxRoughnessFrictionType, ((bool)(resources.GetObject("groupBoxRoughnessFrictionType.ShowHelp"))));
         this.groupBoxRoughnessFrictionType.TabStop = false;
         // 
         // fieldDefinitionControlFrictionMethod
         // 
         this.fieldDefinitionControlFrictionMethod.ExpandInputControlOverUnitLabel = true;
         this.fieldDefinitionControlFrictionMethod.FieldDefinition = null;
         this.fieldDefinitionControlFrictionMethod.FieldDefinitionName = null;
         resources.ApplyResources(this.fieldDefinitionControlFrictionMethod, "fieldDefinitionControlFrictionMethod");
         this.fieldDefinitionControlFrictionMethod.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlFrictionMethod.Name = "fieldDefinitionControlFrictionMethod";
         this.fieldDefinitionControlFrictionMethod.ReadOnlyDelegate = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlFrictionMethod, ((bool)(resources.GetObject("fieldDefinitionControlFrictionMethod.ShowHelp"))));
         this.fieldDefinitionControlFrictionMethod.SupportsTooltips = false;
         this.fieldDefinitionControlFrictionMethod.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlFrictionMethod.UseDropdownButton = false;
         this.fieldDefinitionControlFrictionMethod.UseExtraEditButton2 = false;
         this.fieldDefinitionControlFrictionMethod.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlFrictionMethod_ComboSelectionCommitted);
         // 
         // fieldDefinitionControlRoughnessType
         // 
         this.fieldDefinitionControlRoughnessType.ExpandInputControlOverUnitLabel = true;
         this.fieldDefinitionControlRoughnessType.FieldDefinition = null;
         this.fieldDefinitionControlRoughnessType.FieldDefinitionName = null;
         resources.ApplyResources(this.fieldDefinitionControlRoughnessType, "fieldDefinitionControlRoughnessType");
         this.fieldDefinitionControlRoughnessType.InputBackColor = System.Drawing.Color.Empty;
         this.fieldDefinitionControlRoughnessType.Name = "fieldDefinitionControlRoughnessType";
         this.fieldDefinitionControlRoughnessType.ReadOnlyDelegate = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlRoughnessType, ((bool)(resources.GetObject("fieldDefinitionControlRoughnessType.ShowHelp"))));
         this.fieldDefinitionControlRoughnessType.SupportsTooltips = false;
         this.fieldDefinitionControlRoughnessType.TooltipAutoPopDelay = 0;
         this.fieldDefinitionControlRoughnessType.UseDropdownButton = false;
         this.fieldDefinitionControlRoughnessType.UseExtraEditButton2 = false;
         this.fieldDefinitionControlRoughnessType.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlRoughnessType_ComboSelectionCommitted);
         // 
         // tabPageLibrary
         // 
         this.tabPageLibrary.Controls.Add(this.listViewControlLibrary);
         resources.ApplyResources(this.tabPageLibrary, "tabPageLibrary");
         this.tabPageLibrary.Name = "tabPageLibrary";
         this.helpProviderSyrofenForm.SetShowHelp(this.tabPageLibrary, ((bool)(resources.GetObject("tabPageLibrary.ShowHelp"))));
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
         this.listViewControlLibrary.Position = -1;
         this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlLibrary, ((bool)(resources.GetObject("listViewControlLibrary.ShowHelp"))));
         // 
         // tabPageNotes
         // 
         this.tabPageNotes.Controls.Add(this.notesFieldDefinitionControlNotes);
         resources.ApplyResources(this.tabPageNotes, "tabPageNotes");
         this.tabPageNotes.Name = "tabPageNotes";
         this.helpProviderSyrofenForm.SetShowHelp(this.tabPageNotes, ((bool)(resources.GetObject("tabPageNotes.ShowHelp"))));
         // 
         // notesFieldDefinitionControlNotes
         // 
         resources.ApplyResources(this.notesFieldDefinitionControlNotes, "notesFieldDefinitionControlNotes");
         this.notesFieldDefinitionControlNotes.FieldDefinition = null;
         this.notesFieldDefinitionControlNotes.Name = "notesFieldDefinitionControlNotes";
         this.notesFieldDefinitionControlNotes.NotesLabel = "<label>";
         this.helpProviderSyrofenForm.SetShowHelp(this.notesFieldDefinitionControlNotes, ((bool)(resources.GetObject("notesFieldDefinitionControlNotes.ShowHelp"))));
         // 
         // panelMain
         // 
         resources.ApplyResources(this.panelMain, "panelMain");
         this.panelMain.Controls.Add(this.panelRight);
         this.panelMain.Controls.Add(this.catalogPipeManagerListViewControl);
         this.panelMain.Controls.Add(this.splitterVertical);
         this.panelMain.Name = "panelMain";
         this.helpProviderSyrofenForm.SetShowHelp(this.panelMain, ((bool)(resources.GetObject("panelMain.ShowHelp"))));
         // 
         // panelRight
         // 
         this.panelRight.Controls.Add(this.tabControlSupportElement);
         resources.ApplyResources(this.panelRight, "panelRight");
         this.panelRight.Name = "panelRight";
         this.helpProviderSyrofenForm.SetShowHelp(this.panelRight, ((bool)(resources.GetObject("panelRight.ShowHelp"))));
         // 
         // splitterVertical
         // 
         resources.ApplyResources(this.splitterVertical, "splitterVertical");
         this.splitterVertical.Name = "splitterVertical";
         this.helpProviderSyrofenForm.SetShowHelp(this.splitterVertical, ((bool)(resources.GetObject("splitterVertical.ShowHelp"))));
         this.splitterVertical.TabStop = false;
         // 
         // buttonSelect
         // 
         resources.ApplyResources(this.buttonSelect, "buttonSelect");
         this.buttonSelect.Name = "buttonSelect";
         this.helpProviderSyrofenForm.SetShowHelp(this.buttonSelect, ((bool)(resources.GetObject("buttonSelect.ShowHelp"))));
         this.buttonSelect.UseVisualStyleBackColor = true;
         this.buttonSelect.Click += new System.EventHandler(this.buttonSelect_Click);
         // 
         // CatalogConduitEditorForm
         // 
         resources.ApplyResources(this, "$this");
         this.Controls.Add(this.buttonSelect);
         this.Controls.Add(this.buttonHelp);
         this.Controls.Add(this.buttonClose);
         this.Controls.Add(this.panelMain);
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "CatalogConduitEditorForm";
         this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
         this.ShowInTaskbar = false;
         this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
         this.Tag = "575, 366";
         this.tabControlSupportElement.ResumeLayout(false);
         this.tabPageSupportElementFields.ResumeLayout(false);
         this.groupBoxRoughness.ResumeLayout(false);
         this.groupBoxRoughnessDepthCurve.ResumeLayout(false);
         this.groupBoxRoughnessDepthCurve.PerformLayout();
         this.toolStripRoughnessDepth.ResumeLayout(false);
         this.toolStripRoughnessDepth.PerformLayout();
         this.groupBoxRoughnessFlow.ResumeLayout(false);
         this.groupBoxRoughnessFlow.PerformLayout();
         this.toolStripRoughnessFlow.ResumeLayout(false);
         this.toolStripRoughnessFlow.PerformLayout();
         this.groupBoxAvailability.ResumeLayout(false);
         this.groupBoxCrossSectionShape.ResumeLayout(false);
         this.groupBoxRoughnessFrictionType.ResumeLayout(false);
         this.tabPageLibrary.ResumeLayout(false);
         this.tabPageNotes.ResumeLayout(false);
         this.panelMain.ResumeLayout(false);
         this.panelRight.ResumeLayout(false);
         this.ResumeLayout(false);

      }
      #endregion

      /// <summary>
      /// Binds each field control to its named field definition in the current editor model, loads
      /// the channel editor, and applies the layout for the current shape.
      /// </summary>
      protected override void InitializeBindings()
      {
         // The cast throws InvalidCastException if the named definition is of another type. A null
         // result passes through the cast as null.
         collectionFieldDefinitionControlIrregularClosedSection.CollectionDomainFieldDefinition = (Syrofen.Framework.Adapting.CollectionDomainFieldDefinition)CatalogConduitEditorModel.BindingFieldDefinitionNamed("ElevationWidthCurve");

         // Reading the Graphics property here creates the form's Graphics object if it does not
         // exist yet. The delegate then measures text with that object.
         CatalogConduitFormModel.CatalogConduitControlModel.MeasureStringDelegate = new MeasureStringDelegate(this.Graphics.MeasureString);

         // Connects the Notes tab to the element's Notes field.
         notesFieldDefinitionControlNotes.FieldDefinition = CatalogConduitEditorModel.BindingFieldDefinitionNamed("Notes");

         InitializeHelpEx(buttonHelp, "35023");

         fieldDefinitionControlConduitShape.FieldDefinition = CatalogConduitEditorModel.BindingFieldDefinitionNamed("CatalogConduitShape");
         // When the model has no definition by this name, the lookup yields null, and the check
         // below hides the whole availability group.
         fieldDefinitionControlAvailableForDesign.FieldDefinition = CatalogConduitEditorModel.BindingFieldDefinitionNamed("CatalogConduit_AvailableForDesign");
         fieldDefinitionControlFrictionMethod.FieldDefinition = CatalogConduitEditorModel.BindingFieldDefinitionNamed("FrictionMethodType");

         if (fieldDefinitionControlAvailableForDesign.FieldDefinition == null)
         {
            groupBoxAvailability.Visible = false;
         }
         // These five constant-roughness fields sit in groupBoxRoughness. That group is shown only
         // when the roughness type falls to the default case in
         // InitializeRoughnessTypeFieldsVisually.
         fieldDefinitionControlMaterial.FieldDefinition = CatalogConduitEditorModel.BindingFieldDefinitionNamed("CatalogConduit_Material");
         fieldDefinitionControlManningsN.FieldDefinition = CatalogConduitEditorModel.BindingFieldDefinitionNamed("ConstantRoughnessType_ManningsN");
         fieldDefinitionControlKuttersN.FieldDefinition = CatalogConduitEditorModel.BindingFieldDefinitionNamed("ConstantRoughnessType_KuttersN");
         fieldDefinitionControlDarcyWeisbachE.FieldDefinition = CatalogConduitEditorModel.BindingFieldDefinitionNamed("ConstantRoughnessType_DarcyWeisbachE");
         fieldDefinitionControlHazenWilliamsC.FieldDefinition = CatalogConduitEditorModel.BindingFieldDefinitionNamed("ConstantRoughnessType_HazenWilliamsC");
         // The value of this roughness type field drives InitializeRoughnessTypeFieldsVisually.
         // Through its integer value, it also controls the visibility of the weighting method slot
         // for irregular channels.
         fieldDefinitionControlRoughnessType.FieldDefinition = CatalogConduitEditorModel.BindingFieldDefinitionNamed("CatalogConduitRoughnessType");


         // The curve grids are bound only when IsSupported() is true. InitializeEvents and
         // DisposeEvents check the same condition before touching their events.
         if (CatalogConduitFormModel.IsSupported())
         {
            collectionFieldDefinitionControlRoughnessDepth.CollectionDomainFieldDefinition = (Syrofen.Framework.Adapting.CollectionDomainFieldDefinition)CatalogConduitEditorModel.BindingFieldDefinitionNamed("RoughnessDepthCurve");
            // The grid is refreshed against the newly assigned definition before its Count is read
            // below to set the Delete button.
            collectionFieldDefinitionControlRoughnessDepth.ForceRefreshBindings();
            collectionFieldDefinitionControlRoughnessFlow.CollectionDomainFieldDefinition = (Syrofen.Framework.Adapting.CollectionDomainFieldDefinition)CatalogConduitEditorModel.BindingFieldDefinitionNamed("RoughnessFlowCurve");
            collectionFieldDefinitionControlRoughnessFlow.ForceRefreshBindings();

            // Delete is usable only when a curve has rows. For example, an empty flow curve gives
            // Count 0, which disables the button.
            toolStripButtonRoughnessFlowDelete.Enabled = collectionFieldDefinitionControlRoughnessFlow.Count > 0;
            toolStripButtonRoughnessDepthDelete.Enabled = collectionFieldDefinitionControlRoughnessDepth.Count > 0;
         }

         // The channel editor is loaded before DisplayControl runs, because the IrregularChannel
         // layout calls RefreshUserControl, RefreshGraph and RefreshValidations on it.
         irregularChannelEditorUserControl.LoadUserControl(CatalogConduitFormModel.ConduitCatalogIrregularChannelEditorUserControlModel);

         // With at least one entry, the layout follows the current entry's shape. For an empty
         // catalog, the CircularPipe layout is used, and DisplayControl then skips the roughness
         // layout because Count is 0.
         if (CatalogConduitEditorModel.Count > 0)
         {
            DisplayControl((CatalogConduitShapeEnum)CatalogConduitEditorModel.BindingFieldDefinitionNamed("CatalogConduitShape").Value);
         }
         else
         {
            DisplayControl(CatalogConduitShapeEnum.CircularPipe);
         }

         // Delete enablement is set again after DisplayControl, because that method may run
         // RefreshBoundControls, which refreshes both curve grids and can change their counts.
         if (CatalogConduitFormModel.IsSupported())
         {
            toolStripButtonRoughnessFlowDelete.Enabled = collectionFieldDefinitionControlRoughnessFlow.Count > 0;
            toolStripButtonRoughnessDepthDelete.Enabled = collectionFieldDefinitionControlRoughnessDepth.Count > 0;
         }
      }

      /// <summary>
      /// Subscribes to the events that keep the layout and toolbar state in step with the model.
      /// DisposeEvents removes the shape ValueSet handler and the curve handlers.
      /// </summary>
      protected override void InitializeEvents()
      {
         // Any assignment to the shape field re-runs DisplayControl through this handler, whether
         // the assignment comes from the combo box or from elsewhere in the model.
         CatalogConduitEditorModel.BindingFieldDefinitionNamed("CatalogConduitShape").ValueSet += new EventHandler(CatalogConduitEditorFormShape_ValueSet);
         this.catalogPipeManagerListViewControl.ToolbarClicked += new EventHandler(catalogPipeManagerListViewControl_ElementsChanged);
         this.catalogPipeManagerListViewControl.DuplicateClicked += new EventHandler(catalogPipeManagerListViewControl_DuplicateClicked);
         this.catalogPipeManagerListViewControl.ReportClicked += new EventHandler(catalogPipeManagerListViewControl_ReportClicked);
         buttonClose.Click += new System.EventHandler(buttonClose_Click);

         // The curve grid events are hooked only when the grids were bound in InitializeBindings,
         // under the same IsSupported() check.
         if (CatalogConduitFormModel.IsSupported())
         {
            collectionFieldDefinitionControlRoughnessDepth.PositionChanged += new PositionChangeHandler(collectionFieldDefinitionControlRoughnessDepth_PositionChanged);            
            collectionFieldDefinitionControlRoughnessFlow.PositionChanged += new PositionChangeHandler(collectionFieldDefinitionControlRoughnessFlow_PositionChanged);
            collectionFieldDefinitionControlRoughnessDepth.ItemsChanged += new ItemsChangedEventHandler(collectionFieldDefinitionControlRoughnessDepth_ItemsChanged);
            collectionFieldDefinitionControlRoughnessFlow.ItemsChanged += new ItemsChangedEventHandler(collectionFieldDefinitionControlRoughnessFlow_ItemsChanged);
         }
      }

      /// <summary>
      /// Before a duplicate is made, pending edits are pushed into the model, so the copy includes
      /// the values currently on screen.
      /// </summary>
      private void catalogPipeManagerListViewControl_DuplicateClicked(object sender, EventArgs e)
      {
         // Moving focus to another control makes the control being edited raise its Leave and
         // validation events before the commit.
         buttonHelp.Select();

         //Commit any pending changes and apply the latest values to all charts.
         irregularChannelEditorUserControl.HandleLeave();
         // The commit runs after HandleLeave, so values held in the channel editor are part of
         // what is committed.
         CatalogConduitEditorModel.Commit();
      }

      /// <summary>
      /// Sets the form icon and gives both curve toolbars one shared image list.
      /// </summary>
      protected override void InitializeVisually()
      {
         //icon
         this.Icon = (System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["pipecatalog"];

         //Images
         ImageList imagelist = new ImageList();
         // The order of these two Add calls fixes the indexes used below: 0 for new and 1 for
         // delete.
         imagelist.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["new"]);
         imagelist.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["delete"]);

         toolStripRoughnessFlow.ImageList = imagelist;
         toolStripButtonRoughnessFlowNew.ImageIndex = 0;
         toolStripButtonRoughnessFlowDelete.ImageIndex = 1;

         toolStripRoughnessDepth.ImageList = imagelist;
         toolStripButtonRoughnessDepthNew.ImageIndex = 0;
         toolStripButtonRoughnessDepthDelete.ImageIndex = 1;
      }

      /// <summary>
      /// Fills captions from TextManager, keyed by each control's Name as set in
      /// InitializeComponent. Renaming a control therefore changes the key its text is looked up
      /// under.
      /// </summary>
      protected override void InitializeText()
      {
         buttonClose.Text = TextManager.Current[buttonClose.Name];
         buttonHelp.Text = TextManager.Current[buttonHelp.Name];
         this.Text = TextManager.Current[this.Name];
         this.tabPageSupportElementFields.Text = TextManager.Current[this.tabPageSupportElementFields.Name];
         this.tabPageLibrary.Text = TextManager.Current[this.tabPageLibrary.Name];
         this.tabPageNotes.Text = TextManager.Current[this.tabPageNotes.Name];
         this.groupBoxCrossSectionShape.Text = TextManager.Current[this.tabPageSupportElementFields.Name];        
         this.groupBoxAvailability.Text = TextManager.Current[this.groupBoxAvailability.Name];
         this.groupBoxRoughness.Text = TextManager.Current[this.groupBoxRoughness.Name];
         this.groupBoxRoughnessDepthCurve.Text = TextManager.Current[this.groupBoxRoughnessDepthCurve.Name];
         this.groupBoxRoughnessFlow.Text = TextManager.Current[this.groupBoxRoughnessFlow.Name];
         this.groupBoxRoughnessFrictionType.Text = TextManager.Current[this.groupBoxRoughnessFrictionType.Name];

         // The tooltips use literal keys that equal the button names. A button renamed in the
         // designer keeps its old tooltip key.
         this.toolStripButtonRoughnessFlowNew.ToolTipText = TextManager.Current["toolStripButtonRoughnessFlowNew"];
         this.toolStripButtonRoughnessFlowDelete.ToolTipText = TextManager.Current["toolStripButtonRoughnessFlowDelete"];
         this.toolStripButtonRoughnessDepthNew.ToolTipText = TextManager.Current["toolStripButtonRoughnessDepthNew"];
         this.toolStripButtonRoughnessDepthDelete.ToolTipText = TextManager.Current["toolStripButtonRoughnessDepthDelete"];
      }
      #endregion

      /// <summary>
      /// Detaches handlers by building delegates from the same methods on this instance. Event
      /// removal matches on method and target, so these remove the handlers added earlier.
      /// </summary>
      protected override void DisposeEvents()
      {
         // The field is looked up again by name. This only detaches the handler if the lookup
         // returns the same definition that InitializeEvents subscribed to.
         CatalogConduitEditorModel.BindingFieldDefinitionNamed("CatalogConduitShape").ValueSet -= new EventHandler(CatalogConduitEditorFormShape_ValueSet);
         this.catalogPipeManagerListViewControl.ItemsChanged -= new ItemsChangedEventHandler(catalogPipeManagerListViewControl_ItemsChanged);
         this.catalogPipeManagerListViewControl.PositionChanged -= new PositionChangeHandler(this.catalogPipeManagerListViewControl_PositionChanged);
         
         this.catalogPipeManagerListViewControl.ItemsChanged -= new ItemsChangedEventHandler(this.ListViewEditorModel_ItemsChanged);

         // Under the same IsSupported() check as InitializeEvents, so only the curve handlers that
         // were added are removed.
         if (CatalogConduitFormModel.IsSupported())
         {
            this.collectionFieldDefinitionControlRoughnessDepth.PositionChanged -= new PositionChangeHandler(collectionFieldDefinitionControlRoughnessDepth_PositionChanged);
            this.collectionFieldDefinitionControlRoughnessFlow.PositionChanged -= new PositionChangeHandler(collectionFieldDefinitionControlRoughnessFlow_PositionChanged);
            collectionFieldDefinitionControlRoughnessDepth.ItemsChanged -= new ItemsChangedEventHandler(collectionFieldDefinitionControlRoughnessDepth_ItemsChanged);
            collectionFieldDefinitionControlRoughnessFlow.ItemsChanged -= new ItemsChangedEventHandler(collectionFieldDefinitionControlRoughnessFlow_ItemsChanged);
         }
      }
      /// <summary>
      /// Re-reads every bound control from the current element. DisplayControl, list item changes,
      /// format changes and the end of synchronization all call it.
      /// </summary>
      protected override void RefreshBoundControls(object aoSender, EventArgs aea)
      {
         // During library synchronization, refreshing is suppressed until SynchronizationExecuted
         // sets the flag back to true.
         if (!ShouldRefresh)
         {
            return;
         }
         
         // The shape selector and all eight slots are refreshed, including slots hidden by the
         // current layout, since they may still hold bindings from an earlier shape.
         fieldDefinitionControlConduitShape.RefreshControls();

         fieldDefinitionControlConduitShape2.RefreshControls();
         fieldDefinitionControlConduitShape3.RefreshControls();
         fieldDefinitionControlConduitShape4.RefreshControls();
         fieldDefinitionControlConduitShape5.RefreshControls();
         fieldDefinitionControlConduitShape6.RefreshControls();
         fieldDefinitionControlConduitShape7.RefreshControls();
         fieldDefinitionControlConduitShape8.RefreshControls();

         fieldDefinitionControlAvailableForDesign.RefreshControls();
         fieldDefinitionControlMaterial.RefreshControls();

         fieldDefinitionControlManningsN.RefreshControls();
         fieldDefinitionControlKuttersN.RefreshControls();
         fieldDefinitionControlDarcyWeisbachE.RefreshControls();
         fieldDefinitionControlHazenWilliamsC.RefreshControls();

         fieldDefinitionControlAvailableForDesign.RefreshControls();
         notesFieldDefinitionControlNotes.RefreshControls();

         ((SynchronizationDetailListViewEditorModel)listViewControlLibrary.ListViewModel).Refresh();

         fieldDefinitionControlRoughnessType.RefreshControls();
         fieldDefinitionControlFrictionMethod.RefreshControls();

         // The curve grids are refreshed only when they were bound in InitializeBindings.
         if (CatalogConduitFormModel.IsSupported())
         {
            collectionFieldDefinitionControlRoughnessDepth.RefeshControls();
            collectionFieldDefinitionControlRoughnessFlow.RefeshControls();
         }

         // The channel editor is refreshed even when it is hidden.
         irregularChannelEditorUserControl.RefreshUserControl();
      }

      /// <summary>
      /// Lays out the shape group for one shape. It binds the needed slots, sets which slots, grids
      /// and editors are visible, and then applies the roughness layout and refreshes the values
      /// when there is a current element.
      /// </summary>
      private void DisplayControl(CatalogConduitShapeEnum type)
      {

         // Refreshes the roughness type control before the layout work. The IrregularChannel case
         // and the final block read this control's FieldDefinition.Value.
         fieldDefinitionControlRoughnessType.RefreshControls();

         // There is no default case, so a shape value not listed here leaves every visibility
         // exactly as the previous layout set it.
         switch (type)
         {
            // These six shapes are described by two values, span and rise, in slots 2 and 3. All
            // the other slots are hidden.
            case CatalogConduitShapeEnum.Box:
            case CatalogConduitShapeEnum.Elliptical:
            case CatalogConduitShapeEnum.LowProfileArch:
            case CatalogConduitShapeEnum.HorizontalElliptical:
            case CatalogConduitShapeEnum.SemiCircularArch:
            case CatalogConduitShapeEnum.SemiEllipticalArch:
               UpdateRoughnessDisplay(Syrofen.Domain.LibraryObjects.CatalogConduit_ConduitRoughnessType.ConstantRoughness);

               // Rebinds a slot only when its current definition has a different name. Switching
               // from Box to PipeArch keeps slots 2 and 3 bound as they were.
               BindConduitShapeAttributeField(fieldDefinitionControlConduitShape2, "CatalogConduitSpan");
               BindConduitShapeAttributeField(fieldDefinitionControlConduitShape3, "CatalogConduitRise");

               fieldDefinitionControlConduitShape2.Visible = true;
               fieldDefinitionControlConduitShape3.Visible = true;

               fieldDefinitionControlConduitShape4.Visible = false;
               fieldDefinitionControlConduitShape5.Visible = false;
               fieldDefinitionControlConduitShape6.Visible = false;
               fieldDefinitionControlConduitShape7.Visible = false;
               fieldDefinitionControlConduitShape8.Visible = false;

               collectionFieldDefinitionControlIrregularClosedSection.Visible = false;
               fieldDefinitionControlFrictionMethod.Visible = false;
               irregularChannelEditorUserControl.Visible = false;
               break;
            // Pipe arch uses all seven slots: span and rise plus five arch-specific dimensions.
            case CatalogConduitShapeEnum.PipeArch:
               UpdateRoughnessDisplay(Syrofen.Domain.LibraryObjects.CatalogConduit_ConduitRoughnessType.ConstantRoughness);

               BindConduitShapeAttributeField(fieldDefinitionControlConduitShape2, "CatalogConduitSpan");
               BindConduitShapeAttributeField(fieldDefinitionControlConduitShape3, "CatalogConduitRise");

               BindConduitShapeAttributeField(fieldDefinitionControlConduitShape4, "PipeArchType_FullArea");
               BindConduitShapeAttributeField(fieldDefinitionControlConduitShape5, "PipeArchType_BottomRadius");
               BindConduitShapeAttributeField(fieldDefinitionControlConduitShape6, "PipeArchType_BottomDistance");
               BindConduitShapeAttributeField(fieldDefinitionControlConduitShape7, "PipeArchType_CornerRadius");
               BindConduitShapeAttributeField(fieldDefinitionControlConduitShape8, "PipeArchType_TopRadius");

               fieldDefinitionControlConduitShape2.Visible = true;
               fieldDefinitionControlConduitShape3.Visible = true;

               fieldDefinitionControlConduitShape4.Visible = true;
               fieldDefinitionControlConduitShape5.Visible = true;
               fieldDefinitionControlConduitShape6.Visible = true;
               fieldDefinitionControlConduitShape7.Visible = true;
               fieldDefinitionControlConduitShape8.Visible = true;

               collectionFieldDefinitionControlIrregularClosedSection.Visible = false;
               fieldDefinitionControlFrictionMethod.Visible = false;
               irregularChannelEditorUserControl.Visible = false;
               break;
            // A circular pipe needs one value, so slot 2 is bound to the diameter and all the
            // other slots are hidden.
            case CatalogConduitShapeEnum.CircularPipe:
               UpdateRoughnessDisplay(Syrofen.Domain.LibraryObjects.CatalogConduit_ConduitRoughnessType.ConstantRoughness);

               BindConduitShapeAttributeField(fieldDefinitionControlConduitShape2, "CatalogConduitDiameter");

               fieldDefinitionControlConduitShape2.Visible = true;
               fieldDefinitionControlConduitShape3.Visible = false;

               fieldDefinitionControlConduitShape4.Visible = false;
               fieldDefinitionControlConduitShape5.Visible = false;
               fieldDefinitionControlConduitShape6.Visible = false;
               fieldDefinitionControlConduitShape7.Visible = false;
               fieldDefinitionControlConduitShape8.Visible = false;

               collectionFieldDefinitionControlIrregularClosedSection.Visible = false;
               fieldDefinitionControlFrictionMethod.Visible = false;
               irregularChannelEditorUserControl.Visible = false;
               break;
            // A trapezoidal channel uses four slots: bottom width, left and right side slopes, and
            // rise.
            case CatalogConduitShapeEnum.TrapezoidalChannel:
               UpdateRoughnessDisplay(Syrofen.Domain.LibraryObjects.CatalogConduit_ConduitRoughnessType.ConstantRoughness);

               BindConduitShapeAttributeField(fieldDefinitionControlConduitShape2, "TrapezoidalChannelType_BottomWidth");
               BindConduitShapeAttributeField(fieldDefinitionControlConduitShape3, "TrapezoidalChannelType_LeftSideSlope");
               BindConduitShapeAttributeField(fieldDefinitionControlConduitShape4, "TrapezoidalChannelType_RightSideSlope");
               BindConduitShapeAttributeField(fieldDefinitionControlConduitShape5, "CatalogConduitRise");

               fieldDefinitionControlConduitShape2.Visible = true;
               fieldDefinitionControlConduitShape3.Visible = true;
               fieldDefinitionControlConduitShape4.Visible = true;
               fieldDefinitionControlConduitShape5.Visible = true;

               fieldDefinitionControlConduitShape6.Visible = false;
               fieldDefinitionControlConduitShape7.Visible = false;
               fieldDefinitionControlConduitShape8.Visible = false;

               collectionFieldDefinitionControlIrregularClosedSection.Visible = false;
               fieldDefinitionControlFrictionMethod.Visible = false;
               irregularChannelEditorUserControl.Visible = false;
               break;
            // An irregular channel takes its geometry from the channel editor. Slot 2 is bound to
            // the weighting method and is shown depending on the roughness type.
            case CatalogConduitShapeEnum.IrregularChannel:
               UpdateRoughnessDisplay(Syrofen.Domain.LibraryObjects.CatalogConduit_ConduitRoughnessType.ConstantRoughness);

               BindConduitShapeAttributeField(fieldDefinitionControlConduitShape2, "OpenChannelWeightingMethod");

               // The roughness type's integer value decides the weighting field's visibility. For
               // example, 0 hides slot 2 and 1 shows it.
               // fieldDefinitionControlRoughnessType_ComboSelectionCommitted applies the same rule
               // when the type changes.
               if (((int)fieldDefinitionControlRoughnessType.FieldDefinition.Value) > 0)
               {
                  fieldDefinitionControlConduitShape2.Visible = true;
               }
               else
               {
                  fieldDefinitionControlConduitShape2.Visible = false;
               }

               fieldDefinitionControlConduitShape3.Visible = false;
               fieldDefinitionControlConduitShape4.Visible = false;
               fieldDefinitionControlConduitShape5.Visible = false;
               fieldDefinitionControlConduitShape6.Visible = false;
               fieldDefinitionControlConduitShape7.Visible = false;
               fieldDefinitionControlConduitShape8.Visible = false;

               collectionFieldDefinitionControlIrregularClosedSection.Visible = false;

               // The editor is made visible before it is refreshed, so its user control, graph and
               // validation display are rebuilt for the current element.
               irregularChannelEditorUserControl.Visible = true;
               irregularChannelEditorUserControl.RefreshUserControl();
               irregularChannelEditorUserControl.RefreshGraph();
               irregularChannelEditorUserControl.RefreshValidations();

               // The friction method control is refreshed but not shown here.
               // InitializeRoughnessTypeFieldsVisually at the end of this method decides its
               // visibility from the roughness type.
               fieldDefinitionControlFrictionMethod.RefreshControls();
               break;
            // All inlet shapes are sized by one value, the rise, in slot 2.
            case CatalogConduitShapeEnum.Inlet19_3:
            case CatalogConduitShapeEnum.Inlet23_6:
            case CatalogConduitShapeEnum.Inlet32_6:
            case CatalogConduitShapeEnum.Inlet35:
            case CatalogConduitShapeEnum.ExtendedInletAdsStandard:
            case CatalogConduitShapeEnum.ExtendedInletMassStandard:
            case CatalogConduitShapeEnum.ExtendedInletMdotstandard:
               UpdateRoughnessDisplay(Syrofen.Domain.LibraryObjects.CatalogConduit_ConduitRoughnessType.ConstantRoughness);

               BindConduitShapeAttributeField(fieldDefinitionControlConduitShape2, "CatalogConduitRise");

               fieldDefinitionControlConduitShape2.Visible = true;
               fieldDefinitionControlConduitShape3.Visible = false;
               fieldDefinitionControlConduitShape4.Visible = false;
               fieldDefinitionControlConduitShape5.Visible = false;
               fieldDefinitionControlConduitShape6.Visible = false;
               fieldDefinitionControlConduitShape7.Visible = false;
               fieldDefinitionControlConduitShape8.Visible = false;

               collectionFieldDefinitionControlIrregularClosedSection.Visible = false;

               irregularChannelEditorUserControl.Visible = false;
               fieldDefinitionControlFrictionMethod.Visible = false;

               break;
            // The rectangular channel shapes below share the layout rise, span and one extra shape
            // dimension in slots 2 to 4. They differ only in which field slot 4 carries.
            case CatalogConduitShapeEnum.RectRoundChannel:
               UpdateRoughnessDisplay(Syrofen.Domain.LibraryObjects.CatalogConduit_ConduitRoughnessType.ConstantRoughness);

               BindConduitShapeAttributeField(fieldDefinitionControlConduitShape2, "CatalogConduitRise");
               BindConduitShapeAttributeField(fieldDefinitionControlConduitShape3, "CatalogConduitSpan");
               BindConduitShapeAttributeField(fieldDefinitionControlConduitShape4, "RectRoundChannelType_RectBottomRadius");

               fieldDefinitionControlConduitShape2.Visible = true;
               fieldDefinitionControlConduitShape3.Visible = true;
               fieldDefinitionControlConduitShape4.Visible = true;

               fieldDefinitionControlConduitShape5.Visible = false;
               fieldDefinitionControlConduitShape6.Visible = false;
               fieldDefinitionControlConduitShape7.Visible = false;
               fieldDefinitionControlConduitShape8.Visible = false;

               collectionFieldDefinitionControlIrregularClosedSection.Visible = false;
               irregularChannelEditorUserControl.Visible = false;
               fieldDefinitionControlFrictionMethod.Visible = false;
               break;
            case CatalogConduitShapeEnum.RectTriangleChannel:
               UpdateRoughnessDisplay(Syrofen.Domain.LibraryObjects.CatalogConduit_ConduitRoughnessType.ConstantRoughness);

               BindConduitShapeAttributeField(fieldDefinitionControlConduitShape2, "CatalogConduitRise");
               BindConduitShapeAttributeField(fieldDefinitionControlConduitShape3, "CatalogConduitSpan");
               BindConduitShapeAttributeField(fieldDefinitionControlConduitShape4, "RectTriangleChannelType_RectTriangleTriangleHeight");

               fieldDefinitionControlConduitShape2.Visible = true;
               fieldDefinitionControlConduitShape3.Visible = true;
               fieldDefinitionControlConduitShape4.Visible = true;

               fieldDefinitionControlConduitShape5.Visible = false;
               fieldDefinitionControlConduitShape6.Visible = false;
               fieldDefinitionControlConduitShape7.Visible = false;
               fieldDefinitionControlConduitShape8.Visible = false;

               collectionFieldDefinitionControlIrregularClosedSection.Visible = false;
               irregularChannelEditorUserControl.Visible = false;
               fieldDefinitionControlFrictionMethod.Visible = false;
               break;
            case CatalogConduitShapeEnum.PowerChannel:
               UpdateRoughnessDisplay(Syrofen.Domain.LibraryObjects.CatalogConduit_ConduitRoughnessType.ConstantRoughness);

               BindConduitShapeAttributeField(fieldDefinitionControlConduitShape2, "CatalogConduitRise");
               BindConduitShapeAttributeField(fieldDefinitionControlConduitShape3, "CatalogConduitSpan");
               BindConduitShapeAttributeField(fieldDefinitionControlConduitShape4, "PowerChannelType_PowerExponenet");

               fieldDefinitionControlConduitShape2.Visible = true;
               fieldDefinitionControlConduitShape3.Visible = true;
               fieldDefinitionControlConduitShape4.Visible = true;

               fieldDefinitionControlConduitShape5.Visible = false;
               fieldDefinitionControlConduitShape6.Visible = false;
               fieldDefinitionControlConduitShape7.Visible = false;
               fieldDefinitionControlConduitShape8.Visible = false;

               collectionFieldDefinitionControlIrregularClosedSection.Visible = false;
               irregularChannelEditorUserControl.Visible = false;
               fieldDefinitionControlFrictionMethod.Visible = false;
               break;
            // A closed irregular section hides every slot and shows the elevation-width grid
            // instead.
            case CatalogConduitShapeEnum.IrregularClosedSectionPipe:
               UpdateRoughnessDisplay(Syrofen.Domain.LibraryObjects.CatalogConduit_ConduitRoughnessType.ConstantRoughness);

               fieldDefinitionControlConduitShape2.Visible = false;
               fieldDefinitionControlConduitShape3.Visible = false;

               fieldDefinitionControlConduitShape4.Visible = false;
               fieldDefinitionControlConduitShape5.Visible = false;
               fieldDefinitionControlConduitShape6.Visible = false;
               fieldDefinitionControlConduitShape7.Visible = false;
               fieldDefinitionControlConduitShape8.Visible = false;

               collectionFieldDefinitionControlIrregularClosedSection.Visible = true;

               irregularChannelEditorUserControl.Visible = false;
               fieldDefinitionControlFrictionMethod.Visible = false;
               break;
         }

         // The roughness layout and the value refresh run only when a current element exists. An
         // empty catalog, or a Position of -1, leaves them untouched.
         if (CatalogConduitEditorModel.Count > 0 && CatalogConduitEditorModel.Position > -1)
         {
            // Converts the stored roughness type value to the enum. This cast and the earlier
            // integer cast both depend on the field holding a boxed integral value.
            InitializeRoughnessTypeFieldsVisually((Syrofen.Domain.LibraryObjects.CatalogConduit_ConduitRoughnessType)fieldDefinitionControlRoughnessType.FieldDefinition.Value);
            RefreshBoundControls(null, null);
         }
      }


      /// <summary>
      /// Repaints the fields tab page, so the visibility changes made by the caller are drawn at
      /// once.
      /// </summary>
      private void UpdateRoughnessDisplay(Syrofen.Domain.LibraryObjects.CatalogConduit_ConduitRoughnessType type)
      {
         this.tabPageSupportElementFields.Refresh();
      }

      /// <summary>
      /// Throws InvalidCastException if the form was constructed with another model type.
      /// </summary>
      private CatalogConduitEditorFormModel CatalogConduitFormModel
      {
         get { return (CatalogConduitEditorFormModel)FormModel; }
      }

      /// <summary>
      /// The element editor model reached through the catalog control model. Binding lookups,
      /// Position, Commit and IsDirty all go through it.
      /// </summary>
      private CatalogConduitElementEditorModel CatalogConduitEditorModel
      {
         get { return CatalogConduitFormModel.CatalogConduitControlModel.CatalogConduitElementEditorModel; }
      }

      /// <summary>
      /// Lazily creates one Graphics object for this form and reuses it. Dispose releases it.
      /// </summary>
      private Graphics Graphics
      {
         get
         {
            if (m_graphics == null)
            {
               m_graphics = this.CreateGraphics();
            }

            return m_graphics;
         }
      }

      /// <summary>
      /// Wraps m_boolShouldRefresh. Only the two synchronization handlers write it.
      /// </summary>
      private bool ShouldRefresh
      {
         get
         {
            return m_boolShouldRefresh;
         }
         set
         {
            m_boolShouldRefresh = value;
         }
      }


      /// <summary>
      /// Only the irregular channel layout shows the channel editor, so for other shapes a friction
      /// method change needs no redraw here.
      /// </summary>
      private void fieldDefinitionControlFrictionMethod_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
      {
         if (irregularChannelEditorUserControl.Visible)
         {
            // Position is assigned its own value before the graph and validations are redrawn.
            // This is the same step the roughness type handler takes.
            CatalogConduitEditorModel.Position = CatalogConduitEditorModel.Position;
            irregularChannelEditorUserControl.RefreshGraph();
            irregularChannelEditorUserControl.RefreshValidations();
         }
      }

      /// <summary>
      /// After the base load has run, the list moves to the element whose id the form model holds.
      /// That id is converted to a list position by the editor model.
      /// </summary>
      protected override void SyrofenForm_Load(object sender, EventArgs e)
      {
         base.SyrofenForm_Load(sender, e);

         CatalogConduitEditorModel.Position = CatalogConduitEditorModel.InitializePositionFromID(CatalogConduitFormModel.SelectedElementId);
      }

      /// <summary>
      /// Reacts to format changes in the master list by re-reading all bound values.
      /// </summary>
      private void ListViewEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
      {
         RefreshBoundControls(aobject, afea);
      }

      /// <summary>
      /// Runs when the shape field is assigned. It re-lays out the editor for the new shape, then
      /// redraws one list row at the current position so the list shows the new shape.
      /// </summary>
      private void CatalogConduitEditorFormShape_ValueSet(object sender, EventArgs e)
      {
         IBindingFieldDefinition fieldDef = CatalogConduitEditorModel.BindingFieldDefinitionNamed("CatalogConduitShape");

         DisplayControl((CatalogConduitShapeEnum)fieldDef.Value);

         this.catalogPipeManagerListViewControl.ListViewControl.RefreshListView(this.catalogPipeManagerListViewControl.ListViewControl.ListViewModel.Position, 1);
      }

      /// <summary>
      /// Handles a row change in the master list.
      /// </summary>
      private void catalogPipeManagerListViewControl_PositionChanged(object aobject, PositionEventArgs apea)
      {
         // A position of -1 means no row is current, so the layout is left as it was.
         if (apea.Position > -1)
         {
            IBindingFieldDefinition fieldDef = CatalogConduitEditorModel.BindingFieldDefinitionNamed("CatalogConduitShape");
            DisplayControl((CatalogConduitShapeEnum)fieldDef.Value);
         }

         // The id is recorded for every position change, including -1. Load turns this stored id
         // back into a position, and Select also writes it.
         CatalogConduitFormModel.SelectedElementId = CatalogConduitFormModel.CatalogConduitControlModel.CatalogConduitElementEditorModel.ElementId;
      }

      private void comboBoxFrictionMethod_SelectedIndexChanged(object sender, EventArgs e)
      {
         RefreshBoundControls(this, EventArgs.Empty);
      }
      /// <summary>
      /// Closing goes through SyrofenForm_Closing, which commits the edits and sets DialogResult.
      /// </summary>
      private void buttonClose_Click(object sender, EventArgs e)
      {
         Close();
      }

      /// <summary>
      /// Takes focus off any field being edited whenever the list toolbar is used, so that field's
      /// pending value is pushed before the list action proceeds.
      /// </summary>
      private void catalogPipeManagerListViewControl_ElementsChanged(object sender, EventArgs e)
      {
         buttonHelp.Select();
      }

      /// <summary>
      /// Ends the current edit so the report sees the committed values, then immediately reopens
      /// editing on the same element.
      /// </summary>
      private void catalogPipeManagerListViewControl_ReportClicked(object sender, EventArgs e)
      {
         CatalogConduitEditorModel.EndEdit();
         CatalogConduitEditorModel.BeginEdit();
         buttonClose.Select();
      }

      private void ListViewEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
      {
         
      }

      /// <summary>
      /// Ends the suppression window opened by SynchronizationStarted and brings the editor up to
      /// date with the synchronized data.
      /// </summary>
      private void catalogPipeManagerListViewControl_SynchronizationExecuted(object sender, EventArgs e)
      {
         // Must be set before the calls below, because both DisplayControl and
         // RefreshBoundControls do nothing while the flag is false.
         ShouldRefresh = true;
         if (CatalogConduitFormModel.CatalogConduitControlModel.ListViewEditorModel.Position > -1)
         {
            IBindingFieldDefinition fieldDef = CatalogConduitEditorModel.BindingFieldDefinitionNamed("CatalogConduitShape");
            DisplayControl((CatalogConduitShapeEnum)fieldDef.Value);
         }
            
         RefreshBoundControls(this, EventArgs.Empty);
      }

      private void fieldDefinitionControlMaterial_ExtraEditCommandExecuted(object sender, EventArgs e)
      {
         fieldDefinitionControlMaterial.RefreshControls();
      }

      /// <summary>
      /// Suppresses RefreshBoundControls while the library synchronization is running.
      /// </summary>
      private void catalogPipeManagerListViewControl_SynchronizationStarted(object sender, EventArgs e)
      {
         ShouldRefresh = false;
      }

      private void fieldDefinitionControlConduitShape_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
      {
      }

      /// <summary>
      /// After rows are added or removed, Delete is enabled only while the flow curve still has
      /// rows.
      /// </summary>
      private void collectionFieldDefinitionControlRoughnessFlow_ItemsChanged(object aobject, ItemsChangedEventArgs e)
      {
         toolStripButtonRoughnessFlowDelete.Enabled = collectionFieldDefinitionControlRoughnessFlow.Count > 0;
      }

      private void collectionFieldDefinitionControlRoughnessDepth_ItemsChanged(object aobject, ItemsChangedEventArgs e)
      {
         toolStripButtonRoughnessDepthDelete.Enabled = collectionFieldDefinitionControlRoughnessDepth.Count > 0;
      }

      private void collectionFieldDefinitionControlRoughnessFlow_PositionChanged(object aobject, PositionEventArgs apea)
      {
         // Delete also needs a current row. For example, 3 rows with position -1 leaves it
         // disabled, and 3 rows with position 0 enables it.
         toolStripButtonRoughnessFlowDelete.Enabled = collectionFieldDefinitionControlRoughnessFlow.Count > 0 && apea.Position > -1;
      }

      private void collectionFieldDefinitionControlRoughnessDepth_PositionChanged(object aobject, PositionEventArgs apea)
      {
         toolStripButtonRoughnessDepthDelete.Enabled = collectionFieldDefinitionControlRoughnessDepth.Count > 0 && apea.Position > -1;
      }

      /// <summary>
      /// Dispatches on the Tag strings "New" and "Delete" that InitializeComponent assigned. A null
      /// or other Tag matches no case and does nothing.
      /// </summary>
      private void toolStripRoughnessFlow_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
      {
         switch ((string)e.ClickedItem.Tag)
         {
            case "New":
               collectionFieldDefinitionControlRoughnessFlow.AddNew();
               break;
            case "Delete":
               // Removes the grid's selected rows. The resulting ItemsChanged event then updates
               // the Delete button.
               collectionFieldDefinitionControlRoughnessFlow.FlexGridControl.DeleteSelectedItems();
               break;
         }
      }     

      /// <summary>
      /// Works the same way as the flow curve toolbar, but for the depth curve grid.
      /// </summary>
      private void toolStripRoughnessDepth_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
      {
         switch ((string)e.ClickedItem.Tag)
         {
            case "New":
               collectionFieldDefinitionControlRoughnessDepth.AddNew();
               break;
            case "Delete":
               collectionFieldDefinitionControlRoughnessDepth.FlexGridControl.DeleteSelectedItems();
               break;
         }
      }

      /// <summary>
      /// Uses the newly committed value from the event arguments to pick which roughness group is
      /// shown.
      /// </summary>
      private void fieldDefinitionControlRoughnessType_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
      {
         InitializeRoughnessTypeFieldsVisually((Syrofen.Domain.LibraryObjects.CatalogConduit_ConduitRoughnessType)e.Value);

         // The irregular channel layout is the only one that shows the channel editor. There, the
         // graph is redrawn and the weighting method slot follows the same rule as in
         // DisplayControl: a value of 0 hides it, and anything greater shows it.
         if (irregularChannelEditorUserControl.Visible)
         {
            CatalogConduitEditorModel.Position = CatalogConduitEditorModel.Position;
            irregularChannelEditorUserControl.RefreshGraph();
            irregularChannelEditorUserControl.RefreshValidations();

            if (((int)e.Value) > 0)
            {
               fieldDefinitionControlConduitShape2.Visible = true;
            }
            else
            {
               fieldDefinitionControlConduitShape2.Visible = false;
            }
         }
      }

      /// <summary>
      /// Re-reads the bound controls after any change to the list's items.
      /// </summary>
      private void catalogPipeManagerListViewControl_ItemsChanged(object aobject, ItemsChangedEventArgs e)
      {
         RefreshBoundControls(aobject, e);
         // After a removal, the row at the model's position is selected again, so the list
         // highlight matches the element being edited. With no current position, nothing is
         // selected.
         if (e.ItemChangeType == ItemChangeType.ItemsRemoved)
         {
            if (this.catalogPipeManagerListViewControl.ListViewControl.ListViewModel.Position > -1)
            {
               this.catalogPipeManagerListViewControl.ListViewControl.ListView.Items[this.catalogPipeManagerListViewControl.ListViewControl.ListViewModel.Position].Selected = true;
            }
         }
      }

      /// <summary>
      /// Returns the current entry to the caller. DialogResult Yes is kept by SyrofenForm_Closing,
      /// which rewrites only the other results.
      /// </summary>
      private void buttonSelect_Click(object sender, EventArgs e)
      {
         //apply selection of current row
         CatalogConduitFormModel.SelectedElementId = CatalogConduitEditorModel.ElementId;

         DialogResult = DialogResult.Yes;
         Close();
      }

      /// <summary>
      /// Rebinds only when the slot has no definition or has one with a different name. For
      /// example, slot 2 bound to CatalogConduitSpan keeps that binding for PipeArch, but is
      /// rebound to CatalogConduitDiameter for CircularPipe.
      /// </summary>
      private void BindConduitShapeAttributeField(FieldDefinitionControl afieldDefinitionControl, string astrStandardFieldName)
      {
         if (afieldDefinitionControl.FieldDefinition == null || 
            (afieldDefinitionControl.FieldDefinition != null && !afieldDefinitionControl.FieldDefinition.Name.Equals(astrStandardFieldName)))
         {
            afieldDefinitionControl.FieldDefinition = CatalogConduitEditorModel.BindingFieldDefinitionNamed(astrStandardFieldName);
         }
      }

      /// <summary>
      /// Hides the three roughness groups and the friction method control, then shows at most one
      /// of them for the given type.
      /// </summary>
      private void InitializeRoughnessTypeFieldsVisually(Syrofen.Domain.LibraryObjects.CatalogConduit_ConduitRoughnessType aroughnessType)
      {
         groupBoxRoughnessDepthCurve.Visible = false;
         groupBoxRoughnessFlow.Visible = false;
         groupBoxRoughness.Visible = false;
         fieldDefinitionControlFrictionMethod.Visible = false;

         switch (aroughnessType)
         {
            // The depth and flow curve groups appear only when IsSupported() is true. Otherwise,
            // selecting one of these types leaves every roughness control hidden.
            case Syrofen.Domain.LibraryObjects.CatalogConduit_ConduitRoughnessType.RoughnessDepth:
               if (CatalogConduitFormModel.IsSupported())
               {
                  groupBoxRoughnessDepthCurve.Visible = true;
                  // BringToFront places the shown group on top of any siblings it overlaps on the
                  // fields tab.
                  groupBoxRoughnessDepthCurve.BringToFront();
                  fieldDefinitionControlFrictionMethod.Visible = false;
               }
               break;
            case Syrofen.Domain.LibraryObjects.CatalogConduit_ConduitRoughnessType.RoughnessFlow:
               if (CatalogConduitFormModel.IsSupported())
               {
                  groupBoxRoughnessFlow.Visible = true;
                  groupBoxRoughnessFlow.BringToFront();
                  fieldDefinitionControlFrictionMethod.Visible = false;
               }
               break;
            // Both dynamic types show only the friction method selector. No roughness values or
            // curves are displayed.
            case Syrofen.Domain.LibraryObjects.CatalogConduit_ConduitRoughnessType.Dynamic:
            case Syrofen.Domain.LibraryObjects.CatalogConduit_ConduitRoughnessType.DynamicWithReset:
               groupBoxRoughnessDepthCurve.Visible = false;
               groupBoxRoughnessFlow.Visible = false;
               groupBoxRoughness.Visible = false;
               fieldDefinitionControlFrictionMethod.Visible = true;
               break;               
            // Every other type, constant roughness among them, shows the group holding the
            // material and the four constant roughness coefficients.
            default:
               groupBoxRoughness.Visible = true;
               groupBoxRoughness.BringToFront();
               fieldDefinitionControlFrictionMethod.Visible = false;
               break;
         }
      }

      /// <summary>
      /// Pending edits in the channel editor are flushed before the commit so they are counted.
      /// Unless Select set Yes, DialogResult OK tells the caller the catalog changed, and Cancel
      /// tells it nothing did.
      /// </summary>
      protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
      {
         //Commit any pending changes and apply the latest values to all charts.
         irregularChannelEditorUserControl.HandleLeave();

         CatalogConduitEditorModel.Commit();
         // IsDirty is read after the commit. For example, closing with the Close button after an
         // edit gives OK, closing without edits gives Cancel, and closing through Select stays Yes
         // either way.
         if (CatalogConduitEditorModel.IsDirty && DialogResult != DialogResult.Yes)
         {
            DialogResult = DialogResult.OK;          
         }
         else if (DialogResult != DialogResult.Yes)
         {
            DialogResult = DialogResult.Cancel;
         }

         // Called last, so the base closing logic sees the final DialogResult.
         base.SyrofenForm_Closing(sender, e);
      }
   }
}
