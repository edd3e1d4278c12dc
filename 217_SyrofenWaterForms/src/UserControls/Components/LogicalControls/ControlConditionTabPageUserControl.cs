/*
 * Runs the conditions tab: a virtual list of control conditions with a filter toolbar and
 * toolstrip on the left, and the condition editor and description summary on the right, all driven
 * by the model cast from UserControlModel. InitializeBindings binds the list to the editor model
 * and loads the child controls, InitializeEvents subscribes to list and editor-model events, and
 * DisposeEvents detaches them again under the IsLoaded and IsControlDisposed guards. A selection
 * change travels from the list's PositionChanged into the editor and summary refresh, then
 * SetupConditionsToolbar re-evaluates the buttons. The IsLoading and IsBinding flags mute those
 * handlers while LoadUserControl or an item-add rebind is running. Filtering goes through the
 * editor model behind a ProcessAnimationForm, and the model's ControlsFiltered is re-raised to
 * this control's subscribers.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Water.Forms.EditorModel.Components.LogicalControls;
using Syrofen.Water.Forms.Application.Components.LogicalControls;

namespace Syrofen.Water.Forms.UserControls.Components.LogicalControls
{
  public partial class ControlConditionTabPageUserControl : SyrofenUserControl
  {
		#region Private Membership Data
		
		/// <summary>
		/// Set true for the length of a position-change refresh and back to false in its finally
		/// block; it starts true, so reads before the first selection change see true.
		/// </summary>
		private         bool                  	m_boolRefreshCollection    = true;
    /// <summary>
    /// Set by LoadUserControl and cleared by UnloadUserControl; DisposeEvents returns early while
    /// it is false, so handlers are detached only after a load.
    /// </summary>
    private         bool                  	m_boolIsLoaded;
    /// <summary>
    /// True only inside LoadUserControl, which updates the UI itself; PositionChanged is ignored
    /// meanwhile.
    /// </summary>
    private         bool                    m_boolIsLoading;
    /// <summary>
    /// Set by DisposeEvents and by Dispose so events are not detached a second time;
    /// LoadUserControl clears it again.
    /// </summary>
    private         bool                    m_boolIsControlDisposed;
    /// <summary>
    /// Guards ItemsChanged so the binding pass it starts, and the one in LoadUserControl, are not
    /// handled again.
    /// </summary>
    private         bool                    m_boolIsBinding;
    /// <summary>
    /// Non-null only between StartAnimation and StopAnimation; the null check in StartAnimation
    /// stops a second form from opening.
    /// </summary>
    private         ProcessAnimationForm    m_processanimationform;
    /// <summary>
    /// Application.DoEvents in StartAnimation pumps messages, so another FilterExecuted can arrive
    /// before the first finishes; while this is true that request is dropped.
    /// </summary>
    private         bool                  	m_boolIsFiltering;
    /// <summary>
    /// Starts true and is set true again by HandleProjectEventLoad.
    /// </summary>
    private         bool                  	m_boolCustomSizeControls   = true;
		#endregion


		#region Private Properties

		private	bool	IsLoaded
    {
      get{return m_boolIsLoaded;}
      set{m_boolIsLoaded = value;}
    }
    private	bool	IsLoading
    {
      get{return m_boolIsLoading;}
      set{m_boolIsLoading = value;}
    }
    
    /// <summary>
    /// Casts the base UserControlModel on every access; a model of another type throws
    /// InvalidCastException, and before a model is loaded the result is null.
    /// </summary>
    private ControlConditionTabPageUserControlModel ControlConditionControlModel
    {
       get{return (ControlConditionTabPageUserControlModel)UserControlModel;}
     }
    
    private bool IsControlDisposed
    {
       get{return m_boolIsControlDisposed;}
       set{m_boolIsControlDisposed = value;}
     }
    private bool IsBinding
    {
       get{return m_boolIsBinding;}
       set{m_boolIsBinding = value;}
     }
    
    private bool CustomSizeControls
    {
      get { return m_boolCustomSizeControls; }
      set { m_boolCustomSizeControls = value; }
    }
    
    private bool RefreshCollection
    {
      get { return m_boolRefreshCollection; }
      set { m_boolRefreshCollection = value; }
    }

    #endregion

    #region UI Events

    /// <summary>
    /// Raises ToolbarClicked and commits the editor's pending edits before any action, so New,
    /// Duplicate, Delete, Refresh and Report all work on committed data. Buttons without a Tag
    /// (Help) reach the default case and do nothing here.
    /// </summary>
    private void    toolStripConditions_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
    {
      // Subscribers are notified before the commit and before any button action runs.
      OnToolbarClicked();
      ControlConditionControlModel.ControlConditionListViewControlModel.ControlConditionEditorModel.Commit();
      
      // Dispatch is by the Tag strings set in the designer; renaming a Tag without updating this
      // switch silently disables that button.
      switch((string)e.ClickedItem.Tag)
      {
        // Only toolStripDropDownButtonNew carries the "New" tag, so the cast holds; it opens the
        // Simple/Composite menu built in InitializeVisually.
        case "New" :  
          ((ToolStripDropDownButton)e.ClickedItem).ShowDropDown();
          break;
        case "Duplicate" :
          // The copy always gets NewConditionType Simple before Copy is called with the current
          // ElementId, whatever the type of the source condition.
          if (ControlConditionControlModel.ControlConditionListViewControlModel.ControlConditionEditorModel.CanDuplicate())
          {
            ControlConditionControlModel.ControlConditionListViewControlModel.ControlConditionEditorModel.NewConditionType = ConditionTypeEnum.SimpleConditionType;
            ControlConditionControlModel.ControlConditionListViewControlModel.ControlConditionEditorModel.Copy(ControlConditionControlModel.ControlConditionListViewControlModel.ControlConditionEditorModel.ElementId);
          }
          break;
        case "Delete" :   
          // Deletion runs through the list view rather than directly on the editor model.
          listViewControlConditions.DeleteSelectedItems();
          break;
        case "Refresh" :
          // Re-shows the editor for the current position and then re-runs the filter.
          SoftRefreshUserControl();
          break;
        case "Report" :   
          // This control is passed to the report as its owner.
          ControlConditionControlModel.OpenReport(this);
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// Reached both from the New drop-down and from the list's context menu.
    /// </summary>
    private void    AddSimpleCondition(object aobject, EventArgs e)
    {
      // Moves focus to the next control in tab order, so the field being edited loses focus before
      // AddNew changes the editor's record.
      SelectNextControl(this, true, true, true, true);
      ControlConditionControlModel.ControlConditionListViewControlModel.ControlConditionEditorModel.NewConditionType = ConditionTypeEnum.SimpleConditionType;
      ControlConditionControlModel.ControlConditionListViewControlModel.ControlConditionEditorModel.AddNew();
    }

    /// <summary>
    /// Same as AddSimpleCondition but creates a composite condition.
    /// </summary>
    private void    AddCompositeCondition(object aobject, EventArgs e)
    {
      SelectNextControl(this, true, true, true, true);
      ControlConditionControlModel.ControlConditionListViewControlModel.ControlConditionEditorModel.NewConditionType = ConditionTypeEnum.CompositeConditionType;
      ControlConditionControlModel.ControlConditionListViewControlModel.ControlConditionEditorModel.AddNew();
    }

    private void listViewControlConditions_PositionChanged(object aobject, PositionEventArgs apea)
    {
      // LoadUserControl calls UpdateUIEx itself, so position events raised while it loads are
      // skipped.
      if (IsLoading == true)
      {
        return;
      }

      // Positions run from 0 to Count-1, so Position 5 with Count 5 is out of range; the event is
      // traced and dropped.
      if (apea.Position >= listViewControlConditions.ListViewModel.Count)
      {
        TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "listViewControlConditions_PositionChanged", "Position no longer valid.");
        return;
      }

      RefreshCollection = true;
      try
      {
        controlConditionEditorUserControl.UpdateUI(apea);
        logicalControlsDescriptionSummaryUserControl.RefreshUserControl();
      }
      finally
      {
        // Runs in finally so the buttons match the new selection even if the editor update throws.
        SetupConditionsToolbar();
        RefreshCollection = false;
      }
    }

    private void listViewControlConditions_ItemsChanged(object aobject, ItemsChangedEventArgs e)
    {
      // Suppressed while a binding pass runs, including the one this handler starts below.
      if (IsBinding == true)
      {
        return;
      }
      if (e.ItemChangeType == ItemChangeType.ItemsAdded)
      {
        TraceLibrary.WriteLine(TraceLibrary.CurrentTraceLevel, this, "listViewControlConditions_ItemsChanged");
        if (IsBinding == false)
        {
          // Both this control and the editor are marked as binding while the editor moves to the
          // editor model's Position, e.g. the newly added item.
          IsBinding = true;
          controlConditionEditorUserControl.IsBinding = true;
          try
          {
            PositionEventArgs apea = new PositionEventArgs(ControlConditionControlModel.ControlConditionListViewControlModel.ControlConditionEditorModel.Position);
            controlConditionEditorUserControl.UpdateUI(apea);
            RefreshBoundControls();
          }
          finally
          {
            IsBinding = false;
            controlConditionEditorUserControl.IsBinding = false;
          }
        }
        // These refreshes run after the binding flags are cleared, followed by the bound controls
        // and the filter toolbar.
        controlConditionEditorUserControl.RefreshUserControl();
        RefreshBoundControls();
        filterToolbar.RefreshUserControl();
        return;
      }
      // A reset re-runs the filter and refreshes the filter toolbar; other change types are
      // ignored.
      if (e.ItemChangeType == ItemChangeType.ItemsReset)
      {
       		Filter();
      }
    }

    /// <summary>
    /// A format change on the list model redraws the editor and the bound controls.
    /// </summary>
    private void ListViewModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
    {
      controlConditionEditorUserControl.RefreshUserControl();
      RefreshBoundControls();
    }
		
		/// <summary>
		/// Each of the three operator combo handlers writes the CompareOperator field through
		/// RefreshFromComboBox.
		/// </summary>
		private void	fieldDefinitionControlSystemDemandOperator_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
    {
      RefreshFromComboBox("CompareOperator", e);
    }

    private void	fieldDefinitionControlClockTimeOperator_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
    {
      RefreshFromComboBox("CompareOperator", e);
    }

    private void	fieldDefinitionControlTimeFromStartOperator_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
    {
      RefreshFromComboBox("CompareOperator", e);
    }

    
    /// <summary>
    /// Trims the list's context menu by item count: with more than two items the last two go (5
    /// becomes 3); with exactly one it is replaced by Simple and Composite add items; with zero or
    /// two it stays as it is.
    /// </summary>
    private void listViewControlConditions_MenuRequested(object aobject, ListViewControlMenuEventArgs e)
    {
      if(e.ContextMenu.MenuItems.Count > 2)
      {
        e.ContextMenu.MenuItems.RemoveAt(e.ContextMenu.MenuItems.Count - 1);
        e.ContextMenu.MenuItems.RemoveAt(e.ContextMenu.MenuItems.Count - 1);
      }
      else if (e.ContextMenu.MenuItems.Count == 1)
      {
        e.ContextMenu.MenuItems.Clear();
        MenuItem mnuitem = new MenuItem(TextManager.Current["conditiontype_simpleconditiontype"], new EventHandler(AddSimpleCondition));
        e.ContextMenu.MenuItems.Add(mnuitem);

        mnuitem = new MenuItem(TextManager.Current["conditiontype_compositeconditiontype"], new EventHandler(AddCompositeCondition));
        e.ContextMenu.MenuItems.Add(mnuitem);
      }
    }

    #region Filtering
    /// <summary>
    /// Shows the animation form around the model's Filter; the results come back through
    /// ControlsFiltered and the Before/AfterSortAndFilter handlers.
    /// </summary>
    private void filterToolbar_FilterExecuted(FilterExecutedEventArgs e)
    {
      if (!m_boolIsFiltering)
      {
        m_boolIsFiltering = true;
        StartAnimation(TextManager.Current["logicalControlsFilter"]);
        try
        {
          // The toolbar is refreshed before filtering only when the event asks for it.
          if (e.RequiresRefresh)
          {
            this.filterToolbar.RefreshUserControl();
          }
          ControlConditionControlModel.ControlConditionListViewControlModel.ControlConditionEditorModel.Filter();
        }
        finally
        {
          // Clearing the flag and closing the animation in finally keeps a failed filter from
          // blocking later ones.
          m_boolIsFiltering = false;
          StopAnimation();
        }
      }
    }

    /// <summary>
    /// Re-raises the editor model's ControlsFiltered as this control's own event.
    /// </summary>
    private void ControlConditionListViewEditorModel_ControlsFiltered(ControlsFilteredEventArgs e)
    {
      OnControlsFiltered(e);
    }

    /// <summary>
    /// The wait cursor brackets the editor model's sort and filter pass; AfterSortAndFilter
    /// restores it.
    /// </summary>
    private void ControlConditionListViewEditorModel_BeforeSortAndFilter(object sender, EventArgs e)
    {
      this.Cursor = Cursors.WaitCursor;
    }

    private void ControlConditionListViewEditorModel_AfterSortAndFilter(object sender, EventArgs e)
    {
      this.Cursor = Cursors.Default;
    }    
    #endregion

    /// <summary>
    /// Keeps the summary pane in step whenever the editor reports a summary change.
    /// </summary>
    private void controlConditionEditorUserControl_SummaryRefreshed(object sender, EventArgs e)
    {
      logicalControlsDescriptionSummaryUserControl.RefreshUserControl();
    }
    
    private void toolStripButtonHelp_Click(object sender, EventArgs e)
    {
      // Uses help id "80001", the same id registered by InitializeHelpEx in InitializeBindings.
      HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.Help, "80001");
    }
		
		/// <summary>
		/// Clearing every item leaves the column header with an empty context menu.
		/// </summary>
		private void	listViewControlConditions_HeaderMenuRequested(object aobject, ListViewControlMenuEventArgs e)
    {
      e.ContextMenu.MenuItems.Clear();
    }
		private void listViewControlConditions_ConfirmDeleteRequested(object sender, CancelEventArgs e) {
			// The prompt handler's result becomes e.Cancel; true cancels the delete.
			e.Cancel = listViewControlConditions.StandardStoredConfirmationUndoDeletePromptHandler();
		} 
		#endregion
   
    #region Public Functions

    /// <summary>
    /// Re-shows the current position and re-filters without rebinding the list, unlike
    /// RefreshUserControl, which calls FullRefresh.
    /// </summary>
    public void SoftRefreshUserControl()
    {
      UpdateUI(new PositionEventArgs(listViewControlConditions.ListViewModel.Position));
      Filter();
    }
    
    /// <summary>
    /// Also run by ItemsChanged on an ItemsReset, so the filter toolbar matches the filtered list.
    /// </summary>
    public void Filter()
    {
      ControlConditionControlModel.ControlConditionListViewControlModel.ControlConditionEditorModel.Filter();
      this.filterToolbar.RefreshUserControl();
    }

    /// <summary>
    /// Returns whatever the tab model's SelectElementId returns for the id.
    /// </summary>
    public int SelectElementId(int id)
    {
      return ControlConditionControlModel.SelectElementId(id);
    }

    /// <summary>
    /// Refreshes the filter toolbar and editor, then does a full refresh of the list.
    /// </summary>
    public override void RefreshUserControl()
    {
      filterToolbar.RefreshUserControl();
      controlConditionEditorUserControl.RefreshUserControl();
      listViewControlConditions.FullRefresh();
    }

    /// <summary>
    /// Moves focus off the current field and then commits the editor model's pending edits.
    /// </summary>
    public void LooseFocus()
    {
      SelectNextControl(this, true, true, true, true);
      ControlConditionControlModel.ControlConditionListViewControlModel.ControlConditionEditorModel.Commit();
    }

    public void ClearSelection()
    {
      // An empty ID collection leaves no rows selected.
      listViewControlConditions.SelectPositions(new HmIDCollection(), true);
    }

    /// <summary>
    /// Base loading runs first; the flags are then set and the UI is updated only when the list has
    /// rows.
    /// </summary>
    public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
    {
      base.LoadUserControl(amodelUserControl);
      IsLoaded = true;
      IsControlDisposed = false;

      try
      {
        IsLoading = true;
        IsBinding = true;
        if (listViewControlConditions.ListViewModel.Count > 0)
        {
          // UpdateUIEx is used here rather than UpdateUI, so loading does not pull focus to the
          // list.
          UpdateUIEx(new PositionEventArgs(listViewControlConditions.ListViewModel.Position));
        }
      }
      finally
      {
        // The editor's IsBinding is cleared too, although this method sets only its own flag.
        IsBinding = false;
        controlConditionEditorUserControl.IsBinding = false;
        IsLoading = false;
      }
    }

    /// <summary>
    /// The list is unbound before the base unload; IsLoaded false then makes a later DisposeEvents
    /// a no-op.
    /// </summary>
    public override void UnloadUserControl()
    {
      listViewControlConditions.UnbindToListViewModel();
      base.UnloadUserControl();
      IsLoaded = false;
    }

    /// <summary>
    /// Returns two entries, one for each outer panel, keyed by panel Name; SetControlLayoutSettings
    /// reads them back by the same names.
    /// </summary>
    public IList GetControlLayoutSettings()
    {
      IList alistElementsLayout = new ArrayList(4);
      alistElementsLayout.Add(new ControlSettingsElement(this.panelConditionsLeft.Name, this.panelConditionsLeft.Left, this.panelConditionsLeft.Top, this.panelConditionsLeft.Width, this.panelConditionsLeft.Height));
      alistElementsLayout.Add(new ControlSettingsElement(this.panelConditionsRight.Name, this.panelConditionsRight.Left, this.panelConditionsRight.Top, this.panelConditionsRight.Width, this.panelConditionsRight.Height));

      return alistElementsLayout;
    }

    /// <summary>
    /// Each panel's bounds are restored only when a stored entry with its name exists; otherwise
    /// the designer layout stays.
    /// </summary>
    public void SetControlLayoutSettings(FormSettingsStorageElement compositeLayout)
    {
      ControlSettingsElement controlsettingselement = null;

      controlsettingselement = compositeLayout.GetControl(this.panelConditionsLeft.Name);
      if (controlsettingselement != null)
      {
        this.panelConditionsLeft.Left   = controlsettingselement.Left;
        this.panelConditionsLeft.Top    = controlsettingselement.Top;
        this.panelConditionsLeft.Width  = controlsettingselement.Width;
        this.panelConditionsLeft.Height = controlsettingselement.Height;
      }
    
      controlsettingselement = compositeLayout.GetControl(this.panelConditionsRight.Name);
      if (controlsettingselement != null)
      {
        this.panelConditionsRight.Left   = controlsettingselement.Left;
        this.panelConditionsRight.Top    = controlsettingselement.Top;
        this.panelConditionsRight.Width  = controlsettingselement.Width;
        this.panelConditionsRight.Height = controlsettingselement.Height;
      }
    }
	#endregion
    
    #region Protected Functions

    /// <summary>
    /// The list is unbound and its model set to null before the editor model is assigned and bound,
    /// so it lets go of any earlier model first.
    /// </summary>
    protected override void InitializeBindings()
    {
      listViewControlConditions.UnbindToListViewModel();
      listViewControlConditions.ListViewModel = null;
      listViewControlConditions.ListViewModel = (IListViewEditorModel)ControlConditionControlModel.ControlConditionListViewControlModel.ControlConditionEditorModel;
      listViewControlConditions.BindToListViewModel();
			listViewControlConditions.ListView.FullRowSelect = true;
			listViewControlConditions.ListView.MultiSelect = true;
			
      // The summary model is reset before the summary control is loaded with it.
      ControlConditionControlModel.ResetDescriptionSummaryControlModel();
      
      logicalControlsDescriptionSummaryUserControl.LoadUserControl(ControlConditionControlModel.DescriptionSummaryControlModel);
      controlConditionEditorUserControl.LoadUserControl(ControlConditionControlModel.ControlConditionEditorUserControlModel);
      filterToolbar.LoadUserControl(ControlConditionControlModel.ControlConditionListViewControlModel.FilterToolbarControlModel);
      InitializeHelpEx(this, "80001");
      }

    /// <summary>
    /// List events and editor-model events are attached here and detached in DisposeEvents.
    /// </summary>
    protected override void InitializeEvents()
    {
      listViewControlConditions.PositionChanged += new PositionChangeHandler(listViewControlConditions_PositionChanged);
      listViewControlConditions.ItemsChanged += new ItemsChangedEventHandler(listViewControlConditions_ItemsChanged);
      listViewControlConditions.ListViewModel.FormatChanged += new FormatChangeHandler(ListViewModel_FormatChanged);

      ControlConditionControlModel.ControlConditionListViewControlModel.ControlConditionEditorModel.ControlsFiltered += new ControlsFilteredDelegate(ControlConditionListViewEditorModel_ControlsFiltered);
      ControlConditionControlModel.ControlConditionListViewControlModel.ControlConditionEditorModel.BeforeSortAndFilter += new EventHandler(ControlConditionListViewEditorModel_BeforeSortAndFilter);
      ControlConditionControlModel.ControlConditionListViewControlModel.ControlConditionEditorModel.AfterSortAndFilter += new EventHandler(ControlConditionListViewEditorModel_AfterSortAndFilter);

      // The toolbar is set up in both branches; with rows present the editor also shows the
      // condition type of row 0.
      if(listViewControlConditions.ListViewModel.Count == 0)
      {
        SetupConditionsToolbar();
      }
      else
      {
        SetupConditionsToolbar();
        controlConditionEditorUserControl.ShowConditionTypeUI(ControlConditionControlModel.ControlConditionEditorUserControlModel.GetConditionType(0));
      }
    }

    /// <summary>
    /// Runs only after a load and only once per load; editor-model events are detached only while
    /// the list control model is not disposed.
    /// </summary>
    protected override void DisposeEvents()
    {
      if (IsLoaded == false)
      {
        return;
      }

      if (IsControlDisposed == true)
      {
        return;
      }

      listViewControlConditions.PositionChanged     -= new PositionChangeHandler(listViewControlConditions_PositionChanged);
      listViewControlConditions.ItemsChanged        -= new ItemsChangedEventHandler(listViewControlConditions_ItemsChanged);
      listViewControlConditions.ListViewModel.FormatChanged -= new FormatChangeHandler(ListViewModel_FormatChanged);

      if (ControlConditionControlModel.ControlConditionListViewControlModel.IsDisposed == false)
      {
        ControlConditionControlModel.ControlConditionListViewControlModel.ControlConditionEditorModel.ControlsFiltered -= new ControlsFilteredDelegate(ControlConditionListViewEditorModel_ControlsFiltered);
        ControlConditionControlModel.ControlConditionListViewControlModel.ControlConditionEditorModel.BeforeSortAndFilter -= new EventHandler(ControlConditionListViewEditorModel_BeforeSortAndFilter);
        ControlConditionControlModel.ControlConditionListViewControlModel.ControlConditionEditorModel.AfterSortAndFilter -= new EventHandler(ControlConditionListViewEditorModel_AfterSortAndFilter);
      }

      logicalControlsDescriptionSummaryUserControl.UnloadUserControl();
      controlConditionEditorUserControl.UnloadUserControl();
      // FieldDefinition is set to null throughout the control tree before the dispose flag is set.
      ResetFieldDefinitions(this);
      IsControlDisposed = true;
    }

    /// <summary>
    /// Tooltips are set from text keys; the Help button's tooltip comes from "toolBarButtonHelp".
    /// </summary>
    protected override void InitializeText()
    {
      this.Text = TextManager.Current[Name];
      toolStripDropDownButtonNew.ToolTipText = TextManager.Current["toolBarButtonNew"];
      toolStripButtonDelete.ToolTipText      = TextManager.Current["toolBarButtonDelete"];
      toolStripButtonReport.ToolTipText      = TextManager.Current["toolBarButtonReport"];
      toolStripButtonRefresh.ToolTipText     = TextManager.Current["toolBarButtonRefresh"];
			toolStripButtonDuplicate.ToolTipText   = TextManager.Current["tooltipDuplicate"];
			toolStripButtonHelp.ToolTipText        = TextManager.Current["toolBarButtonHelp"];
    }
 
    /// <summary>
    /// Each button's ImageIndex must match the order of Images.Add: 0 new, 1 delete, 2 report, 3
    /// refresh, 4 duplicate, 5 help.
    /// </summary>
    protected override void InitializeVisually()
    {
      // Create image list for toolstrip 
      ImageList imagelist = new ImageList();
      imagelist.Images.Add((Icon)GraphicResourceManager.Current["new"]);
      imagelist.Images.Add((Icon)GraphicResourceManager.Current["delete"]);
      imagelist.Images.Add((Icon)GraphicResourceManager.Current["report"]);
      imagelist.Images.Add((Icon)GraphicResourceManager.Current["refresh"]);
			imagelist.Images.Add((Icon)GraphicResourceManager.Current["duplicate"]);
			imagelist.Images.Add((Icon)GraphicResourceManager.Current["help"]);
      
      toolStripConditions.ImageList = imagelist;
      toolStripDropDownButtonNew.ImageIndex  = 0;
      toolStripButtonDelete.ImageIndex       = 1;
      toolStripButtonReport.ImageIndex       = 2;
      toolStripButtonRefresh.ImageIndex      = 3;
			toolStripButtonDuplicate.ImageIndex    = 4;
			toolStripButtonHelp.ImageIndex         = 5;

      // The designer-created Simple and Composite items have no Click handlers, so the drop-down
      // is replaced by this menu wired to the add methods.
      ToolStripDropDownMenu conditionsubmenu = new ToolStripDropDownMenu();
      ToolStripMenuItem menuitem             = null;
      
      menuitem = new ToolStripMenuItem(TextManager.Current["conditiontype_simpleconditiontype"], null, new EventHandler(AddSimpleCondition));
      conditionsubmenu.Items.Add(menuitem);

      menuitem = new ToolStripMenuItem(TextManager.Current["conditiontype_compositeconditiontype"], null, new EventHandler(AddCompositeCondition));
      conditionsubmenu.Items.Add(menuitem);

      toolStripDropDownButtonNew.DropDown = conditionsubmenu;

      // Create the image list for the condition list view
      ImageList imagelistListview = new ImageList();
      imagelistListview.Images.Add((Icon)GraphicResourceManager.Current["logicalcontrolcondition"]);
      listViewControlConditions.ListViewSmallImageList = imagelistListview;
    }

    /// <summary>
    /// Refreshes visible field controls in the whole tree, then the summary pane.
    /// </summary>
    protected override void RefreshBoundControls()
    {
      RefreshControls(this);
      logicalControlsDescriptionSummaryUserControl.RefreshUserControl();
    }

    /// <summary>
    /// Subclasses can return false to skip the animation form; StopAnimation still runs safely
    /// because it checks for null.
    /// </summary>
    protected virtual bool ShouldAnimate
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Opens only one form at a time; DoEvents lets it paint before the filtering work starts.
    /// </summary>
    protected virtual void StartAnimation(string currentTask)
    {
      if (null == m_processanimationform && ShouldAnimate)
      {
        m_processanimationform = new ProcessAnimationForm(this, currentTask);
        m_processanimationform.StartPosition = FormStartPosition.CenterScreen;
        ShowAnimationForm();
        m_processanimationform.Cursor = Cursors.WaitCursor;
        System.Windows.Forms.Application.DoEvents();
        System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
      }
    }

    protected virtual void ShowAnimationForm()
    {
      FormLibrary.Show(m_processanimationform, this);
    }

    /// <summary>
    /// Changes the task text only while a form is open and animation is enabled.
    /// </summary>
    protected void UpdateAnimationTask(string newTask)
    {
      if (null != m_processanimationform && ShouldAnimate)
      {
        m_processanimationform.CurrentTask = newTask;
      }
    }

    /// <summary>
    /// Closing and clearing the field lets the next StartAnimation create a new form.
    /// </summary>
    protected virtual void StopAnimation()
    {
      if (null != m_processanimationform)
      {
        m_processanimationform.Close();
        System.Windows.Forms.Cursor.Current = Cursors.Default;
        System.Windows.Forms.Application.DoEvents();
        m_processanimationform = null;
      }
    }

    #endregion
    
    #region Private Functions

    /// <summary>
    /// Unlike UpdateUI, it uses ShowConditionTypeUIEx, skips the extra summary refresh and does not
    /// move focus to the list.
    /// </summary>
    private void UpdateUIEx(PositionEventArgs apea)
    {
      try
      {
        this.Cursor = Cursors.WaitCursor;
        controlConditionEditorUserControl.ShowConditionTypeUIEx(ControlConditionControlModel.ControlConditionEditorUserControlModel.GetConditionType(apea.Position));
        controlConditionEditorUserControl.RefreshUserControl();
        RefreshBoundControls();
        SetupConditionsToolbar();
      }
      finally
      {
        this.Cursor = Cursors.Default;
      }      
    }
    
    /// <summary>
    /// The finally block puts selection and focus back on the list even if the editor update
    /// throws.
    /// </summary>
    private void UpdateUI(PositionEventArgs apea)
    {
      try
      {
        this.Cursor = Cursors.WaitCursor;
        controlConditionEditorUserControl.ShowConditionTypeUI(ControlConditionControlModel.ControlConditionEditorUserControlModel.GetConditionType(apea.Position));
        controlConditionEditorUserControl.RefreshUserControl();
        RefreshBoundControls();
        logicalControlsDescriptionSummaryUserControl.RefreshUserControl();
        SetupConditionsToolbar();
      }
      finally
      {
        this.Cursor = Cursors.Default;
        listViewControlConditions.ListView.Select();
        listViewControlConditions.ListView.Focus();
      }      
    }

    /// <summary>
    /// Delete, Report and Refresh are enabled when the list has any rows; Duplicate also needs the
    /// model's CanDuplicate and exactly one selected row, so two selected rows disable it.
    /// </summary>
    private void SetupConditionsToolbar()
    {
      toolStripButtonDelete.Enabled       = listViewControlConditions.ListViewModel.Count > 0;
      toolStripButtonReport.Enabled       = toolStripButtonDelete.Enabled;
      toolStripButtonRefresh.Enabled      = toolStripButtonDelete.Enabled;
			toolStripButtonDuplicate.Enabled    = ControlConditionControlModel.ControlConditionListViewControlModel.ControlConditionEditorModel.CanDuplicate() && listViewControlConditions.ListView.SelectedIndices.Count == 1;
    }


    /// <summary>
    /// Hidden field controls are not refreshed.
    /// </summary>
    private void RefreshControl(FieldDefinitionControl afieldDefinitionControl)
    {
      if (afieldDefinitionControl.Visible == true)
      {
        afieldDefinitionControl.RefreshControls();
      }
    }
    private void RefreshControl(NotesFieldDefinitionControl anotesFieldDefinitionControl)
    {
      if (anotesFieldDefinitionControl.Visible == true)
      {
        anotesFieldDefinitionControl.RefreshControls();
      }
    }

    /// <summary>
    /// Walks the control tree recursively; the filter toolbar's subtree is skipped, the editor gets
    /// RefreshUserControl without the walk descending into it, and every other control is refreshed
    /// if it is a field control and then descended into.
    /// </summary>
    private void RefreshControls(Control acontrol)
    {
      foreach (Control control in acontrol.Controls)
      {
        if (!(control is ControlFilterToolbarControl) && !(control is ControlConditionEditorUserControl))
        {
          if (control is FieldDefinitionControl)
          {
            RefreshControl((FieldDefinitionControl)control);
          }
          else if (control is NotesFieldDefinitionControl)
          {
            RefreshControl((NotesFieldDefinitionControl)control);
          }

          RefreshControls(control);
        }
        else if(control is ControlConditionEditorUserControl)
        {
          ((ControlConditionEditorUserControl)control).RefreshUserControl();
        }
      }
    }
    /// <summary>
    /// Writes the committed combo value into the named field of the editor model and refreshes the
    /// summary.
    /// </summary>
    private void RefreshFromComboBox(string astringFieldName, ComboSelectionCommittedEventArgs e)
    {
      ControlConditionControlModel.ControlConditionListViewControlModel.ControlConditionEditorModel.SetField(astringFieldName, e.Value);
      logicalControlsDescriptionSummaryUserControl.RefreshUserControl();
    }

    /// <summary>
    /// The summary model is reset before events are detached.
    /// </summary>
    private void HandleProjectEventUnload()
    {
      ControlConditionControlModel.ResetDescriptionSummaryControlModel();
      DisposeEvents();
    }
    
    /// <summary>
    /// Reloads with the current model and sets CustomSizeControls back to true.
    /// </summary>
    private void HandleProjectEventLoad()
    {
      LoadUserControl(this.UserControlModel);
      CustomSizeControls = true;
    }
    #endregion
    
    #region Utility

    /// <summary>
    /// Skips the filter toolbar's subtree but, unlike RefreshControls, descends into the editor
    /// control as well.
    /// </summary>
    private void ResetFieldDefinitions(Control acontrol)
    {
      foreach(Control control in acontrol.Controls)
      {
        if(!(control is ControlFilterToolbarControl))
        {
          if(control is FieldDefinitionControl)
          {
            ((FieldDefinitionControl)control).FieldDefinition = null;
          }
          else if(control is NotesFieldDefinitionControl)
          {
            ((NotesFieldDefinitionControl)control).FieldDefinition = null;
          }

          ResetFieldDefinitions(control);
        }
      }
    }

    #endregion

    #region Event Triggers

    /// <summary>
    /// Raised only when there are subscribers, with this control as sender and empty args.
    /// </summary>
    private void OnToolbarClicked()
    {
      if (ToolbarClicked != null)
      {
        ToolbarClicked(this, EventArgs.Empty);
      }
    }
    /// <summary>
    /// Passes the editor model's filter result args through to subscribers unchanged.
    /// </summary>
    private void OnControlsFiltered(ControlsFilteredEventArgs e)
    {
      if (ControlsFiltered != null)
      {
        ControlsFiltered(e);
      }
    }
    #endregion
	}
}
