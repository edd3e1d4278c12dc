/*
 * Asks for a restoration duration and a start date and time, and commits both to the form model
 * whenever the form closes. The duration editor is bound to a field definition of the table model
 * and is redrawn when that model raises FormatChanged. The handler is added in InitializeEvents
 * and removed in DisposeEvents.
 */
using System;
using System.Windows.Forms;

using Syrofen.Water.Forms.Application.SCADA;
using Syrofen.Water.Forms.UserControls.SCADA;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Forms;
using Syrofen.Framework.Adapting;

using Syrofen.Support.Support;

using DataObjects = Syrofen.Domain.DataObjects;
using Syrofen.Framework.Support;
using Syrofen.Reporting;
using Syrofen.Reporting.Presentation;
using Syrofen.Reporting.Presentation.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Application;

namespace Syrofen.Water.Forms.Forms.SCADA
{
    public class PipeBreakIsolateForm : SyrofenForm
    {
        private System.ComponentModel.IContainer components = null;
        private FieldDefinitionControl fieldDefinitionControlDurationToRestore;
        private QuickAddStartDateTimeUserControl quickAddStartDateTimeUserControl;

        public PipeBreakIsolateForm(Framework.Application.SyrofenFormModel formModel)
            : base(formModel)
        {
            InitializeComponent();
        }

        protected override void InitializeBindings()
        {
            // The field definition is looked up by name in the table model, while the date and
            // time control gets a new model of its own from the form model.
            fieldDefinitionControlDurationToRestore.FieldDefinition = PipeBreakIsolateFormModel.TableModel.BindingFieldDefinitionNamed("PipeBreakCollection_RestorationDuration");

            quickAddStartDateTimeUserControl.LoadUserControl(PipeBreakIsolateFormModel.NewQuickAddStartDateTimeUserControlModel());
        }

        protected override void InitializeEvents()
        {
            PipeBreakIsolateFormModel.TableModel.FormatChanged += new FormatChangeHandler(TableModel_FormatChanged);
        }

        protected override void DisposeEvents()
        {
            // A new delegate instance still removes the earlier subscription, because delegates
            // compare equal by target and method.
            PipeBreakIsolateFormModel.TableModel.FormatChanged -= new FormatChangeHandler(TableModel_FormatChanged);
        }

        protected override void InitializeText()
        {
            Text = FormModel.Label;
        }

        private PipeBreakIsolateFormModel PipeBreakIsolateFormModel
        {
            get { return this.FormModel as PipeBreakIsolateFormModel; }
        }

        void TableModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
        {
            // Format changes are routed to RefreshBoundControls, which redraws only the duration
            // control.
            RefreshBoundControls(this, EventArgs.Empty);
        }

        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            fieldDefinitionControlDurationToRestore.RefreshControls();
        }

        protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
           
            // There is no cancel path: every close sets OK and commits.
            DialogResult = DialogResult.OK;
            // Moving focus runs the focused control's leave and validation events before Commit
            // reads the selected start date and time.
            SelectNextControl(this, true, true, true, true);
                    
            PipeBreakIsolateFormModel.Commit(quickAddStartDateTimeUserControl.SelectedStartDate, quickAddStartDateTimeUserControl.SelectedStartTime);

            base.SyrofenForm_Closing(sender, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PipeBreakIsolateForm));
            this.fieldDefinitionControlDurationToRestore = new FieldDefinitionControl();
            this.quickAddStartDateTimeUserControl = new QuickAddStartDateTimeUserControl();
            this.SuspendLayout();
            // 
            // fieldDefinitionControlDurationToRestore
            // 
            this.fieldDefinitionControlDurationToRestore.ControlWidthPercent = 60;
            this.fieldDefinitionControlDurationToRestore.FieldDefinition = null;
            this.fieldDefinitionControlDurationToRestore.FieldDefinitionName = null;
            this.fieldDefinitionControlDurationToRestore.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlDurationToRestore.LabelWidthPercent = 40;
            resources.ApplyResources(this.fieldDefinitionControlDurationToRestore, "fieldDefinitionControlDurationToRestore");
            this.fieldDefinitionControlDurationToRestore.ManualSizing = true;
            this.fieldDefinitionControlDurationToRestore.Name = "fieldDefinitionControlDurationToRestore";
            this.fieldDefinitionControlDurationToRestore.OverrideExtraEditButton = true;
            this.fieldDefinitionControlDurationToRestore.ReadOnlyDelegate = null;
            this.fieldDefinitionControlDurationToRestore.SupportsTooltips = false;
            this.fieldDefinitionControlDurationToRestore.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlDurationToRestore.UnitWidth = 55;
            this.fieldDefinitionControlDurationToRestore.UseDropdownButton = false;
            this.fieldDefinitionControlDurationToRestore.UseExtraEditButton2 = false;
            // 
            // quickAddStartDateTimeUserControl
            // 
            this.quickAddStartDateTimeUserControl.SyrofenContainerControlModel = null;
            resources.ApplyResources(this.quickAddStartDateTimeUserControl, "quickAddStartDateTimeUserControl");
            this.quickAddStartDateTimeUserControl.Name = "quickAddStartDateTimeUserControl";
            // 
            // PipeBreakIsolateForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.fieldDefinitionControlDurationToRestore);
            this.Controls.Add(this.quickAddStartDateTimeUserControl);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PipeBreakIsolateForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
        }
    }
}
