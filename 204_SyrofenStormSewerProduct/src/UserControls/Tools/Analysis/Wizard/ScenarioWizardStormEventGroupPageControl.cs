/*
 * Drives the wizard page where a storm event group is chosen, along with its return periods,
 * durations and optional climate change rows. InitializeBindings wires the controls to the page
 * model's field definitions and table models. The return period, duration and climate change
 * panels start disabled and are enabled once a group is committed in the combo, which also loads
 * that group into the model. The climate change grid panel follows the ConsiderClimateChange value
 * through its ValueSet event. Leaving the page runs Validate and then Commit on the same model.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.StormSewerProduct.Application.Tools.Analysis.Wizard;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewerProduct.UserControls.Tools.Analysis.Wizard
{
    public partial class ScenarioWizardStormEventGroupPageControl : Syrofen.Framework.Windows.Forms.Components.WizardPageControlBase
    {
        #region Construction

        public ScenarioWizardStormEventGroupPageControl()
        {
            InitializeComponent();
        }

        #endregion

        #region WizardPageControlBase Overrides

        /// <summary>
        /// Returning false keeps the wizard on this page. Commit runs only when Validate returns
        /// null or an empty string, so a rejected page leaves its edits uncommitted.
        /// </summary>
        public override bool QueryDeactivate()
        {
            string message = StormEventGroupPageControlModel.Validate();
            if (!String.IsNullOrEmpty(message))
            {
                Syrofen.Framework.Windows.Forms.Library.MessageBoxLibrary.ShowWarning(message, StormEventGroupPageControlModel.Title);
                return false;
            }

            StormEventGroupPageControlModel.Commit();
            return true;
        }

        /// <summary>
        /// Runs on each arrival at the page. ExtraEditCommands is cleared before adding, so
        /// returning to the page replaces the "..." command instead of adding a second one next to
        /// the one InitializeBindings added. The cast to FieldDefinitionBase throws if the
        /// definition is another type.
        /// </summary>
        public override void OnPreActivate(bool aboolforward)
        {
            IBindingFieldDefinition fieldDefinition = StormEventGroupPageControlModel.ScenarioWizardEditorModel.BindingFieldDefinitionNamed("StormEventGroupID");
            fieldDefinition.ExtraEditCommands.Clear();
            fieldDefinition.ExtraEditCommands.Add(new CommandItem("...", new SimpleCommand(OpenStormData)));
            ((FieldDefinitionBase)fieldDefinition).ReadOnly = false;
            fieldDefinitionControlStormEventGroups.FieldDefinition = null; // clear the control and force it to refresh.
            fieldDefinitionControlStormEventGroups.FieldDefinition = fieldDefinition;
            fieldDefinitionControlStormEventGroups.ExtraEditButton.Visible = true;
        }

        public override string HelpKeyword
        {
            get
            {
                return "81650";
            }
        }

        #endregion

        #region UserControlDataBoundBase Overrides

        protected override void InitializeBindings()
        {
            // Adds the "..." command without clearing, which is why OnPreActivate clears the list
            // before adding again.
            IBindingFieldDefinition stormEventGroupsFieldDef = StormEventGroupPageControlModel.ScenarioWizardEditorModel.BindingFieldDefinitionNamed("StormEventGroupID");
            stormEventGroupsFieldDef.ExtraEditCommands.Add(new CommandItem("...", new SimpleCommand(OpenStormData)));
            fieldDefinitionControlStormEventGroups.FieldDefinition = stormEventGroupsFieldDef;

            // Each list view gets its table model before BindToListViewModel is called, so the
            // binding uses that model rather than the null set by the designer.
            listViewDurations.ListViewModel = StormEventGroupPageControlModel.DurationTableModel;
            listViewDurations.BindToListViewModel();

            listViewControlReturnPeriods.ListViewModel = StormEventGroupPageControlModel.ReturnPeriodTableModel;
            listViewControlReturnPeriods.BindToListViewModel();

            flexGridControlClimateChanges.TableModel = StormEventGroupPageControlModel.ClimateChangeTableModel;
            // The ValueSet handler keeps panelClimateChanges enabled only while this value is
            // true. That panel sits inside panelConsiderClimateChange, which stays disabled until
            // a group is committed.
            fieldDefinitionControlConsiderClimateChange.FieldDefinition = StormEventGroupPageControlModel.ScenarioWizardEditorModel.BindingFieldDefinitionNamed("ConsiderClimateChange");
            ((FieldDefinitionBase)fieldDefinitionControlConsiderClimateChange.FieldDefinition).ValueSet += new EventHandler(ConsiderClimateChange_ValueSet);
            listViewDurations.ListView.FullRowSelect = true;
            listViewControlReturnPeriods.ListView.FullRowSelect = true;
        }

        protected override void InitializeText()
        {
            //Climate Change Tools:
            toolStripButtonNewClimateChange.ToolTipText = TextManager.Current[toolStripButtonNewClimateChange.Name];
            // Tooltips are looked up in TextManager using each button's Name as the key.
            toolStripButtonDeleteClimateChange.ToolTipText = TextManager.Current[toolStripButtonDeleteClimateChange.Name];

            //Return Period Tools:
            toolStripButtonCheckReturnPeriods.ToolTipText = Syrofen.Support.Support.TextManager.Current["tooltipCheckAll"];
            // Both check buttons use the "tooltipCheckAll" text for their caption and tooltip,
            // replacing the designer's "[Select All]".
            toolStripButtonCheckReturnPeriods.Text = Syrofen.Support.Support.TextManager.Current["tooltipCheckAll"];
            
            //Duration Tools:
            toolStripButtonCheckDurations.ToolTipText = Syrofen.Support.Support.TextManager.Current["tooltipCheckAll"];
            toolStripButtonCheckDurations.Text = Syrofen.Support.Support.TextManager.Current["tooltipCheckAll"];
        }

        protected override void InitializeVisually()
        {
            //Climate Change Tool-specific imagelist setup:
            ImageList imagelistClimateChange = new ImageList();
            // The image indexes below depend on this Add order: "new" is 0 and "delete" is 1.
            imagelistClimateChange.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["new"]);
            imagelistClimateChange.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["delete"]);
            toolStripClimateChanges.ImageList = imagelistClimateChange;
            toolStripButtonNewClimateChange.ImageIndex = 0;
            toolStripButtonDeleteClimateChange.ImageIndex = 1;

            // One image list is shared by both check tool strips, so each of their buttons uses
            // index 0.
            ImageList imagelistReturnPeriodsAndDurations = new ImageList();
            imagelistReturnPeriodsAndDurations.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["checkall"]);

            //Return Period Tool-specific imagelist setup:
            toolStripReturnPeriods.ImageList = imagelistReturnPeriodsAndDurations;
            toolStripButtonCheckReturnPeriods.ImageIndex = 0;

            //Duration Tool-specific imagelist setup:
            toolStripDurations.ImageList = imagelistReturnPeriodsAndDurations;
            toolStripButtonCheckDurations.ImageIndex = 0;
        }

        #endregion
        #region Properties

        /// <summary>
        /// Returns null when WizardPageControlModel is another type, and every member that uses it
        /// would then throw NullReferenceException.
        /// </summary>
        private ScenarioWizardStormEventGroupPageControlModel StormEventGroupPageControlModel
        {
            get
            {
                return WizardPageControlModel as ScenarioWizardStormEventGroupPageControlModel;
            }
        }
        #endregion

        #region Event Handlers

        private void ConsiderClimateChange_ValueSet(object sender, EventArgs e)
        {
            // Unboxes the value, so a null or non-bool value throws here.
            panelClimateChanges.Enabled = (bool)(fieldDefinitionControlConsiderClimateChange.FieldDefinition.Value);
        }

        private void toolStripButtonNewClimateChange_Click(object sender, EventArgs e)
        {
            // Adds the row through the table model instead of the grid.
            flexGridControlClimateChanges.TableModel.AddNew();
        }

        private void toolStripButtonDeleteClimateChange_Click(object sender, EventArgs e)
        {
            flexGridControlClimateChanges.DeleteSelectedItems();
        }

        private void toolStripButtonCheckReturnPeriods_Click(object sender, EventArgs e)
        {
            // Only checks items; no button on this page unchecks them.
            StormEventGroupPageControlModel.ReturnPeriodTableModel.CheckItems(true);
        }

        private void toolStripButtonCheckDurations_Click(object sender, EventArgs e)
        {
            StormEventGroupPageControlModel.DurationTableModel.CheckItems(true);
        }

        /// <summary>
        /// Runs from the "..." button; after the model acts, the group combo is refreshed from the
        /// model's current state.
        /// </summary>
        private void OpenStormData()
        {
            StormEventGroupPageControlModel.OpenStormData();
            this.RefreshBoundControls();
        }

        /// <summary>
        /// Refreshes only the storm event group control. Any exception from RefreshControls is
        /// discarded, so callers such as OpenStormData and the combo handler carry on.
        /// </summary>
        protected override void RefreshBoundControls()
        {
            try
            {
                fieldDefinitionControlStormEventGroups.RefreshControls();
            }
            catch { } 
        }

        /// <summary>
        /// Enables the three panels on the first committed selection, and nothing on this page
        /// disables them again. The group is loaded into the model before the combo is refreshed.
        /// </summary>
        private void fieldDefinitionControlStormEventGroups_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
        {
            this.panelReturnPeriods.Enabled = true;
            this.panelDurations.Enabled = true;
            this.panelConsiderClimateChange.Enabled = true;
            StormEventGroupPageControlModel.LoadStormEventGroup();
            RefreshBoundControls();
        }
        #endregion
    }
}
