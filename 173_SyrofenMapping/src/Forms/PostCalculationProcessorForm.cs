/*
 * Hosts a dialog for post-calculation settings, with eight field controls bound by name to field
 * definitions of a single-element editor model that it reaches through its form model. The
 * constructor builds the controls, wires help and starts the model with Begin, and the Closed
 * handler ends it with End after the base handler runs. Model events open a UDX manager or a
 * scenario selector, and the element-ID field's Select command opens a second form while this one
 * is disabled. Any model change ends in RefreshBoundControls, and the form hides itself while a
 * compute-model lock is held.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Application;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Forms
{
   public class PostCalculationProcessorForm: SyrofenForm
   {
      /// <summary>
      /// Builds the controls only: no form model is passed and Begin is never called, so the
      /// model-typed properties have nothing to read.
      /// </summary>
      public PostCalculationProcessorForm()
      {
         InitializeComponent();
      }

      //FormMarker:PostCalculationProcessorForm ContructorMarker
      public PostCalculationProcessorForm(PostCalculationProcessorFormModel formModel)
         :
            base(formModel)
      {
         InitializeComponent();
         InitializeHelpEx(buttonHelp, FormModel.HelpId);
         // Begin runs last, after the controls and help exist; the Closed handler pairs it with
         // End.
         FormModel.Begin();
      }

      #region Overrides

      protected override void Dispose(Boolean disposing)
      {
         // The components container is disposed only when disposing managed state and only if it
         // was ever created.
         if (disposing && (components != null))
         {
            components.Dispose();
         }

         base.Dispose(disposing);
      }

      //FormMarker:PostCalculationProcessorForm InitializeTextMarker
      protected override void InitializeText()
      {}

      protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
      {
         try
         {
            base.SyrofenForm_Closing(sender, e);
         }
         finally
         {
            // The finally block re-enables the model's owner window even if the base closing
            // handler throws.
            FormLibrary.EnableOwnerWindow(PostCalculationProcessorFormModel.OwnerWindow);
         }
      }

      protected override void SyrofenForm_Closed(object sender, EventArgs e)
      {
         base.SyrofenForm_Closed(sender, e);
         // End runs after the base Closed handler, so the model stays active through base cleanup.
         FormModel.End();
      }

      //FormMarker:PostCalculationProcessorForm InitializeEventsMarker
      protected override void InitializeEvents()
      {
         // Each subscription here has a matching removal in DisposeEvents; a handler added here
         // without one would stay attached to the models after the form is gone.
         PostCalculationProcessorSingleElementEditorModel.ItemsChanged += PostCalculationProcessorSingleElementEditorModel_ItemsChanged;

         PostCalculationProcessorFormModel.ShowUDXManager += OpenUDXManager;
         PostCalculationProcessorFormModel.ShowScenarioSelector += OpenScenarioSelector;
      }

      //FormMarker:PostCalculationProcessorForm DisposeEventsMarker
      protected override void DisposeEvents()
      {
         PostCalculationProcessorSingleElementEditorModel.ItemsChanged -= PostCalculationProcessorSingleElementEditorModel_ItemsChanged;

         PostCalculationProcessorFormModel.ShowUDXManager -= OpenUDXManager;
         PostCalculationProcessorFormModel.ShowScenarioSelector -= OpenScenarioSelector;
      }

      //FormMarker:PostCalculationProcessorForm InitializeBindingsMarker
      protected override void InitializeBindings()
      {
         // Each lookup is by a string name that must match a field definition the editor model
         // exposes.
         fdcScenarios.FieldDefinition = PostCalculationProcessorSingleElementEditorModel.BindingFieldDefinitionNamed("ScenarioID");
         fdcStartTime.FieldDefinition = PostCalculationProcessorSingleElementEditorModel.BindingFieldDefinitionNamed("StartTime");
         fdcStopTime.FieldDefinition = PostCalculationProcessorSingleElementEditorModel.BindingFieldDefinitionNamed("StopTime");
         fdcStatisticType.FieldDefinition = PostCalculationProcessorSingleElementEditorModel.BindingFieldDefinitionNamed("StatisticType");
         fdcInputField.FieldDefinition = PostCalculationProcessorSingleElementEditorModel.BindingFieldDefinitionNamed("InputFieldIndex");
         fdcOutputField.FieldDefinition = PostCalculationProcessorSingleElementEditorModel.BindingFieldDefinitionNamed("OutputFieldIndex");
         fdcOperation.FieldDefinition = PostCalculationProcessorSingleElementEditorModel.BindingFieldDefinitionNamed("Operation");

         IBindingFieldDefinition elementIDsFieldDefinition = PostCalculationProcessorSingleElementEditorModel.BindingFieldDefinitionNamed("ElementIDs");
         // The field definition object comes from the editor model and can outlive this form, so
         // any Select command left by an earlier form is cleared and added again for this form;
         // reopening the dialog would otherwise stack duplicate Select commands.
         elementIDsFieldDefinition.ExtraEditCommands.Clear();
         elementIDsFieldDefinition.ExtraEditCommands.Add(new CommandItem(TextManager.Current["Select"], new SimpleCommand(EditElementIDs)));
         ((CommandItem)elementIDsFieldDefinition.ExtraEditCommands[0]).EnabledDelegate = () => true;
         fdcElementIDs.FieldDefinition = elementIDsFieldDefinition;

         // The extra edit button is forced on here and again after each refresh in
         // RefreshBoundControls.
         fdcElementIDs.ExtraEditButton.Enabled = true;
      }

      //FormMarker:PostCalculationProcessorForm InitializeVisuallyMarker
      protected override void InitializeVisually()
      { }

      //FormMarker:PostCalculationProcessorForm RefreshBoundControlsMarker
      protected override void RefreshBoundControls(object aoSender, EventArgs aea)
      {
         // Re-reads all eight bound controls from the model; the scenario, element and item-change
         // handlers call this after changing model state.
         fdcScenarios.RefreshControls();
         fdcStartTime.RefreshControls();
         fdcStopTime.RefreshControls();
         fdcStatisticType.RefreshControls();
         fdcInputField.RefreshControls();
         fdcOutputField.RefreshControls();
         fdcOperation.RefreshControls();
         fdcElementIDs.RefreshControls();
         // Re-enables the Select button after the element-ID control has refreshed.
         fdcElementIDs.ExtraEditButton.Enabled = true;
      }

      #endregion // Overrides


      #region Event Handlers
      
      private void buttonClose_Click(object sender, System.EventArgs e)
      {
         // DialogResult is set before Ok and Close, so it is already OK when the closing handlers
         // run.
         DialogResult = DialogResult.OK;
         FormModel.Ok();
         Close();
      }

      private void buttonCalculate_Click(object sender, System.EventArgs e)
      {
         // The form itself goes to the model with the calculate request.
         PostCalculationProcessorFormModel.CalculateAndStoreResults(this);
      }

      protected override void SyrofenForm_Load(object sender, EventArgs e)
      {
         base.SyrofenForm_Load(sender, e);
      } 

      #endregion // Event Handlers

      #region Private Methods

      protected override void HandleApplicationLock(
         object         sender,
         ApplicationLockEventArgs e)
      {
         // Only a ComputeModel lock hides the form; other lock types go straight to the base
         // handler.
         if (e.ApplicationLockType == ApplicationLockType.ComputeModel)
         {
            Hide();
         }

         base.HandleApplicationLock(sender, e);
      }

      protected override void HandleApplicationUnlock(
         object         sender,
         ApplicationLockEventArgs e)
      {
         // Mirrors the lock handler: only a ComputeModel unlock shows the form again.
         if (e.ApplicationLockType == ApplicationLockType.ComputeModel)
         {
            Show();
         }

         base.HandleApplicationUnlock(sender, e);
      }


      //FormMarker:PostCalculationProcessorForm SupportingCodeMarker

      private const int COMBO_BOX_WIDTH_ADJUSTMENT = 30;

      private PostCalculationProcessorFormModel PostCalculationProcessorFormModel
      {
         get
         {
            // Yields null if FormModel is some other model type.
            return FormModel as PostCalculationProcessorFormModel;
         }
      }

      PostCalculationProcessorSingleElementEditorModel PostCalculationProcessorSingleElementEditorModel
      {
         get
         {
            // The editor model is fetched through the form model on every access, so nothing is
            // cached here.
            return PostCalculationProcessorFormModel.PostCalculationProcessorSingleElementEditorModel;
         }
      }

      private void OpenUDXManager()
      {
         // Once the UDX manager call returns, the output field list is rebuilt and only the output
         // field control is refreshed.
         PostCalculationProcessorFormModel.OpenUDXManager();

         PostCalculationProcessorSingleElementEditorModel.RefreshOutputFields();
         fdcOutputField.RefreshControls();
      }

      private void OpenScenarioSelector()
      {
         var postCalculationProcessScenarioSelectorFormModel =
            PostCalculationProcessorFormModel.NewPostCalculationProcessScenarioSelectorFormModel();

         using (var postCalculationProcessScenarioSelectorForm =
            new PostCalculationProcessScenarioSelectorForm(postCalculationProcessScenarioSelectorFormModel))
         {
            // Model state changes only on OK; on cancel, the selector's model is dropped with the
            // form.
            if (postCalculationProcessScenarioSelectorForm.ShowDialog(this, false) == DialogResult.OK)
            {
               // Steps run in a fixed order: store the checked scenarios, derive the active
               // scenario ID, reset time steps and fields, reset the start and stop times, then
               // refresh every control.
               PostCalculationProcessorSingleElementEditorModel.UpdateSelectedScenarios(
                  postCalculationProcessScenarioSelectorFormModel.ScenarioTreeModel.GetCheckedScenarios().ToArray());

               PostCalculationProcessorFormModel.UpdateActiveScenarioID();
               PostCalculationProcessorSingleElementEditorModel.ResetTimeStepsAndFields();
               PostCalculationProcessorFormModel.ResetSelectedStartAndStopTimes();

               RefreshBoundControls(this, EventArgs.Empty);
            }
         }
      }

      /// <summary>
      /// Opens the element selection form without blocking. This form stays disabled until that
      /// form closes, and then it is re-enabled and refreshed.
      /// </summary>
      private void EditElementIDs()
      {
         var postCalculationProcessorSelectedElementsFormModel =
            PostCalculationProcessorFormModel.NewPostCalculationProcessorSelectedElementsFormModel();

         var postCalculationProcessorSelectedElementsForm =
            new PostCalculationProcessorSelectedElementsForm(postCalculationProcessorSelectedElementsFormModel);

         FormLibrary.DisableOwnerWindow(this);

         // The handler re-enables this form before refreshing, so the controls are usable when
         // their new values appear.
         postCalculationProcessorSelectedElementsForm.FormClosed += (s, e) =>
         {
            FormLibrary.EnableOwnerWindow(this);
            RefreshBoundControls(this, EventArgs.Empty);
         };

         FormLibrary.Show(postCalculationProcessorSelectedElementsForm, this);
      }

      private void PostCalculationProcessorSingleElementEditorModel_ItemsChanged(
         object              aobject, 
         ItemsChangedEventArgs e)
      {
         // Removing items can drop the active scenario, so its ID is derived again and the time
         // steps and fields are reset; other change types only refresh.
         if (e.ItemChangeType == ItemChangeType.ItemsRemoved)
         {
            PostCalculationProcessorFormModel.UpdateActiveScenarioID();

            PostCalculationProcessorSingleElementEditorModel.ResetTimeStepsAndFields();
         }

         RefreshBoundControls(this, EventArgs.Empty);
      } 

      #endregion //Private Methods

      #region Windows Form Designer generated code

      private GroupHeaderUserControl groupHeader;
      private FieldDefinitionControl fdcStartTime;
      private FieldDefinitionControl fdcStopTime;
      private FieldDefinitionControl fdcStatisticType;
      private FieldDefinitionControl fdcInputField;
      private FieldDefinitionControl fdcOutputField;
      private FieldDefinitionControl fdcOperation;
      private Button buttonHelp;
      private Button buttonClose;
      private Button buttonCalculate;
      private FieldDefinitionControl fdcScenarios;
      private FieldDefinitionControl fdcElementIDs;
      private IContainer components;

      /// <summary>
      /// Sets layout and text from the form's resources. Every FieldDefinition starts null here and
      /// is assigned in InitializeBindings, and only the Close and Calculate buttons get click
      /// handlers here.
      /// </summary>
      private void InitializeComponent()
      {
         ComponentResourceManager resources = new ComponentResourceManager(typeof(PostCalculationProcessorForm));
         this.fdcStartTime = new FieldDefinitionControl();
         this.fdcStopTime = new FieldDefinitionControl();
         this.fdcStatisticType = new FieldDefinitionControl();
         this.fdcInputField = new FieldDefinitionControl();
         this.fdcOutputField = new FieldDefinitionControl();
         this.fdcOperation = new FieldDefinitionControl();
         this.buttonHelp = new Button();
         this.buttonClose = new Button();
         this.buttonCalculate = new Button();
         this.fdcScenarios = new FieldDefinitionControl();
         this.fdcElementIDs = new FieldDefinitionControl();
         this.groupHeader = new GroupHeaderUserControl();
         this.SuspendLayout();
         // 
         // fdcStartTime
         // 
         this.fdcStartTime.ControlWidthPercent = 62;
         this.fdcStartTime.ExpandInputControlOverUnitLabel = true;
         this.fdcStartTime.FieldDefinition = null;
         this.fdcStartTime.FieldDefinitionName = null;
         this.fdcStartTime.InputBackColor = Color.Empty;
         this.fdcStartTime.LabelWidthPercent = 38;
         resources.ApplyResources(this.fdcStartTime, "fdcStartTime");
         this.fdcStartTime.ManualSizing = true;
         ((Control)this.fdcStartTime).Name = "fdcStartTime";
         this.fdcStartTime.ReadOnlyDelegate = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.fdcStartTime, ((bool)(resources.GetObject("fdcStartTime.ShowHelp"))));
         this.fdcStartTime.StandardCheckBox = false;
         this.fdcStartTime.SupportsTooltips = false;
         this.fdcStartTime.TooltipAutoPopDelay = 0;
         this.fdcStartTime.UnitsContextMenu = false;
         this.fdcStartTime.UnitWidth = 0;
         this.fdcStartTime.UseDropdownButton = false;
         this.fdcStartTime.UseExtraEditButton2 = false;
         // 
         // fdcStopTime
         // 
         this.fdcStopTime.ControlWidthPercent = 62;
         this.fdcStopTime.ExpandInputControlOverUnitLabel = true;
         this.fdcStopTime.FieldDefinition = null;
         this.fdcStopTime.FieldDefinitionName = null;
         this.fdcStopTime.InputBackColor = Color.Empty;
         this.fdcStopTime.LabelWidthPercent = 38;
         resources.ApplyResources(this.fdcStopTime, "fdcStopTime");
         this.fdcStopTime.ManualSizing = true;
         ((Control)this.fdcStopTime).Name = "fdcStopTime";
         this.fdcStopTime.ReadOnlyDelegate = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.fdcStopTime, ((bool)(resources.GetObject("fdcStopTime.ShowHelp"))));
         this.fdcStopTime.StandardCheckBox = false;
         this.fdcStopTime.SupportsTooltips = false;
         this.fdcStopTime.TooltipAutoPopDelay = 0;
         this.fdcStopTime.UnitsContextMenu = false;
         this.fdcStopTime.UnitWidth = 0;
         this.fdcStopTime.UseDropdownButton = false;
         this.fdcStopTime.UseExtraEditButton2 = false;
         // 
         // fdcStatisticType
         // 
         this.fdcStatisticType.ControlWidthPercent = 60;
         this.fdcStatisticType.ExpandInputControlOverUnitLabel = true;
         this.fdcStatisticType.FieldDefinition = null;
         this.fdcStatisticType.FieldDefinitionName = null;
         this.fdcStatisticType.InputBackColor = Color.Empty;
         this.fdcStatisticType.LabelWidthPercent = 40;
         resources.ApplyResources(this.fdcStatisticType, "fdcStatisticType");
         this.fdcStatisticType.ManualSizing = true;
         ((Control)this.fdcStatisticType).Name = "fdcStatisticType";
         this.fdcStatisticType.ReadOnlyDelegate = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.fdcStatisticType, ((bool)(resources.GetObject("fdcStatisticType.ShowHelp"))));
         this.fdcStatisticType.StandardCheckBox = false;
         this.fdcStatisticType.SupportsTooltips = false;
         this.fdcStatisticType.TooltipAutoPopDelay = 0;
         this.fdcStatisticType.UnitsContextMenu = false;
         this.fdcStatisticType.UnitWidth = 0;
         this.fdcStatisticType.UseDropdownButton = false;
         this.fdcStatisticType.UseExtraEditButton2 = false;
         // 
         // fdcInputField
         // 
         this.fdcInputField.ControlWidthPercent = 62;
         this.fdcInputField.ExpandInputControlOverUnitLabel = true;
         this.fdcInputField.FieldDefinition = null;
         this.fdcInputField.FieldDefinitionName = null;
         this.fdcInputField.InputBackColor = Color.Empty;
         this.fdcInputField.LabelWidthPercent = 38;
         resources.ApplyResources(this.fdcInputField, "fdcInputField");
         this.fdcInputField.ManualSizing = true;
         ((Control)this.fdcInputField).Name = "fdcInputField";
         this.fdcInputField.ReadOnlyDelegate = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.fdcInputField, ((bool)(resources.GetObject("fdcInputField.ShowHelp"))));
         this.fdcInputField.StandardCheckBox = false;
         this.fdcInputField.SupportsTooltips = false;
         this.fdcInputField.TooltipAutoPopDelay = 0;
         this.fdcInputField.UnitsContextMenu = false;
         this.fdcInputField.UnitWidth = 0;
         this.fdcInputField.UseDropdownButton = false;
         this.fdcInputField.UseExtraEditButton2 = false;
         // 
         // fdcOutputField
         // 
         this.fdcOutputField.ControlWidthPercent = 62;
         this.fdcOutputField.ExpandInputControlOverUnitLabel = true;
         this.fdcOutputField.FieldDefinition = null;
         this.fdcOutputField.FieldDefinitionName = null;
         this.fdcOutputField.InputBackColor = Color.Empty;
         this.fdcOutputField.LabelWidthPercent = 38;
         resources.ApplyResources(this.fdcOutputField, "fdcOutputField");
         this.fdcOutputField.ManualSizing = true;
         ((Control)this.fdcOutputField).Name = "fdcOutputField";
         this.fdcOutputField.ReadOnlyDelegate = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.fdcOutputField, ((bool)(resources.GetObject("fdcOutputField.ShowHelp"))));
         this.fdcOutputField.StandardCheckBox = false;
         this.fdcOutputField.SupportsTooltips = false;
         this.fdcOutputField.TooltipAutoPopDelay = 0;
         this.fdcOutputField.UnitsContextMenu = false;
         this.fdcOutputField.UnitWidth = 0;
         this.fdcOutputField.UseDropdownButton = false;
         this.fdcOutputField.UseExtraEditButton2 = false;
         // 
         // fdcOperation
         // 
         this.fdcOperation.ControlWidthPercent = 62;
         this.fdcOperation.ExpandInputControlOverUnitLabel = true;
         this.fdcOperation.FieldDefinition = null;
         this.fdcOperation.FieldDefinitionName = null;
         this.fdcOperation.InputBackColor = Color.Empty;
         this.fdcOperation.LabelWidthPercent = 38;
         resources.ApplyResources(this.fdcOperation, "fdcOperation");
         this.fdcOperation.ManualSizing = true;
         ((Control)this.fdcOperation).Name = "fdcOperation";
         this.fdcOperation.ReadOnlyDelegate = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.fdcOperation, ((bool)(resources.GetObject("fdcOperation.ShowHelp"))));
         this.fdcOperation.StandardCheckBox = false;
         this.fdcOperation.SupportsTooltips = false;
         this.fdcOperation.TooltipAutoPopDelay = 0;
         this.fdcOperation.UnitsContextMenu = false;
         this.fdcOperation.UnitWidth = 0;
         this.fdcOperation.UseDropdownButton = false;
         this.fdcOperation.UseExtraEditButton2 = false;
         // 
         // buttonHelp
         // 
         resources.ApplyResources(this.buttonHelp, "buttonHelp");
         this.buttonHelp.Name = "buttonHelp";
         this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
         // 
         // buttonClose
         // 
         resources.ApplyResources(this.buttonClose, "buttonClose");
         this.buttonClose.Name = "buttonClose";
         this.helpProviderSyrofenForm.SetShowHelp(this.buttonClose, ((bool)(resources.GetObject("buttonClose.ShowHelp"))));
         this.buttonClose.Click += new EventHandler(this.buttonClose_Click);
         // 
         // buttonCalculate
         // 
         resources.ApplyResources(this.buttonCalculate, "buttonCalculate");
         this.buttonCalculate.Name = "buttonCalculate";
         this.helpProviderSyrofenForm.SetShowHelp(this.buttonCalculate, ((bool)(resources.GetObject("buttonCalculate.ShowHelp"))));
         this.buttonCalculate.Click += new EventHandler(this.buttonCalculate_Click);
         // 
         // fdcScenarios
         // 
         this.fdcScenarios.ControlWidthPercent = 60;
         this.fdcScenarios.ExpandInputControlOverUnitLabel = true;
         this.fdcScenarios.FieldDefinition = null;
         this.fdcScenarios.FieldDefinitionName = null;
         this.fdcScenarios.InputBackColor = Color.Empty;
         this.fdcScenarios.LabelWidthPercent = 40;
         resources.ApplyResources(this.fdcScenarios, "fdcScenarios");
         this.fdcScenarios.ManualSizing = true;
         ((Control)this.fdcScenarios).Name = "fdcScenarios";
         this.fdcScenarios.ReadOnlyDelegate = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.fdcScenarios, ((bool)(resources.GetObject("fdcScenarios.ShowHelp"))));
         this.fdcScenarios.StandardCheckBox = false;
         this.fdcScenarios.SupportsTooltips = false;
         this.fdcScenarios.TooltipAutoPopDelay = 0;
         this.fdcScenarios.UnitsContextMenu = false;
         this.fdcScenarios.UnitWidth = 0;
         this.fdcScenarios.UseDropdownButton = false;
         this.fdcScenarios.UseExtraEditButton2 = false;
         // 
         // fdcElementIDs
         // 
         this.fdcElementIDs.ControlWidthPercent = 60;
         this.fdcElementIDs.ExpandInputControlOverUnitLabel = true;
         this.fdcElementIDs.FieldDefinition = null;
         this.fdcElementIDs.FieldDefinitionName = null;
         this.fdcElementIDs.InputBackColor = Color.Empty;
         this.fdcElementIDs.LabelWidthPercent = 40;
         resources.ApplyResources(this.fdcElementIDs, "fdcElementIDs");
         this.fdcElementIDs.ManualSizing = true;
         ((Control)this.fdcElementIDs).Name = "fdcElementIDs";
         this.fdcElementIDs.ReadOnlyDelegate = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.fdcElementIDs, ((bool)(resources.GetObject("fdcElementIDs.ShowHelp"))));
         this.fdcElementIDs.StandardCheckBox = false;
         this.fdcElementIDs.SupportsTooltips = false;
         this.fdcElementIDs.TooltipAutoPopDelay = 0;
         this.fdcElementIDs.UnitsContextMenu = false;
         this.fdcElementIDs.UnitWidth = 0;
         this.fdcElementIDs.UseDropdownButton = false;
         this.fdcElementIDs.UseExtraEditButton2 = false;
         // 
         // groupHeader
         // 
         resources.ApplyResources(this.groupHeader, "groupHeader");
         this.groupHeader.GroupLabel = "";
         ((Control)this.groupHeader).Name = "groupHeader";
         // 
         // PostCalculationProcessorForm
         // 
         resources.ApplyResources(this, "$this");
         this.Controls.Add(this.fdcElementIDs);
         this.Controls.Add(this.fdcScenarios);
         this.Controls.Add(this.buttonHelp);
         this.Controls.Add(this.fdcStartTime);
         this.Controls.Add(this.fdcStopTime);
         this.Controls.Add(this.fdcStatisticType);
         this.Controls.Add(this.fdcInputField);
         this.Controls.Add(this.fdcOutputField);
         this.Controls.Add(this.fdcOperation);
         this.Controls.Add(this.groupHeader);
         this.Controls.Add(this.buttonClose);
         this.Controls.Add(this.buttonCalculate);
         this.FormBorderStyle = FormBorderStyle.FixedDialog;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "PostCalculationProcessorForm";
         this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
         this.ShowInTaskbar = false;
         this.ResumeLayout(false);
      }

      #endregion // Windows Form Designer generated code
   }
}
