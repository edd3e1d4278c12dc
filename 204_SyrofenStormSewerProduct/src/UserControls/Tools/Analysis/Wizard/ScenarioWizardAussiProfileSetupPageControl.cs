/*
 * Builds the profile-setup wizard page. The user picks a profile library, a storm event group type
 * and, for a general storm, a depth type, through field controls bound to the scenario wizard
 * editor model, and edits profiles in a grid. On forward entry, a change to storm event or IDF
 * settings resets the profile table and rebinds the grid, and then the profiles are refreshed.
 * Every entry ends with a full grid refresh and a refresh of the bound controls. Leaving requires
 * a non-empty table that is valid for the wizard's StormEventGroupID, and then commits. Committing
 * a library selection, or running its extra edit command, re-enables the profiles group and reruns
 * the forward-entry steps.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Support;
using Syrofen.Support.Support;

using Syrofen.Domain;

using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Adapting;

using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Components;


using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Application.Tools.Analysis.Wizard;
using Syrofen.StormSewerProduct.Forms.Tools.Analysis.Wizard;


namespace Syrofen.StormSewerProduct.UserControls.Tools.Analysis.Wizard
{
  /// <summary>
  /// Summary description for ScenarioWizardAussiProfileSetupPageControl.
  /// </summary>
  public class ScenarioWizardAussiProfileSetupPageControl : WizardPageControlBase
  {
    #region Private Members

    private System.ComponentModel.IContainer components;
    private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl
      flexGridControlStormEventProfiles;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl
      fieldDefinitionControlStormEventProfileLibrary;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl
      fieldDefinitionControlStormEventDepthType;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl
      fieldDefinitionControlStormEventGroupType;
    private Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl
      groupBoxStormEventSettings;
    private Label labelIDFStormGroup;
    private Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl
      groupBoxStormEventProfilesAussi;

    #region Properties

    private ScenarioWizardProfileSetupPageControlModel ProfileSetupPageControlModel
    {
      get { return WizardPageControlModel as ScenarioWizardProfileSetupPageControlModel; }
    }
    
    #endregion

    #endregion

    #region Public Methods

    /// <summary>
    /// Default Constructor
    /// </summary>
    public ScenarioWizardAussiProfileSetupPageControl() 
    {
      InitializeComponent();
    }

    #region DockContent methods

    /// <summary>
    /// Validate Form information and Apply
    /// </summary>
    /// <returns>Returns true when successful</returns>
    public override bool QueryDeactivate()
    {
      // The group ID comes from the wizard itself and is passed to IsValid, so validity is judged
      // against the currently chosen group.
      int stormEventGroupID = ProfileSetupPageControlModel.ScenarioWizardEditorModel.ScenarioWizard.StormEventGroupID;
      bool validationResult;

      // The Count check short-circuits, so IsValid is not called on an empty table. Either failure
      // shows the same message.
      if (ProfileSetupPageControlModel.StormEventProfileTableModel.Count == 0 || !ProfileSetupPageControlModel.StormEventProfileTableModel.IsValid(
        stormEventGroupID,
        out validationResult))
      {
        MessageBoxLibrary.ShowInfo(this, TextManager.Current["ScenarioWizard_ProfileSetup_NoProfiles"],
                                   ProfileSetupPageControlModel.Title);
        // Returning false keeps the wizard on this page, and nothing is committed.
        return false;
      }

      // Commit runs only after the profiles have passed validation.
      ProfileSetupPageControlModel.Commit();

      return true;
    }

    public override void OnPreActivate(bool aboolforward)
    {
      if (aboolforward)
      {
        // A change to either setting discards the old profile table.
        if (ProfileSetupPageControlModel.StormEventSettingsChanged() ||
          ProfileSetupPageControlModel.IDFSettingsChanged())
        {
          ProfileSetupPageControlModel.ResetStormEventProfilesTable();

          // Clearing the grid's model makes the next block bind the newly reset table.
          flexGridControlStormEventProfiles.TableModel = null;
        }

        // This also covers the first forward entry, because the designer leaves TableModel null.
        if (flexGridControlStormEventProfiles.TableModel == null)
        {
          flexGridControlStormEventProfiles.TableModel =
            ProfileSetupPageControlModel.StormEventProfileTableModel;
        }

        // StormEventSettingsChanged is asked again after the reset. Profiles are refreshed only if
        // the model still reports a change at this point.
        if (ProfileSetupPageControlModel.StormEventSettingsChanged())
        {
          ProfileSetupPageControlModel.RefreshStormEventProfiles();
        }
      }

      // This runs for both directions, so returning to the page also reloads the grid contents.
      ProfileSetupPageControlModel.StormEventProfileTableModel.FullRefresh();

      RefreshBoundControls();
    }

    #endregion

    /// <summary>
    /// Return the UI Help link string
    /// </summary>
    public override string HelpKeyword
    {
      get
      {
        return "81660";
      }
    }

    #endregion

    #region Protected Methods

    protected override void InitializeBindings()
    {
      // The field definitions are looked up by name on the editor model. Each name must match a
      // binding field that the model exposes.
      IBindingFieldDefinition scenarioWizardProfileLibraryFieldDef = ProfileSetupPageControlModel.ScenarioWizardEditorModel.BindingFieldDefinitionNamed("ProfileLibrary");
      fieldDefinitionControlStormEventProfileLibrary.FieldDefinition = scenarioWizardProfileLibraryFieldDef;

      fieldDefinitionControlStormEventGroupType.FieldDefinition = ProfileSetupPageControlModel.ScenarioWizardEditorModel.BindingFieldDefinitionNamed("StormEventGroupType");
      fieldDefinitionControlStormEventDepthType.FieldDefinition = ProfileSetupPageControlModel.ScenarioWizardEditorModel.BindingFieldDefinitionNamed("StormEventDepthType");

      // The label text from the model replaces the designer's placeholder text.
      labelIDFStormGroup.Text = ProfileSetupPageControlModel.GetIDFStormGroupLabel();
    }

    protected override void RefreshBoundControls()
    {
      base.RefreshBoundControls();

      fieldDefinitionControlStormEventProfileLibrary.RefreshControls();
      fieldDefinitionControlStormEventGroupType.RefreshControls();

      // The depth-type control starts hidden and is shown only after the group type is set to
      // GeneralStorm, so a hidden control is not refreshed.
      if (fieldDefinitionControlStormEventDepthType.Visible)
      {
        fieldDefinitionControlStormEventDepthType.RefreshControls();
      }
    }

    protected override void InitializeText()
    {
      // The group headers are labeled from TextManager, keyed by each control's name.
      groupBoxStormEventProfilesAussi.GroupLabel = TextManager.Current[groupBoxStormEventProfilesAussi.Name];
      groupBoxStormEventSettings.GroupLabel = TextManager.Current[groupBoxStormEventSettings.Name];
    }

    #endregion

    private void fieldDefinitionControlStormEventProfileLibrary_ComboSelectionCommitted(
      object sender, ComboSelectionCommittedEventArgs e)
    {
      // Re-enables the profiles group and reruns the forward-entry logic, so the grid reflects the
      // newly chosen library.
      groupBoxStormEventProfilesAussi.Enabled = true;
      OnPreActivate(true);
    }

    private void fieldDefinitionControlStormEventProfileLibrary_ExtraEditCommandExecuted(
      object sender, EventArgs e)
    {
      // Same as a committed combo selection: enables the profiles group and rebuilds the profile
      // table if settings changed.
      groupBoxStormEventProfilesAussi.Enabled = true;
      OnPreActivate(true);
    }

    private void fieldDefinitionControlStormEventGroupType_ComboSelectionCommitted(
      object sender, ComboSelectionCommittedEventArgs e)
    {
      // e.Value is unboxed to the enum, which throws if it holds another type. For example,
      // GeneralStorm shows the depth-type control, and any other group type hides it.
      if ((Syrofen.Domain.StormSewer.StormEventGroupTypeEnum) e.Value == Syrofen.Domain.StormSewer.StormEventGroupTypeEnum.GeneralStorm)
      {
        fieldDefinitionControlStormEventDepthType.Visible = true;
      }
      else
      {
        fieldDefinitionControlStormEventDepthType.Visible = false;
      }
      // Refreshes the controls after the visibility change, so a newly shown depth-type control is
      // populated.
      RefreshBoundControls();
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      // Owned components are disposed only on an explicit Dispose, and the base cleanup always
      // runs.
      if( disposing && components != null )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.flexGridControlStormEventProfiles = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
      this.fieldDefinitionControlStormEventProfileLibrary
        = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlStormEventDepthType
        = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlStormEventGroupType
        = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.groupBoxStormEventSettings
        = new Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl();
      this.labelIDFStormGroup = new System.Windows.Forms.Label();
      this.groupBoxStormEventProfilesAussi
        = new Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl();
      this.SuspendLayout();
      // 
      // flexGridControlStormEventProfiles
      // 
      this.flexGridControlStormEventProfiles.AllowGlobalEdit = true;
      this.flexGridControlStormEventProfiles.AllowQueryBasedFiltering = false;
      this.flexGridControlStormEventProfiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.flexGridControlStormEventProfiles.ApplicationModel = null;
      this.flexGridControlStormEventProfiles.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.flexGridControlStormEventProfiles.CausesValidation = false;
      this.flexGridControlStormEventProfiles.IsDockingWindow = false;
      this.flexGridControlStormEventProfiles.ListViewMode = false;
      this.flexGridControlStormEventProfiles.Location = new System.Drawing.Point(3, 167);
      this.flexGridControlStormEventProfiles.Name = "flexGridControlStormEventProfiles";
      this.flexGridControlStormEventProfiles.QueryModelingElementType = Syrofen.Domain.ModelingElementType.None;
      this.flexGridControlStormEventProfiles.RefreshAfterGlobalEdit = false;
      this.flexGridControlStormEventProfiles.Size = new System.Drawing.Size(568, 125);
      this.flexGridControlStormEventProfiles.SupportsColumnTooltips = false;
      this.flexGridControlStormEventProfiles.TabIndex = 0;
      this.flexGridControlStormEventProfiles.TableModel = null;
      // 
      // fieldDefinitionControlStormEventProfileLibrary
      // 
      this.fieldDefinitionControlStormEventProfileLibrary.ControlWidthPercent = 70;
      this.fieldDefinitionControlStormEventProfileLibrary.FieldDefinition = null;
      this.fieldDefinitionControlStormEventProfileLibrary.FieldDefinitionName = null;
      this.fieldDefinitionControlStormEventProfileLibrary.InputBackColor = System.Drawing.Color.Empty;
      this.fieldDefinitionControlStormEventProfileLibrary.LabelWidthPercent = 30;
      this.fieldDefinitionControlStormEventProfileLibrary.Location = new System.Drawing.Point(3, 33);
      this.fieldDefinitionControlStormEventProfileLibrary.ManualSizing = true;
      this.fieldDefinitionControlStormEventProfileLibrary.Name = "fieldDefinitionControlStormEventProfileLibrary";
      this.fieldDefinitionControlStormEventProfileLibrary.ReadOnlyDelegate = null;
      this.fieldDefinitionControlStormEventProfileLibrary.Size = new System.Drawing.Size(571, 24);
      this.fieldDefinitionControlStormEventProfileLibrary.SupportsTooltips = false;
      this.fieldDefinitionControlStormEventProfileLibrary.TabIndex = 1;
      this.fieldDefinitionControlStormEventProfileLibrary.TooltipAutoPopDelay = 0;
      this.fieldDefinitionControlStormEventProfileLibrary.UnitsContextMenu = false;
      this.fieldDefinitionControlStormEventProfileLibrary.UnitWidth = 0;
      this.fieldDefinitionControlStormEventProfileLibrary.UseDropdownButton = false;
      this.fieldDefinitionControlStormEventProfileLibrary.UseExtraEditButton2 = false;
      this.fieldDefinitionControlStormEventProfileLibrary.ComboSelectionCommitted
        += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(
        this.fieldDefinitionControlStormEventProfileLibrary_ComboSelectionCommitted);
      this.fieldDefinitionControlStormEventProfileLibrary.ExtraEditCommandExecuted
        += new System.EventHandler(this.fieldDefinitionControlStormEventProfileLibrary_ExtraEditCommandExecuted);
      // 
      // fieldDefinitionControlStormEventDepthType
      // 
      this.fieldDefinitionControlStormEventDepthType.ControlWidthPercent = 100;
      this.fieldDefinitionControlStormEventDepthType.FieldDefinition = null;
      this.fieldDefinitionControlStormEventDepthType.FieldDefinitionName = null;
      this.fieldDefinitionControlStormEventDepthType.InputBackColor = System.Drawing.Color.Empty;
      this.fieldDefinitionControlStormEventDepthType.LabelWidthPercent = 0;
      this.fieldDefinitionControlStormEventDepthType.Location = new System.Drawing.Point(3, 115);
      this.fieldDefinitionControlStormEventDepthType.ManualSizing = true;
      this.fieldDefinitionControlStormEventDepthType.Name = "fieldDefinitionControlStormEventDepthType";
      this.fieldDefinitionControlStormEventDepthType.ReadOnlyDelegate = null;
      this.fieldDefinitionControlStormEventDepthType.Size = new System.Drawing.Size(250, 24);
      this.fieldDefinitionControlStormEventDepthType.SupportsTooltips = false;
      this.fieldDefinitionControlStormEventDepthType.TabIndex = 1;
      this.fieldDefinitionControlStormEventDepthType.TooltipAutoPopDelay = 0;
      this.fieldDefinitionControlStormEventDepthType.UnitsContextMenu = false;
      this.fieldDefinitionControlStormEventDepthType.UnitWidth = 0;
      this.fieldDefinitionControlStormEventDepthType.UseDropdownButton = false;
      this.fieldDefinitionControlStormEventDepthType.UseExtraEditButton2 = false;
      this.fieldDefinitionControlStormEventDepthType.Visible = false;
      // 
      // fieldDefinitionControlStormEventGroupType
      // 
      this.fieldDefinitionControlStormEventGroupType.ControlWidthPercent = 100;
      this.fieldDefinitionControlStormEventGroupType.FieldDefinition = null;
      this.fieldDefinitionControlStormEventGroupType.FieldDefinitionName = null;
      this.fieldDefinitionControlStormEventGroupType.InputBackColor = System.Drawing.Color.Empty;
      this.fieldDefinitionControlStormEventGroupType.LabelWidthPercent = 0;
      this.fieldDefinitionControlStormEventGroupType.Location = new System.Drawing.Point(3, 85);
      this.fieldDefinitionControlStormEventGroupType.ManualSizing = true;
      this.fieldDefinitionControlStormEventGroupType.Name = "fieldDefinitionControlStormEventGroupType";
      this.fieldDefinitionControlStormEventGroupType.ReadOnlyDelegate = null;
      this.fieldDefinitionControlStormEventGroupType.Size = new System.Drawing.Size(250, 24);
      this.fieldDefinitionControlStormEventGroupType.SupportsTooltips = false;
      this.fieldDefinitionControlStormEventGroupType.TabIndex = 0;
      this.fieldDefinitionControlStormEventGroupType.TooltipAutoPopDelay = 0;
      this.fieldDefinitionControlStormEventGroupType.UnitsContextMenu = false;
      this.fieldDefinitionControlStormEventGroupType.UnitWidth = 0;
      this.fieldDefinitionControlStormEventGroupType.UseDropdownButton = false;
      this.fieldDefinitionControlStormEventGroupType.UseExtraEditButton2 = false;
      this.fieldDefinitionControlStormEventGroupType.ComboSelectionCommitted
        += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(
        this.fieldDefinitionControlStormEventGroupType_ComboSelectionCommitted);
      // 
      // groupBoxStormEventSettings
      // 
      this.groupBoxStormEventSettings.GroupLabel = "<group label>";
      this.groupBoxStormEventSettings.Location = new System.Drawing.Point(3, 63);
      this.groupBoxStormEventSettings.Name = "groupBoxStormEventSettings";
      this.groupBoxStormEventSettings.Size = new System.Drawing.Size(568, 16);
      this.groupBoxStormEventSettings.TabIndex = 0;
      // 
      // labelIDFStormGroup
      // 
      this.labelIDFStormGroup.AutoSize = true;
      this.labelIDFStormGroup.Location = new System.Drawing.Point(3, 9);
      this.labelIDFStormGroup.Name = "labelIDFStormGroup";
      this.labelIDFStormGroup.Size = new System.Drawing.Size(112, 13);
      this.labelIDFStormGroup.TabIndex = 4;
      this.labelIDFStormGroup.Text = "[IDFStormGroupLabel]";
      // 
      // groupBoxStormEventProfilesAussi
      // 
      this.groupBoxStormEventProfilesAussi.GroupLabel = "<group label>";
      this.groupBoxStormEventProfilesAussi.Location = new System.Drawing.Point(3, 145);
      this.groupBoxStormEventProfilesAussi.Name = "groupBoxStormEventProfilesAussi";
      this.groupBoxStormEventProfilesAussi.Size = new System.Drawing.Size(568, 16);
      this.groupBoxStormEventProfilesAussi.TabIndex = 5;
      // 
      // ScenarioWizardAussiProfileSetupPageControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.groupBoxStormEventProfilesAussi);
      this.Controls.Add(this.flexGridControlStormEventProfiles);
      this.Controls.Add(this.groupBoxStormEventSettings);
      this.Controls.Add(this.fieldDefinitionControlStormEventDepthType);
      this.Controls.Add(this.labelIDFStormGroup);
      this.Controls.Add(this.fieldDefinitionControlStormEventGroupType);
      this.Controls.Add(this.fieldDefinitionControlStormEventProfileLibrary);
      this.Name = "ScenarioWizardAussiProfileSetupPageControl";
      this.Size = new System.Drawing.Size(580, 295); 
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
