/*
 * Shows an editor window for RTK unit hydrograph support elements, made of a list of elements, a
 * grid for the selected element's default table and a control for its monthly override collection.
 * The base form's lifecycle hooks do the wiring: InitializeBindings attaches each control to a
 * sub-model of the form model, and InitializeEvents subscribes to list and table changes. Every
 * change handler routes into RefreshBoundControls, which refreshes the editors, commits the
 * override table model and enables the editors only while the list holds at least one item. On
 * load the list position is restored from the form model's SelectedElementId, and on closing
 * pending edits are committed and window settings saved.
 */
using System.Windows.Forms;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewerProduct.Application.Components.SWMM;
using Syrofen.Support.User;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Forms.Components.SWMM
{
  /// <summary>
  /// 
  /// </summary>
  public class RTKUnitHydrographEditorForm : SyrofenForm
  {
    #region Fields (2)

    /// <summary>
    /// Designer component container; Dispose releases it only when it has been assigned.
    /// </summary>
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// List of unit hydrograph elements; its current position decides which element the default
    /// grid and override control edit.
    /// </summary>
    private Framework.Windows.Forms.Components.SupportElementListViewControl SWMMRTKUnitHydrographListViewControl;
    #endregion Fields

    #region Constructors (1)

    /// <summary>
    /// Initializes a new instance of the <see cref="RTKUnitHydrographEditorForm"/> class.
    /// </summary>
    /// <param name="formModel">The form model.</param>
    public RTKUnitHydrographEditorForm( Framework.Application.SyrofenFormModel formModel )
      : base( formModel )
    {
      // Creates and lays out the child controls; model binding happens later in
      // InitializeBindings, so the controls start with no table model.
      InitializeComponent();
    }

    #endregion Constructors

    #region Properties (1)

    /// <summary>
    /// Typed view of the base FormModel; every model access in this form goes through it.
    /// </summary>
    private RTKUnitHydrographEditorFormModel SWMMRTKUnitHydrographEditorFormModel
    {
      get
      {
        // A direct cast, so constructing the form with any other SyrofenFormModel type throws
        // InvalidCastException on first use.
        return (RTKUnitHydrographEditorFormModel)FormModel;
      }
    }

    #endregion Properties

    #region Methods (16)

    /// <summary>
    /// Initialize bindings to DAO's
    /// </summary>
    protected override void InitializeBindings()
    {
      // Help topic "60074" is the same one the list view's help button opens.
      InitializeHelpEx( this, "60074" );

      // The list control gets its model first; the default grid and override control below are
      // bound to sub-models reached through that same list view model.
      SWMMRTKUnitHydrographListViewControl.LoadUserControl( SWMMRTKUnitHydrographEditorFormModel.SWMMRTKUnitHydrographListViewControlModel );
      // The default grid edits the default table of whichever element is current in the list
      // editor model.
      flexGridControlDefaultTable.TableModel = SWMMRTKUnitHydrographEditorFormModel.SWMMRTKUnitHydrographListViewControlModel.SWMMRTKUnitHydrographListViewEditorModel.SWMMRTKUnitHydrographDefaultTableEditorModel;
      
      IField monthlyOverrideSF = SWMMRTKUnitHydrographEditorFormModel.DomainDataSet.FieldManager.SupportElementField( "MonthlyOverrideList", (int)Syrofen.Domain.SupportElementType.SWMMRTKUnitHydrographSet );
      // The cast requires the "MonthlyOverrideList" binding definition to be a
      // CollectionDomainFieldDefinition; any other definition type throws here.
      swmmUnitHydrographCollectionFieldDefinitionControl.CollectionDomainFieldDefinition = (CollectionDomainFieldDefinition)SWMMRTKUnitHydrographEditorFormModel.SWMMRTKUnitHydrographListViewControlModel.SWMMRTKUnitHydrographListViewEditorModel.BindingFieldDefinitionNamed( "MonthlyOverrideList" );

      // With an empty list there is no element to edit, so both editors start disabled;
      // RefreshBoundControls repeats this check after each change.
      if( SWMMRTKUnitHydrographEditorFormModel.SWMMRTKUnitHydrographListViewControlModel.ListViewEditorModel.Count > 0 )
      {
        flexGridControlDefaultTable.Enabled = true;
        swmmUnitHydrographCollectionFieldDefinitionControl.Enabled = true;
      }
      else
      {
        flexGridControlDefaultTable.Enabled = false;
        swmmUnitHydrographCollectionFieldDefinitionControl.Enabled = false;
      }

      InitializeHelpEx( this, "60074" );
    }

    /// <summary>
    /// Initialize the form's event handlers
    /// </summary>
    protected override void InitializeEvents()
    {
      // Item, position and format changes on the list editor model all refresh the bound controls.
      SWMMRTKUnitHydrographEditorFormModel.SWMMRTKUnitHydrographListViewControlModel.SWMMRTKUnitHydrographListViewEditorModel.ItemsChanged += new Framework.Adapting.ItemsChangedEventHandler( SWMMRTKUnitHydrographListViewEditorModel_ItemsChanged );
      SWMMRTKUnitHydrographEditorFormModel.SWMMRTKUnitHydrographListViewControlModel.SWMMRTKUnitHydrographListViewEditorModel.PositionChanged += new Framework.Adapting.PositionChangeHandler( SWMMRTKUnitHydrographListViewEditorModel_PositionChanged );
      SWMMRTKUnitHydrographEditorFormModel.SWMMRTKUnitHydrographListViewControlModel.SWMMRTKUnitHydrographListViewEditorModel.FormatChanged += new Framework.Support.FormatChangeHandler( SWMMRTKUnitHydrographListViewEditorModel_FormatChanged );

      // One handler serves format changes from both the override and default table models.
      SWMMRTKUnitHydrographEditorFormModel.SWMMRTKUnitHydrographListViewControlModel.SWMMRTKUnitHydrographListViewEditorModel.SWMMRTKUnitHydrographCollectionOverrideTableEditorModel.FormatChanged += new Framework.Support.FormatChangeHandler( SWMMRTKUnitHydrograph_FormatChanged );
      SWMMRTKUnitHydrographEditorFormModel.SWMMRTKUnitHydrographListViewControlModel.SWMMRTKUnitHydrographListViewEditorModel.SWMMRTKUnitHydrographDefaultTableEditorModel.FormatChanged += new Framework.Support.FormatChangeHandler( SWMMRTKUnitHydrograph_FormatChanged );

      // Edits that add or remove rows in the default table also trigger a refresh.
      SWMMRTKUnitHydrographEditorFormModel.SWMMRTKUnitHydrographListViewControlModel.SWMMRTKUnitHydrographListViewEditorModel.SWMMRTKUnitHydrographDefaultTableEditorModel.ItemsChanged += new Framework.Adapting.ItemsChangedEventHandler( SWMMRTKUnitHydrographDefaultTableEditorModel_ItemsChanged );
    }

    /// <summary>
    /// Dispose the form's event handlers
    /// </summary>
    protected override void DisposeEvents()
    {
      // Removing a newly created delegate works because delegates compare equal by target and
      // method, so each line undoes its matching subscription in InitializeEvents.
      SWMMRTKUnitHydrographEditorFormModel.SWMMRTKUnitHydrographListViewControlModel.SWMMRTKUnitHydrographListViewEditorModel.ItemsChanged -= new Framework.Adapting.ItemsChangedEventHandler( SWMMRTKUnitHydrographListViewEditorModel_ItemsChanged );
      SWMMRTKUnitHydrographEditorFormModel.SWMMRTKUnitHydrographListViewControlModel.SWMMRTKUnitHydrographListViewEditorModel.PositionChanged -= new Framework.Adapting.PositionChangeHandler( SWMMRTKUnitHydrographListViewEditorModel_PositionChanged );
      SWMMRTKUnitHydrographEditorFormModel.SWMMRTKUnitHydrographListViewControlModel.SWMMRTKUnitHydrographListViewEditorModel.FormatChanged -= new Framework.Support.FormatChangeHandler( SWMMRTKUnitHydrographListViewEditorModel_FormatChanged );

      SWMMRTKUnitHydrographEditorFormModel.SWMMRTKUnitHydrographListViewControlModel.SWMMRTKUnitHydrographListViewEditorModel.SWMMRTKUnitHydrographCollectionOverrideTableEditorModel.FormatChanged -= new Framework.Support.FormatChangeHandler( SWMMRTKUnitHydrograph_FormatChanged );
      SWMMRTKUnitHydrographEditorFormModel.SWMMRTKUnitHydrographListViewControlModel.SWMMRTKUnitHydrographListViewEditorModel.SWMMRTKUnitHydrographDefaultTableEditorModel.FormatChanged -= new Framework.Support.FormatChangeHandler( SWMMRTKUnitHydrograph_FormatChanged );

      SWMMRTKUnitHydrographEditorFormModel.SWMMRTKUnitHydrographListViewControlModel.SWMMRTKUnitHydrographListViewEditorModel.SWMMRTKUnitHydrographDefaultTableEditorModel.ItemsChanged -= new Framework.Adapting.ItemsChangedEventHandler( SWMMRTKUnitHydrographDefaultTableEditorModel_ItemsChanged );
    }

    /// <summary>
    /// Initialize the form's label text.
    /// </summary>
    protected override void InitializeText()
    {
      // Name is set to "SWMMRTKUnitHydrographEditorForm" in InitializeComponent, so that string,
      // not the class name, is the key for the window title.
      Text = TextManager.Current[ Name ];
      // The two labels caption the default table grid and the override collection control.
      labelDefaultRTK.Text = TextManager.Current[ "GroupBoxDefaultTable" ];
      labelOverrideRTK.Text = TextManager.Current[ "GroupBoxOverrideTable" ];
    }

    /// <summary>
    /// All visual attributes should be loaded from resources here.
    /// </summary>
    protected override void InitializeVisually()
    {
      // Cast assumes the "rtk_swmm" resource is an Icon; anything else throws
      // InvalidCastException.
      Icon = (System.Drawing.Icon)GraphicResourceManager.Current[ "rtk_swmm" ];
    }

    /// <summary>
    /// Refreshes the bound controls.
    /// </summary>
    protected override void RefreshBoundControls( object aoSender, System.EventArgs aea )
    {
      // Runs on every item, position and format change, so the override control always reflects
      // the current element.
      swmmUnitHydrographCollectionFieldDefinitionControl.RefeshControls();
      // Commits the override table model on each refresh, so override edits are written back
      // whenever the list or tables change.
      SWMMRTKUnitHydrographEditorFormModel.SWMMRTKUnitHydrographListViewControlModel.SWMMRTKUnitHydrographListViewEditorModel.SWMMRTKUnitHydrographCollectionOverrideTableEditorModel.Commit();
      // A full refresh redraws the grid against its table model after the list position or format
      // changes.
      flexGridControlDefaultTable.FullRefresh();

      // Same rule as in InitializeBindings: for example, deleting the last element leaves Count at
      // 0 and disables both editors.
      if( SWMMRTKUnitHydrographEditorFormModel.SWMMRTKUnitHydrographListViewControlModel.ListViewEditorModel.Count > 0 )
      {
        flexGridControlDefaultTable.Enabled = true;
        swmmUnitHydrographCollectionFieldDefinitionControl.Enabled = true;
      }
      else
      {
        flexGridControlDefaultTable.Enabled = false;
        swmmUnitHydrographCollectionFieldDefinitionControl.Enabled = false;
      }
    }

    /// <summary>
    /// Handles the Closing event of the SyrofenForm control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
    protected override void SyrofenForm_Closing( object sender, System.ComponentModel.CancelEventArgs e )
    {
      // Selecting the list view moves focus off the editors, and HandleLeave is then called
      // directly on the collection control; both happen before Commit so edits still held by those
      // controls are handled first.
      SWMMRTKUnitHydrographListViewControl.Select();
      swmmUnitHydrographCollectionFieldDefinitionControl.HandleLeave();
      // Commits the list editor model before settings are saved and the base class finishes
      // closing.
      SWMMRTKUnitHydrographEditorFormModel.SWMMRTKUnitHydrographListViewControlModel.SWMMRTKUnitHydrographListViewEditorModel.Commit();
      // Settings are saved before base closing runs; the base call may cancel the close through e.
      SaveFormSettings();
      base.SyrofenForm_Closing( sender, e );
    }

    /// <summary>
    /// Handles the Load event of the SyrofenForm control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    protected override void SyrofenForm_Load( object sender, System.EventArgs e )
    {
      // Settings are loaded before base load runs, and the list position is set only after base
      // load.
      LoadFormSettings();
      base.SyrofenForm_Load( sender, e );

      // InitializePositionFromID maps the stored element id to a list position, so reopening the
      // editor returns to the element last selected.
      SWMMRTKUnitHydrographEditorFormModel.SWMMRTKUnitHydrographListViewControlModel.SWMMRTKUnitHydrographListViewEditorModel.Position = SWMMRTKUnitHydrographEditorFormModel.SWMMRTKUnitHydrographListViewControlModel.SWMMRTKUnitHydrographListViewEditorModel.InitializePositionFromID( SWMMRTKUnitHydrographEditorFormModel.SelectedElementId );
    }

    /// <summary>
    /// Handles the ItemsChanged event of the SWMMRTKUnitHydrographDefaultTableEditorModel control.
    /// </summary>
    /// <param name="aobject">The source of the event.</param>
    /// <param name="e">The <see cref="Syrofen.Framework.Adapting.ItemsChangedEventArgs"/> instance containing the event data.</param>
    private void SWMMRTKUnitHydrographDefaultTableEditorModel_ItemsChanged( object aobject, ItemsChangedEventArgs e )
    {
      // Default table row changes use the same refresh as list changes.
      RefreshBoundControls( aobject, e );
    }

    /// <summary>
    /// Handles the FormatChanged event of the SWMMRTKUnitHydrographListViewEditorModel control.
    /// </summary>
    /// <param name="aobject">The source of the event.</param>
    /// <param name="afea">The <see cref="Syrofen.Framework.Support.FormatChangeEventArgs"/> instance containing the event data.</param>
    private void SWMMRTKUnitHydrographListViewEditorModel_FormatChanged( object aobject, Framework.Support.FormatChangeEventArgs afea )
    {
      // Format changes on the list editor model redraw the bound controls.
      RefreshBoundControls( aobject, afea );
    }

    /// <summary>
    /// Handles the PositionChanged event of the SWMMRTKUnitHydrographListViewEditorModel control.
    /// </summary>
    /// <param name="aobject">The source of the event.</param>
    /// <param name="apea">The <see cref="Syrofen.Framework.Adapting.PositionEventArgs"/> instance containing the event data.</param>
    private void SWMMRTKUnitHydrographListViewEditorModel_PositionChanged( object aobject, Framework.Adapting.PositionEventArgs apea )
    {
      // Refresh runs first, so the editors show the new element before its id is recorded.
      RefreshBoundControls( aobject, apea );
      // This keeps SelectedElementId in step with the current list position; SyrofenForm_Load
      // reads it back.
      SWMMRTKUnitHydrographEditorFormModel.SelectedElementId = SWMMRTKUnitHydrographEditorFormModel.SWMMRTKUnitHydrographListViewControlModel.SWMMRTKUnitHydrographListViewEditorModel.ElementId;
    }

    /// <summary>
    /// Handles the ItemsChanged event of the SWMMRTKUnitHydrographListViewEditorModel control.
    /// </summary>
    /// <param name="aobject">The source of the event.</param>
    /// <param name="e">The <see cref="Syrofen.Framework.Adapting.ItemsChangedEventArgs"/> instance containing the event data.</param>
    private void SWMMRTKUnitHydrographListViewEditorModel_ItemsChanged( object aobject, Framework.Adapting.ItemsChangedEventArgs e )
    {
      // Adding or deleting list elements can change Count, so this refresh also re-evaluates
      // whether the editors are enabled.
      RefreshBoundControls( aobject, e );
    }

    /// <summary>
    /// Handles the FormatChanged event of the SWMMRTKUnitHydrograph control.
    /// </summary>
    /// <param name="aobject">The source of the event.</param>
    /// <param name="afea">The <see cref="Syrofen.Framework.Support.FormatChangeEventArgs"/> instance containing the event data.</param>
    private void SWMMRTKUnitHydrograph_FormatChanged( object aobject, Framework.Support.FormatChangeEventArgs afea )
    {
      // Shared by the override and default table models' FormatChanged events.
      RefreshBoundControls( aobject, afea );
    }


    /// <summary>
    /// Handles the HelpClicked event of the SWMMRTKUnitHydrographListViewControl control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void SWMMRTKUnitHydrographListViewControl_HelpClicked( object sender, System.EventArgs e )
    {
      // Opens the topic-only help window on topic "60074", the one InitializeBindings registers
      // for the form.
      HtmlHelp.ShowHelp( this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly, "60074" );
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RTKUnitHydrographEditorForm));
      this.SWMMRTKUnitHydrographListViewControl = new Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl();
      this.flexGridControlOverrideTable = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
      this.labelDefaultRTK = new System.Windows.Forms.Label();
      this.flexGridControlDefaultTable = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
      this.labelOverrideRTK = new System.Windows.Forms.Label();
      this.swmmUnitHydrographCollectionFieldDefinitionControl = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
      this.SuspendLayout();
      // 
      // SWMMRTKUnitHydrographListViewControl
      // 
      resources.ApplyResources(this.SWMMRTKUnitHydrographListViewControl, "SWMMRTKUnitHydrographListViewControl");
      this.SWMMRTKUnitHydrographListViewControl.CanEditDelegate = null;
      this.SWMMRTKUnitHydrographListViewControl.ClearContextMenu = true;
      this.SWMMRTKUnitHydrographListViewControl.SyrofenContainerControlModel = null;
      this.SWMMRTKUnitHydrographListViewControl.IsDuplicable = false;
      this.SWMMRTKUnitHydrographListViewControl.IsEditable = true;
      this.SWMMRTKUnitHydrographListViewControl.IsGraphable = false;
      this.SWMMRTKUnitHydrographListViewControl.IsReportable = true;
      this.SWMMRTKUnitHydrographListViewControl.IsSynchronizableObject = false;
      this.SWMMRTKUnitHydrographListViewControl.Name = "SWMMRTKUnitHydrographListViewControl";
      this.SWMMRTKUnitHydrographListViewControl.SupportsBatchLibraryImport = false;
      this.SWMMRTKUnitHydrographListViewControl.SupportsComputations = false;
      this.SWMMRTKUnitHydrographListViewControl.SupportsHelpButton = true;
      this.SWMMRTKUnitHydrographListViewControl.SupportsImport = false;
      this.SWMMRTKUnitHydrographListViewControl.HelpClicked += new System.EventHandler(this.SWMMRTKUnitHydrographListViewControl_HelpClicked);
      // 
      // flexGridControlOverrideTable
      // 
      this.flexGridControlOverrideTable.AllowGlobalEdit = true;
      this.flexGridControlOverrideTable.AllowQueryBasedFiltering = false;
      this.flexGridControlOverrideTable.ApplicationModel = null;
      resources.ApplyResources(this.flexGridControlOverrideTable, "flexGridControlOverrideTable");
      this.flexGridControlOverrideTable.IsDockingWindow = false;
      this.flexGridControlOverrideTable.Name = "flexGridControlOverrideTable";
      this.flexGridControlOverrideTable.RefreshAfterGlobalEdit = false;
      this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlOverrideTable, ((bool)(resources.GetObject("flexGridControlOverrideTable.ShowHelp"))));
      this.flexGridControlOverrideTable.TableModel = null;
      // 
      // labelDefaultRTK
      // 
      resources.ApplyResources(this.labelDefaultRTK, "labelDefaultRTK");
      this.labelDefaultRTK.Name = "labelDefaultRTK";
      // 
      // flexGridControlDefaultTable
      // 
      this.flexGridControlDefaultTable.AllowGlobalEdit = true;
      this.flexGridControlDefaultTable.AllowQueryBasedFiltering = false;
      resources.ApplyResources(this.flexGridControlDefaultTable, "flexGridControlDefaultTable");
      this.flexGridControlDefaultTable.ApplicationModel = null;
      this.flexGridControlDefaultTable.IsDockingWindow = false;
      this.flexGridControlDefaultTable.Name = "flexGridControlDefaultTable";
      this.flexGridControlDefaultTable.RefreshAfterGlobalEdit = false;
      this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlDefaultTable, ((bool)(resources.GetObject("flexGridControlDefaultTable.ShowHelp"))));
      this.flexGridControlDefaultTable.TableModel = null;
      // 
      // labelOverrideRTK
      // 
      resources.ApplyResources(this.labelOverrideRTK, "labelOverrideRTK");
      this.labelOverrideRTK.Name = "labelOverrideRTK";
      // 
      // swmmUnitHydrographCollectionFieldDefinitionControl
      // 
      resources.ApplyResources(this.swmmUnitHydrographCollectionFieldDefinitionControl, "swmmUnitHydrographCollectionFieldDefinitionControl");
      this.swmmUnitHydrographCollectionFieldDefinitionControl.CollectionDomainFieldDefinition = null;
      this.swmmUnitHydrographCollectionFieldDefinitionControl.Name = "swmmUnitHydrographCollectionFieldDefinitionControl";
      this.swmmUnitHydrographCollectionFieldDefinitionControl.NoCollectionDisplayText = "<No Collection>";
      this.helpProviderSyrofenForm.SetShowHelp(this.swmmUnitHydrographCollectionFieldDefinitionControl, ((bool)(resources.GetObject("swmmUnitHydrographCollectionFieldDefinitionControl.ShowHelp"))));
      // 
      // RTKUnitHydrographEditorForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.swmmUnitHydrographCollectionFieldDefinitionControl);
      this.Controls.Add(this.labelOverrideRTK);
      this.Controls.Add(this.flexGridControlDefaultTable);
      this.Controls.Add(this.labelDefaultRTK);
      this.Controls.Add(this.SWMMRTKUnitHydrographListViewControl);
      this.MinimizeBox = false;
      this.Name = "SWMMRTKUnitHydrographEditorForm";
      this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
      this.ShowInTaskbar = false;
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      // Releases the designer container only on an explicit dispose; finalizer calls, where
      // disposing is false, skip it.
      if( disposing && ( components != null ) )
      {
        components.Dispose();
      }
      // The base call always runs, whether or not the container was disposed.
      base.Dispose( disposing );
    }


    /// <summary>
    /// Grid for the override table; it is created and configured in InitializeComponent, but its
    /// TableModel is left null there.
    /// </summary>
    private Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlOverrideTable;
    private System.Windows.Forms.Label labelDefaultRTK;
    private Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlDefaultTable;
    private System.Windows.Forms.Label labelOverrideRTK;
    /// <summary>
    /// Edits the "MonthlyOverrideList" collection field of the current element; it is enabled only
    /// when the list has items.
    /// </summary>
    private Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl swmmUnitHydrographCollectionFieldDefinitionControl;

    #endregion Component Designer generated code

    #endregion Methods
  }
}
