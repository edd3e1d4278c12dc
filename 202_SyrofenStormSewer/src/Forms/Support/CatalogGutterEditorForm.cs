/*
 * Edits catalog gutter entries. A list on the left selects an element, and the tabs on the right
 * show that element's cross-section, roughness, library synchronization details and notes.
 * InitializeBindings connects the list control and binds the fixed field controls to named binding
 * field definitions of the element editor model. InitializeEvents listens for value changes on
 * GutterShape and ConventionalGutterType_GutterDepression. When the selection, the items or the
 * shape change, DisplayControl hides the five generic gutter field controls, rebinds a
 * shape-specific subset of them and moves the roughness group to match. Closing the form commits
 * the element editor model and then the list editor model.
 */
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewer.Application.Support;
using Syrofen.StormSewer.Components.Editors;
using Syrofen.StormSewer.EditorModel;
using Syrofen.Support.Support;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;



namespace Syrofen.StormSewer.Forms.Support
{
    public class CatalogGutterEditorForm : SyrofenForm
    {
        #region Designer Fields

        /// <summary>
        /// Designer-owned components; Dispose releases them only when disposing is true and the
        /// container was created.
        /// </summary>
        private IContainer components;
        private Panel panelMain;
        /// <summary>
        /// Catalog list on the left of the splitter; its position decides which gutter element the
        /// right-hand tabs show.
        /// </summary>
        private SupportElementListViewControl CatalogGutterManagerListViewControl;
        private Panel panelRight;
        private Splitter splitter1;
        private Button buttonClose;
        private Button buttonHelp;
        private TabControl tabControlSupportElement;
        private TabPage tabPageSupportElementFields;
        private TabPage tabPageLibrary;
        private GroupBox groupBoxRoughness;
        private FieldDefinitionControl fieldDefinitionControlMaterial;
        private FieldDefinitionControl fieldDefinitionControlHazenWilliamsC;
        private FieldDefinitionControl fieldDefinitionControlDarcyWeisbachE;
        private FieldDefinitionControl fieldDefinitionControlKuttersN;
        private FieldDefinitionControl fieldDefinitionControlManningsN;
        private GroupBox groupBoxCrossSectionShape;
        /// <summary>
        /// The five GutterField controls have no fixed meaning; DisplayControl rebinds them to
        /// different field names for each gutter shape.
        /// </summary>
        private FieldDefinitionControl fieldDefinitionControlGutterField5;
        private FieldDefinitionControl fieldDefinitionControlGutterField4;
        private FieldDefinitionControl fieldDefinitionControlGutterField3;
        private FieldDefinitionControl fieldDefinitionControlGutterField2;
        private FieldDefinitionControl fieldDefinitionControlGutterShape;
        private ListViewControl listViewControlLibrary;
        private NotesFieldDefinitionControl notesFieldDefinitionControl;
        private FieldDefinitionControl fieldDefinitionControlGutterField1;
        /// <summary>
        /// Shown only for the Irregular shape; its chart is handed to the list editor model in
        /// InitializeBindings.
        /// </summary>
        private IrregularChannelEditorUserControl irregularChannelEditorUserControl;
        private TabPage tabPageNotes;

        #endregion

        /// <summary>
        /// The model passed here must be a CatalogGutterEditorFormModel, because the
        /// CatalogGutterEditorFormModel property casts FormModel to that type.
        /// </summary>
        public CatalogGutterEditorForm(SyrofenFormModel azalveriaFormModel)
            : base(azalveriaFormModel)
        {
            InitializeComponent();
        }

        /// <summary>
        /// A direct cast, so a model of another type throws InvalidCastException on first use
        /// rather than returning null.
        /// </summary>
        public CatalogGutterEditorFormModel CatalogGutterEditorFormModel
        {
            get { return (CatalogGutterEditorFormModel)FormModel; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Layout, text and help flags come from the form's resource file, and only ItemsChanged
        /// and buttonClose.Click are wired here. Every field control starts with a null
        /// FieldDefinition until InitializeBindings or DisplayControl binds it.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CatalogGutterEditorForm));
            this.panelMain = new Panel();
            this.panelRight = new Panel();
            this.tabControlSupportElement = new TabControl();
            this.tabPageSupportElementFields = new TabPage();
            this.groupBoxCrossSectionShape = new GroupBox();
            this.fieldDefinitionControlGutterField1 = new FieldDefinitionControl();
            this.fieldDefinitionControlGutterField5 = new FieldDefinitionControl();
            this.fieldDefinitionControlGutterField4 = new FieldDefinitionControl();
            this.fieldDefinitionControlGutterField3 = new FieldDefinitionControl();
            this.fieldDefinitionControlGutterField2 = new FieldDefinitionControl();
            this.irregularChannelEditorUserControl = new IrregularChannelEditorUserControl();
            this.fieldDefinitionControlGutterShape = new FieldDefinitionControl();
            this.groupBoxRoughness = new GroupBox();
            this.fieldDefinitionControlMaterial = new FieldDefinitionControl();
            this.fieldDefinitionControlHazenWilliamsC = new FieldDefinitionControl();
            this.fieldDefinitionControlDarcyWeisbachE = new FieldDefinitionControl();
            this.fieldDefinitionControlKuttersN = new FieldDefinitionControl();
            this.fieldDefinitionControlManningsN = new FieldDefinitionControl();
            this.tabPageLibrary = new TabPage();
            this.listViewControlLibrary = new ListViewControl();
            this.tabPageNotes = new TabPage();
            this.notesFieldDefinitionControl = new NotesFieldDefinitionControl();
            this.splitter1 = new Splitter();
            this.CatalogGutterManagerListViewControl = new SupportElementListViewControl();
            this.buttonClose = new Button();
            this.buttonHelp = new Button();
            this.panelMain.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.tabControlSupportElement.SuspendLayout();
            this.tabPageSupportElementFields.SuspendLayout();
            this.groupBoxCrossSectionShape.SuspendLayout();
            this.groupBoxRoughness.SuspendLayout();
            this.tabPageLibrary.SuspendLayout();
            this.tabPageNotes.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Controls.Add(this.panelRight);
            this.panelMain.Controls.Add(this.splitter1);
            this.panelMain.Controls.Add(this.CatalogGutterManagerListViewControl);
            this.panelMain.Name = "panelMain";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelMain, (bool)resources.GetObject("panelMain.ShowHelp"));
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.tabControlSupportElement);
            resources.ApplyResources(this.panelRight, "panelRight");
            this.panelRight.Name = "panelRight";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelRight, (bool)resources.GetObject("panelRight.ShowHelp"));
            // 
            // tabControlSupportElement
            // 
            this.tabControlSupportElement.Controls.Add(this.tabPageSupportElementFields);
            this.tabControlSupportElement.Controls.Add(this.tabPageLibrary);
            this.tabControlSupportElement.Controls.Add(this.tabPageNotes);
            resources.ApplyResources(this.tabControlSupportElement, "tabControlSupportElement");
            this.tabControlSupportElement.Name = "tabControlSupportElement";
            this.tabControlSupportElement.SelectedIndex = 0;
            this.helpProviderSyrofenForm.SetShowHelp(this.tabControlSupportElement, (bool)resources.GetObject("tabControlSupportElement.ShowHelp"));
            // 
            // tabPageSupportElementFields
            // 
            this.tabPageSupportElementFields.BackColor = SystemColors.Control;
            this.tabPageSupportElementFields.Controls.Add(this.groupBoxCrossSectionShape);
            this.tabPageSupportElementFields.Controls.Add(this.groupBoxRoughness);
            resources.ApplyResources(this.tabPageSupportElementFields, "tabPageSupportElementFields");
            this.tabPageSupportElementFields.Name = "tabPageSupportElementFields";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageSupportElementFields, (bool)resources.GetObject("tabPageSupportElementFields.ShowHelp"));
            // 
            // groupBoxCrossSectionShape
            // 
            resources.ApplyResources(this.groupBoxCrossSectionShape, "groupBoxCrossSectionShape");
            this.groupBoxCrossSectionShape.Controls.Add(this.fieldDefinitionControlGutterField1);
            this.groupBoxCrossSectionShape.Controls.Add(this.fieldDefinitionControlGutterField5);
            this.groupBoxCrossSectionShape.Controls.Add(this.fieldDefinitionControlGutterField4);
            this.groupBoxCrossSectionShape.Controls.Add(this.fieldDefinitionControlGutterField3);
            this.groupBoxCrossSectionShape.Controls.Add(this.fieldDefinitionControlGutterField2);
            this.groupBoxCrossSectionShape.Controls.Add(this.irregularChannelEditorUserControl);
            this.groupBoxCrossSectionShape.Controls.Add(this.fieldDefinitionControlGutterShape);
            this.groupBoxCrossSectionShape.FlatStyle = FlatStyle.System;
            this.groupBoxCrossSectionShape.Name = "groupBoxCrossSectionShape";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxCrossSectionShape, (bool)resources.GetObject("groupBoxCrossSectionShape.ShowHelp"));
            this.groupBoxCrossSectionShape.TabStop = false;
            // 
            // fieldDefinitionControlGutterField1
            // 
            this.fieldDefinitionControlGutterField1.FieldDefinition = null;
            this.fieldDefinitionControlGutterField1.FieldDefinitionName = null;
            this.fieldDefinitionControlGutterField1.InputBackColor = Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlGutterField1, "fieldDefinitionControlGutterField1");
            this.fieldDefinitionControlGutterField1.Name = "fieldDefinitionControlGutterField1";
            this.fieldDefinitionControlGutterField1.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlGutterField1, (bool)resources.GetObject("fieldDefinitionControlGutterField1.ShowHelp"));
            this.fieldDefinitionControlGutterField1.SupportsTooltips = false;
            this.fieldDefinitionControlGutterField1.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlGutterField1.UseDropdownButton = false;
            this.fieldDefinitionControlGutterField1.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlGutterField5
            // 
            this.fieldDefinitionControlGutterField5.FieldDefinition = null;
            this.fieldDefinitionControlGutterField5.FieldDefinitionName = null;
            this.fieldDefinitionControlGutterField5.InputBackColor = Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlGutterField5, "fieldDefinitionControlGutterField5");
            this.fieldDefinitionControlGutterField5.Name = "fieldDefinitionControlGutterField5";
            this.fieldDefinitionControlGutterField5.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlGutterField5, (bool)resources.GetObject("fieldDefinitionControlGutterField5.ShowHelp"));
            this.fieldDefinitionControlGutterField5.SupportsTooltips = false;
            this.fieldDefinitionControlGutterField5.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlGutterField5.UseDropdownButton = false;
            this.fieldDefinitionControlGutterField5.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlGutterField4
            // 
            this.fieldDefinitionControlGutterField4.FieldDefinition = null;
            this.fieldDefinitionControlGutterField4.FieldDefinitionName = null;
            this.fieldDefinitionControlGutterField4.InputBackColor = Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlGutterField4, "fieldDefinitionControlGutterField4");
            this.fieldDefinitionControlGutterField4.Name = "fieldDefinitionControlGutterField4";
            this.fieldDefinitionControlGutterField4.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlGutterField4, (bool)resources.GetObject("fieldDefinitionControlGutterField4.ShowHelp"));
            this.fieldDefinitionControlGutterField4.SupportsTooltips = false;
            this.fieldDefinitionControlGutterField4.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlGutterField4.UseDropdownButton = false;
            this.fieldDefinitionControlGutterField4.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlGutterField3
            // 
            this.fieldDefinitionControlGutterField3.FieldDefinition = null;
            this.fieldDefinitionControlGutterField3.FieldDefinitionName = null;
            this.fieldDefinitionControlGutterField3.InputBackColor = Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlGutterField3, "fieldDefinitionControlGutterField3");
            this.fieldDefinitionControlGutterField3.Name = "fieldDefinitionControlGutterField3";
            this.fieldDefinitionControlGutterField3.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlGutterField3, (bool)resources.GetObject("fieldDefinitionControlGutterField3.ShowHelp"));
            this.fieldDefinitionControlGutterField3.SupportsTooltips = false;
            this.fieldDefinitionControlGutterField3.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlGutterField3.UseDropdownButton = false;
            this.fieldDefinitionControlGutterField3.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlGutterField2
            // 
            this.fieldDefinitionControlGutterField2.FieldDefinition = null;
            this.fieldDefinitionControlGutterField2.FieldDefinitionName = null;
            this.fieldDefinitionControlGutterField2.InputBackColor = Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlGutterField2, "fieldDefinitionControlGutterField2");
            this.fieldDefinitionControlGutterField2.Name = "fieldDefinitionControlGutterField2";
            this.fieldDefinitionControlGutterField2.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlGutterField2, (bool)resources.GetObject("fieldDefinitionControlGutterField2.ShowHelp"));
            this.fieldDefinitionControlGutterField2.SupportsTooltips = false;
            this.fieldDefinitionControlGutterField2.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlGutterField2.UseDropdownButton = false;
            this.fieldDefinitionControlGutterField2.UseExtraEditButton2 = false;
            // 
            // irregularChannelEditorUserControl
            // 
            resources.ApplyResources(this.irregularChannelEditorUserControl, "irregularChannelEditorUserControl");
            this.irregularChannelEditorUserControl.SyrofenContainerControlModel = null;
            this.irregularChannelEditorUserControl.Name = "irregularChannelEditorUserControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.irregularChannelEditorUserControl, (bool)resources.GetObject("irregularChannelEditorUserControl.ShowHelp"));
            // 
            // fieldDefinitionControlGutterShape
            // 
            this.fieldDefinitionControlGutterShape.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlGutterShape.FieldDefinition = null;
            this.fieldDefinitionControlGutterShape.FieldDefinitionName = null;
            this.fieldDefinitionControlGutterShape.InputBackColor = Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlGutterShape, "fieldDefinitionControlGutterShape");
            this.fieldDefinitionControlGutterShape.Name = "fieldDefinitionControlGutterShape";
            this.fieldDefinitionControlGutterShape.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlGutterShape, (bool)resources.GetObject("fieldDefinitionControlGutterShape.ShowHelp"));
            this.fieldDefinitionControlGutterShape.SupportsTooltips = false;
            this.fieldDefinitionControlGutterShape.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlGutterShape.UseDropdownButton = false;
            this.fieldDefinitionControlGutterShape.UseExtraEditButton2 = false;
            // 
            // groupBoxRoughness
            // 
            resources.ApplyResources(this.groupBoxRoughness, "groupBoxRoughness");
            this.groupBoxRoughness.Controls.Add(this.fieldDefinitionControlMaterial);
            this.groupBoxRoughness.Controls.Add(this.fieldDefinitionControlHazenWilliamsC);
            this.groupBoxRoughness.Controls.Add(this.fieldDefinitionControlDarcyWeisbachE);
            this.groupBoxRoughness.Controls.Add(this.fieldDefinitionControlKuttersN);
            this.groupBoxRoughness.Controls.Add(this.fieldDefinitionControlManningsN);
            this.groupBoxRoughness.FlatStyle = FlatStyle.System;
            this.groupBoxRoughness.Name = "groupBoxRoughness";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxRoughness, (bool)resources.GetObject("groupBoxRoughness.ShowHelp"));
            this.groupBoxRoughness.TabStop = false;
            // 
            // fieldDefinitionControlMaterial
            // 
            this.fieldDefinitionControlMaterial.FieldDefinition = null;
            this.fieldDefinitionControlMaterial.FieldDefinitionName = null;
            resources.ApplyResources(this.fieldDefinitionControlMaterial, "fieldDefinitionControlMaterial");
            this.fieldDefinitionControlMaterial.InputBackColor = Color.Empty;
            this.fieldDefinitionControlMaterial.Name = "fieldDefinitionControlMaterial";
            this.fieldDefinitionControlMaterial.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlMaterial, (bool)resources.GetObject("fieldDefinitionControlMaterial.ShowHelp"));
            this.fieldDefinitionControlMaterial.SupportsTooltips = false;
            this.fieldDefinitionControlMaterial.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlMaterial.UseDropdownButton = false;
            this.fieldDefinitionControlMaterial.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlHazenWilliamsC
            // 
            this.fieldDefinitionControlHazenWilliamsC.FieldDefinition = null;
            this.fieldDefinitionControlHazenWilliamsC.FieldDefinitionName = null;
            this.fieldDefinitionControlHazenWilliamsC.InputBackColor = Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlHazenWilliamsC, "fieldDefinitionControlHazenWilliamsC");
            this.fieldDefinitionControlHazenWilliamsC.Name = "fieldDefinitionControlHazenWilliamsC";
            this.fieldDefinitionControlHazenWilliamsC.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlHazenWilliamsC, (bool)resources.GetObject("fieldDefinitionControlHazenWilliamsC.ShowHelp"));
            this.fieldDefinitionControlHazenWilliamsC.SupportsTooltips = false;
            this.fieldDefinitionControlHazenWilliamsC.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlHazenWilliamsC.UseDropdownButton = false;
            this.fieldDefinitionControlHazenWilliamsC.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlDarcyWeisbachE
            // 
            this.fieldDefinitionControlDarcyWeisbachE.FieldDefinition = null;
            this.fieldDefinitionControlDarcyWeisbachE.FieldDefinitionName = null;
            this.fieldDefinitionControlDarcyWeisbachE.InputBackColor = Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlDarcyWeisbachE, "fieldDefinitionControlDarcyWeisbachE");
            this.fieldDefinitionControlDarcyWeisbachE.Name = "fieldDefinitionControlDarcyWeisbachE";
            this.fieldDefinitionControlDarcyWeisbachE.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlDarcyWeisbachE, (bool)resources.GetObject("fieldDefinitionControlDarcyWeisbachE.ShowHelp"));
            this.fieldDefinitionControlDarcyWeisbachE.SupportsTooltips = false;
            this.fieldDefinitionControlDarcyWeisbachE.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlDarcyWeisbachE.UseDropdownButton = false;
            this.fieldDefinitionControlDarcyWeisbachE.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlKuttersN
            // 
            this.fieldDefinitionControlKuttersN.FieldDefinition = null;
            this.fieldDefinitionControlKuttersN.FieldDefinitionName = null;
            this.fieldDefinitionControlKuttersN.InputBackColor = Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlKuttersN, "fieldDefinitionControlKuttersN");
            this.fieldDefinitionControlKuttersN.Name = "fieldDefinitionControlKuttersN";
            this.fieldDefinitionControlKuttersN.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlKuttersN, (bool)resources.GetObject("fieldDefinitionControlKuttersN.ShowHelp"));
            this.fieldDefinitionControlKuttersN.SupportsTooltips = false;
            this.fieldDefinitionControlKuttersN.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlKuttersN.UseDropdownButton = false;
            this.fieldDefinitionControlKuttersN.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlManningsN
            // 
            this.fieldDefinitionControlManningsN.FieldDefinition = null;
            this.fieldDefinitionControlManningsN.FieldDefinitionName = null;
            this.fieldDefinitionControlManningsN.InputBackColor = Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlManningsN, "fieldDefinitionControlManningsN");
            this.fieldDefinitionControlManningsN.Name = "fieldDefinitionControlManningsN";
            this.fieldDefinitionControlManningsN.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlManningsN, (bool)resources.GetObject("fieldDefinitionControlManningsN.ShowHelp"));
            this.fieldDefinitionControlManningsN.SupportsTooltips = false;
            this.fieldDefinitionControlManningsN.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlManningsN.UseDropdownButton = false;
            this.fieldDefinitionControlManningsN.UseExtraEditButton2 = false;
            // 
            // tabPageLibrary
            // 
            this.tabPageLibrary.BackColor = SystemColors.Control;
            this.tabPageLibrary.Controls.Add(this.listViewControlLibrary);
            resources.ApplyResources(this.tabPageLibrary, "tabPageLibrary");
            this.tabPageLibrary.Name = "tabPageLibrary";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageLibrary, (bool)resources.GetObject("tabPageLibrary.ShowHelp"));
            // 
            // listViewControlLibrary
            // 
            this.listViewControlLibrary.BackColor = SystemColors.Window;
            resources.ApplyResources(this.listViewControlLibrary, "listViewControlLibrary");
            this.listViewControlLibrary.ListViewLargeImageList = null;
            this.listViewControlLibrary.ListViewModel = null;
            this.listViewControlLibrary.ListViewSmallImageList = null;
            this.listViewControlLibrary.Name = "listViewControlLibrary";
            this.listViewControlLibrary.OverrideDoubleClick = false;
            this.listViewControlLibrary.Position = -1;
            this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlLibrary, (bool)resources.GetObject("listViewControlLibrary.ShowHelp"));
            // 
            // tabPageNotes
            // 
            this.tabPageNotes.BackColor = SystemColors.Control;
            this.tabPageNotes.Controls.Add(this.notesFieldDefinitionControl);
            resources.ApplyResources(this.tabPageNotes, "tabPageNotes");
            this.tabPageNotes.Name = "tabPageNotes";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageNotes, (bool)resources.GetObject("tabPageNotes.ShowHelp"));
            // 
            // notesFieldDefinitionControl
            // 
            resources.ApplyResources(this.notesFieldDefinitionControl, "notesFieldDefinitionControl");
            this.notesFieldDefinitionControl.FieldDefinition = null;
            this.notesFieldDefinitionControl.Name = "notesFieldDefinitionControl";
            this.notesFieldDefinitionControl.NotesLabel = "<label>";
            this.helpProviderSyrofenForm.SetShowHelp(this.notesFieldDefinitionControl, (bool)resources.GetObject("notesFieldDefinitionControl.ShowHelp"));
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.helpProviderSyrofenForm.SetShowHelp(this.splitter1, (bool)resources.GetObject("splitter1.ShowHelp"));
            this.splitter1.TabStop = false;
            // 
            // CatalogGutterManagerListViewControl
            // 
            this.CatalogGutterManagerListViewControl.CanEditDelegate = null;
            this.CatalogGutterManagerListViewControl.ClearContextMenu = true;
            resources.ApplyResources(this.CatalogGutterManagerListViewControl, "CatalogGutterManagerListViewControl");
            this.CatalogGutterManagerListViewControl.SyrofenContainerControlModel = null;
            this.CatalogGutterManagerListViewControl.IsDuplicable = false;
            this.CatalogGutterManagerListViewControl.IsEditable = false;
            this.CatalogGutterManagerListViewControl.IsGraphable = false;
            this.CatalogGutterManagerListViewControl.IsReportable = true;
            this.CatalogGutterManagerListViewControl.IsSynchronizableObject = true;
            this.CatalogGutterManagerListViewControl.Name = "CatalogGutterManagerListViewControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.CatalogGutterManagerListViewControl, (bool)resources.GetObject("CatalogGutterManagerListViewControl.ShowHelp"));
            this.CatalogGutterManagerListViewControl.SupportsBatchLibraryImport = true;
            this.CatalogGutterManagerListViewControl.SupportsComputations = false;
            this.CatalogGutterManagerListViewControl.SupportsHelpButton = false;
            this.CatalogGutterManagerListViewControl.SupportsImport = false;
            this.CatalogGutterManagerListViewControl.ItemsChanged += new ItemsChangedEventHandler(this.CatalogGutterManagerListViewControl_ItemsChanged);
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Name = "buttonClose";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonClose, (bool)resources.GetObject("buttonClose.ShowHelp"));
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new EventHandler(this.buttonClose_Click);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, (bool)resources.GetObject("buttonHelp.ShowHelp"));
            this.buttonHelp.UseVisualStyleBackColor = true;
            // 
            // CatalogGutterEditorForm
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.panelMain);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CatalogGutterEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, (bool)resources.GetObject("$this.ShowHelp"));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Show;
            this.panelMain.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.tabControlSupportElement.ResumeLayout(false);
            this.tabPageSupportElementFields.ResumeLayout(false);
            this.groupBoxCrossSectionShape.ResumeLayout(false);
            this.groupBoxRoughness.ResumeLayout(false);
            this.tabPageLibrary.ResumeLayout(false);
            this.tabPageNotes.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Binds controls to the form model. The library list gets its ListViewModel before
        /// BindToListViewModel is called, because binding reads that model.
        /// </summary>
        protected override void InitializeBindings()
        {
            // PositionChanged is hooked before LoadUserControl, so positioning done while the list
            // loads can already reach the shape refresh.
            CatalogGutterManagerListViewControl.PositionChanged += new PositionChangeHandler(ListViewEditorModel_PositionChanged);
            CatalogGutterManagerListViewControl.LoadUserControl(CatalogGutterEditorFormModel.CatalogConduitListViewControlModel);

            listViewControlLibrary.ListViewModel =
                CatalogGutterEditorFormModel.CatalogConduitListViewControlModel.SynchronizableElementEditorModel.SynchronizationDetails;
            
            // Notes, shape and the five roughness controls keep these bindings for the form's
            // lifetime; only the GutterField controls are rebound later.
            notesFieldDefinitionControl.FieldDefinition =
               CatalogGutterEditorFormModel.CatalogGutterElementEditorModel.BindingFieldDefinitionNamed("Notes");
            
            listViewControlLibrary.BindToListViewModel();

            fieldDefinitionControlGutterShape.FieldDefinition =
                CatalogGutterEditorFormModel.CatalogGutterElementEditorModel.BindingFieldDefinitionNamed("GutterShape");

            irregularChannelEditorUserControl.LoadUserControl(
                CatalogGutterEditorFormModel.GutterCatalogIrregularChannelEditorUserControlModel);

            fieldDefinitionControlMaterial.FieldDefinition =
               CatalogGutterEditorFormModel.CatalogGutterElementEditorModel.BindingFieldDefinitionNamed("CatalogGutter_Material");

            fieldDefinitionControlManningsN.FieldDefinition =
               CatalogGutterEditorFormModel.CatalogGutterElementEditorModel.BindingFieldDefinitionNamed("CatalogGutter_ManningsN");

            fieldDefinitionControlKuttersN.FieldDefinition =
               CatalogGutterEditorFormModel.CatalogGutterElementEditorModel.BindingFieldDefinitionNamed("CatalogGutter_KuttersN");
            
            fieldDefinitionControlDarcyWeisbachE.FieldDefinition =
              CatalogGutterEditorFormModel.CatalogGutterElementEditorModel.BindingFieldDefinitionNamed("CatalogGutter_DarcyWeisbachE");
            
            fieldDefinitionControlHazenWilliamsC.FieldDefinition =
              CatalogGutterEditorFormModel.CatalogGutterElementEditorModel.BindingFieldDefinitionNamed("CatalogGutter_HazenWilliamsC");

            // With an empty catalog there is no current element whose shape could be read, so the
            // shape-specific fields are left as they are.
            if (CatalogGutterEditorFormModel.CatalogConduitListViewControlModel.ListViewEditorModel.Count > 0)
            {
                GutterShapeFieldRefresh();
            }

            ((CatalogGutterElementListViewEditorModel)(object)CatalogGutterEditorFormModel.CatalogConduitListViewControlModel.CatalogGutterElementEditorModel).TeeChart =
                irregularChannelEditorUserControl.TeeChart;

            // Attaches context help to buttonHelp under the given topic key.
            InitializeHelpEx(buttonHelp, "55006");
        }

        //--Base class overrides

        protected override void InitializeEvents()
        {
            ((FieldDefinitionBase)CatalogGutterEditorFormModel.CatalogGutterElementEditorModel.FieldDefinitionNamed(
                "GutterShape")).ValueSet += new EventHandler(CatalogGutterEditorForm_ValueSet);
            
            ((FieldDefinitionBase)CatalogGutterEditorFormModel.CatalogGutterElementEditorModel.FieldDefinitionNamed(
                "ConventionalGutterType_GutterDepression")).ValueSet += new EventHandler(ConventionalGutterType_GutterDepression_ValueSet);

            // A format change, such as a change of units, can alter how every bound value is
            // shown, so all bound controls are refreshed.
            CatalogGutterManagerListViewControl.FormatChanged += new FormatChangeHandler(CatalogGutterManagerListViewControl_FormatChanged);
        }

        protected override void InitializeVisually()
        {
            // Loads the window icon from the shared graphic resources under the key
            // "guttercatalog".
            this.Icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["guttercatalog"];

            // Starts with every shape-specific control hidden until a shape is displayed.
            HideGutterFields();
        }

        #region Overrides

        protected override void DisposeEvents()
        {
            // Removes the handlers for position and for the two field ValueSet events so the
            // models no longer call into this form.
            CatalogGutterEditorFormModel.CatalogConduitListViewControlModel.ListViewEditorModel.PositionChanged -= 
                new PositionChangeHandler(ListViewEditorModel_PositionChanged);

            ((FieldDefinitionBase)CatalogGutterEditorFormModel.CatalogGutterElementEditorModel.FieldDefinitionNamed(
                "GutterShape")).ValueSet -= new EventHandler(CatalogGutterEditorForm_ValueSet);
            
            ((FieldDefinitionBase)CatalogGutterEditorFormModel.CatalogGutterElementEditorModel.FieldDefinitionNamed(
                "ConventionalGutterType_GutterDepression")).ValueSet -= new EventHandler(ConventionalGutterType_GutterDepression_ValueSet);
        }

        /// <summary>
        /// Refreshes the notes, shape, gutter field and roughness controls. It then redraws the
        /// irregular channel editor and reloads the library synchronization list for the current
        /// element.
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            base.RefreshBoundControls(aoSender, aea);
            notesFieldDefinitionControl.RefreshControls();
            fieldDefinitionControlGutterShape.RefreshControls();
            fieldDefinitionControlGutterField1.RefreshControls();
            fieldDefinitionControlGutterField2.RefreshControls();
            fieldDefinitionControlGutterField3.RefreshControls();
            fieldDefinitionControlGutterField4.RefreshControls();
            fieldDefinitionControlGutterField5.RefreshControls();

            RefreshRoughnessFields();

            irregularChannelEditorUserControl.RefreshUserControl();
            ((SynchronizationDetailListViewEditorModel)listViewControlLibrary.ListViewModel).Refresh();
        }


        /// <summary>
        /// Forwards the list control's format change to the full control refresh.
        /// </summary>
        private void CatalogGutterManagerListViewControl_FormatChanged(object aobject, FormatChangeEventArgs afea)
        {
            RefreshBoundControls(aobject, afea);
        }

        /// <summary>
        /// After the base load, moves the element editor to the position found for
        /// SelectedElementId, so the form opens on the element chosen before it was shown.
        /// </summary>
        protected override void SyrofenForm_Load(object sender, EventArgs e)
        {
            base.SyrofenForm_Load(sender, e);
            //Highlight the selected library element and display the associated values
            CatalogGutterEditorFormModel.CatalogGutterElementEditorModel.Position =
                CatalogGutterEditorFormModel.CatalogGutterElementEditorModel.InitializePositionFromID(CatalogGutterEditorFormModel.SelectedElementId);
        }


        #endregion

        #region Events

        /// <summary>
        /// The shape controls are rebound before the refresh so that RefreshBoundControls updates
        /// the newly bound fields. SelectedElementId is then updated so it always follows the
        /// current element.
        /// </summary>
        private void ListViewEditorModel_PositionChanged(object aobject, PositionEventArgs apea)
        {
            GutterShapeFieldRefresh();
            RefreshBoundControls(aobject, apea);

            irregularChannelEditorUserControl.RefreshGraph();
            irregularChannelEditorUserControl.RefreshValidations();

            CatalogGutterEditorFormModel.SelectedElementId = CatalogGutterEditorFormModel.CatalogConduitListViewControlModel.CatalogGutterElementEditorModel.ElementId;
        }

        /// <summary>
        /// When the shape value changes, the visible fields are rebound for the new shape. The list
        /// row at the current position is redrawn, passing 1 to RefreshListView, so the list shows
        /// the new shape.
        /// </summary>
        private void CatalogGutterEditorForm_ValueSet(object sender, EventArgs e)
        {
            GutterShapeFieldRefresh();

            CatalogGutterManagerListViewControl.ListViewControl.RefreshListView(CatalogGutterManagerListViewControl.ListViewControl.ListViewModel.Position, 1);
        }

        /// <summary>
        /// Only Conventional and VShaped have a depression toggle. The controls used for cross
        /// slope and width differ because VShaped already uses GutterField3 for the depression
        /// itself, so its pair moves to fields 4 and 5. Any other shape ignores the change.
        /// </summary>
        private void ConventionalGutterType_GutterDepression_ValueSet(object sender, EventArgs e)
        {
            IBindingFieldDefinition fdConduitType = CatalogGutterEditorFormModel.CatalogGutterElementEditorModel.BindingFieldDefinitionNamed("GutterShape");

            if (fdConduitType.Value != null)
            {
                switch ((GutterShapeType)fdConduitType.Value)
                { 
                    case GutterShapeType.Conventional:
                        GutterDepressionRefresh(fieldDefinitionControlGutterField3, fieldDefinitionControlGutterField4);
                    break;
                    
                    case GutterShapeType.VShaped:
                        GutterDepressionRefresh(fieldDefinitionControlGutterField4, fieldDefinitionControlGutterField5);
                    break;
                }
            }


        }

        /// <summary>
        /// Adding or removing catalog items can change the current element, so the shape fields are
        /// rebound before everything is refreshed.
        /// </summary>
        private void CatalogGutterManagerListViewControl_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            GutterShapeFieldRefresh();
            RefreshBoundControls(aobject, e);
        }

        /// <summary>
        /// Sets DialogResult before closing so the caller sees OK. The element editor is committed
        /// before the list editor model.
        /// </summary>
        private void buttonClose_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;

            CatalogGutterEditorFormModel.CatalogGutterElementEditorModel.Commit();
            CatalogGutterEditorFormModel.CatalogConduitListViewControlModel.ListViewEditorModel.Commit();
            
            this.Close();
        }

        private void buttonSelect_Click(object sender, EventArgs e)
        {
            CatalogGutterEditorFormModel.CatalogGutterElementEditorModel.Commit();

            CatalogGutterEditorFormModel.CatalogConduitListViewControlModel.ListViewEditorModel.Commit();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// A null shape leaves the current field visibility and bindings unchanged.
        /// </summary>
        private void GutterShapeFieldRefresh()
        {
            IBindingFieldDefinition fdConduitType = CatalogGutterEditorFormModel.CatalogGutterElementEditorModel.BindingFieldDefinitionNamed("GutterShape");

            if (fdConduitType.Value != null)
            {
                DisplayControl((GutterShapeType)fdConduitType.Value);
            }
        }

        /// <summary>
        /// Shows or hides the depression detail pair. The first control is bound to
        /// GutterCrossSlope and the second to GutterWidth. For example, Conventional with the
        /// depression set to true shows GutterField3 as cross slope and GutterField4 as width; set
        /// to false, both are hidden.
        /// </summary>
        private void GutterDepressionRefresh(FieldDefinitionControl gutterCrossSlopeFDC, FieldDefinitionControl gutterWidthFDC)
        {
            bool lGutterDepression_true = true;
            IBindingFieldDefinition fdGutterDepression = CatalogGutterEditorFormModel.CatalogGutterElementEditorModel.BindingFieldDefinitionNamed("ConventionalGutterType_GutterDepression");
            // The depression value is unboxed to bool, so it must hold a bool when this runs.
            bool lShowDepressionFields = (bool)fdGutterDepression.Value;

            if (lShowDepressionFields)
            {
                if (lShowDepressionFields == lGutterDepression_true)
                {
                    BindAndShowGutterField(gutterCrossSlopeFDC, "ConventionalGutterType_GutterCrossSlope");
                    BindAndShowGutterField(gutterWidthFDC, "ConventionalGutterType_GutterWidth");
                }
            }
            else
            {
                gutterWidthFDC.Visible = false;
                gutterCrossSlopeFDC.Visible = false;
            }
        }

        /// <summary>
        /// Hides everything first so that controls left over from the previous shape do not stay
        /// visible. For example, moving from Trapezoidal (three fields) to Parabolic (two fields)
        /// would otherwise leave GutterField3 showing a right side slope. A shape not listed below
        /// leaves every control hidden, but the group layout is still adjusted.
        /// </summary>
        private void DisplayControl(GutterShapeType agutterShapeType)
        {
            HideGutterFields();

            switch (agutterShapeType)
            {
                case GutterShapeType.Conventional:
                    // For the Conventional shape, field 1 is road cross slope and field 2 is the
                    // depression toggle; fields 3 and 4 depend on that toggle.
                    BindAndShowGutterField(fieldDefinitionControlGutterField1, "ConventionalGutterType_RoadCrossSlope");
                    BindAndShowGutterField(fieldDefinitionControlGutterField2, "ConventionalGutterType_GutterDepression");
                    
                    GutterDepressionRefresh(fieldDefinitionControlGutterField3, fieldDefinitionControlGutterField4);
                    
                break;
                    
                case GutterShapeType.Trapezoidal:
                    BindAndShowGutterField(fieldDefinitionControlGutterField1, "TrapezoidalGutterType_BottomWidth");
                    BindAndShowGutterField(fieldDefinitionControlGutterField2, "GutterShapeType_LeftSideSlope");
                    BindAndShowGutterField(fieldDefinitionControlGutterField3, "GutterShapeType_RightSideSlope");
                break;
                
                case GutterShapeType.Irregular:
                    // For the Irregular shape, no generic field is used. The channel editor is
                    // shown and redrawn, and its validations are rechecked.
                    irregularChannelEditorUserControl.Visible = true;
                    
                    irregularChannelEditorUserControl.RefreshGraph();
                    irregularChannelEditorUserControl.RefreshValidations();
                break;
                
                case GutterShapeType.Parabolic:
                    BindAndShowGutterField(fieldDefinitionControlGutterField1, "ParabolicGutterType_Height");
                    BindAndShowGutterField(fieldDefinitionControlGutterField2, "ParabolicGutterType_Width");
                break;
                
                case GutterShapeType.VShaped:
                    // For the VShaped shape, field 1 is curb cross slope, field 2 is road cross
                    // slope and field 3 is the depression toggle; fields 4 and 5 depend on that
                    // toggle.
                    BindAndShowGutterField(fieldDefinitionControlGutterField1, "VShapedGutterType_CurbCrossSlope");
                    BindAndShowGutterField(fieldDefinitionControlGutterField2, "ConventionalGutterType_RoadCrossSlope");
                    BindAndShowGutterField(fieldDefinitionControlGutterField3, "ConventionalGutterType_GutterDepression");

                    GutterDepressionRefresh(fieldDefinitionControlGutterField4, fieldDefinitionControlGutterField5);
                break;
            }

            // Runs after the fields are chosen so the group sizes match the shape just displayed.
            AdjustControlsVisually(agutterShapeType);
        }

        /// <summary>
        /// The Irregular shape needs room for the channel editor. The cross-section group grows to
        /// 400 and the roughness group moves down to y 410; other shapes use 161 and 175. Both
        /// values are scaled. For example, at a height factor of 1.25 the Irregular group is 400 ×
        /// 1.25 = 500 pixels high.
        /// </summary>
        private void AdjustControlsVisually(GutterShapeType agutterShapeType)
        {
            if (agutterShapeType == GutterShapeType.Irregular)
            {
                groupBoxRoughness.Location = AutoScalePoint(new Point(0, 410));
                groupBoxCrossSectionShape.Height = (int)(400 * AutoScaleFactor.Height);
            }
            else
            {
                groupBoxRoughness.Location = AutoScalePoint(new Point(0, 175));
                groupBoxCrossSectionShape.Height = (int)(Convert.ToInt32(161) * AutoScaleFactor.Height);
            }
        }
        /// <summary>
        /// Scales a design-time point by the form's auto-scale factor. Math.Round rounds halves to
        /// the nearest even number by default: at a factor of 1.25, y 410 becomes 512.5, which
        /// rounds to 512.
        /// </summary>
        private Point AutoScalePoint(Point pt)
        {
            int x = (int)(Math.Round(AutoScaleFactor.Width * pt.X));
            int y = (int)(Math.Round(AutoScaleFactor.Height * pt.Y));

            return new Point(x, y);
        }

        /// <summary>
        /// A null field name clears the control's binding, but the control is still made visible
        /// either way.
        /// </summary>
        private void BindAndShowGutterField(FieldDefinitionControl afieldDefinitionControl, string astrFieldName)
        {
            if (astrFieldName != null)
            {
                afieldDefinitionControl.FieldDefinition = CatalogGutterEditorFormModel.CatalogGutterElementEditorModel.BindingFieldDefinitionNamed(astrFieldName);
            }
            else
            {
                afieldDefinitionControl.FieldDefinition = null;
            }

            afieldDefinitionControl.Visible = true;
        }


        /// <summary>
        /// Hides all shape-specific controls without clearing their bindings; DisplayControl
        /// rebinds the ones it shows.
        /// </summary>
        private void HideGutterFields()
        {
            fieldDefinitionControlGutterField1.Visible = false;
            fieldDefinitionControlGutterField2.Visible = false;
            fieldDefinitionControlGutterField3.Visible = false;
            fieldDefinitionControlGutterField4.Visible = false;
            fieldDefinitionControlGutterField5.Visible = false;
            irregularChannelEditorUserControl.Visible = false;
        }


        /// <summary>
        /// Refreshes the five roughness controls. Their bindings are fixed in InitializeBindings,
        /// so no rebinding is needed here.
        /// </summary>
        private void RefreshRoughnessFields()
        {
            fieldDefinitionControlHazenWilliamsC.RefreshControls();
            fieldDefinitionControlKuttersN.RefreshControls();
            fieldDefinitionControlManningsN.RefreshControls();
            fieldDefinitionControlMaterial.RefreshControls();
            fieldDefinitionControlDarcyWeisbachE.RefreshControls();
        }
        #endregion
    }
}
