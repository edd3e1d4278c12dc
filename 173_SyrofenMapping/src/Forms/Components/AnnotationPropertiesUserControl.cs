/*
 * Edits one annotation definition, held by an editor model that is reached through this control's
 * user control model. InitializeBindings attaches each field-definition control to a named field
 * definition of that model and sets which of free-form text or prefix/suffix is shown.
 * InitializeEvents then subscribes to control and model events; it casts bound definitions, so it
 * needs InitializeBindings to have run first. Choosing a field, from the combo or the quick
 * attribute selector, runs UpdateUI to reset visibility and the suffix. It then copies the field
 * name into the label and into the list view editor model, which SetListViewEditorModel must
 * supply beforehand.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Domain;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Forms;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.Mapping.Forms.Components
{
    /// <summary>
    /// The user control where the properties of the selected annotation are displayed.
    /// </summary>
    public class AnnotationPropertiesUserControl : SyrofenUserControl
    {
        #region Fields
        /// <summary>
        /// Selector whose SelectionEnded handler turns the picked field into FieldNameProperties
        /// and stores it in the "FieldName" definition.
        /// </summary>
        private Syrofen.Framework.Windows.Forms.Forms.Components.QuickAttributeSelectionUserControl quickAttributeSelectionUserControl;
        /// <summary>
        /// Bound to "FieldName"; its Value is cast to FieldNameProperties in InitializeBindings to
        /// choose free-form mode.
        /// </summary>
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFieldName;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcPrefix;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSuffix;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcHorizontalOffset;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcVerticalOffset;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcHeightMultiplier;
        /// <summary>
        /// Hidden when its selection set value is a profile, and RefreshBoundControls skips
        /// refreshing it while it is hidden.
        /// </summary>
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSelectionSet;
        /// <summary>
        /// Starts checked; InitializeText shows it only for existing annotations, and OffsetChecked
        /// reads it.
        /// </summary>
        private CheckBox checkBoxInitialOffset;
        private CheckBox checkBoxInitialMultiplier;
        private TabPage tabPageAnnotationProperties;
        private TabControl tabControlAnnotationProperties;
        /// <summary>
        /// Bound to "FreeFormTextWithReturns"; shown in place of prefix and suffix, and its extra
        /// edit button opens the free-form editor dialog.
        /// </summary>
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFreeFormText;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcIsBoxed;
        /// <summary>
        /// Shows the free-form text as a tooltip on the input control, and on the extra edit button
        /// only while free-form text is visible.
        /// </summary>
        private ToolTip toolTipFreeForm;
        /// <summary>
        /// Shown instead of the offset checkbox when the annotation is new.
        /// </summary>
        private Label labelOffset;
        private Label labelMultiplier;
        private CheckBox checkBoxFilterFieldsByActiveSolver;
        private IContainer components;
        /// <summary>
        /// Null until SetListViewEditorModel is called; UpdateAfterNewFieldSelected and
        /// fdcOffset_ValueSet dereference it without a null check.
        /// </summary>
        private ElementSymbologyAnnotationDefinitionListViewEditorModel m_listViewEditorModel;
        #endregion

        #region Events
        /// <summary>
        /// Raised at the end of UpdateUI; having any subscriber also makes UpdateUI commit the
        /// editor model first.
        /// </summary>
        public event EventHandler UserInterfaceUpdated;

        #endregion

        #region Constructors

        /// <summary>
        /// Only builds the designer controls; every field-definition control stays unbound until
        /// InitializeBindings runs.
        /// </summary>
        public AnnotationPropertiesUserControl()
        {
            InitializeComponent();
        }
        #endregion

        #region Methods

        #region Overridden

        /// <summary>
        /// Disposes the components container, which owns the tooltip, before the base control
        /// releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: size, position and text come from the resource file, and every
        /// field-definition control starts with a null FieldDefinition.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnnotationPropertiesUserControl));
            this.tabControlAnnotationProperties = new System.Windows.Forms.TabControl();
            this.tabPageAnnotationProperties = new System.Windows.Forms.TabPage();
            this.checkBoxFilterFieldsByActiveSolver = new System.Windows.Forms.CheckBox();
            this.labelMultiplier = new System.Windows.Forms.Label();
            this.labelOffset = new System.Windows.Forms.Label();
            this.checkBoxInitialMultiplier = new System.Windows.Forms.CheckBox();
            this.checkBoxInitialOffset = new System.Windows.Forms.CheckBox();
            this.fdcIsBoxed = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcFreeFormText = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.quickAttributeSelectionUserControl = new Syrofen.Framework.Windows.Forms.Forms.Components.QuickAttributeSelectionUserControl();
            this.fdcPrefix = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcSuffix = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcSelectionSet = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcFieldName = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcVerticalOffset = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcHorizontalOffset = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcHeightMultiplier = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.toolTipFreeForm = new System.Windows.Forms.ToolTip(this.components);
            this.tabControlAnnotationProperties.SuspendLayout();
            this.tabPageAnnotationProperties.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControlAnnotationProperties
            // 
            resources.ApplyResources(this.tabControlAnnotationProperties, "tabControlAnnotationProperties");
            this.tabControlAnnotationProperties.Controls.Add(this.tabPageAnnotationProperties);
            this.tabControlAnnotationProperties.Name = "tabControlAnnotationProperties";
            this.tabControlAnnotationProperties.SelectedIndex = 0;
            this.helpProviderSyrofenForm.SetShowHelp(this.tabControlAnnotationProperties, ((bool)(resources.GetObject("tabControlAnnotationProperties.ShowHelp"))));
            // 
            // tabPageAnnotationProperties
            // 
            this.tabPageAnnotationProperties.Controls.Add(this.checkBoxFilterFieldsByActiveSolver);
            this.tabPageAnnotationProperties.Controls.Add(this.labelMultiplier);
            this.tabPageAnnotationProperties.Controls.Add(this.labelOffset);
            this.tabPageAnnotationProperties.Controls.Add(this.checkBoxInitialMultiplier);
            this.tabPageAnnotationProperties.Controls.Add(this.checkBoxInitialOffset);
            this.tabPageAnnotationProperties.Controls.Add(this.fdcIsBoxed);
            this.tabPageAnnotationProperties.Controls.Add(this.fdcFreeFormText);
            this.tabPageAnnotationProperties.Controls.Add(this.quickAttributeSelectionUserControl);
            this.tabPageAnnotationProperties.Controls.Add(this.fdcPrefix);
            this.tabPageAnnotationProperties.Controls.Add(this.fdcSuffix);
            this.tabPageAnnotationProperties.Controls.Add(this.fdcSelectionSet);
            this.tabPageAnnotationProperties.Controls.Add(this.fdcFieldName);
            this.tabPageAnnotationProperties.Controls.Add(this.fdcVerticalOffset);
            this.tabPageAnnotationProperties.Controls.Add(this.fdcHorizontalOffset);
            this.tabPageAnnotationProperties.Controls.Add(this.fdcHeightMultiplier);
            resources.ApplyResources(this.tabPageAnnotationProperties, "tabPageAnnotationProperties");
            this.tabPageAnnotationProperties.Name = "tabPageAnnotationProperties";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageAnnotationProperties, ((bool)(resources.GetObject("tabPageAnnotationProperties.ShowHelp"))));
            // 
            // checkBoxFilterFieldsByActiveSolver
            // 
            resources.ApplyResources(this.checkBoxFilterFieldsByActiveSolver, "checkBoxFilterFieldsByActiveSolver");
            this.checkBoxFilterFieldsByActiveSolver.Name = "checkBoxFilterFieldsByActiveSolver";
            this.helpProviderSyrofenForm.SetShowHelp(this.checkBoxFilterFieldsByActiveSolver, ((bool)(resources.GetObject("checkBoxFilterFieldsByActiveSolver.ShowHelp"))));
            this.checkBoxFilterFieldsByActiveSolver.UseVisualStyleBackColor = true;
            // 
            // labelMultiplier
            // 
            resources.ApplyResources(this.labelMultiplier, "labelMultiplier");
            this.labelMultiplier.Name = "labelMultiplier";
            this.helpProviderSyrofenForm.SetShowHelp(this.labelMultiplier, ((bool)(resources.GetObject("labelMultiplier.ShowHelp"))));
            // 
            // labelOffset
            // 
            resources.ApplyResources(this.labelOffset, "labelOffset");
            this.labelOffset.Name = "labelOffset";
            this.helpProviderSyrofenForm.SetShowHelp(this.labelOffset, ((bool)(resources.GetObject("labelOffset.ShowHelp"))));
            // 
            // checkBoxInitialMultiplier
            // 
            this.checkBoxInitialMultiplier.Checked = true;
            this.checkBoxInitialMultiplier.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.checkBoxInitialMultiplier, "checkBoxInitialMultiplier");
            this.checkBoxInitialMultiplier.Name = "checkBoxInitialMultiplier";
            this.helpProviderSyrofenForm.SetShowHelp(this.checkBoxInitialMultiplier, ((bool)(resources.GetObject("checkBoxInitialMultiplier.ShowHelp"))));
            this.checkBoxInitialMultiplier.CheckedChanged += new System.EventHandler(this.checkBoxInitialMultiplier_CheckedChanged);
            // 
            // checkBoxInitialOffset
            // 
            this.checkBoxInitialOffset.Checked = true;
            this.checkBoxInitialOffset.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.checkBoxInitialOffset, "checkBoxInitialOffset");
            this.checkBoxInitialOffset.Name = "checkBoxInitialOffset";
            this.helpProviderSyrofenForm.SetShowHelp(this.checkBoxInitialOffset, ((bool)(resources.GetObject("checkBoxInitialOffset.ShowHelp"))));
            this.checkBoxInitialOffset.CheckedChanged += new System.EventHandler(this.checkBoxInitialOffset_CheckedChanged);
            // 
            // fdcIsBoxed
            // 
            this.fdcIsBoxed.FieldDefinition = null;
            this.fdcIsBoxed.FieldDefinitionName = null;
            this.fdcIsBoxed.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcIsBoxed, "fdcIsBoxed");
            this.fdcIsBoxed.Name = "fdcIsBoxed";
            this.fdcIsBoxed.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcIsBoxed, ((bool)(resources.GetObject("fdcIsBoxed.ShowHelp"))));
            this.fdcIsBoxed.SupportsTooltips = false;
            this.fdcIsBoxed.TooltipAutoPopDelay = 0;
            this.fdcIsBoxed.UseDropdownButton = false;
            this.fdcIsBoxed.UseExtraEditButton2 = false;
            // 
            // fdcFreeFormText
            // 
            this.fdcFreeFormText.ExpandInputControlOverUnitLabel = true;
            this.fdcFreeFormText.FieldDefinition = null;
            this.fdcFreeFormText.FieldDefinitionName = null;
            this.fdcFreeFormText.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcFreeFormText, "fdcFreeFormText");
            this.fdcFreeFormText.Name = "fdcFreeFormText";
            this.fdcFreeFormText.OverrideExtraEditButton = true;
            this.fdcFreeFormText.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcFreeFormText, ((bool)(resources.GetObject("fdcFreeFormText.ShowHelp"))));
            this.fdcFreeFormText.SupportsTooltips = false;
            this.fdcFreeFormText.TooltipAutoPopDelay = 0;
            this.fdcFreeFormText.UseDropdownButton = false;
            this.fdcFreeFormText.UseExtraEditButton2 = false;
            // 
            // quickAttributeSelectionUserControl
            // 
            this.quickAttributeSelectionUserControl.FilterFieldsByActiveSolver = false;
            this.quickAttributeSelectionUserControl.SyrofenContainerControlModel = null;
            resources.ApplyResources(this.quickAttributeSelectionUserControl, "quickAttributeSelectionUserControl");
            this.quickAttributeSelectionUserControl.Name = "quickAttributeSelectionUserControl";
            this.quickAttributeSelectionUserControl.QuickAttributeButtonText = ">";
            this.helpProviderSyrofenForm.SetShowHelp(this.quickAttributeSelectionUserControl, ((bool)(resources.GetObject("quickAttributeSelectionUserControl.ShowHelp"))));
            this.quickAttributeSelectionUserControl.SelectionEnded += new Syrofen.Framework.Windows.Forms.Application.QuickAttributeSelectionEndedEventHandler(this.quickAttributeSelectionUserControl_SelectionEnded);
            // 
            // fdcPrefix
            // 
            this.fdcPrefix.ExpandInputControlOverUnitLabel = true;
            this.fdcPrefix.FieldDefinition = null;
            this.fdcPrefix.FieldDefinitionName = null;
            this.fdcPrefix.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcPrefix, "fdcPrefix");
            this.fdcPrefix.Name = "fdcPrefix";
            this.fdcPrefix.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcPrefix, ((bool)(resources.GetObject("fdcPrefix.ShowHelp"))));
            this.fdcPrefix.SupportsTooltips = false;
            this.fdcPrefix.TooltipAutoPopDelay = 0;
            this.fdcPrefix.UseDropdownButton = false;
            this.fdcPrefix.UseExtraEditButton2 = false;
            // 
            // fdcSuffix
            // 
            this.fdcSuffix.ExpandInputControlOverUnitLabel = true;
            this.fdcSuffix.FieldDefinition = null;
            this.fdcSuffix.FieldDefinitionName = null;
            this.fdcSuffix.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcSuffix, "fdcSuffix");
            this.fdcSuffix.Name = "fdcSuffix";
            this.fdcSuffix.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcSuffix, ((bool)(resources.GetObject("fdcSuffix.ShowHelp"))));
            this.fdcSuffix.SupportsTooltips = false;
            this.fdcSuffix.TooltipAutoPopDelay = 0;
            this.fdcSuffix.UseDropdownButton = false;
            this.fdcSuffix.UseExtraEditButton2 = false;
            // 
            // fdcSelectionSet
            // 
            this.fdcSelectionSet.ExpandInputControlOverUnitLabel = true;
            this.fdcSelectionSet.FieldDefinition = null;
            this.fdcSelectionSet.FieldDefinitionName = null;
            this.fdcSelectionSet.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcSelectionSet, "fdcSelectionSet");
            this.fdcSelectionSet.Name = "fdcSelectionSet";
            this.fdcSelectionSet.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcSelectionSet, ((bool)(resources.GetObject("fdcSelectionSet.ShowHelp"))));
            this.fdcSelectionSet.StandardCheckBox = false;
            this.fdcSelectionSet.SupportsTooltips = false;
            this.fdcSelectionSet.TooltipAutoPopDelay = 0;
            this.fdcSelectionSet.UseDropdownButton = false;
            this.fdcSelectionSet.UseExtraEditButton2 = false;
            // 
            // fdcFieldName
            // 
            this.fdcFieldName.ExpandInputControlOverUnitLabel = true;
            this.fdcFieldName.FieldDefinition = null;
            this.fdcFieldName.FieldDefinitionName = null;
            this.fdcFieldName.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcFieldName, "fdcFieldName");
            this.fdcFieldName.Name = "fdcFieldName";
            this.fdcFieldName.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcFieldName, ((bool)(resources.GetObject("fdcFieldName.ShowHelp"))));
            this.fdcFieldName.SupportsTooltips = false;
            this.fdcFieldName.TooltipAutoPopDelay = 0;
            this.fdcFieldName.UseDropdownButton = false;
            this.fdcFieldName.UseExtraEditButton2 = false;
            // 
            // fdcVerticalOffset
            // 
            this.fdcVerticalOffset.FieldDefinition = null;
            this.fdcVerticalOffset.FieldDefinitionName = null;
            this.fdcVerticalOffset.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcVerticalOffset, "fdcVerticalOffset");
            this.fdcVerticalOffset.Name = "fdcVerticalOffset";
            this.fdcVerticalOffset.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcVerticalOffset, ((bool)(resources.GetObject("fdcVerticalOffset.ShowHelp"))));
            this.fdcVerticalOffset.SupportsTooltips = false;
            this.fdcVerticalOffset.TooltipAutoPopDelay = 0;
            this.fdcVerticalOffset.UseDropdownButton = false;
            this.fdcVerticalOffset.UseExtraEditButton2 = false;
            // 
            // fdcHorizontalOffset
            // 
            this.fdcHorizontalOffset.FieldDefinition = null;
            this.fdcHorizontalOffset.FieldDefinitionName = null;
            this.fdcHorizontalOffset.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcHorizontalOffset, "fdcHorizontalOffset");
            this.fdcHorizontalOffset.Name = "fdcHorizontalOffset";
            this.fdcHorizontalOffset.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcHorizontalOffset, ((bool)(resources.GetObject("fdcHorizontalOffset.ShowHelp"))));
            this.fdcHorizontalOffset.SupportsTooltips = false;
            this.fdcHorizontalOffset.TooltipAutoPopDelay = 0;
            this.fdcHorizontalOffset.UseDropdownButton = false;
            this.fdcHorizontalOffset.UseExtraEditButton2 = false;
            // 
            // fdcHeightMultiplier
            // 
            this.fdcHeightMultiplier.FieldDefinition = null;
            this.fdcHeightMultiplier.FieldDefinitionName = null;
            this.fdcHeightMultiplier.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcHeightMultiplier, "fdcHeightMultiplier");
            this.fdcHeightMultiplier.Name = "fdcHeightMultiplier";
            this.fdcHeightMultiplier.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcHeightMultiplier, ((bool)(resources.GetObject("fdcHeightMultiplier.ShowHelp"))));
            this.fdcHeightMultiplier.SupportsTooltips = false;
            this.fdcHeightMultiplier.TooltipAutoPopDelay = 0;
            this.fdcHeightMultiplier.UseDropdownButton = false;
            this.fdcHeightMultiplier.UseExtraEditButton2 = false;
            // 
            // AnnotationPropertiesUserControl
            // 
            this.Controls.Add(this.tabControlAnnotationProperties);
            this.Name = "AnnotationPropertiesUserControl";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            resources.ApplyResources(this, "$this");
            this.tabControlAnnotationProperties.ResumeLayout(false);
            this.tabPageAnnotationProperties.ResumeLayout(false);
            this.tabPageAnnotationProperties.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Valid when a domain element field is selected or, with no field, when the free-form text
        /// is non-empty.
        /// </summary>
        public bool IsValid()
        {
            ElementSymbologyAnnotationDefinitionEditorModel model = ElementSymbologyAnnotationDefinitionEditorModel;
            IField field = model.SelectedDomainElementField;

            if (field == null)
            {
                // With no field, empty free-form text fails validation and any other text passes,
                // e.g. "" gives false and "Flow" gives true.
                if (fdcFreeFormText.FieldDefinition.Value.ToString().Length == 0)
                {
                    return false;
                }

                return true;
            }

            return field != null;
        }

        /// <summary>
        /// Must be called before any field selection or offset edit, because those handlers push
        /// changes into this model.
        /// </summary>
        public void SetListViewEditorModel(ElementSymbologyAnnotationDefinitionListViewEditorModel listViewModel)
        {
            m_listViewEditorModel = listViewModel;
        }

        /// <summary>
        /// Also runs when the editor model raises RefreshUI. UpdateUI(false) leaves a unitized
        /// field's suffix without the unit marker being added, and is skipped while test units run.
        /// </summary>
        public override void RefreshUserControl()
        {
            RefreshBoundControls();

            if (!TestUnitPermission.IsTestUnitRunning())
            {
                UpdateUI( false );
            }
        }

        /// <summary>
        /// Ignores its argument and runs UpdateUI with automatic suffix updating on.
        /// </summary>
        public void UpdateFieldName(IListViewEditorModel listViewModel)
        {
            UpdateUI();
        }

        /// <summary>
        /// Enables or disables only the quick attribute selector; the other inputs are unaffected.
        /// </summary>
        public void EnableUserControlItems(bool enable)
        {
            quickAttributeSelectionUserControl.Enabled = enable;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// For new annotations the checkbox is hidden, so this returns its designer default of
        /// checked unless code elsewhere changes it.
        /// </summary>
        public bool OffsetChecked
        {
            get
            {
                return checkBoxInitialOffset.Checked;
            }
        }

        /// <summary>
        /// Same as OffsetChecked, but for the height multiplier checkbox.
        /// </summary>
        public bool MultiplierChecked
        {
            get
            {
                return checkBoxInitialMultiplier.Checked;
            }
        }

        #endregion

        #region Protected

        /// <summary>
        /// Binds each control to a definition looked up by name, so the names must match the editor
        /// model's definitions or the casts and later Value reads fail.
        /// </summary>
        protected override void InitializeBindings()
        {
            ElementSymbologyAnnotationDefinitionEditorModel model = ElementSymbologyAnnotationDefinitionEditorModel;
            fdcFieldName.FieldDefinition = ( IBindingFieldDefinition )model.FieldDefinitionNamed( "FieldName" );
            // The field name is picked from the combo or the quick attribute selector, so its
            // extra edit button is hidden.
            fdcFieldName.ExtraEditButton.Visible = false;
            fdcPrefix.FieldDefinition = ( IBindingFieldDefinition )model.FieldDefinitionNamed( "Prefix" );
            fdcSuffix.FieldDefinition = ( IBindingFieldDefinition )model.FieldDefinitionNamed( "Suffix" );
            fdcHorizontalOffset.FieldDefinition = ( IBindingFieldDefinition )model.FieldDefinitionNamed( "HorizontalOffset" );
            fdcVerticalOffset.FieldDefinition = ( IBindingFieldDefinition )model.FieldDefinitionNamed( "VerticalOffset" );
            fdcHeightMultiplier.FieldDefinition = ( IBindingFieldDefinition )model.FieldDefinitionNamed( "HeightMultiplier" );
            fdcSelectionSet.FieldDefinition = ( IBindingFieldDefinition )model.FieldDefinitionNamed( "SelectionSet" );

            // The int test guards the cast; only a positive selection set id that the model
            // reports as a profile hides the control.
            if (fdcSelectionSet.FieldDefinition.Value is int && ( int )fdcSelectionSet.FieldDefinition.Value > 0)
            {
                if ( ElementSymbologyAnnotationDefinitionEditorModel.IsProfile( ( int )fdcSelectionSet.FieldDefinition.Value ) )
                {
                    fdcSelectionSet.Visible = false;
                }
            }

            fdcFreeFormText.FieldDefinition = model.BindingFieldDefinitionNamed( "FreeFormTextWithReturns" ) ;
            // Free-form mode is on only when the bound field name's FieldType is FreeFormText; the
            // next three lines derive visibility from that flag.
            fdcFreeFormText.ExtraEditButton.Enabled = ( ( FieldNameProperties )fdcFieldName.FieldDefinition.Value).FieldType == FieldType.FreeFormText;
            fdcPrefix.Visible = !fdcFreeFormText.ExtraEditButton.Enabled;
            fdcSuffix.Visible = !fdcFreeFormText.ExtraEditButton.Enabled;
            fdcFreeFormText.Visible = fdcFreeFormText.ExtraEditButton.Enabled;
            fdcIsBoxed.FieldDefinition = model.BindingFieldDefinitionNamed("IsBoxed");
            toolTipFreeForm.SetToolTip(fdcFreeFormText.ActiveInputControl, (string)fdcFreeFormText.FieldDefinition.Value);
            if(fdcFreeFormText.Visible)
            {
                toolTipFreeForm.SetToolTip(fdcFreeFormText.ExtraEditButton, (string)fdcFreeFormText.FieldDefinition.Value);
            }
            else
            {
                toolTipFreeForm.SetToolTip(fdcFreeFormText.ExtraEditButton, String.Empty);
            }
            // Loads the selector with its own model from the user control model; the selector's
            // filter is set separately below.
            quickAttributeSelectionUserControl.LoadUserControl( AnnotationPropertiesUserControlModel.QuickAttributeSelectionUserControlModel );

            // Filtering is bound only when supported, and the checkbox value is copied into the
            // editor model and the selector so all three start equal.
            if (AnnotationPropertiesUserControlModel.SupportsFieldFiltering())
            {
                Binding binding = new Binding("Checked", AnnotationPropertiesUserControlModel, "FilterFieldsByActiveSolver");
                checkBoxFilterFieldsByActiveSolver.DataBindings.Add(binding);
                checkBoxFilterFieldsByActiveSolver.Checked = AnnotationPropertiesUserControlModel.FilterFieldsByActiveSolver;
                model.FilterFieldsByActiveSolver = checkBoxFilterFieldsByActiveSolver.Checked;
                quickAttributeSelectionUserControl.FilterFieldsByActiveSolver = checkBoxFilterFieldsByActiveSolver.Checked;
            }

            // UpdateUI(false) then resets visibility from the selected field; false only stops the
            // unitized branch prepending the unit marker, while the other branches still clear or
            // strip the suffix.
            model.CaptureManagerState();
            UpdateUI( false );
        }

        /// <summary>
        /// The offset definitions are cast to DomainFieldDefinition to reach ValueSet; before
        /// InitializeBindings they are null and the subscription would throw.
        /// </summary>
        protected override void InitializeEvents()
        {
            fdcFieldName.ComboSelectionCommitted += fdcFieldName_ComboSelectionCommitted;
            ( ( DomainFieldDefinition )fdcHorizontalOffset.FieldDefinition ).ValueSet += fdcOffset_ValueSet;
            ( ( DomainFieldDefinition )fdcVerticalOffset.FieldDefinition ).ValueSet += fdcOffset_ValueSet;
            ElementSymbologyAnnotationDefinitionEditorModel.PositionChanged += ElementSymbologyAnnotationDefinitionEditorModel_PositionChanged;
            ElementSymbologyAnnotationDefinitionEditorModel.FormatChanged += ElementSymbologyAnnotationDefinitionEditorModel_FormatChanged;
            fdcFreeFormText.ExtraEditButton.Click += fdcFreeFormText_ExtraEditCommandExecuted;
            ElementSymbologyAnnotationDefinitionEditorModel.RefreshUI += ElementSymbologyAnnotationDefinitionEditorModel_RefreshUI;
            checkBoxFilterFieldsByActiveSolver.CheckedChanged += checkBoxFilterFieldsByActiveSolver_CheckedChanged;
        }

        /// <summary>
        /// Removes exactly the handlers InitializeEvents added, using the same casts, so it also
        /// needs the definitions still bound.
        /// </summary>
        protected override void DisposeEvents()
        {
            fdcFieldName.ComboSelectionCommitted -= fdcFieldName_ComboSelectionCommitted;
            ( ( DomainFieldDefinition )fdcHorizontalOffset.FieldDefinition).ValueSet -= fdcOffset_ValueSet;
            ( ( DomainFieldDefinition )fdcVerticalOffset.FieldDefinition ).ValueSet -= fdcOffset_ValueSet;
            fdcFreeFormText.ExtraEditButton.Click -= fdcFreeFormText_ExtraEditCommandExecuted;
            ElementSymbologyAnnotationDefinitionEditorModel.PositionChanged -= ElementSymbologyAnnotationDefinitionEditorModel_PositionChanged;
            ElementSymbologyAnnotationDefinitionEditorModel.FormatChanged -= ElementSymbologyAnnotationDefinitionEditorModel_FormatChanged;
            ElementSymbologyAnnotationDefinitionEditorModel.RefreshUI -= ElementSymbologyAnnotationDefinitionEditorModel_RefreshUI;
            checkBoxFilterFieldsByActiveSolver.CheckedChanged -= checkBoxFilterFieldsByActiveSolver_CheckedChanged;
        }

        /// <summary>
        /// New annotations get static labels in place of the initial offset and multiplier
        /// checkboxes, and only they get label text set.
        /// </summary>
        protected override void InitializeText()
        {
            checkBoxInitialOffset.Text = TextManager.Current["InitialOffset"];
            checkBoxInitialMultiplier.Text = TextManager.Current["InitialMultiplier"];
            tabPageAnnotationProperties.Text = TextManager.Current["SelectedAnnotation"];
            checkBoxInitialMultiplier.Visible = !AnnotationPropertiesUserControlModel.IsNewAnnotation;
            checkBoxInitialOffset.Visible = !AnnotationPropertiesUserControlModel.IsNewAnnotation;
            labelMultiplier.Visible = AnnotationPropertiesUserControlModel.IsNewAnnotation;
            labelOffset.Visible = AnnotationPropertiesUserControlModel.IsNewAnnotation;
            checkBoxFilterFieldsByActiveSolver.Text = TextManager.Current["checkBoxFilterFieldsByActiveSolverText"];
            if (AnnotationPropertiesUserControlModel.IsNewAnnotation)
            {
                labelMultiplier.Text = TextManager.Current["groupBoxMultiplier"];
                labelOffset.Text = TextManager.Current["groupBoxOffset"];
            }
        }

        /// <summary>
        /// Re-reads every bound value into its control, then resets the tooltips because the
        /// free-form text may have changed.
        /// </summary>
        protected override void RefreshBoundControls()
        {
            fdcFieldName.RefreshControls();
            fdcPrefix.RefreshControls();
            fdcSuffix.RefreshControls();
            fdcHorizontalOffset.RefreshControls();
            fdcVerticalOffset.RefreshControls();
            fdcHeightMultiplier.RefreshControls();

            if (fdcSelectionSet.Visible)
            {
                fdcSelectionSet.RefreshControls();
            }

            fdcFreeFormText.RefreshControls();
            fdcIsBoxed.RefreshControls();
            toolTipFreeForm.SetToolTip(fdcFreeFormText.ActiveInputControl, (string)fdcFreeFormText.FieldDefinition.Value);
            if (fdcFreeFormText.Visible)
            {
                toolTipFreeForm.SetToolTip(fdcFreeFormText.ExtraEditButton, (string)fdcFreeFormText.FieldDefinition.Value);
            }
            else
            {
                toolTipFreeForm.SetToolTip(fdcFreeFormText.ExtraEditButton, String.Empty);
            }
        }

        /// <summary>
        /// Hides the boxed option when the editor model does not support it, and the filter
        /// checkbox when field filtering is unsupported.
        /// </summary>
        protected override void InitializeVisually()
        {
            if (!ElementSymbologyAnnotationDefinitionEditorModel.SupportsBoxedAnnotation)
            {
                fdcIsBoxed.Visible = false;
            }

            checkBoxFilterFieldsByActiveSolver.Visible = AnnotationPropertiesUserControlModel.SupportsFieldFiltering();
        }

        #endregion

        #region Private

        /// <summary>
        /// Used after user actions, so a unitized field gets the unit marker added to its suffix.
        /// </summary>
        private void UpdateUI()
        {
            UpdateUI( true );
        }

        /// <summary>
        /// Chooses one of three layouts from the selected field: none, unitized or other. It then
        /// refreshes the suffix and, when listened to, commits and notifies.
        /// </summary>
        private void UpdateUI(bool autoUpdateSuffix)
        {
            ElementSymbologyAnnotationDefinitionEditorModel model = ElementSymbologyAnnotationDefinitionEditorModel;
            IField field = model.SelectedDomainElementField;
            // The button is disabled first so that only the no-field branch leaves it enabled.
            fdcFreeFormText.ExtraEditButton.Enabled = false;
            IBindingFieldDefinition prefixDefinition = ( IBindingFieldDefinition )model.FieldDefinitionNamed( "Prefix" );
            IBindingFieldDefinition suffixDefinition = ( IBindingFieldDefinition )model.FieldDefinitionNamed( "Suffix" );

            // With no field, free-form text replaces prefix and suffix, and both stored values are
            // cleared so no stale text remains.
            if (field == null)
            {
                fdcFreeFormText.Visible = true;
                fdcFreeFormText.ExtraEditButton.Enabled = true;
                fdcPrefix.Visible = false;
                fdcSuffix.Visible = false;
                prefixDefinition.Value = String.Empty;
                suffixDefinition.Value = String.Empty;
            }
            else if (field is IUnitizedField)
            {
                fdcFreeFormText.Visible = false;
                fdcPrefix.Visible = true;
                fdcSuffix.Visible = true;
                string suffix = ( string )suffixDefinition.Value;
                if ( autoUpdateSuffix )
                {
                    string replacementStringPlusSpace = TextManager.Current["hms.AnnotationPropertiesFormatterDisplayUnitLabelSpecialReplacementCharacterWithLeadingSpace"];

                    // The IndexOf check stops a second marker being added; with marker M, suffix
                    // "x" becomes M + "x", and a later call leaves it unchanged.
                    if (suffix.IndexOf( replacementStringPlusSpace ) < 0)
                    {
                        suffixDefinition.Value = replacementStringPlusSpace + suffix;
                    }
                }
            }
            else
            {
                fdcFreeFormText.Visible = false;
                fdcPrefix.Visible = true;
                fdcSuffix.Visible = true;
                string suffix = ( string )suffixDefinition.Value;
                // A non-unitized field has no unit to show, so every occurrence of the marker is
                // removed from the suffix.
                suffix = suffix.Replace( TextManager.Current["hms.AnnotationPropertiesFormatterDisplayUnitLabelSpecialReplacementCharacterWithLeadingSpace"], "" );
                suffixDefinition.Value = suffix;
            }
            // The suffix may have been changed through its definition, so its control is refreshed
            // to show the new value.
            fdcSuffix.RefreshControls();

            // The model is committed only when someone listens; without a subscriber the changes
            // stay in the open edit.
            if (UserInterfaceUpdated != null)
            {
                model.Commit();
                UserInterfaceUpdated(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// UpdateUI runs first so the suffix matches the new field. The label is then set to the
        /// field name, both in the model and in the list view.
        /// </summary>
        private void UpdateAfterNewFieldSelected()
        {
            UpdateUI();

            ElementSymbologyAnnotationDefinitionEditorModel model = ElementSymbologyAnnotationDefinitionEditorModel;

            IBindingFieldDefinition labelDefinition = ( IBindingFieldDefinition )model.FieldDefinitionNamed( "Label" );

            labelDefinition.Value = model.SelectedDomainElementFieldName;
            ListViewEditorModel.SetLabelToFieldName( model.SelectedDomainElementFieldName);
        }

        /// <summary>
        /// Lets the editor model ask for a full refresh of the bound controls and layout.
        /// </summary>
        private void ElementSymbologyAnnotationDefinitionEditorModel_RefreshUI(object sender, EventArgs e)
        {
            RefreshUserControl();
        }

        #region Private Properties

        /// <summary>
        /// Casts the base class model, so the control must be loaded with an
        /// AnnotationPropertiesUserControlModel.
        /// </summary>
        private AnnotationPropertiesUserControlModel AnnotationPropertiesUserControlModel
        {
            get
            {
                return ( AnnotationPropertiesUserControlModel )UserControlModel;
            }
        }

        private ElementSymbologyAnnotationDefinitionEditorModel ElementSymbologyAnnotationDefinitionEditorModel
        {
            get
            {
                return AnnotationPropertiesUserControlModel.ElementSymbologyAnnotationDefinitionEditorModel;
            }
        }

        private ElementSymbologyAnnotationDefinitionListViewEditorModel ListViewEditorModel
        {
            get
            {
                return m_listViewEditorModel;
            }
        }

        #endregion
        #endregion
        #endregion

        #region Event Handlers
        /// <summary>
        /// Wraps the picked field in the FieldNameProperties subtype matching its kind. The first
        /// matching test wins, so a field passing several tests uses the earliest one.
        /// </summary>
        private void quickAttributeSelectionUserControl_SelectionEnded(object sender, QuickAttributeSelectionEventArgs e)
        {
            FieldNameProperties properties = null;
            IField field = e.Field;

            if (field is ModelingElementFieldBase)
            {
                properties = new ModelingElementFieldNameProperties( ( ModelingElementFieldBase )field );
            }
            else if (field is DomainElementFieldBase)
            {
                properties = new DomainElementFieldNameProperties( ( DomainElementFieldBase )field );
            }
            else if (field is DomainElementReadOnlyFieldBase)
            {
                properties = new DomainElementFieldNameProperties( ( DomainElementReadOnlyFieldBase )field );
            }
            else if (field is ResultFieldBase)
            {
                properties = new ResultFieldNameProperties( ( ResultFieldBase )field );
            }
            else if (field is IResultField)
            {
                properties = new ResultFieldNameProperties( ( IResultField )field );
            }

            // A field of no listed kind leaves properties null, which is stored as is; the
            // controls refresh before the follow-up update runs.
            ElementSymbologyAnnotationDefinitionEditorModel.BindingFieldDefinitionNamed( "FieldName" ).Value = properties;
            RefreshBoundControls();
            UpdateAfterNewFieldSelected();
        }

        private void checkBoxInitialOffset_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void checkBoxInitialMultiplier_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Both offset definitions share this handler; either change sends both current offset
        /// strings to the list view columns.
        /// </summary>
        private void fdcOffset_ValueSet(object sender, EventArgs e)
        {
            ElementSymbologyAnnotationDefinitionEditorModel model = ElementSymbologyAnnotationDefinitionEditorModel;

            string horizontalOffset = ( string )( ( IBindingFieldDefinition )model.FieldDefinitionNamed( "HorizontalOffset" ) ).Value;
            string verticalOffset = ( string )( ( IBindingFieldDefinition )model.FieldDefinitionNamed( "VerticalOffset" ) ).Value;
            ListViewEditorModel.SetOffsetColumns(horizontalOffset, verticalOffset);
        }

        /// <summary>
        /// A position change can alter the offsets, so the bound controls are re-read.
        /// </summary>
        private void ElementSymbologyAnnotationDefinitionEditorModel_PositionChanged(object aobject, PositionEventArgs apea)
        {
            RefreshBoundControls();
        }

        private void ElementSymbologyAnnotationDefinitionEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
        {
            RefreshBoundControls();
        }

        /// <summary>
        /// Opens the free-form editor on the bound definition. OK commits; any other result cancels
        /// the edit and begins a new one, so later changes still have an open edit.
        /// </summary>
        private void fdcFreeFormText_ExtraEditCommandExecuted(object sender, EventArgs e)
        {
            FreeFormAnnotationEditorFormModel model = AnnotationPropertiesUserControlModel.NewFreeFormAnnotationEditorFormModel( fdcFreeFormText.FieldDefinition );
            // The filter choice goes to both the dialog's model and the form so its own selector
            // filters the same way.
            model.QuickAttributeSelectionUserControlModel.FilterFieldsByActiveSolver = checkBoxFilterFieldsByActiveSolver.Checked;
            FreeFormAnnotationEditorForm freeFormAnnotationEditorForm = new FreeFormAnnotationEditorForm(model);
            freeFormAnnotationEditorForm.FilterFieldsByActiveSolver = checkBoxFilterFieldsByActiveSolver.Checked;
            if (FormLibrary.ShowDialog( freeFormAnnotationEditorForm, this, true)  == DialogResult.OK)
            {
                AnnotationPropertiesUserControlModel.ElementSymbologyAnnotationDefinitionEditorModel.Commit();
            }
            else
            {
                AnnotationPropertiesUserControlModel.ElementSymbologyAnnotationDefinitionEditorModel.CancelEdit();
                AnnotationPropertiesUserControlModel.ElementSymbologyAnnotationDefinitionEditorModel.BeginEdit();
            }

            RefreshBoundControls();
            // Re-enabled afterwards because the button is visible only in free-form mode, where it
            // stays usable.
            fdcFreeFormText.ExtraEditButton.Enabled = true;
        }

        private void fdcFieldName_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
        {
            UpdateAfterNewFieldSelected();
        }

        /// <summary>
        /// The comparison skips work when the bound model already holds the new value; otherwise
        /// the value is copied to the model, selector and editor model before a full update.
        /// </summary>
        private void checkBoxFilterFieldsByActiveSolver_CheckedChanged(object sender, EventArgs e)
        {
            if (AnnotationPropertiesUserControlModel.FilterFieldsByActiveSolver != checkBoxFilterFieldsByActiveSolver.Checked)
            {
                AnnotationPropertiesUserControlModel.FilterFieldsByActiveSolver = checkBoxFilterFieldsByActiveSolver.Checked;
                quickAttributeSelectionUserControl.FilterFieldsByActiveSolver = checkBoxFilterFieldsByActiveSolver.Checked;
                ElementSymbologyAnnotationDefinitionEditorModel.FilterFieldsByActiveSolver = checkBoxFilterFieldsByActiveSolver.Checked;
                RefreshBoundControls();
                UpdateUI();
            }
        }
        #endregion
    }
}
