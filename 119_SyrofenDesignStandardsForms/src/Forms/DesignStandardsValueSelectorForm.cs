/*
 * Shows selectable design-standards values in a dialog and closes as soon as the user edits a
 * selection, leaving the chosen value in SelectedDefinitionValue for the caller. The overrides
 * bind the list view to the form model's editor model, hook the selection event and set the icons.
 * The toolbar button asks that same model for unique values. The selection handler looks up the
 * edited position in the values manager's criterion values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.DesignStandards.Forms.Application;

namespace Syrofen.DesignStandards.Forms.Forms
{
  public class DesignStandardsValueSelectorForm : SyrofenForm
  {
    #region Private members...

    private System.ComponentModel.IContainer components;
    protected ListViewControlEx listViewControlDesignStandardsSelectableValues;
    private ToolStripEx toolStripDesignStandards;
    private ToolStripButton toolStripButtonUniqueValues;

    /// <summary>
    /// Starts as an empty value with zero, so SelectedDefinitionValue returns this value if the
    /// form closes before any selection edit.
    /// </summary>
    private DesignStandardsDefinitionValue m_definitionValue = new DesignStandardsDefinitionValue( System.String.Empty, System.String.Empty, 0 );

    #endregion Private members...

    #region Constructors...

    public DesignStandardsValueSelectorForm( SyrofenFormModel formModel )
      : base( formModel )
    {
      InitializeComponent();

      // Full-row selection lets a click anywhere on a row select that item, not only a click on
      // its first column.
      listViewControlDesignStandardsSelectableValues.ListView.FullRowSelect = true;

      ListViewLibrary.SetLabelTipStyle( listViewControlDesignStandardsSelectableValues.ListView );

      // Hiding the minimize and maximize boxes keeps the selector a fixed-size dialog.
      MinimizeBox = false;
      MaximizeBox = false;
    }

    #endregion Constructors...

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( DesignStandardsValueSelectorForm ) );
      this.listViewControlDesignStandardsSelectableValues = new Syrofen.Framework.Windows.Forms.Components.ListViewControlEx();
      this.toolStripDesignStandards = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
      this.toolStripButtonUniqueValues = new System.Windows.Forms.ToolStripButton();
      this.toolStripDesignStandards.SuspendLayout();
      this.SuspendLayout();
      // 
      // listViewControlDesignStandardsSelectableValues
      // 
      resources.ApplyResources(this.listViewControlDesignStandardsSelectableValues, "listViewControlDesignStandardsSelectableValues");
      this.listViewControlDesignStandardsSelectableValues.BackColor = System.Drawing.SystemColors.Window;
      this.listViewControlDesignStandardsSelectableValues.CanEditDelegate = null;
      this.listViewControlDesignStandardsSelectableValues.IncludeEditContextMenuItem = true;
      this.listViewControlDesignStandardsSelectableValues.ListViewLargeImageList = null;
      this.listViewControlDesignStandardsSelectableValues.ListViewModel = null;
      this.listViewControlDesignStandardsSelectableValues.ListViewSmallImageList = null;
      this.listViewControlDesignStandardsSelectableValues.Name = "listViewControlDesignStandardsSelectableValues";
      this.listViewControlDesignStandardsSelectableValues.OverrideDoubleClick = false;
      this.listViewControlDesignStandardsSelectableValues.Position = -1;
      this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlDesignStandardsSelectableValues, ((bool)(resources.GetObject("listViewControlDesignStandardsSelectableValues.ShowHelp"))));
      // 
      // toolStripDesignStandards
      // 
      this.toolStripDesignStandards.GripMargin = new System.Windows.Forms.Padding( 5 );
      this.toolStripDesignStandards.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStripDesignStandards.ImageScalingSize = new System.Drawing.Size( 20, 20 );
      this.toolStripDesignStandards.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonUniqueValues} );
      resources.ApplyResources(this.toolStripDesignStandards, "toolStripDesignStandards");
      this.toolStripDesignStandards.Name = "toolStripDesignStandards";
      // 
      // toolStripButtonUniqueValues
      // 
      resources.ApplyResources(this.toolStripButtonUniqueValues, "toolStripButtonUniqueValues");
      this.toolStripButtonUniqueValues.Name = "toolStripButtonUniqueValues";
      this.toolStripButtonUniqueValues.Click += new System.EventHandler(this.toolStripButtonUniqueValues_Click);
      // 
      // DesignStandardsValueSelectorForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add( this.toolStripDesignStandards );
      this.Controls.Add( this.listViewControlDesignStandardsSelectableValues );
      this.Name = "DesignStandardsValueSelectorForm";
      this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
      this.toolStripDesignStandards.ResumeLayout( false );
      this.toolStripDesignStandards.PerformLayout();
      this.ResumeLayout( false );
      this.PerformLayout();
    }

    private void toolStripButtonUniqueValues_Click(object sender, System.EventArgs e)
    {
      // The list view is bound to this same editor model in InitializeBindings, so this call works
      // on the data the list shows.
      ValueSelectorFormModel.ValueSelectorEditorModel.GetUniqueValues();
    }

    protected override void Dispose( bool disposing )
    {
      if ( disposing && ( components != null ) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }
    #region Overrides...

    protected override void InitializeBindings()
    {
      // Unbinding first stops a repeated call from leaving the control attached to an earlier
      // model.
      listViewControlDesignStandardsSelectableValues.UnbindToListViewModel();

      listViewControlDesignStandardsSelectableValues.ListViewModel = ValueSelectorFormModel.ValueSelectorEditorModel;
      listViewControlDesignStandardsSelectableValues.BindToListViewModel();

      listViewControlDesignStandardsSelectableValues.ListView.MultiSelect = true;
    }

    protected override void InitializeEvents()
    {
      listViewControlDesignStandardsSelectableValues.SelectionEdited += new Syrofen.Framework.Adapting.SelectionEditedEventHandler( listViewControlDesignStandardsSelectableValues_SelectionEdited );
    }

    protected override void DisposeEvents()
    {
      // A new delegate instance still removes the handler, because delegate equality compares
      // target and method.
      listViewControlDesignStandardsSelectableValues.SelectionEdited -= new Syrofen.Framework.Adapting.SelectionEditedEventHandler( listViewControlDesignStandardsSelectableValues_SelectionEdited );
    }

    protected override void InitializeVisually()
    {
      Icon = (System.Drawing.Icon)GraphicResourceManager.Current[ "designstandards" ];

      System.Windows.Forms.ImageList imageList = new System.Windows.Forms.ImageList();
      // The refresh icon is the only image, so it sits at index 0, which the button's ImageIndex
      // points to.
      imageList.Images.Add( (System.Drawing.Icon)GraphicResourceManager.Current[ "refresh" ] );
      toolStripDesignStandards.ImageList = imageList;
      toolStripButtonUniqueValues.ImageIndex = 0;
    }

    #endregion Overrides...

    #region Properties...

    public DesignStandardsDefinitionValue SelectedDefinitionValue
    {
      get { return m_definitionValue; }
    }

    private DesignStandardsValueSelectorFormModel ValueSelectorFormModel
    {
      // Returns null when FormModel is not a DesignStandardsValueSelectorFormModel.
      get { return FormModel as DesignStandardsValueSelectorFormModel; }
    }

    #endregion Properties...

    #region Events...

    private void listViewControlDesignStandardsSelectableValues_SelectionEdited( object sender, EventArgs e )
    {
      // The edited row's position indexes CriterionValues directly, so list rows must follow that
      // collection's order. The form then closes at once.
      m_definitionValue = ValueSelectorFormModel.ValueSelectorEditorModel.ValuesManager.CriterionValues[ ( (Syrofen.Framework.Adapting.SelectionEditedEventArgs)e ).Position ];
      Close();
    }

    #endregion Events...
  }
}
