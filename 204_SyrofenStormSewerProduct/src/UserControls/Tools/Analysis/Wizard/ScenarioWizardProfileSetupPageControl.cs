/*
 * Lets the user set the storm event group type and depth type and edit a grid of storm event
 * profiles held by the page model. Each activation rebuilds the profile table if the storm event
 * settings changed and binds the grid to it. It also attaches a handler to the editor model's
 * ItemsChanged, so changes there refresh the profiles. Leaving the page is refused until the table
 * holds valid profiles; on success the model is committed and the handler detached.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewerProduct.Application.Tools.Analysis.Wizard;
using Syrofen.Support.Support;

#endregion



namespace Syrofen.StormSewerProduct.UserControls.Tools.Analysis.Wizard
{
  public class ScenarioWizardProfileSetupPageControl : WizardPageControlBase
  {
    private System.ComponentModel.IContainer components = null;
    private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlStormEventProfiles;
    private System.Windows.Forms.GroupBox groupBoxStormEventProfiles;
    private System.Windows.Forms.ToolStrip toolStripProfileSetup;
    private System.Windows.Forms.ToolStripButton toolStripButtonNewStormEventProfile;
    private System.Windows.Forms.ToolStripButton toolStripButtonDeleteStormEventProfile;
    private Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlStormEventDepthType;
    private Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlStormEventGroupType;
    private Label labelIDFStormGroup;
    private Framework.Windows.Forms.Components.GroupHeaderUserControl groupBoxStormEventSettings;

    public ScenarioWizardProfileSetupPageControl()
    {
      InitializeComponent();
    }


    /// <summary>
    /// Returns false to keep the wizard on this page. With an empty table the || short-circuits, so
    /// IsValid is never called, isMixedGroup stays false and the no-profiles message shows.
    /// Otherwise IsValid's out flag picks between the no-profiles and mixed-profiles messages.
    /// </summary>
    public override bool QueryDeactivate()
    {
      int stormEventGroupID = ProfileSetupPageControlModel.ScenarioWizardEditorModel.ScenarioWizard.StormEventGroupID;
      bool isMixedGroup = false;
      if (ProfileSetupPageControlModel.StormEventProfileTableModel.Count == 0 ||
        !ProfileSetupPageControlModel.StormEventProfileTableModel.IsValid(stormEventGroupID, out isMixedGroup))
      {
        if (!isMixedGroup)
        {
          MessageBoxLibrary.ShowInfo( this, TextManager.Current["ScenarioWizard_ProfileSetup_NoProfiles"],
            ProfileSetupPageControlModel.Title );
        }
        else
        {
          MessageBoxLibrary.ShowInfo(this, TextManager.Current["ScenarioWizard_ProfileSetup_MixedProfiles"],
            ProfileSetupPageControlModel.Title);
        }
        
        return false;
      }

      // The commit and the detach happen only after validation passes, so a refused exit leaves
      // the page subscribed and uncommitted.
      ProfileSetupPageControlModel.Commit();
      DisposingEvents();
      return true;
    }

    
    public override void OnPreActivate(bool aboolforward)
    {
      if (ProfileSetupPageControlModel.StormEventSettingsChanged())
      {
        // Clearing the grid's table model after the reset makes the null check below bind the grid
        // to whatever table the model now exposes.
        ProfileSetupPageControlModel.ResetStormEventProfilesTable();
        flexGridControlStormEventProfiles.TableModel = null;
      }

      // The grid is bound whenever nothing is bound yet, in either direction, so a reset never
      // leaves the grid with no table model.
      if (flexGridControlStormEventProfiles.TableModel == null )
      {
        flexGridControlStormEventProfiles.TableModel = ProfileSetupPageControlModel.StormEventProfileTableModel;
      }

      if (ProfileSetupPageControlModel.StormEventSettingsChanged())
      {
        ProfileSetupPageControlModel.RefreshStormEventProfiles();
      }

      // Detaching before attaching leaves exactly one ItemsChanged subscription when the page is
      // shown again; removing a handler that is not attached does nothing.
      DisposingEvents();
      InitializingEvents();
      RefreshBoundControls();
    }


    public override string HelpKeyword
    {
      get { return "81670"; }
    }


    protected override void InitializeBindings()
    {
      fieldDefinitionControlStormEventGroupType.FieldDefinition =
        ProfileSetupPageControlModel.ScenarioWizardEditorModel.BindingFieldDefinitionNamed("StormEventGroupType");

      fieldDefinitionControlStormEventDepthType.FieldDefinition =
        ProfileSetupPageControlModel.ScenarioWizardEditorModel.BindingFieldDefinitionNamed("StormEventDepthType");

      labelIDFStormGroup.Text = ProfileSetupPageControlModel.GetIDFStormGroupLabel();
    }


    protected override void InitializeText()
    {
      groupBoxStormEventProfiles.Text = TextManager.Current[groupBoxStormEventProfiles.Name];
      groupBoxStormEventSettings.GroupLabel = TextManager.Current[groupBoxStormEventSettings.Name];

      toolStripButtonNewStormEventProfile.ToolTipText = TextManager.Current[toolStripButtonNewStormEventProfile.Name];
      toolStripButtonDeleteStormEventProfile.ToolTipText = TextManager.Current[toolStripButtonDeleteStormEventProfile.Name];
    }


    protected override void RefreshBoundControls()
    {
      // The profiles box stays disabled until a storm event group with an ID above zero is set;
      // the designer also creates it disabled.
      groupBoxStormEventProfiles.Enabled = 
        ProfileSetupPageControlModel.ScenarioWizardEditorModel.ScenarioWizard.StormEventGroupID > 0;

      // Hidden field controls are skipped. The depth-type control starts hidden, so it is
      // refreshed only after a group-type selection makes it visible.
      if (fieldDefinitionControlStormEventGroupType.Visible)
      {
        fieldDefinitionControlStormEventGroupType.RefreshControls();
      }

      if (fieldDefinitionControlStormEventDepthType.Visible)
      {
        fieldDefinitionControlStormEventDepthType.RefreshControls();
      }
    }


    protected void InitializingEvents()
    {
      ProfileSetupPageControlModel.ScenarioWizardEditorModel.ItemsChanged += 
        ScenarioWizardEditorModel_ItemsChanged;
    }


    protected void DisposingEvents()
    {
      ProfileSetupPageControlModel.ScenarioWizardEditorModel.ItemsChanged -=
        ScenarioWizardEditorModel_ItemsChanged;
    }


    /// <summary>
    /// Left empty because the ItemsChanged subscription is made on each activation by OnPreActivate
    /// and removed by QueryDeactivate.
    /// </summary>
    protected override void InitializeEvents()
    {
    }


    protected override void DisposeEvents()
    {
    }


    protected override void InitializeVisually()
    {
      ImageList groupIcons = new ImageList();
      groupIcons.Images.Add( (Icon)GraphicResourceManager.Current["new"] );
      groupIcons.Images.Add( (Icon)GraphicResourceManager.Current["delete"] );

      toolStripProfileSetup.ImageList = groupIcons;

      // Indexes follow the order the icons were added to groupIcons: new is 0, delete is 1.
      toolStripButtonNewStormEventProfile.ImageIndex = 0;
      toolStripButtonDeleteStormEventProfile.ImageIndex = 1;
    }


    /// <summary>
    /// The as cast yields null when the base model is of another type, and every member access
    /// through this property would then throw.
    /// </summary>
    private ScenarioWizardProfileSetupPageControlModel ProfileSetupPageControlModel
    {
      get
      {
        return WizardPageControlModel as ScenarioWizardProfileSetupPageControlModel;
      }
    }


    private void OpenStormData()
    {
      ProfileSetupPageControlModel.OpenStormData();

      RefreshBoundControls();
    }


    private void fieldDefinitionControlStormEventGroups_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
    {
      // e.Value is unboxed as int, so it must hold a boxed int. The same ID above zero test as in
      // RefreshBoundControls decides whether the profiles box is enabled.
      groupBoxStormEventProfiles.Enabled = ((int)e.Value > 0);
      
      ProfileSetupPageControlModel.RefreshStormEventProfiles();
      
      RefreshBoundControls();
    }


    /// <summary>
    /// Any change to the editor model's items rebuilds the profile list. This handler is attached
    /// only between OnPreActivate and a successful QueryDeactivate.
    /// </summary>
    private void ScenarioWizardEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
    {
      ProfileSetupPageControlModel.RefreshStormEventProfiles();

      RefreshBoundControls();
    }


    private void toolStripButtonNewStormEventProfile_Click(object sender, EventArgs e)
    {
      // Relies on the grid already having a table model, which OnPreActivate binds before the page
      // shows.
      flexGridControlStormEventProfiles.TableModel.AddNew();
    }


    private void toolStripButtonDeleteStormEventProfile_Click(object sender, EventArgs e)
    {
      flexGridControlStormEventProfiles.DeleteSelectedItems();
    }


    private void fieldDefinitionControlStormEventGroupType_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
    {
      // Only the value 6 hides the depth-type control. While it is hidden, RefreshBoundControls no
      // longer refreshes it.
      if ((int)e.Value == 6)
      {
        fieldDefinitionControlStormEventDepthType.Visible = false;
      }
      else
      {
        fieldDefinitionControlStormEventDepthType.Visible = true;
      }

      RefreshBoundControls();
    }


    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing && components != null )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }


    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScenarioWizardProfileSetupPageControl));
      this.flexGridControlStormEventProfiles = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
      this.groupBoxStormEventProfiles = new System.Windows.Forms.GroupBox();
      this.toolStripProfileSetup = new System.Windows.Forms.ToolStrip();
      this.toolStripButtonNewStormEventProfile = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonDeleteStormEventProfile = new System.Windows.Forms.ToolStripButton();
      this.fieldDefinitionControlStormEventDepthType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlStormEventGroupType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.labelIDFStormGroup = new System.Windows.Forms.Label();
      this.groupBoxStormEventSettings = new Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl();
      this.groupBoxStormEventProfiles.SuspendLayout();
      this.toolStripProfileSetup.SuspendLayout();
      this.SuspendLayout();
      // 
      // flexGridControlStormEventProfiles
      // 
      this.flexGridControlStormEventProfiles.AllowGlobalEdit = true;
      this.flexGridControlStormEventProfiles.AllowQueryBasedFiltering = false;
      this.flexGridControlStormEventProfiles.ApplicationModel = null;
      this.flexGridControlStormEventProfiles.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.flexGridControlStormEventProfiles.CausesValidation = false;
      this.flexGridControlStormEventProfiles.Dock = System.Windows.Forms.DockStyle.Fill;
      this.flexGridControlStormEventProfiles.IsDockingWindow = false;
      this.flexGridControlStormEventProfiles.ListViewMode = false;
      this.flexGridControlStormEventProfiles.Location = new System.Drawing.Point(3, 41);
      this.flexGridControlStormEventProfiles.Name = "flexGridControlStormEventProfiles";
      this.flexGridControlStormEventProfiles.QueryModelingElementType = Syrofen.Domain.ModelingElementType.None;
      this.flexGridControlStormEventProfiles.RefreshAfterGlobalEdit = false;
      this.flexGridControlStormEventProfiles.Size = new System.Drawing.Size(568, 133);
      this.flexGridControlStormEventProfiles.SupportsColumnTooltips = false;
      this.flexGridControlStormEventProfiles.TabIndex = 1;
      this.flexGridControlStormEventProfiles.TableModel = null;
      // 
      // groupBoxStormEventProfiles
      // 
      this.groupBoxStormEventProfiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.groupBoxStormEventProfiles.Controls.Add(this.flexGridControlStormEventProfiles);
      this.groupBoxStormEventProfiles.Controls.Add(this.toolStripProfileSetup);
      this.groupBoxStormEventProfiles.Enabled = false;
      this.groupBoxStormEventProfiles.Location = new System.Drawing.Point(3, 115);
      this.groupBoxStormEventProfiles.Name = "groupBoxStormEventProfiles";
      this.groupBoxStormEventProfiles.Size = new System.Drawing.Size(574, 177);
      this.groupBoxStormEventProfiles.TabIndex = 1;
      this.groupBoxStormEventProfiles.TabStop = false;
      this.groupBoxStormEventProfiles.Text = "[Specify the Storm Event Profiles you would like to consider]";
      // 
      // toolStripProfileSetup
      // 
      this.toolStripProfileSetup.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStripProfileSetup.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNewStormEventProfile,
            this.toolStripButtonDeleteStormEventProfile});
      this.toolStripProfileSetup.Location = new System.Drawing.Point(3, 16);
      this.toolStripProfileSetup.Name = "toolStripProfileSetup";
      this.toolStripProfileSetup.Size = new System.Drawing.Size(568, 25);
      this.toolStripProfileSetup.TabIndex = 0;
      this.toolStripProfileSetup.Text = "toolStrip1";
      // 
      // toolStripButtonNewStormEventProfile
      // 
      this.toolStripButtonNewStormEventProfile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonNewStormEventProfile.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonNewStormEventProfile.Image")));
      this.toolStripButtonNewStormEventProfile.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonNewStormEventProfile.Name = "toolStripButtonNewStormEventProfile";
      this.toolStripButtonNewStormEventProfile.Size = new System.Drawing.Size(23, 22);
      this.toolStripButtonNewStormEventProfile.Text = "toolStripButton1";
      this.toolStripButtonNewStormEventProfile.Click += new System.EventHandler(this.toolStripButtonNewStormEventProfile_Click);
      // 
      // toolStripButtonDeleteStormEventProfile
      // 
      this.toolStripButtonDeleteStormEventProfile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonDeleteStormEventProfile.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDeleteStormEventProfile.Image")));
      this.toolStripButtonDeleteStormEventProfile.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonDeleteStormEventProfile.Name = "toolStripButtonDeleteStormEventProfile";
      this.toolStripButtonDeleteStormEventProfile.Size = new System.Drawing.Size(23, 22);
      this.toolStripButtonDeleteStormEventProfile.Text = "toolStripButton2";
      this.toolStripButtonDeleteStormEventProfile.Click += new System.EventHandler(this.toolStripButtonDeleteStormEventProfile_Click);
      // 
      // fieldDefinitionControlStormEventDepthType
      // 
      this.fieldDefinitionControlStormEventDepthType.ControlWidthPercent = 100;
      this.fieldDefinitionControlStormEventDepthType.FieldDefinition = null;
      this.fieldDefinitionControlStormEventDepthType.FieldDefinitionName = null;
      this.fieldDefinitionControlStormEventDepthType.InputBackColor = System.Drawing.Color.Empty;
      this.fieldDefinitionControlStormEventDepthType.LabelWidthPercent = 0;
      this.fieldDefinitionControlStormEventDepthType.Location = new System.Drawing.Point(3, 85);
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
      this.fieldDefinitionControlStormEventGroupType.Location = new System.Drawing.Point(3, 55);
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
      this.fieldDefinitionControlStormEventGroupType.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlStormEventGroupType_ComboSelectionCommitted);
      // 
      // labelIDFStormGroup
      // 
      this.labelIDFStormGroup.AutoSize = true;
      this.labelIDFStormGroup.Location = new System.Drawing.Point(3, 9);
      this.labelIDFStormGroup.Name = "labelIDFStormGroup";
      this.labelIDFStormGroup.Size = new System.Drawing.Size(112, 13);
      this.labelIDFStormGroup.TabIndex = 5;
      this.labelIDFStormGroup.Text = "[IDFStormGroupLabel]";
      // 
      // groupBoxStormEventSettings
      // 
      this.groupBoxStormEventSettings.GroupLabel = "<group label>";
      this.groupBoxStormEventSettings.Location = new System.Drawing.Point(3, 33);
      this.groupBoxStormEventSettings.Name = "groupBoxStormEventSettings";
      this.groupBoxStormEventSettings.Size = new System.Drawing.Size(568, 16);
      this.groupBoxStormEventSettings.TabIndex = 6;
      // 
      // ScenarioWizardProfileSetupPageControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.groupBoxStormEventSettings);
      this.Controls.Add(this.fieldDefinitionControlStormEventDepthType);
      this.Controls.Add(this.labelIDFStormGroup);
      this.Controls.Add(this.fieldDefinitionControlStormEventGroupType);
      this.Controls.Add(this.groupBoxStormEventProfiles);
      this.Name = "ScenarioWizardProfileSetupPageControl";
      this.Size = new System.Drawing.Size(580, 295);
      this.groupBoxStormEventProfiles.ResumeLayout(false);
      this.groupBoxStormEventProfiles.PerformLayout();
      this.toolStripProfileSetup.ResumeLayout(false);
      this.toolStripProfileSetup.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
