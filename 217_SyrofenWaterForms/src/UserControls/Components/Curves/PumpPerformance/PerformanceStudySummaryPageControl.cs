/*
 * Implements a wizard page where the user sets a start date and time, chooses either a days-ahead
 * count or an explicit end date and time, sets a zero-flow tolerance, and sees a pressure table in
 * a grid. Each forward activation sets default from/to times. The first one binds the input
 * controls to named field definitions of the editor model and subscribes to its events; later ones
 * detach, reset and reattach the pressure table. Picker edits are copied back to the field
 * definitions unless the RefreshingControls flag shows the change came from a refresh. The radio
 * buttons store the end-date type and switch which fields are read-only.
 */
using System;
using System.Windows.Forms;
using ComponentModel = System.ComponentModel;
using System.Drawing;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Water.Forms.Application.Components.Curves.PumpPerformance;
using Syrofen.Water.Forms.Support.Components.Curves.PumpPerformance;

namespace Syrofen.Water.Forms.UserControls.Components.Curves.PumpPerformance
{
  public class PerformanceStudySummaryPageControl : Syrofen.Framework.Windows.Forms.Components.WizardPageControlBase
	{
	  private ComponentModel.IContainer components = null;
	  private Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl groupHeaderFromTo;
	  private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlSignalData;
	  private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlDaysAhead;
	  private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlInitialDate;
	  private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlInitialTime;
	  private Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl groupHeaderUserControlOptions;
	  private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlZeroFlowTolerance;
	  private System.Windows.Forms.RadioButton radioButtonDaysAhead;
	  private System.Windows.Forms.RadioButton radioButtonEndDate;
	  private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlEndTime;
	  private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlEndDate;
	  private Button buttonRefresh;

	  public PerformanceStudySummaryPageControl()
	  {
		InitializeComponent();
	  }

	  /// <summary>
	  /// Keeps the wizard on this page by returning false whenever Validate returns a non-empty
	  /// message; a null or empty message counts as valid.
	  /// </summary>
	  public override bool QueryDeactivate()
	  {
		string strValidateMessage = PerformanceStudySummaryPageControlModel.Validate();

		if (!String.IsNullOrEmpty(strValidateMessage))
		{
		  MessageBoxLibrary.ShowWarning(strValidateMessage, PerformanceStudySummaryPageControlModel.Title);
		  return false;
		}

		return true;
	  }

	  /// <summary>
	  /// Activate the PerformanceStudySummaryPageControl
	  /// </summary>
	  public override void OnPreActivate(bool aboolforward)
	  {
		// Only forward navigation resets defaults and reloads data; activating the page while
		// moving backward leaves it as it was.
		if (aboolforward)
		{
		  PerformanceStudySummaryPageControlModel.SetDefaultFromToDateTimes();
		
		  if (!IsInitialized)
		  {
			// Removing the handler before adding it keeps a single subscription even if one is
			// already attached.
			this.PerformanceStudySummaryPageControlModel.PerformanceStudyEditorModel.FormatChanged -= new FormatChangeHandler(PerformanceStudyEditorModel_FormatChanged);
			this.PerformanceStudySummaryPageControlModel.PerformanceStudyEditorModel.FormatChanged += new FormatChangeHandler(PerformanceStudyEditorModel_FormatChanged);

		    this.PerformanceStudySummaryPageControlModel.PerformanceStudyEditorModel.ItemsChanged -= new ItemsChangedEventHandler(PerformanceStudyEditorModel_ItemsChanged);
			this.PerformanceStudySummaryPageControlModel.PerformanceStudyEditorModel.ItemsChanged += new ItemsChangedEventHandler(PerformanceStudyEditorModel_ItemsChanged);

			// Each control is bound to a field definition looked up by name, and its input control
			// is cast to DateTimePicker so the display format and ValueChanged handler can be set.
			fieldDefinitionControlInitialDate.FieldDefinition = PerformanceStudySummaryPageControlModel.PerformanceStudyEditorModel.BindingFieldDefinitionNamed("PerformanceStudy_InitialDate");
			((DateTimePicker)fieldDefinitionControlInitialDate.ActiveInputControl).Format = DateTimePickerFormat.Short;
			((DateTimePicker)fieldDefinitionControlInitialDate.ActiveInputControl).ValueChanged += new EventHandler(InitialDate_ValueChanged);

			fieldDefinitionControlInitialTime.FieldDefinition = PerformanceStudySummaryPageControlModel.PerformanceStudyEditorModel.BindingFieldDefinitionNamed("PerformanceStudy_InitialTime");
			((DateTimePicker)fieldDefinitionControlInitialTime.ActiveInputControl).Format = DateTimePickerFormat.Time;
			((DateTimePicker)fieldDefinitionControlInitialTime.ActiveInputControl).ValueChanged += new EventHandler(InitialTime_ValueChanged);

			fieldDefinitionControlDaysAhead.FieldDefinition = PerformanceStudySummaryPageControlModel.PerformanceStudyEditorModel.BindingFieldDefinitionNamed("PerformanceStudy_DaysAhead");

			// The end date and time controls bind to the DateType_Date and DateType_Time fields;
			// their display format is left unchanged.
			fieldDefinitionControlEndDate.FieldDefinition = PerformanceStudySummaryPageControlModel.PerformanceStudyEditorModel.BindingFieldDefinitionNamed("DateType_Date");
			((DateTimePicker)fieldDefinitionControlEndDate.ActiveInputControl).ValueChanged += new EventHandler(EndDate_ValueChanged);

			fieldDefinitionControlEndTime.FieldDefinition = PerformanceStudySummaryPageControlModel.PerformanceStudyEditorModel.BindingFieldDefinitionNamed("DateType_Time");
			((DateTimePicker)fieldDefinitionControlEndTime.ActiveInputControl).ValueChanged += new EventHandler(EndTime_ValueChanged);

			// The stored EndDateType is compared as an int with the enum. Each of the two setters
			// acts only when the value matches its own type, so at most one of them changes the
			// read-only flags; any other value leaves them unchanged.
			IBindingFieldDefinition bfdEndDateType = PerformanceStudySummaryPageControlModel.PerformanceStudyEditorModel.BindingFieldDefinitionNamed("EndDateType");
			radioButtonDaysAhead.Checked = (int)bfdEndDateType.Value == (int)PerformanceStudyEndDateType.DaysAhead;
			radioButtonEndDate.Checked = (int)bfdEndDateType.Value == (int)PerformanceStudyEndDateType.Date;
			SetDaysAheadReadOnly(bfdEndDateType);
			SetEndDateReadOnly(bfdEndDateType);

			fieldDefinitionControlZeroFlowTolerance.FieldDefinition = PerformanceStudySummaryPageControlModel.PerformanceStudyEditorModel.BindingFieldDefinitionNamed("PerformanceStudy_ZeroFlowTolerance");

		    // The grid model is reset before it is assigned, so the grid first shows it after the
		    // reset.
		    this.PerformanceStudySummaryPageControlModel.PerformanceStudyPressureTableModel.ItemsChanged += new ItemsChangedEventHandler(PerformanceStudyEditorModel_ItemsChanged);
		    ResetPressureTableModel();
		    this.flexGridControlSignalData.TableModel = PerformanceStudySummaryPageControlModel.PerformanceStudyPressureTableModel;

		    // IsInitialized also gates the event and model disposal in Dispose.
		    IsInitialized = true;

		  }
		  else
		  {
		    // Unsubscribing before the reset and detaching the grid (position -1, then a null
		    // model) stops the reset's item changes from reaching the handler or the grid. The
		    // model is then reattached, resubscribed and shown through a refresh.
		    PerformanceStudySummaryPageControlModel.PerformanceStudyPressureTableModel.ItemsChanged -= new ItemsChangedEventHandler(PerformanceStudyEditorModel_ItemsChanged);

		    this.flexGridControlSignalData.TableModel.Position = -1;
            this.flexGridControlSignalData.TableModel = null;

            ResetPressureTableModel();

            this.flexGridControlSignalData.TableModel = PerformanceStudySummaryPageControlModel.PerformanceStudyPressureTableModel;
		    PerformanceStudySummaryPageControlModel.PerformanceStudyPressureTableModel.ItemsChanged += new ItemsChangedEventHandler(PerformanceStudyEditorModel_ItemsChanged);

		    RefreshBoundControls();
		  }
		}
	  }

	  public override string HelpKeyword
	  {
		get
		{
		  return "81760";
		}
	  }

	  /// <summary>
	  /// Bindings and events are set up in OnPreActivate, so this override and InitializeEvents are
	  /// left empty.
	  /// </summary>
	  protected override void InitializeBindings()
	  {
	  }

	  protected override void InitializeEvents()
	  {
	  }

	  /// <summary>
	  /// Removes the editor model's FormatChanged handler and the pressure table's ItemsChanged
	  /// handler.
	  /// </summary>
	  protected override void DisposeEvents()
	  {
		// dispose events:
		this.PerformanceStudySummaryPageControlModel.PerformanceStudyEditorModel.FormatChanged -= new FormatChangeHandler(PerformanceStudyEditorModel_FormatChanged);
		this.PerformanceStudySummaryPageControlModel.PerformanceStudyPressureTableModel.ItemsChanged -= new ItemsChangedEventHandler(this.PerformanceStudyEditorModel_ItemsChanged);

	  }

	  protected override void InitializeText()
	  {
		// Each label is looked up in TextManager by control name or by a fixed key, replacing the
		// bracketed designer text.
		groupHeaderFromTo.GroupLabel = TextManager.Current[groupHeaderFromTo.Name];
		groupHeaderUserControlOptions.GroupLabel = TextManager.Current[groupHeaderUserControlOptions.Name];
		buttonRefresh.Text = TextManager.Current["RefreshPerformanceStudy"];
		radioButtonDaysAhead.Text = TextManager.Current[this.radioButtonDaysAhead.Name];
		radioButtonEndDate.Text = TextManager.Current[this.radioButtonEndDate.Name];
	  }

	  /// <summary>
	  /// RefreshingControls stays true while the controls reload, so the ValueChanged handlers skip
	  /// writing back. The finally block clears it even if a refresh throws.
	  /// </summary>
	  protected override void RefreshBoundControls()
	  {
		RefreshingControls = true;
		try
		{
		  fieldDefinitionControlInitialDate.RefreshControls();
		  fieldDefinitionControlInitialTime.RefreshControls();
		  fieldDefinitionControlDaysAhead.RefreshControls();
		  fieldDefinitionControlEndDate.RefreshControls();
		  fieldDefinitionControlEndTime.RefreshControls();
		  fieldDefinitionControlZeroFlowTolerance.RefreshControls();

		  // Read-only end pickers are then set directly from their field values.
		  if (fieldDefinitionControlEndDate.FieldDefinition.ReadOnly)
		  {
			((DateTimePicker)fieldDefinitionControlEndDate.ActiveInputControl).Value = (DateTime)fieldDefinitionControlEndDate.FieldDefinition.Value;
		  }

		  if (fieldDefinitionControlEndTime.FieldDefinition.ReadOnly)
		  {
			((DateTimePicker)fieldDefinitionControlEndTime.ActiveInputControl).Value = (DateTime)fieldDefinitionControlEndTime.FieldDefinition.Value;
		  }
		}
		finally
		{
		  RefreshingControls = false;
		}
	  }

	  /// <summary>
	  /// IsQuerying is shared with ResetPressureTableModel. While either runs, a call to the other
	  /// (or a reentrant call) does nothing. The finally block clears the flag and stops the
	  /// loading animation even if Requery throws.
	  /// </summary>
	  private void ReQuery()
	  {
		if (IsQuerying == false)
		{
		  IsQuerying = true;
		  try
		  {
			string strLoadingMessage = TextManager.Current["LoadingPerformanceStudy"];
			AnimationFormManager.Current.StartAnimation(strLoadingMessage, base.ParentForm);
			this.PerformanceStudySummaryPageControlModel.Requery();
		  }
		  finally
		  {
			IsQuerying = false;
			AnimationFormManager.Current.StopAnimation();
		  }
		}
	  }

	  /// <summary>
	  /// Same guard and animation as ReQuery, but calls the model's ResetPressureTableModel.
	  /// </summary>
	  private void ResetPressureTableModel()
	  {
		if (IsQuerying == false)
		{
		  IsQuerying = true;
		  try
		  {
			string strLoadingMessage = TextManager.Current["LoadingPerformanceStudy"];
			AnimationFormManager.Current.StartAnimation(strLoadingMessage, base.ParentForm);
			PerformanceStudySummaryPageControlModel.ResetPressureTableModel();
		  }
		  finally
		  {
			IsQuerying = false;
			AnimationFormManager.Current.StopAnimation();
		  }
		}
	  }

	  /// <summary>
	  /// Acts only when the type is DaysAhead: days ahead becomes editable and end date and time
	  /// become read-only. For any other value it changes nothing.
	  /// </summary>
	  void SetDaysAheadReadOnly(IBindingFieldDefinition bfdEndDateType)
	  {
		if ((int)bfdEndDateType.Value == (int)PerformanceStudyEndDateType.DaysAhead)
		{
		  ((FieldDefinitionBase)this.fieldDefinitionControlDaysAhead.FieldDefinition).ReadOnly = false;
		  ((FieldDefinitionBase)this.fieldDefinitionControlEndDate.FieldDefinition).ReadOnly = true;
		  ((FieldDefinitionBase)this.fieldDefinitionControlEndTime.FieldDefinition).ReadOnly = true;
		}
	  }	

	  /// <summary>
	  /// Mirror of SetDaysAheadReadOnly for the Date type: end date and time become editable and
	  /// days ahead becomes read-only.
	  /// </summary>
	  void SetEndDateReadOnly(IBindingFieldDefinition bfdEndDateType)
	  {
		if ((int)bfdEndDateType.Value == (int)PerformanceStudyEndDateType.Date)
		{
		  ((FieldDefinitionBase)this.fieldDefinitionControlDaysAhead.FieldDefinition).ReadOnly = true;
		  ((FieldDefinitionBase)this.fieldDefinitionControlEndDate.FieldDefinition).ReadOnly = false;
		  ((FieldDefinitionBase)this.fieldDefinitionControlEndTime.FieldDefinition).ReadOnly = false;
		}
	  }

	  /// <summary>
	  /// The `as` cast returns null if the base model is some other type, and every member access
	  /// through this property would then throw.
	  /// </summary>
	  private PerformanceStudySummaryPageControlModel PerformanceStudySummaryPageControlModel
	  {
		get
		{
		  return WizardPageControlModel as PerformanceStudySummaryPageControlModel;
		}
	  }

	  /// <summary>
	  /// Set once at the end of the first forward activation.
	  /// </summary>
	  private bool IsInitialized { get; set; }

	  /// <summary>
	  /// True while a requery or table reset is running.
	  /// </summary>
	  private bool IsQuerying { get; set; }
		/// <summary>
		/// True during RefreshBoundControls so the picker handlers ignore the changes it makes.
		/// </summary>
		private bool RefreshingControls { get; set; }

	  /// <summary>
	  /// A format change re-reads every bound control.
	  /// </summary>
	  void PerformanceStudyEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
	  {
    RefreshBoundControls();
	  }

	  void PerformanceStudyEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
	  {
    // Only position changes are handled; all other item change types are ignored.
    if (e.ItemChangeType == ItemChangeType.PositionChanged)
    {
      RefreshBoundControls();

      // When the end fields are read-only, both end pickers are set from the field values after
      // the refresh.
      if (fieldDefinitionControlEndDate.FieldDefinition.ReadOnly)
      {
        ((DateTimePicker)fieldDefinitionControlEndDate.ActiveInputControl).Value = (DateTime)fieldDefinitionControlEndDate.FieldDefinition.Value;
        ((DateTimePicker)fieldDefinitionControlEndTime.ActiveInputControl).Value = (DateTime)fieldDefinitionControlEndTime.FieldDefinition.Value;
      }
    }
	  }

	  /// <summary>
	  /// Sets both radio buttons explicitly, stores DaysAhead, applies its read-only flags, then
	  /// refreshes so the controls show them.
	  /// </summary>
	  private void radioButtonDaysAhead_Click(object sender, EventArgs e)
	  {
		this.radioButtonDaysAhead.Checked = true;
		this.radioButtonEndDate.Checked = false;
		IBindingFieldDefinition bfdEndDateType = PerformanceStudySummaryPageControlModel.PerformanceStudyEditorModel.BindingFieldDefinitionNamed("EndDateType");
		bfdEndDateType.Value = (int)PerformanceStudyEndDateType.DaysAhead;
		SetDaysAheadReadOnly(bfdEndDateType);
		RefreshBoundControls();
	  }

	  /// <summary>
	  /// Same sequence as the days-ahead click, for the Date type.
	  /// </summary>
	  private void radioButtonEndDate_Click(object sender, EventArgs e)
	  {
		this.radioButtonDaysAhead.Checked = false;
		this.radioButtonEndDate.Checked = true;
		IBindingFieldDefinition bfdEndDateType = PerformanceStudySummaryPageControlModel.PerformanceStudyEditorModel.BindingFieldDefinitionNamed("EndDateType");
		bfdEndDateType.Value = (int)PerformanceStudyEndDateType.Date;
		SetEndDateReadOnly(bfdEndDateType);
		RefreshBoundControls();
	  }

	  private void buttonRefresh_Click(object sender, EventArgs e)
	  {
		ReQuery();
	  }

	  /// <summary>
	  /// Each picker handler skips changes made during a refresh and fields that are read-only. It
	  /// writes only when the picker value differs from the field value: with both at the same date
	  /// and time nothing is written, so the model sees no change.
	  /// </summary>
	  private void InitialTime_ValueChanged(object sender, EventArgs e)
	  {
		if (RefreshingControls)
		{
		  return;
		}

		if (!fieldDefinitionControlInitialTime.FieldDefinition.ReadOnly)
		{
		  DateTime dtValue = ((DateTimePicker)sender).Value;
		  if ((DateTime)fieldDefinitionControlInitialTime.FieldDefinition.Value != dtValue)
		  {
			fieldDefinitionControlInitialTime.FieldDefinition.Value = dtValue;
		  }
		}
	  }
	  private void InitialDate_ValueChanged(object sender, EventArgs e)
	  {
		if (RefreshingControls)
		{
		  return;
		}

		if (!fieldDefinitionControlInitialDate.FieldDefinition.ReadOnly)
		{
		  DateTime dtValue = ((DateTimePicker)sender).Value;
		  if ((DateTime)fieldDefinitionControlInitialDate.FieldDefinition.Value != dtValue)
		  {
			fieldDefinitionControlInitialDate.FieldDefinition.Value = dtValue;
		  }
		}
	  }

	  private void EndTime_ValueChanged(object sender, EventArgs e)
	  {
		if (RefreshingControls)
		{
		  return;
		}

		if (!fieldDefinitionControlEndTime.FieldDefinition.ReadOnly)
		{
		  DateTime dtValue = ((DateTimePicker)sender).Value;
		  if ((DateTime)fieldDefinitionControlEndTime.FieldDefinition.Value != dtValue)
		  {
			fieldDefinitionControlEndTime.FieldDefinition.Value = dtValue;
		  }
		}
	  }

	  private void EndDate_ValueChanged(object sender, EventArgs e)
	  {
		if (RefreshingControls)
		{
		  return;
		}

		if (!fieldDefinitionControlEndDate.FieldDefinition.ReadOnly)
		{
		  DateTime dtValue = ((DateTimePicker)sender).Value;
		  if ((DateTime)fieldDefinitionControlEndDate.FieldDefinition.Value != dtValue)
		  {
			fieldDefinitionControlEndDate.FieldDefinition.Value = dtValue;
		  }
		}
	  }

		#region Windows Form Designer generated code

	  /// <summary>
	  /// Events are removed and the page model disposed only if OnPreActivate finished its first
	  /// pass, since that is where the subscriptions were made.
	  /// </summary>
	  protected override void Dispose(bool disposing)
	  {
		if (disposing)
		{
		  if (components != null)
		  {
			components.Dispose();
		  }
		  if (WizardPageControlModel != null && IsInitialized)
		  {
			DisposeEvents();
			WizardPageControlModel.Dispose();
		  }
		}
		base.Dispose(disposing);
	  }

	  /// <summary>
	  /// Radio button days-ahead starts checked here, but OnPreActivate replaces both states from
	  /// the stored EndDateType. The grid has no table model until the page is activated.
	  /// </summary>
	  private void InitializeComponent()
	  {
		this.groupHeaderFromTo = new Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl();
		this.flexGridControlSignalData = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
		this.fieldDefinitionControlDaysAhead = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
		this.fieldDefinitionControlInitialDate = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
		this.fieldDefinitionControlInitialTime = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
		this.groupHeaderUserControlOptions = new Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl();
		this.fieldDefinitionControlZeroFlowTolerance = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
		this.radioButtonDaysAhead = new System.Windows.Forms.RadioButton();
		this.radioButtonEndDate = new System.Windows.Forms.RadioButton();
		this.fieldDefinitionControlEndTime = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
		this.fieldDefinitionControlEndDate = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
		this.buttonRefresh = new System.Windows.Forms.Button();
		this.SuspendLayout();
		// 
		// groupHeaderFromTo
		// 
		this.groupHeaderFromTo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
					| System.Windows.Forms.AnchorStyles.Right)));
		this.groupHeaderFromTo.GroupLabel = "[Date/Time Range (Historic Only)]";
		this.groupHeaderFromTo.Location = new System.Drawing.Point(3, 3);
		this.groupHeaderFromTo.Name = "groupHeaderFromTo";
		this.groupHeaderFromTo.Size = new System.Drawing.Size(669, 16);
		this.groupHeaderFromTo.TabIndex = 0;
		this.groupHeaderFromTo.TabStop = false;
		// 
		// flexGridControlSignalData
		// 
		this.flexGridControlSignalData.AllowGlobalEdit = true;
		this.flexGridControlSignalData.AllowQueryBasedFiltering = false;
		this.flexGridControlSignalData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
					| System.Windows.Forms.AnchorStyles.Left)
					| System.Windows.Forms.AnchorStyles.Right)));
		this.flexGridControlSignalData.ApplicationModel = null;
		this.flexGridControlSignalData.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
		this.flexGridControlSignalData.CausesValidation = false;
		this.flexGridControlSignalData.IsDockingWindow = false;
		this.flexGridControlSignalData.ListViewMode = false;
		this.flexGridControlSignalData.Location = new System.Drawing.Point(3, 169);
		this.flexGridControlSignalData.Name = "flexGridControlSignalData";
		this.flexGridControlSignalData.QueryModelingElementType = (Syrofen.Domain.ModelingElementType)3;
		this.flexGridControlSignalData.RefreshAfterGlobalEdit = false;
		this.flexGridControlSignalData.Size = new System.Drawing.Size(669, 228);
		this.flexGridControlSignalData.SupportsColumnTooltips = false;
		this.flexGridControlSignalData.TabIndex = 11;
		this.flexGridControlSignalData.TableModel = null;
		this.flexGridControlSignalData.TabStop = false;
		// 
		// fieldDefinitionControlDaysAhead
		// 
		this.fieldDefinitionControlDaysAhead.ControlWidthPercent = 100;
		this.fieldDefinitionControlDaysAhead.FieldDefinition = null;
		this.fieldDefinitionControlDaysAhead.FieldDefinitionName = null;
		this.fieldDefinitionControlDaysAhead.InputBackColor = System.Drawing.Color.Empty;
		this.fieldDefinitionControlDaysAhead.LabelWidthPercent = 0;
		this.fieldDefinitionControlDaysAhead.Location = new System.Drawing.Point(128, 55);
		this.fieldDefinitionControlDaysAhead.ManualSizing = true;
		this.fieldDefinitionControlDaysAhead.Name = "fieldDefinitionControlDaysAhead";
		this.fieldDefinitionControlDaysAhead.ReadOnlyDelegate = null;
		this.fieldDefinitionControlDaysAhead.Size = new System.Drawing.Size(131, 24);
		this.fieldDefinitionControlDaysAhead.SupportsTooltips = false;
		this.fieldDefinitionControlDaysAhead.TabIndex = 4;
		this.fieldDefinitionControlDaysAhead.TooltipAutoPopDelay = 0;
		this.fieldDefinitionControlDaysAhead.UnitWidth = 0;
		this.fieldDefinitionControlDaysAhead.UseDropdownButton = false;
		this.fieldDefinitionControlDaysAhead.UseExtraEditButton2 = false;
		// 
		// fieldDefinitionControlInitialDate
		// 
		this.fieldDefinitionControlInitialDate.ControlWidthPercent = 53;
		this.fieldDefinitionControlInitialDate.FieldDefinition = null;
		this.fieldDefinitionControlInitialDate.FieldDefinitionName = null;
		this.fieldDefinitionControlInitialDate.InputBackColor = System.Drawing.Color.Empty;
		this.fieldDefinitionControlInitialDate.LabelWidthPercent = 47;
		this.fieldDefinitionControlInitialDate.Location = new System.Drawing.Point(18, 25);
		this.fieldDefinitionControlInitialDate.ManualSizing = true;
		this.fieldDefinitionControlInitialDate.Name = "fieldDefinitionControlInitialDate";
		this.fieldDefinitionControlInitialDate.ReadOnlyDelegate = null;
		this.fieldDefinitionControlInitialDate.Size = new System.Drawing.Size(241, 24);
		this.fieldDefinitionControlInitialDate.SupportsTooltips = false;
		this.fieldDefinitionControlInitialDate.TabIndex = 1;
		this.fieldDefinitionControlInitialDate.TooltipAutoPopDelay = 0;
		this.fieldDefinitionControlInitialDate.UnitWidth = 0;
		this.fieldDefinitionControlInitialDate.UseDropdownButton = false;
		this.fieldDefinitionControlInitialDate.UseExtraEditButton2 = false;
		// 
		// fieldDefinitionControlInitialTime
		// 
		this.fieldDefinitionControlInitialTime.ControlWidthPercent = 100;
		this.fieldDefinitionControlInitialTime.FieldDefinition = null;
		this.fieldDefinitionControlInitialTime.FieldDefinitionName = null;
		this.fieldDefinitionControlInitialTime.InputBackColor = System.Drawing.Color.Empty;
		this.fieldDefinitionControlInitialTime.LabelWidthPercent = 0;
		this.fieldDefinitionControlInitialTime.Location = new System.Drawing.Point(265, 25);
		this.fieldDefinitionControlInitialTime.ManualSizing = true;
		this.fieldDefinitionControlInitialTime.Name = "fieldDefinitionControlInitialTime";
		this.fieldDefinitionControlInitialTime.ReadOnlyDelegate = null;
		this.fieldDefinitionControlInitialTime.Size = new System.Drawing.Size(135, 24);
		this.fieldDefinitionControlInitialTime.SupportsTooltips = false;
		this.fieldDefinitionControlInitialTime.TabIndex = 2;
		this.fieldDefinitionControlInitialTime.TooltipAutoPopDelay = 0;
		this.fieldDefinitionControlInitialTime.UnitWidth = 0;
		this.fieldDefinitionControlInitialTime.UseDropdownButton = false;
		this.fieldDefinitionControlInitialTime.UseExtraEditButton2 = false;
		// 
		// groupHeaderUserControlOptions
		// 
		this.groupHeaderUserControlOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
					| System.Windows.Forms.AnchorStyles.Right)));
		this.groupHeaderUserControlOptions.GroupLabel = "[Advanced Options]";
		this.groupHeaderUserControlOptions.Location = new System.Drawing.Point(3, 116);
		this.groupHeaderUserControlOptions.Name = "groupHeaderUserControlOptions";
		this.groupHeaderUserControlOptions.Size = new System.Drawing.Size(669, 16);
		this.groupHeaderUserControlOptions.TabIndex = 8;
		this.groupHeaderUserControlOptions.TabStop = false;
		// 
		// fieldDefinitionControlZeroFlowTolerance
		// 
		this.fieldDefinitionControlZeroFlowTolerance.ControlWidthPercent = 60;
		this.fieldDefinitionControlZeroFlowTolerance.FieldDefinition = null;
		this.fieldDefinitionControlZeroFlowTolerance.FieldDefinitionName = null;
		this.fieldDefinitionControlZeroFlowTolerance.InputBackColor = System.Drawing.Color.Empty;
		this.fieldDefinitionControlZeroFlowTolerance.LabelWidthPercent = 40;
		this.fieldDefinitionControlZeroFlowTolerance.Location = new System.Drawing.Point(25, 138);
		this.fieldDefinitionControlZeroFlowTolerance.ManualSizing = true;
		this.fieldDefinitionControlZeroFlowTolerance.Name = "fieldDefinitionControlZeroFlowTolerance";
		this.fieldDefinitionControlZeroFlowTolerance.ReadOnlyDelegate = null;
		this.fieldDefinitionControlZeroFlowTolerance.Size = new System.Drawing.Size(366, 24);
		this.fieldDefinitionControlZeroFlowTolerance.SupportsTooltips = false;
		this.fieldDefinitionControlZeroFlowTolerance.TabIndex = 9;
		this.fieldDefinitionControlZeroFlowTolerance.TooltipAutoPopDelay = 0;
		this.fieldDefinitionControlZeroFlowTolerance.UseDropdownButton = false;
		this.fieldDefinitionControlZeroFlowTolerance.UseExtraEditButton2 = false;
		// 
		// radioButtonDaysAhead
		// 
		this.radioButtonDaysAhead.Checked = true;
		this.radioButtonDaysAhead.Location = new System.Drawing.Point(3, 57);
		this.radioButtonDaysAhead.Name = "radioButtonDaysAhead";
		this.radioButtonDaysAhead.Size = new System.Drawing.Size(119, 18);
		this.radioButtonDaysAhead.TabIndex = 3;
		this.radioButtonDaysAhead.TabStop = true;
		this.radioButtonDaysAhead.Text = "[Days Ahead (+/-)]";
		this.radioButtonDaysAhead.UseCompatibleTextRendering = true;
		this.radioButtonDaysAhead.UseVisualStyleBackColor = true;
		this.radioButtonDaysAhead.Click += new System.EventHandler(this.radioButtonDaysAhead_Click);
		// 
		// radioButtonEndDate
		// 
		this.radioButtonEndDate.Location = new System.Drawing.Point(3, 88);
		this.radioButtonEndDate.Name = "radioButtonEndDate";
		this.radioButtonEndDate.Size = new System.Drawing.Size(119, 18);
		this.radioButtonEndDate.TabIndex = 5;
		this.radioButtonEndDate.Text = "[End:]";
		this.radioButtonEndDate.UseCompatibleTextRendering = true;
		this.radioButtonEndDate.UseVisualStyleBackColor = true;
		this.radioButtonEndDate.Click += new System.EventHandler(this.radioButtonEndDate_Click);
		// 
		// fieldDefinitionControlEndTime
		// 
		this.fieldDefinitionControlEndTime.ControlWidthPercent = 100;
		this.fieldDefinitionControlEndTime.FieldDefinition = null;
		this.fieldDefinitionControlEndTime.FieldDefinitionName = null;
		this.fieldDefinitionControlEndTime.InputBackColor = System.Drawing.Color.Empty;
		this.fieldDefinitionControlEndTime.LabelWidthPercent = 0;
		this.fieldDefinitionControlEndTime.Location = new System.Drawing.Point(265, 86);
		this.fieldDefinitionControlEndTime.ManualSizing = true;
		this.fieldDefinitionControlEndTime.Name = "fieldDefinitionControlEndTime";
		this.fieldDefinitionControlEndTime.ReadOnlyDelegate = null;
		this.fieldDefinitionControlEndTime.Size = new System.Drawing.Size(135, 24);
		this.fieldDefinitionControlEndTime.SupportsTooltips = false;
		this.fieldDefinitionControlEndTime.TabIndex = 7;
		this.fieldDefinitionControlEndTime.TooltipAutoPopDelay = 0;
		this.fieldDefinitionControlEndTime.UnitWidth = 0;
		this.fieldDefinitionControlEndTime.UseDropdownButton = false;
		this.fieldDefinitionControlEndTime.UseExtraEditButton2 = false;
		// 
		// fieldDefinitionControlEndDate
		// 
		this.fieldDefinitionControlEndDate.ControlWidthPercent = 100;
		this.fieldDefinitionControlEndDate.FieldDefinition = null;
		this.fieldDefinitionControlEndDate.FieldDefinitionName = null;
		this.fieldDefinitionControlEndDate.InputBackColor = System.Drawing.Color.Empty;
		this.fieldDefinitionControlEndDate.LabelWidthPercent = 0;
		this.fieldDefinitionControlEndDate.Location = new System.Drawing.Point(128, 86);
		this.fieldDefinitionControlEndDate.ManualSizing = true;
		this.fieldDefinitionControlEndDate.Name = "fieldDefinitionControlEndDate";
		this.fieldDefinitionControlEndDate.ReadOnlyDelegate = null;
		this.fieldDefinitionControlEndDate.Size = new System.Drawing.Size(131, 24);
		this.fieldDefinitionControlEndDate.SupportsTooltips = false;
		this.fieldDefinitionControlEndDate.TabIndex = 6;
		this.fieldDefinitionControlEndDate.TooltipAutoPopDelay = 0;
		this.fieldDefinitionControlEndDate.UnitWidth = 0;
		this.fieldDefinitionControlEndDate.UseDropdownButton = false;
		this.fieldDefinitionControlEndDate.UseExtraEditButton2 = false;
		// 
		// buttonRefresh
		// 
		this.buttonRefresh.Location = new System.Drawing.Point(406, 85);
		this.buttonRefresh.Name = "buttonRefresh";
		this.buttonRefresh.Size = new System.Drawing.Size(67, 25);
		this.buttonRefresh.TabIndex = 10;
		this.buttonRefresh.Text = "[Refresh]";
		this.buttonRefresh.UseVisualStyleBackColor = true;
		this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
		// 
		// PerformanceStudySummaryPageControl
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.buttonRefresh);
		this.Controls.Add(this.fieldDefinitionControlEndTime);
		this.Controls.Add(this.fieldDefinitionControlEndDate);
		this.Controls.Add(this.radioButtonEndDate);
		this.Controls.Add(this.radioButtonDaysAhead);
		this.Controls.Add(this.fieldDefinitionControlZeroFlowTolerance);
		this.Controls.Add(this.groupHeaderUserControlOptions);
		this.Controls.Add(this.fieldDefinitionControlInitialTime);
		this.Controls.Add(this.fieldDefinitionControlDaysAhead);
		this.Controls.Add(this.fieldDefinitionControlInitialDate);
		this.Controls.Add(this.groupHeaderFromTo);
		this.Controls.Add(this.flexGridControlSignalData);
		this.Name = "PerformanceStudySummaryPageControl";
		this.Size = new System.Drawing.Size(675, 400);
		this.ResumeLayout(false);
	  }

		#endregion
	}
}
