/*
 * Provides a dialog for editing snow pack elements. A list view on the left selects the element,
 * and two tab pages on the right edit it: a parameter grid plus a plowable-fraction field, and the
 * snow removal fields. The form model supplies a list view control model, which in turn supplies
 * the element editor model. Bindings, event wiring and refreshes all go through that editor model.
 * The editor model's FormatChanged, PositionChanged and ItemsChanged events redraw the bound
 * controls. The selected element id is kept in the form model so reopening the form returns to the
 * same element, and closing commits the editor model's changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.StormSewerProduct.Application.Components.SWMM;
using Syrofen.StormSewerProduct.EditorModel.Components.SWMM;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewerProduct.Forms.Components.SWMM
   {
   public class SnowPackManagerEditorForm : SyrofenForm
	{

      /// <summary> 
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.Container components = null;
      private SupportElementListViewControl snowPackElementManagerListViewControl;
      private Button buttonClose;
      private Button buttonHelp;
      private TabPage tabPageSnowRemovalParameters;
      private FieldDefinitionControl fieldDefinitionControlCatchmentSnowMovedTo;
      private FieldDefinitionControl fieldDefinitionControlFractionMovedToAnotherCatchment;
      private FieldDefinitionControl fieldDefinitionControlFractionConvertedToImmediateMelt;
      private FieldDefinitionControl fieldDefinitionControlFractionTransferredToPervious;
      private FieldDefinitionControl fieldDefinitionControlFractionTransferredToImpervious;
      private FieldDefinitionControl fieldDefinitionControlFractionTransferredOut;
      private FieldDefinitionControl fieldDefinitionControlDepthSnowRemovalBegins;
      private TabPage tabPageSnowPackParameters;
      private FieldDefinitionControl fieldDefinitionControlFractionImperviousAreaPlowable;
      /// <summary>
      /// Protected rather than private, so derived forms can reach the parameter grid; its
      /// TableModel is set in InitializeBindings.
      /// </summary>
      protected Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlSnowPackParameters;
      private TabControl tabControlSnowPack;
      private SplitContainer splitContainerSnowPack;

      /// <summary>
      /// The list view is loaded with the control model before the selection events are subscribed.
      /// The base constructor receives the form model that the private model properties later cast
      /// back.
      /// </summary>
      public SnowPackManagerEditorForm( SyrofenFormModel aformmodelSyrofen ) : base(aformmodelSyrofen)
    		{
         InitializeComponent();
         this.snowPackElementManagerListViewControl.LoadUserControl(this.SnowPackControlModel);
         // SelectionStarted and SelectionEnded hide and show this form around a catchment pick;
         // they are unsubscribed in DisposeEvents.
         this.SnowPackControlModel.SnowPackListViewEditorModel.SelectionStarted +=new System.EventHandler(CatchmentSelectionStarted);
         this.SnowPackControlModel.SnowPackListViewEditorModel.SelectionEnded +=new System.EventHandler(CatchmentSelectionEnded);
		}

      public override object OwnerWindow
      {
         // The owner window comes from the form model's OwnderWindow and is enabled or disabled as
         // this form hides, shows and closes.
         get { return this.SnowPackFormModel.OwnderWindow; }
      }

      #region Form Events Override
      protected override void InitializeVisually()
      {
         base.InitializeVisually();
         Icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["snow"];
      }

      /// <summary>
      /// Binds each field control to a field definition looked up by name in the editor model. Each
      /// name string must match a definition the editor model knows.
      /// </summary>
      protected override void InitializeBindings()
      {
         flexGridControlSnowPackParameters.TableModel = SnowPackEditorModel.SnowPackElementTableEditorModel;
         fieldDefinitionControlFractionImperviousAreaPlowable.FieldDefinition = SnowPackEditorModel.BindingFieldDefinitionNamed("SnowPack_PlowableImperviousArea");
         fieldDefinitionControlDepthSnowRemovalBegins.FieldDefinition = SnowPackEditorModel.BindingFieldDefinitionNamed("SnowPack_SnowRemovalDepth");
         fieldDefinitionControlFractionTransferredOut.FieldDefinition = SnowPackEditorModel.BindingFieldDefinitionNamed("SnowPack_SnowTransferredOut");
         fieldDefinitionControlFractionTransferredToImpervious.FieldDefinition = SnowPackEditorModel.BindingFieldDefinitionNamed("SnowPack_SnowTransfereredImpervious");
         fieldDefinitionControlFractionTransferredToPervious.FieldDefinition = SnowPackEditorModel.BindingFieldDefinitionNamed("SnowPack_SnowTransferredPervious");
         fieldDefinitionControlFractionConvertedToImmediateMelt.FieldDefinition = SnowPackEditorModel.BindingFieldDefinitionNamed("SnowPack_SnowMeltImmediate");
         fieldDefinitionControlFractionMovedToAnotherCatchment.FieldDefinition = SnowPackEditorModel.BindingFieldDefinitionNamed("SnowPack_SnowMovedCatchment");
         fieldDefinitionControlCatchmentSnowMovedTo.FieldDefinition = SnowPackEditorModel.BindingFieldDefinitionNamed("SnowPack_SnowCatchment");
         InitializeHelpEx(buttonHelp, "");
      }

      protected override void InitializeEvents()
      {
         // These three model events all lead to RefreshBoundControls, so edits and selection
         // changes show up in the grid and fields.
         SnowPackEditorModel.FormatChanged += SnowPackEditorModel_FormatChanged;
         SnowPackEditorModel.PositionChanged += SnowPackEditorModel_PositionChanged;
         SnowPackEditorModel.ItemsChanged += SnowPackEditorModel_ItemsChanged;
         this.flexGridControlSnowPackParameters.FlexGridRowMenuRequested += this.flexGridControlSnowPackParameters_FlexGridRowMenuRequested;
         this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);

         InitializeHelpEx(buttonHelp, "35093");
      }

      protected override void InitializeText()
      {
         // Each caption is looked up in the text manager, keyed by the control's Name or by a
         // fixed key for the tab pages.
         this.Text = Syrofen.Support.Support.TextManager.Current[this.Name];
         this.buttonHelp.Text = Syrofen.Support.Support.TextManager.Current[buttonHelp.Name];
         this.buttonClose.Text = Syrofen.Support.Support.TextManager.Current[buttonClose.Name];
         this.tabPageSnowPackParameters.Text = Syrofen.Support.Support.TextManager.Current["SnowPackParameters"];
         this.tabPageSnowRemovalParameters.Text = Syrofen.Support.Support.TextManager.Current["SnowRemovalParameters"];
        }

      protected override void DisposeEvents()
      {
         // Mirrors InitializeEvents and the constructor. Removing with a new delegate instance
         // still works, because delegates with the same target and method compare equal.
         SnowPackEditorModel.FormatChanged -= SnowPackEditorModel_FormatChanged;
         SnowPackEditorModel.PositionChanged -= SnowPackEditorModel_PositionChanged;
         SnowPackEditorModel.ItemsChanged -= SnowPackEditorModel_ItemsChanged;
         this.flexGridControlSnowPackParameters.FlexGridRowMenuRequested -= this.flexGridControlSnowPackParameters_FlexGridRowMenuRequested;
         this.buttonClose.Click -= new System.EventHandler(this.buttonClose_Click);
         this.SnowPackControlModel.SnowPackListViewEditorModel.SelectionStarted -= new System.EventHandler(CatchmentSelectionStarted);
         this.SnowPackControlModel.SnowPackListViewEditorModel.SelectionEnded -= new System.EventHandler(CatchmentSelectionEnded);

         base.DisposeEvents();
      }

      /// <summary>
      /// Redraws the grid and asks every field control to reread its value from its bound field
      /// definition. Any new bound control must be added here or it will show stale data.
      /// </summary>
      protected override void RefreshBoundControls(object aoSender, EventArgs aea)
      {
         flexGridControlSnowPackParameters.Refresh();
         this.fieldDefinitionControlFractionImperviousAreaPlowable.RefreshControls();
         this.fieldDefinitionControlDepthSnowRemovalBegins.RefreshControls();
         this.fieldDefinitionControlFractionTransferredOut.RefreshControls();
         this.fieldDefinitionControlFractionTransferredToImpervious.RefreshControls();
         this.fieldDefinitionControlFractionTransferredToPervious.RefreshControls();
         this.fieldDefinitionControlFractionConvertedToImmediateMelt.RefreshControls();
         this.fieldDefinitionControlFractionMovedToAnotherCatchment.RefreshControls();
         this.fieldDefinitionControlCatchmentSnowMovedTo.RefreshControls();
      }
      #endregion Form Events Override
     
     private SnowPackManagerEditorFormModel SnowPackFormModel
     {
       // A direct cast, so a form model of another type throws InvalidCastException on first use.
       get { return (SnowPackManagerEditorFormModel) FormModel; }
     }
      
      /// <summary>
      /// The chain goes from the form model to the list view control model to the element editor
      /// model, and each access walks it again.
      /// </summary>
      private SnowPackManagerListViewControlModel SnowPackControlModel
     {
       get { return SnowPackFormModel.SnowPackListViewControlModel; }
     }
      private  SnowPackElementListViewEditorModel SnowPackEditorModel
     {
       get { return SnowPackControlModel.SnowPackListViewEditorModel; }
     }
      private void SnowPackEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
      {
         RefreshBoundControls(aobject, afea);
      }
      private void SnowPackEditorModel_PositionChanged(object aobject, PositionEventArgs apea)
      {
         RefreshBoundControls(aobject, apea);
         // A position of -1 means no element is selected, so the tabs are disabled. For example,
         // deleting the last element leaves position -1 and greys out both pages.
         tabControlSnowPack.Enabled = snowPackElementManagerListViewControl.ListViewControl.ListViewModel.Position > -1;
         // Saving the element id lets the next load restore the same selection through
         // InitializePositionFromID.
         SnowPackFormModel.SelectedElementId = this.SnowPackEditorModel.ElementId;
      }
      private void SnowPackEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
      {
         RefreshBoundControls(aobject, e);
      }
      protected override void SyrofenForm_Load(object sender, EventArgs e)
      {
         // Saved form settings are loaded before the base load runs.
         LoadFormSettings();
         // set initial position
         base.SyrofenForm_Load(sender, e);
         // Restores the previously selected element from the id held in the form model.
         SnowPackEditorModel.Position = SnowPackEditorModel.InitializePositionFromID(SnowPackFormModel.SelectedElementId);
         // Recomputes the tab state directly instead of relying on PositionChanged having fired
         // for this assignment.
         tabControlSnowPack.Enabled = snowPackElementManagerListViewControl.ListViewControl.ListViewModel.Position > -1;
      }

      private void buttonClose_Click(object sender, EventArgs e)
      {

         // The result is set and the model committed before Close, so the caller sees both once
         // the dialog returns.
         DialogResult = DialogResult.Yes;
         SnowPackEditorModel.Commit();
         Close();
      }

      private void CatchmentSelectionStarted(object sender, EventArgs e)
      {
         // Hides this form and enables the owner window so a catchment can be picked there.
         // CatchmentSelectionEnded reverses the steps, disabling the owner before showing the form
         // again.
         Hide();
         FormLibrary.EnableOwnerWindow(OwnerWindow);
      }

      private void CatchmentSelectionEnded(object sender, EventArgs e)
      {
         FormLibrary.DisableOwnerWindow(OwnerWindow);
         Show();
      }

      private void buttonSelect_Click(object sender, EventArgs e)
      {
         // Same commit-and-close sequence as the close button, but it reports DialogResult.OK.
         DialogResult = DialogResult.OK;
         SnowPackEditorModel.Commit();
         Close();
      }

      private void SnowPackManagerEditorForm_FormClosed(object sender, FormClosedEventArgs e)
      {
        // Leaves the owner window enabled however the form was closed.
        FormLibrary.EnableOwnerWindow(OwnerWindow);
      }

      private void flexGridControlSnowPackParameters_FlexGridRowMenuRequested(object aobject, FlexGridMenuEventArgs e)
      {

        // Grid rows are offset by one from table model rows; for example, grid row 3 is table row
        // 2. Only rows with a formatter get a units and formatting menu item.
        if (SnowPackEditorModel.SnowPackElementTableEditorModel.HasFormatter(e.Row - 1))
        {
          TaggedMenuItem itemUnitsAndFormatting = new TaggedMenuItem(Syrofen.Support.Support.TextManager.Current["unitsMenuItemCaption"], HandleUnitsAndFormatting);
          // The table row index travels in the menu item's Tag and is read back in
          // HandleUnitsAndFormatting.
          itemUnitsAndFormatting.Tag = e.Row - 1;
          e.ContextMenu.MenuItems.Add(itemUnitsAndFormatting);
        }
        else
          e.ContextMenu.MenuItems.Clear();
      }


      private void HandleUnitsAndFormatting(object sender, System.EventArgs e)
      {
        TaggedMenuItem item = (TaggedMenuItem)sender;
        // Unboxes the index stored in the Tag; this cast assumes the sender came from the row menu
        // built above.
        int rowIndex = (int)item.Tag;
        SnowPackEditorModel.SnowPackElementTableEditorModel.ShowNumericFormatterEditorForm(rowIndex);
      }


      #region InitializeComponent
      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
    	{
    		// The designer's component container is disposed only on explicit disposal, and only
    		// if it was created.
    		if (disposing && (components != null)) 
    		{
    			components.Dispose();
    		}
    		base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(SnowPackManagerEditorForm));
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.snowPackElementManagerListViewControl = new Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl();
            this.tabPageSnowRemovalParameters = new System.Windows.Forms.TabPage();
            this.fieldDefinitionControlCatchmentSnowMovedTo = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlFractionMovedToAnotherCatchment = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlFractionConvertedToImmediateMelt = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlFractionTransferredToPervious = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlFractionTransferredToImpervious = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlFractionTransferredOut = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlDepthSnowRemovalBegins = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabPageSnowPackParameters = new System.Windows.Forms.TabPage();
            this.fieldDefinitionControlFractionImperviousAreaPlowable = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.flexGridControlSnowPackParameters = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.tabControlSnowPack = new System.Windows.Forms.TabControl();
            this.splitContainerSnowPack = new System.Windows.Forms.SplitContainer();
            this.tabPageSnowRemovalParameters.SuspendLayout();
            this.tabPageSnowPackParameters.SuspendLayout();
            this.tabControlSnowPack.SuspendLayout();
            this.splitContainerSnowPack.Panel1.SuspendLayout();
            this.splitContainerSnowPack.Panel2.SuspendLayout();
            this.splitContainerSnowPack.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // snowPackElementManagerListViewControl
            // 
            this.snowPackElementManagerListViewControl.CanEditDelegate = null;
            this.snowPackElementManagerListViewControl.ClearContextMenu = true;
            resources.ApplyResources(this.snowPackElementManagerListViewControl, "snowPackElementManagerListViewControl");
            this.snowPackElementManagerListViewControl.SyrofenContainerControlModel = null;
            this.snowPackElementManagerListViewControl.IncludeEditContextMenuItem = true;
            this.snowPackElementManagerListViewControl.IsDuplicable = false;
            this.snowPackElementManagerListViewControl.IsEditable = false;
            this.snowPackElementManagerListViewControl.IsGraphable = false;
            this.snowPackElementManagerListViewControl.IsReportable = true;
            this.snowPackElementManagerListViewControl.IsSynchronizableObject = false;
            this.snowPackElementManagerListViewControl.Name = "snowPackElementManagerListViewControl";
            this.snowPackElementManagerListViewControl.SupportsBatchLibraryImport = false;
            this.snowPackElementManagerListViewControl.SupportsComputations = false;
            this.snowPackElementManagerListViewControl.SupportsHelpButton = false;
            this.snowPackElementManagerListViewControl.SupportsImport = false;
            // 
            // tabPageSnowRemovalParameters
            // 
            this.tabPageSnowRemovalParameters.Controls.Add(this.fieldDefinitionControlCatchmentSnowMovedTo);
            this.tabPageSnowRemovalParameters.Controls.Add(this.fieldDefinitionControlFractionMovedToAnotherCatchment);
            this.tabPageSnowRemovalParameters.Controls.Add(this.fieldDefinitionControlFractionConvertedToImmediateMelt);
            this.tabPageSnowRemovalParameters.Controls.Add(this.fieldDefinitionControlFractionTransferredToPervious);
            this.tabPageSnowRemovalParameters.Controls.Add(this.fieldDefinitionControlFractionTransferredToImpervious);
            this.tabPageSnowRemovalParameters.Controls.Add(this.fieldDefinitionControlFractionTransferredOut);
            this.tabPageSnowRemovalParameters.Controls.Add(this.fieldDefinitionControlDepthSnowRemovalBegins);
            resources.ApplyResources(this.tabPageSnowRemovalParameters, "tabPageSnowRemovalParameters");
            this.tabPageSnowRemovalParameters.Name = "tabPageSnowRemovalParameters";
            // 
            // fieldDefinitionControlCatchmentSnowMovedTo
            // 
            this.fieldDefinitionControlCatchmentSnowMovedTo.ControlWidthPercent = 41;
            this.fieldDefinitionControlCatchmentSnowMovedTo.FieldDefinition = null;
            this.fieldDefinitionControlCatchmentSnowMovedTo.FieldDefinitionName = null;
            this.fieldDefinitionControlCatchmentSnowMovedTo.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlCatchmentSnowMovedTo.LabelWidthPercent = 59;
            resources.ApplyResources(this.fieldDefinitionControlCatchmentSnowMovedTo, "fieldDefinitionControlCatchmentSnowMovedTo");
            this.fieldDefinitionControlCatchmentSnowMovedTo.ManualSizing = true;
            this.fieldDefinitionControlCatchmentSnowMovedTo.Name = "fieldDefinitionControlCatchmentSnowMovedTo";
            this.fieldDefinitionControlCatchmentSnowMovedTo.ReadOnlyDelegate = null;
            this.fieldDefinitionControlCatchmentSnowMovedTo.StandardCheckBox = false;
            this.fieldDefinitionControlCatchmentSnowMovedTo.SupportsTooltips = false;
            this.fieldDefinitionControlCatchmentSnowMovedTo.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlCatchmentSnowMovedTo.UnitWidth = 0;
            this.fieldDefinitionControlCatchmentSnowMovedTo.UseDropdownButton = false;
            this.fieldDefinitionControlCatchmentSnowMovedTo.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlFractionMovedToAnotherCatchment
            // 
            this.fieldDefinitionControlFractionMovedToAnotherCatchment.ControlWidthPercent = 50;
            this.fieldDefinitionControlFractionMovedToAnotherCatchment.FieldDefinition = null;
            this.fieldDefinitionControlFractionMovedToAnotherCatchment.FieldDefinitionName = null;
            this.fieldDefinitionControlFractionMovedToAnotherCatchment.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlFractionMovedToAnotherCatchment.LabelWidthPercent = 50;
            resources.ApplyResources(this.fieldDefinitionControlFractionMovedToAnotherCatchment, "fieldDefinitionControlFractionMovedToAnotherCatchment");
            this.fieldDefinitionControlFractionMovedToAnotherCatchment.ManualSizing = true;
            this.fieldDefinitionControlFractionMovedToAnotherCatchment.Name = "fieldDefinitionControlFractionMovedToAnotherCatchment";
            this.fieldDefinitionControlFractionMovedToAnotherCatchment.ReadOnlyDelegate = null;
            this.fieldDefinitionControlFractionMovedToAnotherCatchment.StandardCheckBox = false;
            this.fieldDefinitionControlFractionMovedToAnotherCatchment.SupportsTooltips = false;
            this.fieldDefinitionControlFractionMovedToAnotherCatchment.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlFractionMovedToAnotherCatchment.UseDropdownButton = false;
            this.fieldDefinitionControlFractionMovedToAnotherCatchment.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlFractionConvertedToImmediateMelt
            // 
            this.fieldDefinitionControlFractionConvertedToImmediateMelt.ControlWidthPercent = 50;
            this.fieldDefinitionControlFractionConvertedToImmediateMelt.FieldDefinition = null;
            this.fieldDefinitionControlFractionConvertedToImmediateMelt.FieldDefinitionName = null;
            this.fieldDefinitionControlFractionConvertedToImmediateMelt.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlFractionConvertedToImmediateMelt.LabelWidthPercent = 50;
            resources.ApplyResources(this.fieldDefinitionControlFractionConvertedToImmediateMelt, "fieldDefinitionControlFractionConvertedToImmediateMelt");
            this.fieldDefinitionControlFractionConvertedToImmediateMelt.ManualSizing = true;
            this.fieldDefinitionControlFractionConvertedToImmediateMelt.Name = "fieldDefinitionControlFractionConvertedToImmediateMelt";
            this.fieldDefinitionControlFractionConvertedToImmediateMelt.ReadOnlyDelegate = null;
            this.fieldDefinitionControlFractionConvertedToImmediateMelt.StandardCheckBox = false;
            this.fieldDefinitionControlFractionConvertedToImmediateMelt.SupportsTooltips = false;
            this.fieldDefinitionControlFractionConvertedToImmediateMelt.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlFractionConvertedToImmediateMelt.UseDropdownButton = false;
            this.fieldDefinitionControlFractionConvertedToImmediateMelt.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlFractionTransferredToPervious
            // 
            this.fieldDefinitionControlFractionTransferredToPervious.ControlWidthPercent = 50;
            this.fieldDefinitionControlFractionTransferredToPervious.FieldDefinition = null;
            this.fieldDefinitionControlFractionTransferredToPervious.FieldDefinitionName = null;
            this.fieldDefinitionControlFractionTransferredToPervious.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlFractionTransferredToPervious.LabelWidthPercent = 50;
            resources.ApplyResources(this.fieldDefinitionControlFractionTransferredToPervious, "fieldDefinitionControlFractionTransferredToPervious");
            this.fieldDefinitionControlFractionTransferredToPervious.ManualSizing = true;
            this.fieldDefinitionControlFractionTransferredToPervious.Name = "fieldDefinitionControlFractionTransferredToPervious";
            this.fieldDefinitionControlFractionTransferredToPervious.ReadOnlyDelegate = null;
            this.fieldDefinitionControlFractionTransferredToPervious.StandardCheckBox = false;
            this.fieldDefinitionControlFractionTransferredToPervious.SupportsTooltips = false;
            this.fieldDefinitionControlFractionTransferredToPervious.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlFractionTransferredToPervious.UseDropdownButton = false;
            this.fieldDefinitionControlFractionTransferredToPervious.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlFractionTransferredToImpervious
            // 
            this.fieldDefinitionControlFractionTransferredToImpervious.ControlWidthPercent = 50;
            this.fieldDefinitionControlFractionTransferredToImpervious.FieldDefinition = null;
            this.fieldDefinitionControlFractionTransferredToImpervious.FieldDefinitionName = null;
            this.fieldDefinitionControlFractionTransferredToImpervious.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlFractionTransferredToImpervious.LabelWidthPercent = 50;
            resources.ApplyResources(this.fieldDefinitionControlFractionTransferredToImpervious, "fieldDefinitionControlFractionTransferredToImpervious");
            this.fieldDefinitionControlFractionTransferredToImpervious.ManualSizing = true;
            this.fieldDefinitionControlFractionTransferredToImpervious.Name = "fieldDefinitionControlFractionTransferredToImpervious";
            this.fieldDefinitionControlFractionTransferredToImpervious.ReadOnlyDelegate = null;
            this.fieldDefinitionControlFractionTransferredToImpervious.StandardCheckBox = false;
            this.fieldDefinitionControlFractionTransferredToImpervious.SupportsTooltips = false;
            this.fieldDefinitionControlFractionTransferredToImpervious.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlFractionTransferredToImpervious.UseDropdownButton = false;
            this.fieldDefinitionControlFractionTransferredToImpervious.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlFractionTransferredOut
            // 
            this.fieldDefinitionControlFractionTransferredOut.ControlWidthPercent = 50;
            this.fieldDefinitionControlFractionTransferredOut.FieldDefinition = null;
            this.fieldDefinitionControlFractionTransferredOut.FieldDefinitionName = null;
            this.fieldDefinitionControlFractionTransferredOut.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlFractionTransferredOut.LabelWidthPercent = 50;
            resources.ApplyResources(this.fieldDefinitionControlFractionTransferredOut, "fieldDefinitionControlFractionTransferredOut");
            this.fieldDefinitionControlFractionTransferredOut.ManualSizing = true;
            this.fieldDefinitionControlFractionTransferredOut.Name = "fieldDefinitionControlFractionTransferredOut";
            this.fieldDefinitionControlFractionTransferredOut.ReadOnlyDelegate = null;
            this.fieldDefinitionControlFractionTransferredOut.StandardCheckBox = false;
            this.fieldDefinitionControlFractionTransferredOut.SupportsTooltips = false;
            this.fieldDefinitionControlFractionTransferredOut.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlFractionTransferredOut.UseDropdownButton = false;
            this.fieldDefinitionControlFractionTransferredOut.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlDepthSnowRemovalBegins
            // 
            this.fieldDefinitionControlDepthSnowRemovalBegins.ControlWidthPercent = 50;
            this.fieldDefinitionControlDepthSnowRemovalBegins.FieldDefinition = null;
            this.fieldDefinitionControlDepthSnowRemovalBegins.FieldDefinitionName = null;
            this.fieldDefinitionControlDepthSnowRemovalBegins.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlDepthSnowRemovalBegins.LabelWidthPercent = 50;
            resources.ApplyResources(this.fieldDefinitionControlDepthSnowRemovalBegins, "fieldDefinitionControlDepthSnowRemovalBegins");
            this.fieldDefinitionControlDepthSnowRemovalBegins.ManualSizing = true;
            this.fieldDefinitionControlDepthSnowRemovalBegins.Name = "fieldDefinitionControlDepthSnowRemovalBegins";
            this.fieldDefinitionControlDepthSnowRemovalBegins.ReadOnlyDelegate = null;
            this.fieldDefinitionControlDepthSnowRemovalBegins.StandardCheckBox = false;
            this.fieldDefinitionControlDepthSnowRemovalBegins.SupportsTooltips = false;
            this.fieldDefinitionControlDepthSnowRemovalBegins.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlDepthSnowRemovalBegins.UseDropdownButton = false;
            this.fieldDefinitionControlDepthSnowRemovalBegins.UseExtraEditButton2 = false;
            // 
            // tabPageSnowPackParameters
            // 
            this.tabPageSnowPackParameters.Controls.Add(this.fieldDefinitionControlFractionImperviousAreaPlowable);
            this.tabPageSnowPackParameters.Controls.Add(this.flexGridControlSnowPackParameters);
            resources.ApplyResources(this.tabPageSnowPackParameters, "tabPageSnowPackParameters");
            this.tabPageSnowPackParameters.Name = "tabPageSnowPackParameters";
            // 
            // fieldDefinitionControlFractionImperviousAreaPlowable
            // 
            this.fieldDefinitionControlFractionImperviousAreaPlowable.FieldDefinition = null;
            this.fieldDefinitionControlFractionImperviousAreaPlowable.FieldDefinitionName = null;
            this.fieldDefinitionControlFractionImperviousAreaPlowable.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlFractionImperviousAreaPlowable, "fieldDefinitionControlFractionImperviousAreaPlowable");
            this.fieldDefinitionControlFractionImperviousAreaPlowable.Name = "fieldDefinitionControlFractionImperviousAreaPlowable";
            this.fieldDefinitionControlFractionImperviousAreaPlowable.ReadOnlyDelegate = null;
            this.fieldDefinitionControlFractionImperviousAreaPlowable.StandardCheckBox = false;
            this.fieldDefinitionControlFractionImperviousAreaPlowable.SupportsTooltips = false;
            this.fieldDefinitionControlFractionImperviousAreaPlowable.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlFractionImperviousAreaPlowable.UseDropdownButton = false;
            this.fieldDefinitionControlFractionImperviousAreaPlowable.UseExtraEditButton2 = false;
            // 
            // flexGridControlSnowPackParameters
            // 
            this.flexGridControlSnowPackParameters.AllowGlobalEdit = true;
            this.flexGridControlSnowPackParameters.AllowQueryBasedFiltering = false;
            this.flexGridControlSnowPackParameters.ApplicationModel = null;
            this.flexGridControlSnowPackParameters.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlSnowPackParameters.CausesValidation = false;
            this.flexGridControlSnowPackParameters.IsDockingWindow = false;
            this.flexGridControlSnowPackParameters.ListViewMode = false;
            resources.ApplyResources(this.flexGridControlSnowPackParameters, "flexGridControlSnowPackParameters");
            this.flexGridControlSnowPackParameters.Name = "flexGridControlSnowPackParameters";
            this.flexGridControlSnowPackParameters.QueryModelingElementType = Syrofen.Domain.ModelingElementType.None;
            this.flexGridControlSnowPackParameters.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlSnowPackParameters, ((bool)(resources.GetObject("flexGridControlSnowPackParameters.ShowHelp"))));
            this.flexGridControlSnowPackParameters.SupportsColumnTooltips = false;
            this.flexGridControlSnowPackParameters.TableModel = null;
            // 
            // tabControlSnowPack
            // 
            this.tabControlSnowPack.Controls.Add(this.tabPageSnowPackParameters);
            this.tabControlSnowPack.Controls.Add(this.tabPageSnowRemovalParameters);
            resources.ApplyResources(this.tabControlSnowPack, "tabControlSnowPack");
            this.tabControlSnowPack.Name = "tabControlSnowPack";
            this.tabControlSnowPack.SelectedIndex = 0;
            // 
            // splitContainerSnowPack
            // 
            resources.ApplyResources(this.splitContainerSnowPack, "splitContainerSnowPack");
            this.splitContainerSnowPack.Name = "splitContainerSnowPack";
            // 
            // splitContainerSnowPack.Panel1
            // 
            this.splitContainerSnowPack.Panel1.Controls.Add(this.snowPackElementManagerListViewControl);
            // 
            // splitContainerSnowPack.Panel2
            // 
            this.splitContainerSnowPack.Panel2.Controls.Add(this.tabControlSnowPack);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerSnowPack);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonClose);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SnowPackManagerEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SnowPackManagerEditorForm_FormClosed);
            this.tabPageSnowRemovalParameters.ResumeLayout(false);
            this.tabPageSnowPackParameters.ResumeLayout(false);
            this.tabControlSnowPack.ResumeLayout(false);
            this.splitContainerSnowPack.Panel1.ResumeLayout(false);
            this.splitContainerSnowPack.Panel2.ResumeLayout(false);
            this.splitContainerSnowPack.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
    }
   }
