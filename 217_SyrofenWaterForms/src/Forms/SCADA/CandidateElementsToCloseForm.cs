/*
 * Runs a dialog that lists candidate elements to close around a pipe break or shutdown, lets the
 * user step through, remove, exclude or re-query them, and shows them in the drawing. The form
 * model (FormModel cast to ICandidateElementsToCloseFormModel) supplies the table model bound to
 * the grid, the zoom choices, the field definitions and the drawing navigator. The grid's Position
 * drives toolbar enablement and zooming. The CanRefresh flag keeps drawing refreshes from
 * re-entering. The constructor calls FormModel.Begin, OK commits the chosen start date and time
 * before FormModel.Ok, and any close without an OK result turns drawing highlights off and calls
 * FormModel.Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;

using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Support;
using Syrofen.Mapping.Application;

using Syrofen.Water.Forms.Application.SCADA;

using Syrofen.Water.Forms.EditorModel.SCADA;

namespace Syrofen.Water.Forms.Forms.SCADA
{
  /// <summary>
  /// Derives from SyrofenForm and overrides its InitializeBindings, InitializeVisually,
  /// InitializeText, InitializeEvents, DisposeEvents, LockDownForm, RefreshBoundControls and
  /// closing hooks, so setup is split across those methods rather than the constructor.
  /// </summary>
  public class CandidateElementsToCloseForm : SyrofenForm
  {
    #region Private Member Variables

    private System.ComponentModel.IContainer components;

    private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripCandidateElementsToClose;
    private System.Windows.Forms.ToolStripButton toolStripButtonPrevious;
    private System.Windows.Forms.ToolStripButton toolStripButtonZoomTo;
    private System.Windows.Forms.ToolStripButton toolStripButtonNext;
    private System.Windows.Forms.ToolStripButton toolStripButtonRemove;
    private System.Windows.Forms.ToolStripButton toolStripButtonAfterDraw;
    
    private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.Button buttonHelp;

    /// <summary>
    /// Grid bound to CandidateElementsTableModel; its ListViewModel.Position is the current row
    /// index, with -1 meaning no row is current.
    /// </summary>
    private Syrofen.Framework.Windows.Forms.Components.ListViewControl flexGridControl;

    private ToolStripButton toolStripButtonSelectFromDrawing;
    private ToolStripSeparator toolStripSeparator0;
    private ToolStripButton toolStripButtonExclude;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripButton toolStripButtonZoomToSelection;
    private Label labelElementToIsolate;
    private TextBox textBoxElementToIsolate;
    private Label labelElementsToExclude;
    private TextBox textBoxElementsToExclude;
    private Button buttonElementsToExclude;
    private Button buttonAutoIsolate;
    private Button buttonZoomToBrokenPipe;
    private ToolStripSeparator toolStripSeparator3;
    private ToolStripComboBox toolStripComboBoxZoom;
    private ToolStripSeparator toolStripSeparator4;
    private Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl groupHeaderElementsToClose;
    private Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl groupHeaderIsolation;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlDuration;
    private Label labelLeakageStart;
    private TextBox textBoxLeakageStart;
    /// <summary>
    /// Date and time picker whose SelectedStartDate and SelectedStartTime are exposed as properties
    /// and passed to CommitTimes when OK is pressed.
    /// </summary>
    private Syrofen.Water.Forms.UserControls.SCADA.QuickAddStartDateTimeUserControl isolateBreakStartDateTime;

    #endregion
    #region Constructing

    /// <summary>
    /// Initializes a new instance of the CandidateElementsToCloseForm class.
    /// </summary>
    public CandidateElementsToCloseForm(SyrofenFormModel formModel)
      : base(formModel)
    {
      InitializeComponent();

      flexGridControl.ListView.DoubleClick += Grid_DoubleClick;
      flexGridControl.ListView.KeyDown += Grid_KeyDown;

      CanRefresh = true;

      // In live mode the form is shortened by groupHeaderIsolation.Top minus
      // textBoxLeakageStart.Top; for example, with tops of 300 and 270 the form loses 30 pixels.
      if (CandidateElementsToCloseFormModel.GetIsLive())
      {
        int heightAdjustment = groupHeaderIsolation.Top - textBoxLeakageStart.Top;
        Height -= heightAdjustment;
      }

      // Begin is called only after InitializeComponent and the grid handlers are in place.
      FormModel.Begin();
    }

    #endregion
    #region Public Properties

    /// <summary>
    /// Reads the id collection held by the grid's current list model, so it reflects every row
    /// removed or excluded through the toolbar.
    /// </summary>
    public HmIDCollection SelectedElementIds
    {
      get { return ((flexGridControl.ListViewModel) as HmIDCollectionReadOnlyTableEditorModelBase).HmIDCollection; }
    }

    public DateTime SelectedStartDate
    {
      get { return isolateBreakStartDateTime.SelectedStartDate; }
    }

    public DateTime SelectedStartTime
    {
      get { return isolateBreakStartDateTime.SelectedStartTime; }
    }


    #endregion
    #region Private Properties
    private ComboBox ZoomComboBox
    {
      get { return toolStripComboBoxZoom.ComboBox; }
    }

    private IListViewEditorModel CollectionTableEditorModel
    {
      get { return flexGridControl.ListViewModel; }
    }

    private DrawingNavigatorUserControlModel DrawingNavigatorUserControlModel
    {
      get { return CandidateElementsToCloseFormModel.DrawingNavigatorUserControlModel; }
    }

    /// <summary>
    /// Gives -1 when no row is current, otherwise the element id of the current row; for example,
    /// Position 2 gives ElementIdAt(2). ZoomToElement treats -1 as "nothing to zoom to".
    /// </summary>
    private int CurrentlySelectedID
    {
      get
      {
        int elementId = -1;
        if (flexGridControl.ListViewModel.Position > -1)
        {
          elementId = CandidateElementsTableModel.ElementIdAt(flexGridControl.ListViewModel.Position);
        }

        return elementId;
      }
    }

    private ICandidateElementsToCloseFormModel CandidateElementsToCloseFormModel
    {
      get { return FormModel as ICandidateElementsToCloseFormModel; }
    }

    private DrawingNavigatorTableEditorModel CandidateElementsTableModel
    {
      get { return CandidateElementsToCloseFormModel.CandidateElementsTableModel; }
    }

    private bool ChangingZoomDataSource { get; set; }

    /// <summary>
    /// Set to true only for the length of a navigator zoom call in ZoomTo and ZoomToElement.
    /// </summary>
    private bool Zooming { get; set; }

    /// <summary>
    /// Gate checked by HandleRefreshDrawing; while false, a drawing refresh request does nothing.
    /// </summary>
    private bool CanRefresh { get; set; }
    #endregion
    #region Overridden Methods and Related Methods
    /// <summary>
    /// Binds the grid to the candidate table model, then resets Position to -1 so no row starts as
    /// current.
    /// </summary>
    protected override void InitializeBindings()
    {
      flexGridControl.ListView.SelectedIndexChanged += new EventHandler(ListView_SelectedIndexChanged);
      flexGridControl.ListViewModel = CandidateElementsTableModel;
      flexGridControl.BindToListViewModel();

      flexGridControl.ListView.FullRowSelect = true;

      flexGridControl.ListViewModel.Position = -1; 
      InitializeHelpEx(buttonHelp, FormModel.HelpId);

      // CanRefresh is cleared while the zoom combo is filled and restored in the finally block
      // even if filling throws.
      CanRefresh = false;
      try
      {
        // Combo items are shown by their Value and identified by their Key.
        ZoomComboBox.DisplayMember = "Value";
        ZoomComboBox.ValueMember = "Key";
        ZoomComboBox.Items.Clear();
        ZoomComboBox.Items.AddRange(new System.Collections.ArrayList(CandidateElementsToCloseFormModel.ZoomChoices).ToArray());
        // Selects the first zoom choice; with an empty ZoomChoices this indexer throws
        // ArgumentOutOfRangeException.
        ZoomComboBox.SelectedItem = ZoomComboBox.Items[0];
      }
      finally
      {
        CanRefresh = true;
      }

      // Pipe breaks and shutdowns each load the start date-time control and bind the duration
      // field to their own restoration duration; any other QuickAddType leaves both controls
      // unloaded.
      if (CandidateElementsToCloseFormModel.QuickAddType == QuickAddType.PipeBreak)
      {
        isolateBreakStartDateTime.LoadUserControl(CandidateElementsToCloseFormModel.NewQuickAddStartDateTimeUserControlModel());
        fieldDefinitionControlDuration.FieldDefinition = CandidateElementsToCloseFormModel.FieldDefinitionNamed("PipeBreakCollection_RestorationDuration");

        // Outside live mode the leakage start is shown read-only, built from two field values: the
        // date in the current culture's short date pattern and the time in its short time pattern,
        // joined by one space.
        if (!CandidateElementsToCloseFormModel.GetIsLive())
        {
          labelLeakageStart.Visible = true;
          textBoxLeakageStart.Visible = true;

          var dateFieldDefinition = CandidateElementsToCloseFormModel.FieldDefinitionNamed("PipeBreakCollection_LeakageDate");
          var timeFieldDefinition = CandidateElementsToCloseFormModel.FieldDefinitionNamed("PipeBreakCollection_LeakageStartTime");
          // Both field values are cast straight to DateTime, so a null or non-DateTime value
          // throws here.
          var dateString = ((DateTime)dateFieldDefinition.Value).ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
          var timeString = ((DateTime)timeFieldDefinition.Value).ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern);
          textBoxLeakageStart.Text = dateString + " " + timeString;
        }
        else
        {
          labelLeakageStart.Visible = false;
          textBoxLeakageStart.Visible = false;
          textBoxLeakageStart.Text = string.Empty;
        }
      }
      else if (CandidateElementsToCloseFormModel.QuickAddType == QuickAddType.Shutdown)
      {
        isolateBreakStartDateTime.LoadUserControl(CandidateElementsToCloseFormModel.NewQuickAddStartDateTimeUserControlModel());
        fieldDefinitionControlDuration.FieldDefinition = CandidateElementsToCloseFormModel.FieldDefinitionNamed("ShutdownCollection_RestorationDuration");
        labelLeakageStart.Visible = false;
        textBoxLeakageStart.Visible = false;
        textBoxLeakageStart.Text = string.Empty;
      }

      // Fills the read-only element and exclusion text boxes once the bindings exist.
      UpdateUI();
    }

    protected override void InitializeVisually()
    {
      // Image order here defines the ImageIndex values assigned below, so adding or reordering an
      // image means renumbering those indices.
      ImageList toolStripImage = new ImageList();
      toolStripImage.Images.Add(GraphicResourceManager.Current["selectfromdrawing"] as Icon);
      toolStripImage.Images.Add(GraphicResourceManager.Current["remove"] as Icon);
      toolStripImage.Images.Add(GraphicResourceManager.Current["exclude"] as Icon);
      toolStripImage.Images.Add(GraphicResourceManager.Current["zoomprevious"] as Icon);
      toolStripImage.Images.Add(GraphicResourceManager.Current["zoomin"] as Icon);
      toolStripImage.Images.Add(GraphicResourceManager.Current["zoomnext"] as Icon);
      toolStripImage.Images.Add(GraphicResourceManager.Current["zoomtoselection"] as Icon);
      toolStripImage.Images.Add(GraphicResourceManager.Current["afterdraw"] as Icon);
      toolStripCandidateElementsToClose.ImageList = toolStripImage;

      toolStripButtonSelectFromDrawing.ImageIndex = 0;
      toolStripButtonRemove.ImageIndex            = 1;
      toolStripButtonExclude.ImageIndex           = 2;
      toolStripButtonPrevious.ImageIndex          = 3;
      toolStripButtonZoomTo.ImageIndex            = 4;
      toolStripButtonNext.ImageIndex              = 5;
      toolStripButtonZoomToSelection.ImageIndex   = 6;
      toolStripButtonAfterDraw.ImageIndex         = 7;

      // The zoom-to-broken-pipe button shows only the zoom-in icon, with no text.
      buttonZoomToBrokenPipe.Text = string.Empty;
      buttonZoomToBrokenPipe.Image =
        ((Icon)GraphicResourceManager.Current["zoomin"]).ToBitmap();
    }

    /// <summary>
    /// Tooltips are looked up by key and passed through StringLibrary.StripAmpersands. Buttons,
    /// labels and group headers are looked up by their control Name, so renaming a control changes
    /// the text key it reads.
    /// </summary>
    protected override void InitializeText()
    {
      toolStripButtonSelectFromDrawing.ToolTipText =
        StringLibrary.StripAmpersands(TextManager.Current["toolBarButtonSelectFromDrawing"]);
      toolStripButtonRemove.ToolTipText =
        StringLibrary.StripAmpersands(TextManager.Current["toolBarButtonRemoveElementFromResults"]);
      toolStripButtonExclude.ToolTipText =
        StringLibrary.StripAmpersands(TextManager.Current["toolBarButtonExcludeElementFromResults"]);
      toolStripButtonExclude.Text =
        StringLibrary.StripAmpersands(TextManager.Current["toolBarButtonTextExcludeElementFromResults"]);

      toolStripButtonNext.ToolTipText =
          StringLibrary.StripAmpersands(TextManager.Current["toolBarButtonNext"]);
      toolStripButtonPrevious.ToolTipText =
          StringLibrary.StripAmpersands(TextManager.Current["toolBarButtonPrevious"]);
      toolStripButtonZoomTo.ToolTipText =
          StringLibrary.StripAmpersands(TextManager.Current["toolBarButtonZoomTo"]);
      toolStripButtonZoomToSelection.ToolTipText =
        StringLibrary.StripAmpersands(TextManager.Current["ViewZoomSelection"]);
      toolStripButtonAfterDraw.ToolTipText =
          StringLibrary.StripAmpersands(TextManager.Current["toolBarButtonAfterDrawInDrawing"]);

      buttonOK.Text        = TextManager.Current[buttonOK.Name];
      buttonCancel.Text    = TextManager.Current[buttonCancel.Name];
      buttonHelp.Text      = TextManager.Current[buttonHelp.Name];
      buttonAutoIsolate.Text = TextManager.Current[buttonAutoIsolate.Name];
      Text                 = FormModel.Label;

      // This label's text key comes from the form model rather than from the control's name.
      labelElementToIsolate.Text = 
        TextManager.Current[CandidateElementsToCloseFormModel.ElementToIsolateLabel];
      labelElementsToExclude.Text =
        TextManager.Current[labelElementsToExclude.Name];

      buttonAutoIsolate.Image =
        ((Icon)GraphicResourceManager.Current["compute"]).ToBitmap();

      groupHeaderElementsToClose.GroupLabel = TextManager.Current[groupHeaderElementsToClose.Name];
      groupHeaderIsolation.GroupLabel = TextManager.Current[groupHeaderIsolation.Name];

      labelLeakageStart.Text = TextManager.Current[labelLeakageStart.Name];
    }

    /// <summary>
    /// Every handler added here must be removed in DisposeEvents, so the two methods have to change
    /// together.
    /// </summary>
    protected override void InitializeEvents()
    {
      toolStripComboBoxZoom.ComboBox.KeyDown += toolStripComboBoxZoom_KeyDown;
      CandidateElementsToCloseFormModel.FormatChanged += CandidateElementsToCloseFormModel_FormatChanged;
    }

    protected override void DisposeEvents()
    {
      toolStripComboBoxZoom.ComboBox.KeyDown -= toolStripComboBoxZoom_KeyDown;
      CandidateElementsToCloseFormModel.FormatChanged -= CandidateElementsToCloseFormModel_FormatChanged;
    }

    /// <summary>
    /// Hides the form when asked to lock it and shows it again when unlocked.
    /// </summary>
    protected override void LockDownForm(bool aenabled)
    {
      Visible = aenabled;
    }

    #endregion
    #region UI controls

    /// <summary>
    /// Copies the broken pipe label and the excluded elements list from the model;
    /// RefreshBoundControls calls it so the boxes follow exclusion changes.
    /// </summary>
    private void UpdateUI()
    {
      textBoxElementToIsolate.Text = CandidateElementsToCloseFormModel.GetBrokenPipeLabel();
      textBoxElementsToExclude.Text = CandidateElementsToCloseFormModel.GetExcludedElementsList();
    }

    /// <summary>
    /// Navigation, remove and exclude need both the enabled flag and at least one row;
    /// zoom-to-selection depends only on the row count. For example, enabled with 3 rows and the
    /// current row holding a pipe leaves every button on except Exclude.
    /// </summary>
    private void RefreshControls(bool enabled, int position)
    {
      bool enableControls =
        enabled && CollectionTableEditorModel != null && CollectionTableEditorModel.Count > 0;

      //Enable/Disable the tool strip buttons 
      toolStripButtonZoomTo.Enabled = enableControls;
      toolStripButtonPrevious.Enabled = toolStripButtonZoomTo.Enabled;
      toolStripButtonNext.Enabled = toolStripButtonZoomTo.Enabled;
      toolStripButtonZoomToSelection.Enabled = flexGridControl.ListViewModel.Count > 0;

      toolStripButtonRemove.Enabled = enableControls;
      toolStripButtonExclude.Enabled = enableControls;

      if (flexGridControl.ListViewModel.Position > -1)
      {
        int elementId = CandidateElementsTableModel.ElementIdAt(flexGridControl.ListViewModel.Position);

        //Exclude pipes does not make sense at this time
        if (CandidateElementsToCloseFormModel.IsPipe(elementId))
        {
          toolStripButtonExclude.Enabled = false;
        }
      }
    }

    /// <summary>
    /// Does nothing on an empty grid. In zoomOnly mode it applies the combo's zoom level without
    /// targeting an element; otherwise it zooms to the current row's element.
    /// </summary>
    protected void ZoomToSelectedElement(bool zoomOnly)
    {
      if (flexGridControl.ListViewModel.Count == 0)
      {
        return;
      }

      if (zoomOnly)
      {
        ZoomTo();
      }
      else
      {
        ZoomToElement(CurrentlySelectedID);
      }
    }

    private void ZoomTo()
    {
      Zooming = true;
      CandidateElementsToCloseFormModel.DrawingNavigatorUserControlModel.ZoomTo(ZoomComboBox.Text);
      Zooming = false;
    }

    /// <summary>
    /// Returns false without zooming when no row is current; otherwise returns the navigator's
    /// result for that element at the combo's zoom level.
    /// </summary>
    private bool ZoomToElement(int aid)
    {
      if (aid == -1)
      {
        return false;
      }
      Zooming = true;
      bool success =
        CandidateElementsToCloseFormModel.DrawingNavigatorUserControlModel.ZoomToElement(aid, ZoomComboBox.Text);
      Zooming = false;
      return success;
    }

    /// <summary>
    /// When checked, passes every id in the grid to the navigator and highlights the current
    /// element; when unchecked, passes an empty collection and removes that highlight. Either way
    /// the wait cursor is shown during the update.
    /// </summary>
    private void HandleAfterDrawInDrawing()
    {
      if (toolStripButtonAfterDraw.Checked)
      {
        Cursor.Current = Cursors.WaitCursor;
        // The grid's list model is cast to CandidateElementsTableModel here to reach its id
        // collection.
        DrawingNavigatorUserControlModel.UpdateAfterDrawElementsInDrawing
          ((flexGridControl.ListViewModel as CandidateElementsTableModel).HmIDCollection);
        CandidateElementsToCloseFormModel.HighlightCurrent(true);
        Cursor.Current = Cursors.Default;
      }
      else
      {
        Cursor.Current = Cursors.WaitCursor;
        DrawingNavigatorUserControlModel.UpdateAfterDrawElementsInDrawing(new HmIDCollection());
        CandidateElementsToCloseFormModel.HighlightCurrent(false);
        Cursor.Current = Cursors.Default;
      }
    }

    /// <summary>
    /// Clears CanRefresh while redrawing and refreshing the grid so any nested request returns
    /// early, then restores the saved value in finally even if the redraw throws.
    /// </summary>
    private void HandleRefreshDrawing()
    {
      if (!CanRefresh)
      {
        return;
      }

      bool refresh = CanRefresh;
      CanRefresh = false;

      try
      {
        HandleAfterDrawInDrawing();
        flexGridControl.FullRefresh();
      }
      finally
      {
        CanRefresh = refresh;
      }
    }

    /// <summary>
    /// Sets the toggle's state and applies it to the drawing at once, without waiting for a click.
    /// </summary>
    private void SetToolStripButtonAfterDraw(bool shouldEnabled)
    {
      toolStripButtonAfterDraw.Checked = shouldEnabled;
      HandleAfterDrawInDrawing();
    }

    #endregion
    #region User Events 

    private void CandidateElementsToCloseForm_Shown(object sender, EventArgs e)
    {
      InitializeAfterDrawInDrawing();
    }

    /// <summary>
    /// Highlights are cleared before the after-draw toggle is switched on, so the drawing starts
    /// from only the grid's elements.
    /// </summary>
    private void InitializeAfterDrawInDrawing()
    {
      CandidateElementsToCloseFormModel.RemoveAllHighlights();
      SetToolStripButtonAfterDraw(true);
    }

    /// <summary>
    /// On any result other than OK, highlights are turned off, the form hidden and the model
    /// cancelled. The OK path skips this because buttonOK_Click already did its own cleanup and
    /// called Ok.
    /// </summary>
    protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
    {
      if (DialogResult != DialogResult.OK)
      {
        SetToolStripButtonAfterDraw(false);
        Hide();
        FormModel.Cancel();
      }

      base.SyrofenForm_Closing(sender, e);
    }

    /// <summary>
    /// Stops at the first row: a Position of 0 or -1 does nothing, while Position 2 moves to 1 and
    /// zooms there.
    /// </summary>
    private void toolStripButtonPrevious_Click(object sender, EventArgs e)
    {
      if (flexGridControl.ListViewModel.Count == 0)
      {
        return;
      }

      int curPos = flexGridControl.ListViewModel.Position;
      if (curPos < 1)
      {
        return;
      }

      flexGridControl.ListViewModel.Position = curPos - 1;
      ZoomToSelectedElement(false);
    }

    private void toolStripButtonZoomTo_Click(object sender, EventArgs e)
    {
      if (flexGridControl.ListViewModel.Count == 0)
      {
        return;
      }

      ZoomToSelectedElement(false);
    }

    /// <summary>
    /// Stops at the last row: with 4 rows, Position 3 does nothing because 3 + 1 &gt;= 4. Position
    /// -1 moves to row 0.
    /// </summary>
    private void toolStripButtonNext_Click(object sender, EventArgs e)
    {
      if (flexGridControl.ListViewModel.Count == 0)
      {
        return;
      }

      int curPos = flexGridControl.ListViewModel.Position;
      if (curPos + 1 >= flexGridControl.ListViewModel.Count)
      {
        return;
      }

      flexGridControl.ListViewModel.Position = curPos + 1;
      ZoomToSelectedElement(false);
    }

    /// <summary>
    /// Deletes the selected rows, refreshes the grid, then re-opens the CanRefresh gate so
    /// HandleRefreshDrawing actually redraws and the removed elements leave the drawing.
    /// </summary>
    private void toolStripButtonRemove_Click(object sender, EventArgs e)
    {
      int curPos = flexGridControl.ListViewModel.Position;

      lock (this)
      {
        flexGridControl.DeleteSelectedItems();
        flexGridControl.FullRefresh();
        CanRefresh = true;

        try
        {
          HandleRefreshDrawing();
        }
        finally
        {
          CanRefresh = true;
        }
      }
    }

    /// <summary>
    /// Needs a current row. The element id is read and added to the exclusion list before the row
    /// is deleted, because after deletion the same position would name a different element or none.
    /// </summary>
    private void toolStripButtonExclude_Click(object sender, EventArgs e)
    {
      int curPos = flexGridControl.ListViewModel.Position;
      if (curPos < 0)
      {
        return;
      }

      lock (this)
      {
        CandidateElementsToCloseFormModel.ElementsToExclude.Add(
          CandidateElementsTableModel.ElementIdAt(curPos));
        flexGridControl.DeleteSelectedItems();
        flexGridControl.FullRefresh();
        CanRefresh = true;

        try
        {
          HandleRefreshDrawing();
        }
        finally
        {
          CanRefresh = true;
        }
      }
    }
    private void toolStripButtonZoomToSelection_Click(object sender, EventArgs e)
    {
      CandidateElementsToCloseFormModel.ZoomToSelection();
    }

    /// <summary>
    /// Flips the toggle's checked state here and applies it to the drawing.
    /// </summary>
    private void toolStripButtonAfterDraw_Click(object sender, EventArgs e)
    {
      toolStripButtonAfterDraw.Checked = !toolStripButtonAfterDraw.Checked;
      HandleAfterDrawInDrawing();
    }

    private void toolStripButtonRefresh_Click(object sender, EventArgs e)
    {
      HandleRefreshDrawing();
    }

    /// <summary>
    /// Highlights are turned off and the form hidden before the result is set. The start date and
    /// time are committed before FormModel.Ok, and Close runs last so the closing hook sees an OK
    /// result.
    /// </summary>
    private void buttonOK_Click(object sender, EventArgs e)
    {
      SetToolStripButtonAfterDraw(false);
      Hide();

      // Set Dialog Result
      DialogResult = DialogResult.OK;

      // Give up focus if we lost it
      SelectNextControl(this, true, true, true, true);

      CandidateElementsToCloseFormModel.CommitTimes(
        isolateBreakStartDateTime.SelectedStartDate, isolateBreakStartDateTime.SelectedStartTime);
      
      FormModel.Ok();
      Close();
    }

    /// <summary>
    /// Setting DialogResult to Cancel makes the closing hook hide the form and call
    /// FormModel.Cancel.
    /// </summary>
    private void buttonCancel_Click(object sender, EventArgs e)
    {
      SetToolStripButtonAfterDraw(false);
      DialogResult = DialogResult.Cancel;
      Close();
    }

    private void ZoomComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (ChangingZoomDataSource)
      {
        // don't want to start doing actions that aren't warrented yet
        return;
      }
      ZoomToSelectedElement(true);
    }

    /// <summary>
    /// Enter in the grid zooms to the current row's element, the same action as a double click.
    /// </summary>
    private void Grid_KeyDown(object sender, KeyEventArgs e)
    {
      //Zoom to selected row item on ENTER key
      if (e.KeyCode == Keys.Enter)
      {
        ZoomToSelectedElement(false);
      }
    }

    private void Grid_DoubleClick(object sender, EventArgs e)
    {
      ZoomToSelectedElement(false);
    }

    /// <summary>
    /// Refreshes the duration field, recomputes toolbar enablement and reloads the element and
    /// exclusion texts; sorting, item changes, format changes and the exclusion dialog all route
    /// here.
    /// </summary>
    protected override void RefreshBoundControls(object aoSender, EventArgs aea)
    {
      fieldDefinitionControlDuration.RefreshControls();

      RefreshControls(true, -2);
      UpdateUI();
    }

    private void flexGridControl_AfterSortAndFilter(object sender, EventArgs e)
    {
      RefreshBoundControls(this, EventArgs.Empty);
    }

    /// <summary>
    /// Shows the assist form and hides this one. SelectionEnded is hooked before BeginSelection so
    /// the end of the selection is always caught and brings this form back.
    /// </summary>
    private void toolStripButtonSelectFromDrawing_Click(object sender, EventArgs e)
    {
      ElementsToCloseAssistFormModel formModel = CandidateElementsToCloseFormModel.NewElementsToCloseAssistFormModel();
      ElementsToCloseSelectionAssistForm selectionAssistForm = new ElementsToCloseSelectionAssistForm(formModel);
      FormLibrary.Show(selectionAssistForm, this);

      Hide();
      
      CandidateElementsToCloseFormModel.ElementSelector.SelectionEnded += new MultiSelectExSelectionEndedEventHandler(ElementSelector_SelectionEnded);
      CandidateElementsToCloseFormModel.BeginSelection();
    }

    void ElementSelector_SelectionEnded(object sender, MultiSelectExSelectionEndedEventArgs e)
    {
      // Removing through a new delegate instance works because delegate equality compares target
      // and method, so a second selection does not add a duplicate handler.
      CandidateElementsToCloseFormModel.ElementSelector.SelectionEnded -= new MultiSelectExSelectionEndedEventHandler(ElementSelector_SelectionEnded);
      CandidateElementsToCloseFormModel.EndSelection();

      Show();
    }

    private void toolStripButtonZoomToSelection_Click_1(object sender, EventArgs e)
    {
      CandidateElementsToCloseFormModel.ZoomToSelection();
    }

    private void flexGridControl_ItemsChanged(object aobject, ItemsChangedEventArgs e)
    {
      RefreshBoundControls(this, EventArgs.Empty);
    }

    /// <summary>
    /// This form is disabled while the exclusion dialog is open and re-enabled in that dialog's
    /// FormClosing handler.
    /// </summary>
    private void buttonElementsToExclude_Click(object sender, EventArgs e)
    {
      ElementsToExcludeFormModel formModel = CandidateElementsToCloseFormModel.NewElementsToExcludeFormModel();
      ElementsToExcludeForm elementsToExcludeForm = new ElementsToExcludeForm(formModel);
      elementsToExcludeForm.FormClosing += ElementsToExclude_FormClosing;

      Enabled = false;
      FormLibrary.Show(elementsToExcludeForm, this);
    }

    /// <summary>
    /// Replaces the model's exclusion list with the dialog's list, clearing it first rather than
    /// merging, then refreshes the bound controls.
    /// </summary>
    private void ElementsToExclude_FormClosing(object sender, FormClosingEventArgs e)
    {
      Enabled = true;

      ElementsToExcludeForm elementsToExcludeForm = sender as ElementsToExcludeForm;
      CandidateElementsToCloseFormModel.ElementsToExclude.Clear();
      CandidateElementsToCloseFormModel.ElementsToExclude.AddRange(elementsToExcludeForm.ElementsToExclude);

      RefreshBoundControls(this, EventArgs.Empty);
    }

    /// <summary>
    /// Asks for confirmation only when the grid already has rows; an empty grid keeps the default
    /// Yes and runs at once.
    /// </summary>
    private void buttonAutoIsolate_Click(object sender, EventArgs e)
    {
      //if there are elements in grid, ask the user before rerunning the query and overwriting the results
      DialogResult rerunQueryPromptResult = DialogResult.Yes;
      if (flexGridControl.ListViewModel.Count > 0)
      {
        rerunQueryPromptResult = MessageBoxLibrary.ShowStoredResponseMessageBox(PromptKey.CandidateElementsToCloseReRunQuery,
          DialogResult.Yes, this, TextManager.Current["RerunqueryQuestion"], TextManager.Current["RerunqueryCaption"], MessageBoxButtons.YesNo);
      }

      if (rerunQueryPromptResult == DialogResult.Yes)
      {
        Cursor.Current = Cursors.WaitCursor;
        try
        {
          // The wait cursor is reset in finally even if the query throws, and the drawing is
          // refreshed only after a successful run.
          CandidateElementsToCloseFormModel.RerunQuery(this);
        }
        finally
        {
          Cursor.Current = Cursors.Default;
        }

        HandleRefreshDrawing();
      }
    }

    /// <summary>
    /// Enables the toolbar according to whether the new position is a row, then turns Exclude back
    /// on unless that row holds a pipe.
    /// </summary>
    private void flexGridControl_PositionChanged(object aobject, PositionEventArgs apea)
    {
      RefreshControls(apea.Position > -1, apea.Position);

      if (apea.Position > -1)
      {
        toolStripButtonExclude.Enabled = true;
        int elementId = CandidateElementsTableModel.ElementIdAt(apea.Position);
        if (CandidateElementsToCloseFormModel.IsPipe(elementId))
        {
          toolStripButtonExclude.Enabled = false;
        }
      }
    }

    /// <summary>
    /// Zooms to the broken pipe at the level currently shown in the zoom combo.
    /// </summary>
    private void buttonZoomToBrokenPipe_Click(object sender, EventArgs e)
    {
      CandidateElementsToCloseFormModel.ZoomToBrokenPipe(ZoomComboBox.Text);
    }

    /// <summary>
    /// A new zoom level applies to the view without moving to any element.
    /// </summary>
    private void toolStripComboBoxZoom_SelectedIndexChanged(object sender, EventArgs e)
    {
      ZoomToSelectedElement(true);
    }

    private void toolStripComboBoxZoom_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Enter)
      {
        ZoomToSelectedElement(true);
      }
    }

    /// <summary>
    /// When the list is empty and nothing is selected, Position is forced to -1 so
    /// CurrentlySelectedID and the toolbar treat it as no current row.
    /// </summary>
    private void ListView_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (flexGridControl.ListView.SelectedIndices.Count == 0 && flexGridControl.ListViewModel.Count == 0)
      {
        flexGridControl.ListViewModel.Position = -1;
      }
    }

    private void CandidateElementsToCloseFormModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
    {
      RefreshBoundControls(this, EventArgs.Empty);
    }

    /// <summary>
    /// Disposes designer components only on explicit disposal, then lets the base class release the
    /// rest.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the controls, applies localized layout from resources and wires events. The
    /// zoom-to-selection button is wired to toolStripButtonZoomToSelection_Click_1, and Shown is
    /// wired to start highlighting in the drawing.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CandidateElementsToCloseForm));
      this.toolStripCandidateElementsToClose = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
      this.toolStripButtonSelectFromDrawing = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator0 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonRemove = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonExclude = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonAfterDraw = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonZoomToSelection = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonPrevious = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonZoomTo = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonNext = new System.Windows.Forms.ToolStripButton();
      this.toolStripComboBoxZoom = new System.Windows.Forms.ToolStripComboBox();
      this.buttonOK = new System.Windows.Forms.Button();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.buttonHelp = new System.Windows.Forms.Button();
      this.flexGridControl = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
      this.labelElementToIsolate = new System.Windows.Forms.Label();
      this.textBoxElementToIsolate = new System.Windows.Forms.TextBox();
      this.labelElementsToExclude = new System.Windows.Forms.Label();
      this.textBoxElementsToExclude = new System.Windows.Forms.TextBox();
      this.buttonElementsToExclude = new System.Windows.Forms.Button();
      this.buttonAutoIsolate = new System.Windows.Forms.Button();
      this.buttonZoomToBrokenPipe = new System.Windows.Forms.Button();
      this.groupHeaderElementsToClose = new Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl();
      this.groupHeaderIsolation = new Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl();
      this.fieldDefinitionControlDuration = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.labelLeakageStart = new System.Windows.Forms.Label();
      this.textBoxLeakageStart = new System.Windows.Forms.TextBox();
      this.isolateBreakStartDateTime = new Syrofen.Water.Forms.UserControls.SCADA.QuickAddStartDateTimeUserControl();
      this.toolStripCandidateElementsToClose.SuspendLayout();
      this.SuspendLayout();
      // 
      // toolStripCandidateElementsToClose
      // 
      resources.ApplyResources(this.toolStripCandidateElementsToClose, "toolStripCandidateElementsToClose");
      this.toolStripCandidateElementsToClose.GripMargin = new System.Windows.Forms.Padding(0);
      this.toolStripCandidateElementsToClose.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStripCandidateElementsToClose.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonSelectFromDrawing,
            this.toolStripSeparator0,
            this.toolStripButtonRemove,
            this.toolStripSeparator3,
            this.toolStripButtonExclude,
            this.toolStripSeparator1,
            this.toolStripButtonAfterDraw,
            this.toolStripButtonZoomToSelection,
            this.toolStripSeparator4,
            this.toolStripButtonPrevious,
            this.toolStripButtonZoomTo,
            this.toolStripButtonNext,
            this.toolStripComboBoxZoom});
      this.toolStripCandidateElementsToClose.Name = "toolStripCandidateElementsToClose";
      // 
      // toolStripButtonSelectFromDrawing
      // 
      this.toolStripButtonSelectFromDrawing.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripButtonSelectFromDrawing, "toolStripButtonSelectFromDrawing");
      this.toolStripButtonSelectFromDrawing.Name = "toolStripButtonSelectFromDrawing";
      this.toolStripButtonSelectFromDrawing.Tag = "SelectFromDrawing";
      this.toolStripButtonSelectFromDrawing.Click += new System.EventHandler(this.toolStripButtonSelectFromDrawing_Click);
      // 
      // toolStripSeparator0
      // 
      this.toolStripSeparator0.Name = "toolStripSeparator0";
      resources.ApplyResources(this.toolStripSeparator0, "toolStripSeparator0");
      // 
      // toolStripButtonRemove
      // 
      this.toolStripButtonRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripButtonRemove, "toolStripButtonRemove");
      this.toolStripButtonRemove.Name = "toolStripButtonRemove";
      this.toolStripButtonRemove.Click += new System.EventHandler(this.toolStripButtonRemove_Click);
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
      // 
      // toolStripButtonExclude
      // 
      resources.ApplyResources(this.toolStripButtonExclude, "toolStripButtonExclude");
      this.toolStripButtonExclude.Name = "toolStripButtonExclude";
      this.toolStripButtonExclude.Click += new System.EventHandler(this.toolStripButtonExclude_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
      // 
      // toolStripButtonAfterDraw
      // 
      this.toolStripButtonAfterDraw.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripButtonAfterDraw, "toolStripButtonAfterDraw");
      this.toolStripButtonAfterDraw.Name = "toolStripButtonAfterDraw";
      this.toolStripButtonAfterDraw.Click += new System.EventHandler(this.toolStripButtonAfterDraw_Click);
      // 
      // toolStripButtonZoomToSelection
      // 
      this.toolStripButtonZoomToSelection.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripButtonZoomToSelection, "toolStripButtonZoomToSelection");
      this.toolStripButtonZoomToSelection.Name = "toolStripButtonZoomToSelection";
      this.toolStripButtonZoomToSelection.Click += new System.EventHandler(this.toolStripButtonZoomToSelection_Click_1);
      // 
      // toolStripSeparator4
      // 
      this.toolStripSeparator4.Name = "toolStripSeparator4";
      resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
      // 
      // toolStripButtonPrevious
      // 
      this.toolStripButtonPrevious.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripButtonPrevious, "toolStripButtonPrevious");
      this.toolStripButtonPrevious.Name = "toolStripButtonPrevious";
      this.toolStripButtonPrevious.Click += new System.EventHandler(this.toolStripButtonPrevious_Click);
      // 
      // toolStripButtonZoomTo
      // 
      this.toolStripButtonZoomTo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripButtonZoomTo, "toolStripButtonZoomTo");
      this.toolStripButtonZoomTo.Name = "toolStripButtonZoomTo";
      this.toolStripButtonZoomTo.Click += new System.EventHandler(this.toolStripButtonZoomTo_Click);
      // 
      // toolStripButtonNext
      // 
      this.toolStripButtonNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripButtonNext, "toolStripButtonNext");
      this.toolStripButtonNext.Name = "toolStripButtonNext";
      this.toolStripButtonNext.Click += new System.EventHandler(this.toolStripButtonNext_Click);
      // 
      // toolStripComboBoxZoom
      // 
      this.toolStripComboBoxZoom.Name = "toolStripComboBoxZoom";
      resources.ApplyResources(this.toolStripComboBoxZoom, "toolStripComboBoxZoom");
      this.toolStripComboBoxZoom.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBoxZoom_SelectedIndexChanged);
      // 
      // buttonOK
      // 
      resources.ApplyResources(this.buttonOK, "buttonOK");
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.UseVisualStyleBackColor = true;
      this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
      // 
      // buttonCancel
      // 
      resources.ApplyResources(this.buttonCancel, "buttonCancel");
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.UseVisualStyleBackColor = true;
      this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
      // 
      // buttonHelp
      // 
      resources.ApplyResources(this.buttonHelp, "buttonHelp");
      this.buttonHelp.Name = "buttonHelp";
      this.buttonHelp.UseVisualStyleBackColor = true;
      // 
      // flexGridControl
      // 
      resources.ApplyResources(this.flexGridControl, "flexGridControl");
      this.flexGridControl.BackColor = System.Drawing.SystemColors.Window;
      this.flexGridControl.CanEditDelegate = null;
      this.flexGridControl.IncludeEditContextMenuItem = true;
      this.flexGridControl.ListViewLargeImageList = null;
      this.flexGridControl.ListViewModel = null;
      this.flexGridControl.ListViewSmallImageList = null;
      this.flexGridControl.Name = "flexGridControl";
      this.flexGridControl.OverrideDoubleClick = false;
      this.flexGridControl.Position = -1;
      this.flexGridControl.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.flexGridControl_ItemsChanged);
      this.flexGridControl.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.flexGridControl_PositionChanged);
      // 
      // labelElementToIsolate
      // 
      resources.ApplyResources(this.labelElementToIsolate, "labelElementToIsolate");
      this.labelElementToIsolate.Name = "labelElementToIsolate";
      // 
      // textBoxElementToIsolate
      // 
      resources.ApplyResources(this.textBoxElementToIsolate, "textBoxElementToIsolate");
      this.textBoxElementToIsolate.Name = "textBoxElementToIsolate";
      this.textBoxElementToIsolate.ReadOnly = true;
      // 
      // labelElementsToExclude
      // 
      resources.ApplyResources(this.labelElementsToExclude, "labelElementsToExclude");
      this.labelElementsToExclude.Name = "labelElementsToExclude";
      // 
      // textBoxElementsToExclude
      // 
      resources.ApplyResources(this.textBoxElementsToExclude, "textBoxElementsToExclude");
      this.textBoxElementsToExclude.Name = "textBoxElementsToExclude";
      this.textBoxElementsToExclude.ReadOnly = true;
      // 
      // buttonElementsToExclude
      // 
      resources.ApplyResources(this.buttonElementsToExclude, "buttonElementsToExclude");
      this.buttonElementsToExclude.Name = "buttonElementsToExclude";
      this.buttonElementsToExclude.UseVisualStyleBackColor = true;
      this.buttonElementsToExclude.Click += new System.EventHandler(this.buttonElementsToExclude_Click);
      // 
      // buttonAutoIsolate
      // 
      resources.ApplyResources(this.buttonAutoIsolate, "buttonAutoIsolate");
      this.buttonAutoIsolate.Name = "buttonAutoIsolate";
      this.buttonAutoIsolate.UseVisualStyleBackColor = true;
      this.buttonAutoIsolate.Click += new System.EventHandler(this.buttonAutoIsolate_Click);
      // 
      // buttonZoomToBrokenPipe
      // 
      resources.ApplyResources(this.buttonZoomToBrokenPipe, "buttonZoomToBrokenPipe");
      this.buttonZoomToBrokenPipe.Name = "buttonZoomToBrokenPipe";
      this.buttonZoomToBrokenPipe.UseVisualStyleBackColor = true;
      this.buttonZoomToBrokenPipe.Click += new System.EventHandler(this.buttonZoomToBrokenPipe_Click);
      // 
      // groupHeaderElementsToClose
      // 
      resources.ApplyResources(this.groupHeaderElementsToClose, "groupHeaderElementsToClose");
      this.groupHeaderElementsToClose.GroupLabel = "[Elements to Close]";
      this.groupHeaderElementsToClose.Name = "groupHeaderElementsToClose";
      // 
      // groupHeaderIsolation
      // 
      resources.ApplyResources(this.groupHeaderIsolation, "groupHeaderIsolation");
      this.groupHeaderIsolation.GroupLabel = "[Isolation]";
      this.groupHeaderIsolation.Name = "groupHeaderIsolation";
      // 
      // fieldDefinitionControlDuration
      // 
      resources.ApplyResources(this.fieldDefinitionControlDuration, "fieldDefinitionControlDuration");
      this.fieldDefinitionControlDuration.FieldDefinition = null;
      this.fieldDefinitionControlDuration.FieldDefinitionName = null;
      this.fieldDefinitionControlDuration.InputBackColor = System.Drawing.Color.Empty;
      this.fieldDefinitionControlDuration.Name = "fieldDefinitionControlDuration";
      this.fieldDefinitionControlDuration.ReadOnlyDelegate = null;
      this.fieldDefinitionControlDuration.SupportsTooltips = false;
      this.fieldDefinitionControlDuration.TooltipAutoPopDelay = 0;
      this.fieldDefinitionControlDuration.UseDropdownButton = false;
      this.fieldDefinitionControlDuration.UseExtraEditButton2 = false;
      // 
      // labelLeakageStart
      // 
      resources.ApplyResources(this.labelLeakageStart, "labelLeakageStart");
      this.labelLeakageStart.Name = "labelLeakageStart";
      // 
      // textBoxLeakageStart
      // 
      resources.ApplyResources(this.textBoxLeakageStart, "textBoxLeakageStart");
      this.textBoxLeakageStart.Name = "textBoxLeakageStart";
      this.textBoxLeakageStart.ReadOnly = true;
      // 
      // isolateBreakStartDateTime
      // 
      resources.ApplyResources(this.isolateBreakStartDateTime, "isolateBreakStartDateTime");
      this.isolateBreakStartDateTime.SyrofenContainerControlModel = null;
      this.isolateBreakStartDateTime.Name = "isolateBreakStartDateTime";
      // 
      // CandidateElementsToCloseForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.isolateBreakStartDateTime);
      this.Controls.Add(this.textBoxLeakageStart);
      this.Controls.Add(this.labelLeakageStart);
      this.Controls.Add(this.buttonZoomToBrokenPipe);
      this.Controls.Add(this.buttonAutoIsolate);
      this.Controls.Add(this.buttonElementsToExclude);
      this.Controls.Add(this.textBoxElementsToExclude);
      this.Controls.Add(this.labelElementsToExclude);
      this.Controls.Add(this.textBoxElementToIsolate);
      this.Controls.Add(this.labelElementToIsolate);
      this.Controls.Add(this.flexGridControl);
      this.Controls.Add(this.buttonOK);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.buttonHelp);
      this.Controls.Add(this.toolStripCandidateElementsToClose);
      this.Controls.Add(this.groupHeaderElementsToClose);
      this.Controls.Add(this.groupHeaderIsolation);
      this.Controls.Add(this.fieldDefinitionControlDuration);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "CandidateElementsToCloseForm";
      this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.Shown += new System.EventHandler(this.CandidateElementsToCloseForm_Shown);
      this.toolStripCandidateElementsToClose.ResumeLayout(false);
      this.toolStripCandidateElementsToClose.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
  }
}
