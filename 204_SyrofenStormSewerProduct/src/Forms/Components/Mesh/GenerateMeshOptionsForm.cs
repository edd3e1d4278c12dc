/*
 * Edits mesh generation options held by the form model's MeshGenerationEditorModel by binding each
 * FieldDefinitionControl to a field definition looked up by name. InitializeBindings connects the
 * controls and subscribes to the scalable terrain flag, and RefreshBoundControls re-reads every
 * control and enables the terrain file path and boundary controls only while that flag is true.
 * The two browse handlers write a chosen .shp path straight into MeshGenOptions and then refresh
 * the control that shows it. The Generate button checks resolution, bounds file and Manning's n,
 * and keeps the dialog open with a warning when a check fails. Handlers attached in
 * InitializeBindings and InitializeEvents are detached in DisposeEvents.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.Application.Components.Mesh;
using Syrofen.StormSewerProduct.Support.Network;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;

namespace Syrofen.StormSewerProduct.Forms.Components.Mesh
{
    public partial class GenerateMeshOptionsForm : SyrofenForm
    {
        #region Constructor

        /// <summary>
        /// Empty construct required by .NET environment.  Not for use.
        /// </summary>
        public GenerateMeshOptionsForm()
        {
            // Builds the designer controls only; unlike the main constructor, it passes no form
            // model to the base and sets up no help button.
            InitializeComponent();
        }

        /// <summary>
        /// Main constructor for dialog.
        /// </summary>
        public GenerateMeshOptionsForm(
            Syrofen.Framework.Application.SyrofenFormModel amodel) : base(amodel) {
            InitializeComponent();
            // Has to follow InitializeComponent, because buttonHelp is created there and would
            // still be null before it.
            InitializeHelpEx(buttonHelp, "00420");
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Refresh all controls on the form.
        /// </summary>
        public void RefreshControls() {
            // RefreshBoundControls ignores its sender and arguments, so passing this and
            // EventArgs.Empty is enough.
            RefreshBoundControls(this, EventArgs.Empty);
        }

        /// <summary>
        /// Initializes the controls visually.
        /// </summary>
        protected override void InitializeVisually() {
            base.InitializeVisually();

            // The resource manager returns an object, so the cast to Icon throws if the "mesh2d16"
            // entry holds another type.
            this.Icon = (Icon)GraphicResourceManager.Current["mesh2d16"];
        }

        /// <summary>
        /// Initializes the bindings.
        /// </summary>
        protected override void InitializeBindings() {
            // Each lookup is cast with as, so a result that is not an IBindingFieldDefinition
            // leaves the control with a null definition rather than throwing here.
            fdcBoundsArea.FieldDefinition = MeshGenerationOptionsFormModel.MeshGenerationEditorModel.FieldDefinitionNamed(
                "MeshBoundsArea_PolygonShpFile") as IBindingFieldDefinition;
            fdcInactiveAreas.FieldDefinition = MeshGenerationOptionsFormModel.MeshGenerationEditorModel.FieldDefinitionNamed(
                "InactiveArea_PolygonShpFile") as IBindingFieldDefinition;
            fdcMeshType.FieldDefinition = MeshGenerationOptionsFormModel.MeshGenerationEditorModel.FieldDefinitionNamed(
                "MeshType") as IBindingFieldDefinition;
            fdcMeshResolution.FieldDefinition = MeshGenerationOptionsFormModel.MeshGenerationEditorModel.FieldDefinitionNamed(
                "MeshResolutionFt") as IBindingFieldDefinition;
            fdcScaleFactor.FieldDefinition = MeshGenerationOptionsFormModel.MeshGenerationEditorModel.FieldDefinitionNamed(
                "ScaleFactor") as IBindingFieldDefinition;
            fdcGlobalRainfall.FieldDefinition = MeshGenerationOptionsFormModel.MeshGenerationEditorModel.FieldDefinitionNamed(
                "UseGlobalRainfall") as IBindingFieldDefinition;
            fdcManningsN.FieldDefinition = MeshGenerationOptionsFormModel.MeshGenerationEditorModel.FieldDefinitionNamed(
                "GlobalManningsN") as IBindingFieldDefinition;
            // The ValueSet subscription right after this assignment makes any change to the flag
            // re-run RefreshBoundControls, so the dependent controls follow it; the cast to
            // FieldDefinitionBase throws if the definition is of another type.
            fdcUseScalableMeshTerrain.FieldDefinition = MeshGenerationOptionsFormModel.MeshGenerationEditorModel.FieldDefinitionNamed(
                "UseScalableMeshTerrain") as IBindingFieldDefinition;
            ((FieldDefinitionBase)fdcUseScalableMeshTerrain.FieldDefinition).ValueSet += new EventHandler(UseScalableMesh_ValueSet);
            fdcScalableMeshFilePath.FieldDefinition = MeshGenerationOptionsFormModel.MeshGenerationEditorModel.FieldDefinitionNamed(
                "ScalableMeshFilePath") as IBindingFieldDefinition;
            fdcShowScalableMeshBoundary.FieldDefinition = MeshGenerationOptionsFormModel.MeshGenerationEditorModel.FieldDefinitionNamed(
                "ShowScalableMeshBoundary") as IBindingFieldDefinition;

            // Disable FilePath if not using Scalable Terrain
            if (!(bool)fdcUseScalableMeshTerrain.FieldDefinition.Value){
                // The unboxing cast needs Value to be a boxed bool; when it is true nothing is
                // changed here and the designer's enabled state stays.
                fdcScalableMeshFilePath.Enabled = false;
                fdcShowScalableMeshBoundary.Enabled = false;
            }
        }

        /// <summary>
        /// Initializes the events.
        /// </summary>
        protected override void InitializeEvents() {
            // The Closing handler has an empty body, so it never cancels a close.
            this.Closing += new System.ComponentModel.CancelEventHandler(MeshGenerationOptionsForm_Closing);
            // A format change on the editor model refreshes every bound control so values
            // redisplay in the new format.
            MeshGenerationOptionsFormModel.MeshGenerationEditorModel.FormatChanged += new FormatChangeHandler(MeshGenerationEditorModel_FormatChanged);
            // The Generate button is wired in code, not in InitializeComponent, and DisposeEvents
            // removes it again.
            buttonGenerateMesh.Click += new EventHandler(buttonOK_Click);
            buttonCancel.Click += new EventHandler(buttonCancel_Click);
        }

        void MeshGenerationEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea) {
            RefreshBoundControls(aobject, afea);
        }

        /// <summary>
        /// Raised after the flag's value is stored, so the refresh reads the new value when it
        /// recomputes the enabled state.
        /// </summary>
        void UseScalableMesh_ValueSet(object sender, EventArgs e){
            RefreshBoundControls(this, EventArgs.Empty);
        }

        /// <summary>
        /// Initializes the system strings.
        /// </summary>
        protected override void InitializeText() {
            this.Text = TextManager.Current["MeshGenerationOptionsFormTitle"];

            // Button captions are looked up by each control's Name, so renaming a button also
            // changes its text key.
            buttonGenerateMesh.Text = TextManager.Current[buttonGenerateMesh.Name];
            buttonCancel.Text = TextManager.Current[buttonCancel.Name];
            buttonHelp.Text = TextManager.Current[buttonHelp.Name];

            // Lets tooltips show even when the form is not the active window.
            toolTip.ShowAlways = true;
        }

        /// <summary>
        /// Detaches the event handlers.
        /// </summary>
        protected override void DisposeEvents() {
            base.DisposeEvents();

            // Removing with a new delegate instance works because delegates compare equal by
            // target and method, so this undoes the subscriptions made at setup.
            MeshGenerationOptionsFormModel.MeshGenerationEditorModel.FormatChanged -= new FormatChangeHandler(MeshGenerationEditorModel_FormatChanged);
            ((FieldDefinitionBase)fdcUseScalableMeshTerrain.FieldDefinition).ValueSet -= new EventHandler(UseScalableMesh_ValueSet);

            buttonGenerateMesh.Click -= new EventHandler(buttonOK_Click);
            buttonCancel.Click -= new EventHandler(buttonCancel_Click);
        }

        /// <summary>
        /// Handles the load event of each control that binds to a data model.
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, EventArgs aea) {
            // The order is deliberate: the enabled state of the three scalable terrain controls is
            // set before they are refreshed, so they redraw in their current state.
            fdcBoundsArea.RefreshControls();
            fdcInactiveAreas.RefreshControls();
            fdcMeshType.RefreshControls();
            fdcMeshResolution.RefreshControls();
            fdcScaleFactor.RefreshControls();
            fdcGlobalRainfall.RefreshControls();
            fdcManningsN.RefreshControls();

            // Disable FilePath if not using Scalable Terrain
            if ((bool)fdcUseScalableMeshTerrain.FieldDefinition.Value){
                // The path and the boundary toggle both follow the flag, enabling together on true
                // and disabling together on false.
                fdcScalableMeshFilePath.Enabled = true;
                fdcShowScalableMeshBoundary.Enabled = true;
            }
            else{
                fdcScalableMeshFilePath.Enabled = false;
                fdcShowScalableMeshBoundary.Enabled = false;
            }

            fdcUseScalableMeshTerrain.RefreshControls();
            fdcScalableMeshFilePath.RefreshControls();
            fdcShowScalableMeshBoundary.RefreshControls();
        }
        #endregion

         /// <summary>
         /// Return the View Model of this Form.  Used for faster code access.
         /// </summary>
        private MeshGenerationOptionsFormModel MeshGenerationOptionsFormModel {
            // Casts the base FormModel on every access; a form model of any other type throws
            // InvalidCastException here.
            get { return (MeshGenerationOptionsFormModel)FormModel; }
        }

        private void buttonBrowseBounds_Click(object sender, EventArgs e)
        {
            // Requires an existing .shp file and path; the filter label comes from the "shpFiles"
            // text and the pattern is fixed.
            ProjectWiseFacade.OpenFileWrapper fileWrapper = new ProjectWiseFacade.OpenFileWrapper();
            fileWrapper.AddExtension = true;
            fileWrapper.CheckFileExists = true;
            fileWrapper.CheckPathExists = true;
            fileWrapper.Filter = TextManager.Current["shpFiles"] + " (*.shp)|*.shp";
            fileWrapper.RestoreDirectory = true;
            fileWrapper.Title = TextManager.Current["meshBoundsPolygonBrowseDialogTitle"];

            // Only on OK is the path written, directly into MeshGenOptions rather than through the
            // field definition, which is why fdcBoundsArea must be refreshed by hand to show it.
            if (fileWrapper.ShowPrompt(this, false) == DialogResult.OK)
            {
                MeshGenerationOptions meshGenOptions = MeshGenerationOptionsFormModel.MeshGenerationEditorModel.MeshGenOptions;
                meshGenOptions.MeshBoundsArea_PolygonShpFile = fileWrapper.FileProxy.ToString();
                fdcBoundsArea.RefreshControls();
            }

            // The wrapper is disposed whether the prompt returned OK or not.
            fileWrapper.Dispose();
            fileWrapper = null;
        }

        /// <summary>
        /// Same flow as the bounds browse, but it stores InactiveArea_PolygonShpFile, which the
        /// Generate check does not validate.
        /// </summary>
        private void buttonBrowseInactive_Click(object sender, EventArgs e)
        {
            ProjectWiseFacade.OpenFileWrapper fileWrapper = new ProjectWiseFacade.OpenFileWrapper();
            fileWrapper.AddExtension = true;
            fileWrapper.CheckFileExists = true;
            fileWrapper.CheckPathExists = true;
            fileWrapper.Filter = TextManager.Current["shpFiles"] + " (*.shp)|*.shp";
            fileWrapper.RestoreDirectory = true;
            fileWrapper.Title = TextManager.Current["inactiveAreasPolygonBrowseDialogTitle"];

            if (fileWrapper.ShowPrompt(this, false) == DialogResult.OK)
            {
                MeshGenerationOptions meshGenOptions = MeshGenerationOptionsFormModel.MeshGenerationEditorModel.MeshGenOptions;
                meshGenOptions.InactiveArea_PolygonShpFile = fileWrapper.FileProxy.ToString();
                fdcInactiveAreas.RefreshControls();
            }

            fileWrapper.Dispose();
            fileWrapper = null;

        }

        /// <summary>
        /// Event handler to satisfy button.Click event.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e) {
            // Setting DialogResult on a modal form closes it once the handler returns, so on
            // failure it is set back to None below to keep the dialog open.
            DialogResult = DialogResult.OK;

            bool bError = false;
            string ErrorTxt = string.Empty;

            MeshGenerationOptions meshGenOptions = MeshGenerationOptionsFormModel.MeshGenerationEditorModel.MeshGenOptions;
            // Each failing check overwrites ErrorTxt, so only the last failure is shown; for
            // example a resolution of 0.5 and a Manning's n of 0 give only the Manning's n
            // message.
            if (meshGenOptions.MeshResolutionFt < 1)
            {
                ErrorTxt = TextManager.Current["MeshGenerationOptions.MeshResolutionInvalid"];
            }
            // A null or empty path fails; the file's existence is not checked here.
            if (string.IsNullOrEmpty(meshGenOptions.MeshBoundsArea_PolygonShpFile))
            {
                ErrorTxt = TextManager.Current["MeshGenerationOptions.BoundsAreaInvalid"];
            }
            // Zero or negative values fail, so 0 is rejected while 0.013 passes.
            if (meshGenOptions.GlobalManningsN <= 0)
            {
                ErrorTxt = TextManager.Current["MeshGenerationOptions.ManningsNInvalid"];
            }
            // Validation Failed.
            if (!string.IsNullOrEmpty(ErrorTxt))
            {
                // The warning uses the application label from the form model as its caption.
                MessageBoxLibrary.ShowWarning(this, ErrorTxt, MeshGenerationOptionsFormModel.ApplicationDescription.Label);

                // Abort User from closing form.
                DialogResult = DialogResult.None;
                bError = true;
            }
            if (!bError)
            {
                // Closes with DialogResult still OK, which the caller reads as permission to
                // generate.
                Close();
            }
        }

        /// <summary>
        /// Event handler to satisfy button.Click event.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e) {
            // Also set by the designer on buttonCancel, so the result is Cancel by either path.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void MeshGenerationOptionsForm_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
        }

        private void groupBoxBounds_Enter(object sender, EventArgs e)
        {

        }

        private void fdcBoundsArea_Load(object sender, EventArgs e)
        {

        }

        private void fdcInactiveAreas_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Wired to fdcGlobalRainfall.Load in InitializeComponent, despite its name.
        /// </summary>
        private void fdcRoughnessDefType_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Wired to fdcManningsN.Load in InitializeComponent.
        /// </summary>
        private void fieldDefinitionControl1_Load(object sender, EventArgs e)
        {

        }
        #region Effectively the .NET Designer code.

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            // Managed components, including the tooltip held by the container, are released only
            // on an explicit dispose.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		#region Windows Form Designer generated code

		/// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenerateMeshOptionsForm));
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.fdcMeshResolution = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcInactiveAreas = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcMeshType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcBoundsArea = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.buttonGenerateMesh = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.fdcScaleFactor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcGlobalRainfall = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcManningsN = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.groupBoxBounds = new System.Windows.Forms.GroupBox();
			this.groupBoxOptions = new System.Windows.Forms.GroupBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.fdcUseScalableMeshTerrain = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcScalableMeshFilePath = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcShowScalableMeshBoundary = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.groupBoxBounds.SuspendLayout();
			this.groupBoxOptions.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// fdcMeshResolution
			// 
			this.fdcMeshResolution.ControlWidthPercent = 65;
			this.fdcMeshResolution.FieldDefinition = null;
			this.fdcMeshResolution.FieldDefinitionName = null;
			this.fdcMeshResolution.InputBackColor = System.Drawing.Color.Empty;
			this.fdcMeshResolution.LabelWidthPercent = 35;
			resources.ApplyResources(this.fdcMeshResolution, "fdcMeshResolution");
			this.fdcMeshResolution.ManualSizing = true;
			this.fdcMeshResolution.Name = "fdcMeshResolution";
			this.fdcMeshResolution.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcMeshResolution, ((bool)(resources.GetObject("fdcMeshResolution.ShowHelp"))));
			this.fdcMeshResolution.SupportsTooltips = false;
			this.fdcMeshResolution.TooltipAutoPopDelay = 0;
			this.fdcMeshResolution.UnitWidth = 48;
			this.fdcMeshResolution.UseDropdownButton = false;
			this.fdcMeshResolution.UseExtraEditButton2 = false;
			// 
			// fdcInactiveAreas
			// 
			this.fdcInactiveAreas.ControlWidthPercent = 65;
			this.fdcInactiveAreas.FieldDefinition = null;
			this.fdcInactiveAreas.FieldDefinitionName = null;
			this.fdcInactiveAreas.InputBackColor = System.Drawing.Color.Empty;
			this.fdcInactiveAreas.LabelWidthPercent = 35;
			resources.ApplyResources(this.fdcInactiveAreas, "fdcInactiveAreas");
			this.fdcInactiveAreas.ManualSizing = true;
			this.fdcInactiveAreas.Name = "fdcInactiveAreas";
			this.fdcInactiveAreas.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcInactiveAreas, ((bool)(resources.GetObject("fdcInactiveAreas.ShowHelp"))));
			this.fdcInactiveAreas.SupportsTooltips = false;
			this.fdcInactiveAreas.TooltipAutoPopDelay = 0;
			this.fdcInactiveAreas.UnitWidth = 48;
			this.fdcInactiveAreas.UseDropdownButton = false;
			this.fdcInactiveAreas.UseExtraEditButton2 = false;
			this.fdcInactiveAreas.Load += new System.EventHandler(this.fdcInactiveAreas_Load);
			// 
			// fdcMeshType
			// 
			this.fdcMeshType.ControlWidthPercent = 65;
			this.fdcMeshType.FieldDefinition = null;
			this.fdcMeshType.FieldDefinitionName = null;
			this.fdcMeshType.InputBackColor = System.Drawing.Color.Empty;
			this.fdcMeshType.LabelWidthPercent = 35;
			resources.ApplyResources(this.fdcMeshType, "fdcMeshType");
			this.fdcMeshType.ManualSizing = true;
			this.fdcMeshType.Name = "fdcMeshType";
			this.fdcMeshType.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcMeshType, ((bool)(resources.GetObject("fdcMeshType.ShowHelp"))));
			this.fdcMeshType.SupportsTooltips = false;
			this.fdcMeshType.TooltipAutoPopDelay = 0;
			this.fdcMeshType.UnitWidth = 48;
			this.fdcMeshType.UseDropdownButton = false;
			this.fdcMeshType.UseExtraEditButton2 = false;
			// 
			// fdcBoundsArea
			// 
			this.fdcBoundsArea.ControlWidthPercent = 65;
			this.fdcBoundsArea.FieldDefinition = null;
			this.fdcBoundsArea.FieldDefinitionName = null;
			this.fdcBoundsArea.InputBackColor = System.Drawing.Color.Empty;
			this.fdcBoundsArea.LabelWidthPercent = 35;
			resources.ApplyResources(this.fdcBoundsArea, "fdcBoundsArea");
			this.fdcBoundsArea.ManualSizing = true;
			this.fdcBoundsArea.Name = "fdcBoundsArea";
			this.fdcBoundsArea.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcBoundsArea, ((bool)(resources.GetObject("fdcBoundsArea.ShowHelp"))));
			this.fdcBoundsArea.SupportsTooltips = false;
			this.fdcBoundsArea.TooltipAutoPopDelay = 0;
			this.fdcBoundsArea.UnitWidth = 48;
			this.fdcBoundsArea.UseDropdownButton = false;
			this.fdcBoundsArea.UseExtraEditButton2 = false;
			this.fdcBoundsArea.Load += new System.EventHandler(this.fdcBoundsArea_Load);
			// 
			// buttonGenerateMesh
			// 
			resources.ApplyResources(this.buttonGenerateMesh, "buttonGenerateMesh");
			this.buttonGenerateMesh.Name = "buttonGenerateMesh";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonGenerateMesh, ((bool)(resources.GetObject("buttonGenerateMesh.ShowHelp"))));
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
			// 
			// fdcScaleFactor
			// 
			this.fdcScaleFactor.ControlWidthPercent = 65;
			this.fdcScaleFactor.FieldDefinition = null;
			this.fdcScaleFactor.FieldDefinitionName = null;
			this.fdcScaleFactor.InputBackColor = System.Drawing.Color.Empty;
			this.fdcScaleFactor.LabelWidthPercent = 35;
			resources.ApplyResources(this.fdcScaleFactor, "fdcScaleFactor");
			this.fdcScaleFactor.ManualSizing = true;
			this.fdcScaleFactor.Name = "fdcScaleFactor";
			this.fdcScaleFactor.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcScaleFactor, ((bool)(resources.GetObject("fdcScaleFactor.ShowHelp"))));
			this.fdcScaleFactor.SupportsTooltips = false;
			this.fdcScaleFactor.TooltipAutoPopDelay = 0;
			this.fdcScaleFactor.UnitWidth = 48;
			this.fdcScaleFactor.UseDropdownButton = false;
			this.fdcScaleFactor.UseExtraEditButton2 = false;
			// 
			// fdcGlobalRainfall
			// 
			this.fdcGlobalRainfall.ControlWidthPercent = 65;
			this.fdcGlobalRainfall.FieldDefinition = null;
			this.fdcGlobalRainfall.FieldDefinitionName = null;
			this.fdcGlobalRainfall.InputBackColor = System.Drawing.Color.Empty;
			this.fdcGlobalRainfall.LabelWidthPercent = 35;
			resources.ApplyResources(this.fdcGlobalRainfall, "fdcGlobalRainfall");
			this.fdcGlobalRainfall.ManualSizing = true;
			this.fdcGlobalRainfall.Name = "fdcGlobalRainfall";
			this.fdcGlobalRainfall.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcGlobalRainfall, ((bool)(resources.GetObject("fdcGlobalRainfall.ShowHelp"))));
			this.fdcGlobalRainfall.SupportsTooltips = false;
			this.fdcGlobalRainfall.TooltipAutoPopDelay = 0;
			this.fdcGlobalRainfall.UnitWidth = 48;
			this.fdcGlobalRainfall.UseDropdownButton = false;
			this.fdcGlobalRainfall.UseExtraEditButton2 = false;
			this.fdcGlobalRainfall.Load += new System.EventHandler(this.fdcRoughnessDefType_Load);
			// 
			// fdcManningsN
			// 
			this.fdcManningsN.ControlWidthPercent = 65;
			this.fdcManningsN.FieldDefinition = null;
			this.fdcManningsN.FieldDefinitionName = null;
			this.fdcManningsN.InputBackColor = System.Drawing.Color.Empty;
			this.fdcManningsN.LabelWidthPercent = 35;
			resources.ApplyResources(this.fdcManningsN, "fdcManningsN");
			this.fdcManningsN.ManualSizing = true;
			this.fdcManningsN.Name = "fdcManningsN";
			this.fdcManningsN.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcManningsN, ((bool)(resources.GetObject("fdcManningsN.ShowHelp"))));
			this.fdcManningsN.SupportsTooltips = false;
			this.fdcManningsN.TooltipAutoPopDelay = 0;
			this.fdcManningsN.UnitWidth = 48;
			this.fdcManningsN.UseDropdownButton = false;
			this.fdcManningsN.UseExtraEditButton2 = false;
			this.fdcManningsN.Load += new System.EventHandler(this.fieldDefinitionControl1_Load);
			// 
			// groupBoxBounds
			// 
			this.groupBoxBounds.Controls.Add(this.fdcBoundsArea);
			this.groupBoxBounds.Controls.Add(this.fdcManningsN);
			this.groupBoxBounds.Controls.Add(this.fdcInactiveAreas);
			this.groupBoxBounds.Controls.Add(this.fdcGlobalRainfall);
			resources.ApplyResources(this.groupBoxBounds, "groupBoxBounds");
			this.groupBoxBounds.Name = "groupBoxBounds";
			this.groupBoxBounds.TabStop = false;
			this.groupBoxBounds.Enter += new System.EventHandler(this.groupBoxBounds_Enter);
			// 
			// groupBoxOptions
			// 
			this.groupBoxOptions.Controls.Add(this.fdcMeshType);
			this.groupBoxOptions.Controls.Add(this.fdcMeshResolution);
			this.groupBoxOptions.Controls.Add(this.fdcScaleFactor);
			resources.ApplyResources(this.groupBoxOptions, "groupBoxOptions");
			this.groupBoxOptions.Name = "groupBoxOptions";
			this.groupBoxOptions.TabStop = false;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.fdcUseScalableMeshTerrain);
			this.groupBox1.Controls.Add(this.fdcScalableMeshFilePath);
			this.groupBox1.Controls.Add(this.fdcShowScalableMeshBoundary);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.helpProviderSyrofenForm.SetShowHelp(this.groupBox1, ((bool)(resources.GetObject("groupBox1.ShowHelp"))));
			this.groupBox1.TabStop = false;
			// 
			// fdcUseScalableMeshTerrain
			// 
			this.fdcUseScalableMeshTerrain.ControlWidthPercent = 65;
			this.fdcUseScalableMeshTerrain.FieldDefinition = null;
			this.fdcUseScalableMeshTerrain.FieldDefinitionName = null;
			this.fdcUseScalableMeshTerrain.InputBackColor = System.Drawing.Color.Empty;
			this.fdcUseScalableMeshTerrain.LabelWidthPercent = 35;
			resources.ApplyResources(this.fdcUseScalableMeshTerrain, "fdcUseScalableMeshTerrain");
			this.fdcUseScalableMeshTerrain.ManualSizing = true;
			this.fdcUseScalableMeshTerrain.Name = "fdcUseScalableMeshTerrain";
			this.fdcUseScalableMeshTerrain.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcUseScalableMeshTerrain, ((bool)(resources.GetObject("fdcUseScalableMeshTerrain.ShowHelp"))));
			this.fdcUseScalableMeshTerrain.SupportsTooltips = false;
			this.fdcUseScalableMeshTerrain.TooltipAutoPopDelay = 0;
			this.fdcUseScalableMeshTerrain.UnitWidth = 48;
			this.fdcUseScalableMeshTerrain.UseDropdownButton = false;
			this.fdcUseScalableMeshTerrain.UseExtraEditButton2 = false;
			// 
			// fdcScalableMeshFilePath
			// 
			this.fdcScalableMeshFilePath.ControlWidthPercent = 65;
			this.fdcScalableMeshFilePath.FieldDefinition = null;
			this.fdcScalableMeshFilePath.FieldDefinitionName = null;
			this.fdcScalableMeshFilePath.InputBackColor = System.Drawing.Color.Empty;
			this.fdcScalableMeshFilePath.LabelWidthPercent = 35;
			resources.ApplyResources(this.fdcScalableMeshFilePath, "fdcScalableMeshFilePath");
			this.fdcScalableMeshFilePath.ManualSizing = true;
			this.fdcScalableMeshFilePath.Name = "fdcScalableMeshFilePath";
			this.fdcScalableMeshFilePath.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcScalableMeshFilePath, ((bool)(resources.GetObject("fdcScalableMeshFilePath.ShowHelp"))));
			this.fdcScalableMeshFilePath.SupportsTooltips = false;
			this.fdcScalableMeshFilePath.TooltipAutoPopDelay = 0;
			this.fdcScalableMeshFilePath.UnitWidth = 48;
			this.fdcScalableMeshFilePath.UseDropdownButton = false;
			this.fdcScalableMeshFilePath.UseExtraEditButton2 = false;
			// 
			// fdcShowScalableMeshBoundary
			// 
			this.fdcShowScalableMeshBoundary.ControlWidthPercent = 65;
			this.fdcShowScalableMeshBoundary.FieldDefinition = null;
			this.fdcShowScalableMeshBoundary.FieldDefinitionName = null;
			this.fdcShowScalableMeshBoundary.InputBackColor = System.Drawing.Color.Empty;
			this.fdcShowScalableMeshBoundary.LabelWidthPercent = 35;
			resources.ApplyResources(this.fdcShowScalableMeshBoundary, "fdcShowScalableMeshBoundary");
			this.fdcShowScalableMeshBoundary.ManualSizing = true;
			this.fdcShowScalableMeshBoundary.Name = "fdcShowScalableMeshBoundary";
			this.fdcShowScalableMeshBoundary.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcShowScalableMeshBoundary, ((bool)(resources.GetObject("fdcShowScalableMeshBoundary.ShowHelp"))));
			this.fdcShowScalableMeshBoundary.SupportsTooltips = false;
			this.fdcShowScalableMeshBoundary.TooltipAutoPopDelay = 0;
			this.fdcShowScalableMeshBoundary.UnitWidth = 48;
			this.fdcShowScalableMeshBoundary.UseDropdownButton = false;
			this.fdcShowScalableMeshBoundary.UseExtraEditButton2 = false;
			// 
			// GenerateMeshOptionsForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.groupBoxOptions);
			this.Controls.Add(this.groupBoxBounds);
			this.Controls.Add(this.buttonGenerateMesh);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonHelp);
			this.Name = "GenerateMeshOptionsForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.groupBoxBounds.ResumeLayout(false);
			this.groupBoxOptions.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

        }

		#endregion

		#region Windows Form Variables and Controls


		/// <summary>
		/// Owns the tooltip created in InitializeComponent and is disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button buttonGenerateMesh;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonHelp;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcMeshType;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcBoundsArea;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcInactiveAreas;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcMeshResolution;
		/// <summary>
		/// Set to show always in InitializeText.
		/// </summary>
		private System.Windows.Forms.ToolTip toolTip;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcScaleFactor;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGlobalRainfall;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcManningsN;

		#endregion

		private System.Windows.Forms.GroupBox groupBoxBounds;
		private System.Windows.Forms.GroupBox groupBoxOptions;

        #endregion

        /// <summary>
        /// Holds the three scalable terrain controls, added in InitializeComponent.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// Its boolean Value decides whether fdcScalableMeshFilePath and
        /// fdcShowScalableMeshBoundary are enabled, both at binding time and on every refresh.
        /// </summary>
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcUseScalableMeshTerrain;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcScalableMeshFilePath;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcShowScalableMeshBoundary;
    }
}
