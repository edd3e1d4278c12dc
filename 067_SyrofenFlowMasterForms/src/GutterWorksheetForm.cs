/*
 * Shows one gutter channel element as an editable worksheet. It binds field-definition controls to
 * the element's editor model, keeps them refreshed, copies their values to the clipboard, and
 * opens rating table and rating curve setup dialogs. The element is always reached through the
 * FormModel property, which is cast to a gutter worksheet form model and then to its gutter
 * element editor model. A worksheet solve runs when the form is activated, when the Calculations
 * tab is selected, and before either setup dialog opens. After each solve, the Messages tab icon
 * changes to show whether the calculation left any messages.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.Framework.Application;

using Syrofen.Domain.LibraryObjects;

using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Channels;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingTableElements;
using Syrofen.FlowMaster.Adapting.Reporting;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingCurveElements;
using Syrofen.FlowMaster.Adapting.RatingElements;


using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Application.Channels;

using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.RatingElements;

using Syrofen.FlowMaster.Forms.Drawing;
using Syrofen.Framework.Manager;

namespace Syrofen.FlowMaster.Forms
{
	/// <summary>
	/// Gutter-specific worksheet: it supplies the gutter field bindings, report type, cross-section
	/// type and rating dialogs, while the WorksheetForm base drives solving and the shared
	/// plumbing.
	/// </summary>
	public class GutterWorksheetForm : WorksheetForm
	{
		private System.Windows.Forms.Panel panel2;
		/// <summary>
		/// The seven controls in panel2 (slope, discharge, gutter width, both cross slopes, spread,
		/// roughness) are the worksheet inputs, and they get the same order in the clipboard text
		/// and the rating grids.
		/// </summary>
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSpread;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcRoadCrossSlope;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGutterCrossSlope;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDischarge;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGutterWidth;
		private System.Windows.Forms.Panel panel1;
		/// <summary>
		/// The four controls in panel1 (flow area, depth, gutter depression, velocity) have TabStop
		/// false, so keyboard tabbing skips them.
		/// </summary>
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcVelocity;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcGutterDepression;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDepth;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFlowArea;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSlope;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcRoughness;
		/// <summary>
		/// Replaced with a new dialog each time OpenRatingCurveSetupForm runs, so it refers to the
		/// most recently opened curve dialog.
		/// </summary>
		private RatingCurveSetupForm ratingCurveSetupForm;
		/// <summary>
		/// Holds the constructor argument after the cast; the members below read the model through
		/// FormModel instead.
		/// </summary>
		private Syrofen.FlowMaster.Application.Channels.GutterWorksheetEditorFormModel m_GutterWorksheetFormModel;
    private System.Windows.Forms.TabPage tabPageExtCalculations;
    private System.Windows.Forms.TabPage tabPageExtMessages;
    private System.Windows.Forms.TabControl tabControlExtWorksheet;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSolveFor;
    private Syrofen.FlowMaster.Forms.Components.SolveButtonControl solveButtonControl;
    /// <summary>
    /// Disabled, with a single item and no binding, so the friction method shown here cannot be
    /// changed from this form.
    /// </summary>
    private ComboBox comboBox1;
    private Label lblFrictionMethod;
    private Syrofen.FlowMaster.Forms.Components.WorksheetMessagesControl worksheetMessagesControl;
    /// <summary>
    /// Never assigned, so Dispose skips it while it stays null.
    /// </summary>
    private System.ComponentModel.Container components = null;

    /// <summary>
    /// The amodel argument must be a GutterWorksheetEditorFormModel, or the cast below throws
    /// InvalidCastException.
    /// </summary>
    public GutterWorksheetForm(SyrofenFormModel amodel, int aIdentifier, Syrofen.Framework.Adapting.ITreeNodeModel nodeModel)
      : base(amodel, aIdentifier, nodeModel)
		{
			// Must run before InitializeIcons, which uses the tab control and the Messages page
			// that are created here.
			InitializeComponent();
      InitializeHelp(amodel.HelpFile);
      helpProviderSyrofenForm.SetHelpKeyword(this, "25135");
      
      m_GutterWorksheetFormModel = (Syrofen.FlowMaster.Application.Channels.GutterWorksheetEditorFormModel)amodel;
      // Read through the FormModel property, not through the field assigned on the line above.
      m_ElementID = GutterElementEditorModel.ElementId;

      InitializeIcons();

      this.FeatureType = OtherCompanyNameFeatureType.OpenChannels;
		}

    /// <summary>
    /// Builds one line per field as "label value unit". A blank line separates the inputs from the
    /// outputs, and another separates the outputs from messages and notes, which carry no unit. It
    /// needs InitializeBindings to have run, because each FieldDefinition is null before then. A
    /// null Value would throw on ToString.
    /// </summary>
    public override void CopyWorksheetData()
    {
      string channelSlopeLabel = fdcSlope.FieldDefinition.FormLabel + " " + fdcSlope.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcSlope.FieldDefinition);
      string dischargeLabel = fdcDischarge.FieldDefinition.FormLabel + " " + fdcDischarge.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcDischarge.FieldDefinition);
      string gutterWidthLabel = fdcGutterWidth.FieldDefinition.FormLabel + " " + fdcGutterWidth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcGutterWidth.FieldDefinition);
      string gutterCrossSlopeLabel = fdcGutterCrossSlope.FieldDefinition.FormLabel + " " + fdcGutterCrossSlope.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcGutterCrossSlope.FieldDefinition);
      string roadCrossSlopeLabel = fdcRoadCrossSlope.FieldDefinition.FormLabel + " " + fdcRoadCrossSlope.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcRoadCrossSlope.FieldDefinition);
      string spreadLabel = fdcSpread.FieldDefinition.FormLabel + " " + fdcSpread.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcSpread.FieldDefinition);
      string roughnessCoefficientLabel = fdcRoughness.FieldDefinition.FormLabel + " " + fdcRoughness.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcRoughness.FieldDefinition);

      string flowAreaLabel = fdcFlowArea.FieldDefinition.FormLabel + " " + fdcFlowArea.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcFlowArea.FieldDefinition);
      string depthLabel = fdcDepth.FieldDefinition.FormLabel + " " + fdcDepth.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcDepth.FieldDefinition);
      string gutterDepressionLabel = fdcGutterDepression.FieldDefinition.FormLabel + " " + fdcGutterDepression.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcGutterDepression.FieldDefinition);
      string velocityLabel = fdcVelocity.FieldDefinition.FormLabel + " " + fdcVelocity.FieldDefinition.Value.ToString() + " " + GetFieldDefinitionDisplayUnit(fdcVelocity.FieldDefinition);

      string messagesLabel = this.worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.FormLabel + " " + this.worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.Value.ToString();
      string notesLabel = this.worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.FormLabel + " " + this.worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.Value.ToString();

      // Replaces whatever the clipboard held with the plain-text block.
      Clipboard.SetDataObject(
        channelSlopeLabel + NewLine +
        dischargeLabel + NewLine +
        gutterWidthLabel + NewLine +
        gutterCrossSlopeLabel + NewLine +
        roadCrossSlopeLabel + NewLine +
        spreadLabel + NewLine +
        roughnessCoefficientLabel + NewLine + NewLine +
        flowAreaLabel + NewLine +
        depthLabel + NewLine +
        gutterDepressionLabel + NewLine +
        velocityLabel + NewLine + NewLine +
        messagesLabel + NewLine +
        notesLabel);
    }

    /// <summary>
    /// Does nothing unless the solve succeeds, so the dialog is never opened over a worksheet that
    /// failed to solve.
    /// </summary>
    public override void OpenRatingTableSetupForm() 
    {
      if (HandleSolveWorksheet())
      {
        ArrayList GridHeaders = new ArrayList();
        GridHeaders.Add(GutterElementEditorModel.CurrentElement.ChannelSlope);
        GridHeaders.Add(GutterElementEditorModel.CurrentElement.Discharge);
        GridHeaders.Add(GutterElementEditorModel.CurrentElement.GutterWidth);
        GridHeaders.Add(GutterElementEditorModel.CurrentElement.GutterCrossSlope);
        GridHeaders.Add(GutterElementEditorModel.CurrentElement.RoadCrossSlope);
        GridHeaders.Add(GutterElementEditorModel.CurrentElement.Spread);
        GridHeaders.Add(GutterElementEditorModel.CurrentElement.RoughnessCoefficient);

        // A fresh editor model is built for the dialog instead of passing the worksheet's own
        // model. Only position and the setup collection are carried over from the current one.
        GutterElementEditorModel gutterElementEditorModel = (GutterElementEditorModel)GutterElementEditorModel.NewElementEditorModel();

        gutterElementEditorModel.RatingTableElementEditorModel = new GutterRatingTableElementEditorModel(GutterElementEditorModel.GetRatingElementSelectableFieldIDs(),
          "GutterRatingTableElementEditorModel",
          0,
          GutterElementEditorModel.CurrentElement.WorksheetSolveFor,
          gutterElementEditorModel);

        gutterElementEditorModel.Position = GutterElementEditorModel.Position;

        gutterElementEditorModel.RatingTableElementEditorModel.RatingTableSetupElementEditorModel.AssignElements(GutterElementEditorModel.CurrentElement.RatingTableSetupCollection);

        Syrofen.FlowMaster.Forms.RatingTableSetupForm ratingTableSetupForm = new Syrofen.FlowMaster.Forms.RatingTableSetupForm(m_formModel.NewFlowMasterFormModel(), gutterElementEditorModel, GridHeaders, MdiParent, ProjectExplorerTreeNodeModel);

        // Modal dialog owned by this form; the call returns only when the dialog closes.
        ratingTableSetupForm.ShowDialog(this);
      }
    }

    /// <summary>
    /// Mirrors OpenRatingTableSetupForm, but also passes adjustable field IDs, the solve-for field
    /// and the current friction method into the curve model.
    /// </summary>
    public override void OpenRatingCurveSetupForm()
    {
      if (HandleSolveWorksheet())
      {
        ArrayList AdjustableIds = new ArrayList();
        // The first adjustable ID is the current solve-for field, cast to int; a fixed ID follows
        // it.
        AdjustableIds.Add((int)GutterElementEditorModel.CurrentElement.WorksheetSolveFor);
        AdjustableIds.Add(61);

        ArrayList GridHeaders = new ArrayList();
        GridHeaders.Add(GutterElementEditorModel.CurrentElement.ChannelSlope);
        GridHeaders.Add(GutterElementEditorModel.CurrentElement.Discharge);
        GridHeaders.Add(GutterElementEditorModel.CurrentElement.GutterWidth);
        GridHeaders.Add(GutterElementEditorModel.CurrentElement.GutterCrossSlope);
        GridHeaders.Add(GutterElementEditorModel.CurrentElement.RoadCrossSlope);
        GridHeaders.Add(GutterElementEditorModel.CurrentElement.Spread);
        GridHeaders.Add(GutterElementEditorModel.CurrentElement.RoughnessCoefficient);

        GutterElementEditorModel gutterElementEditorModel = (GutterElementEditorModel)GutterElementEditorModel.NewElementEditorModel();
        // The manager must exist before the curve model is built, because it is passed into that
        // constructor.
        gutterElementEditorModel.GutterRatingCurveElementManager = new RatingCurveElementManager();
        gutterElementEditorModel.RatingCurveEditorModel = new GutterRatingCurveElementEditorModel(gutterElementEditorModel,
          AdjustableIds,
          gutterElementEditorModel.GetRatingElementSelectableFieldIDs(),
          "GutterRatingCurveElementEditorModel",
          0,
          gutterElementEditorModel.GutterRatingCurveElementManager,
          gutterElementEditorModel.NumericPresentationManager,
          gutterElementEditorModel.EventChannel,
          gutterElementEditorModel.UndoManager,
          GutterElementEditorModel.CurrentElement.WorksheetSolveFor,
          GutterElementEditorModel.CurrentElement.SelectedFrictionMethod);
        gutterElementEditorModel.Position = GutterElementEditorModel.Position;

        gutterElementEditorModel.RatingCurveEditorModel.RatingCurveSetupElementEditorModel.AssignElements(GutterElementEditorModel.CurrentElement.RatingCurveSetupCollection);

        ratingCurveSetupForm = new RatingCurveSetupForm(m_formModel.NewFlowMasterFormModel(), gutterElementEditorModel, GridHeaders, MdiParent, ProjectExplorerTreeNodeModel);

        ratingCurveSetupForm.ShowDialog(this);
      }
    }

    /// <summary>
    /// Casts the current model's rating table model. It throws if that model is not a
    /// GutterRatingTableElementEditorModel.
    /// </summary>
    public RatingTableSetupElementEditorModel RatingTableSetupElementEditorModel
    {
      get
      {
        return ((GutterRatingTableElementEditorModel)GutterElementEditorModel.RatingTableElementEditorModel).RatingTableSetupElementEditorModel;
      }
    }

		/// <summary>
		/// Returns only a type; the base form decides when to create the report model from it.
		/// </summary>
		protected override System.Type DetailedReportEditorModelType
		{
			get{return typeof(Syrofen.FlowMaster.Adapting.Reporting.GutterDetailedReportEditorModel);}
		}

		/// <summary>
		/// Gives the base form the drawing type used for this worksheet's cross section.
		/// </summary>
		protected override System.Type CrossSectionType
		{
			get{return typeof(Syrofen.FlowMaster.Forms.Drawing.GutterCrossSection);}
		}

		/// <summary>
		/// Looks up each field definition by name on the gutter editor model. The strings must
		/// match that model's field names.
		/// </summary>
		protected override void InitializeBindings() 
		{ 
			// Pending window messages are processed before the wait cursor is shown, so the form
			// repaints first.
			System.Windows.Forms.Application.DoEvents();
			Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			this.fdcSolveFor.FieldDefinition				=	GutterElementEditorModel.FieldDefinitionNamed("WorksheetSolveFor");
			this.fdcSlope.FieldDefinition					=	GutterElementEditorModel.FieldDefinitionNamed("ChannelSlope");
			this.fdcDischarge.FieldDefinition				=	GutterElementEditorModel.FieldDefinitionNamed("Discharge");
			this.fdcGutterWidth.FieldDefinition				=	GutterElementEditorModel.FieldDefinitionNamed("GutterWidth");
			this.fdcGutterCrossSlope.FieldDefinition		=	GutterElementEditorModel.FieldDefinitionNamed("GutterCrossSlope");
			this.fdcRoadCrossSlope.FieldDefinition			=	GutterElementEditorModel.FieldDefinitionNamed("RoadCrossSlope");
			this.fdcSpread.FieldDefinition					=	GutterElementEditorModel.FieldDefinitionNamed("Spread");
			this.fdcRoughness.FieldDefinition				=	GutterElementEditorModel.FieldDefinitionNamed("RoughnessCoefficient");
			this.fdcFlowArea.FieldDefinition				=	GutterElementEditorModel.FieldDefinitionNamed("FlowArea");
			this.fdcDepth.FieldDefinition					=	GutterElementEditorModel.FieldDefinitionNamed("Depth");
			this.fdcGutterDepression.FieldDefinition		=	GutterElementEditorModel.FieldDefinitionNamed("GutterDepression");
			this.fdcVelocity.FieldDefinition				=	GutterElementEditorModel.FieldDefinitionNamed("Velocity");

			Cursor.Current = System.Windows.Forms.Cursors.Default;

			this.worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition = this.GutterElementEditorModel.FieldDefinitionNamed("Notes"); 
			this.worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition = this.GutterElementEditorModel.FieldDefinitionNamed("Messages"); 

      ((ComboBox)fdcSolveFor.ActiveInputControl).Width = 175;
		}
		/// <summary>
		/// Refreshes every bound control after a model change, using the same set of controls that
		/// InitializeBindings bound.
		/// </summary>
		protected override void RefreshBoundControls(object aoSender, EventArgs aea) 
		{
      try
      {
        // Exceptions from the solve-for refresh are swallowed, so the remaining controls still
        // refresh. The refreshes after this one have no such guard.
        this.fdcSolveFor.RefreshControls();
      }
      catch 
      {
      }

			this.fdcSlope.RefreshControls();
			this.fdcDischarge.RefreshControls();
			this.fdcGutterWidth.RefreshControls();
			this.fdcGutterCrossSlope.RefreshControls();
			this.fdcRoadCrossSlope.RefreshControls();
			this.fdcSpread.RefreshControls();
			this.fdcRoughness.RefreshControls();
			this.fdcFlowArea.RefreshControls();
			this.fdcDepth.RefreshControls();
			this.fdcGutterDepression.RefreshControls();
			this.fdcVelocity.RefreshControls();

			this.worksheetMessagesControl.NotesFieldDefinitionControl.RefreshControls();
			this.worksheetMessagesControl.MessagesFieldDefinitionControl.RefreshControls();
		}

    /// <summary>
    /// Standard disposal pattern: managed components are released only when disposing is true, and
    /// the base is always called.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// The base result is returned unchanged, but the tab icon is updated whether or not the solve
    /// succeeded.
    /// </summary>
    protected override bool HandleSolveWorksheet()
    {
      bool returnSuccess = base.HandleSolveWorksheet();
      // Only an exact empty string selects the first icon index. A null message string or any text
      // selects the second.
      if (((FlowMasterFormModel)FormModel).ElementEditorModel.CurrentElement.CalculationMessages == "")
        tabPageExtMessages.ImageIndex = 36;
      else
        tabPageExtMessages.ImageIndex = 35;

      return returnSuccess;
    }

    /// <summary>
    /// The solve button is prepared before the base visual setup runs.
    /// </summary>
    protected override void InitializeVisually()
    {
      this.solveButtonControl.LazyInitializeVisually();

      base.InitializeVisually();
    }

    private void InitializeIcons()
    {
      // Looks up the form icon by key in the shared graphic resources.
      Icon = (Icon)GraphicResourceManager.Current["worksheetgutter"];

      this.tabControlExtWorksheet.ImageList = Syrofen.FlowMaster.Images.ToolbarMenuImages.Images;
      // Starts with the same icon index that HandleSolveWorksheet sets when there are no messages.
      this.tabPageExtMessages.ImageIndex = 36;
    }

    /// <summary>
    /// Every activation re-solves the worksheet, then takes the context menu from the parent.
    /// ParentForm must be a FlowMasterParentForm, or the cast throws.
    /// </summary>
    private void GutterWorksheetForm_Activated(object sender, EventArgs e)
    {
      HandleSolveWorksheet();
      FlowMasterParentForm parentForm = (FlowMasterParentForm)ParentForm;
      ContextMenu = parentForm.WorksheetContextMenu();
    }

    private void tabControlExtWorksheet_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Index 1 is the Messages page, the second page added to the tab control. Selecting it shows
      // the existing results without a new solve; selecting Calculations solves again.
      if (tabControlExtWorksheet.SelectedIndex != 1)
        HandleSolveWorksheet();
    }

    /// <summary>
    /// Wired to the Calculations page's Click event in InitializeComponent, but has no body.
    /// </summary>
    private void tabPageExtCalculations_Click(object sender, EventArgs e)
    { 
    }
    /// <summary>
    /// Casts FormModel on each access; it throws if the form model is not a
    /// GutterWorksheetEditorFormModel.
    /// </summary>
    private GutterWorksheetEditorFormModel GutterWorksheetFormModel
    {
      get
      {
        return (GutterWorksheetEditorFormModel)FormModel;
      }
    }

    /// <summary>
    /// The single route the other members use to reach the gutter element and its field
    /// definitions.
    /// </summary>
    private GutterElementEditorModel GutterElementEditorModel
    {
      get
      {
        return GutterWorksheetFormModel.GutterElementEditorModel;
      }
    }

    /// <summary>
    /// Designer layout. The inputs sit on the left panel and the outputs on the right; both panels
    /// are on the Calculations tab. Each control's FieldDefinition starts as null and is set later
    /// by InitializeBindings. The final SetChildIndex calls put the tab control at index 0, ahead
    /// of the status bar.
    /// </summary>
    private void InitializeComponent()
    {
      this.panel2 = new System.Windows.Forms.Panel();
      this.fdcSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fdcSpread = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fdcRoadCrossSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fdcGutterCrossSlope = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fdcDischarge = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fdcGutterWidth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fdcRoughness = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.panel1 = new System.Windows.Forms.Panel();
      this.fdcVelocity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fdcGutterDepression = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fdcDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fdcFlowArea = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.tabControlExtWorksheet = new System.Windows.Forms.TabControl();
      this.tabPageExtCalculations = new System.Windows.Forms.TabPage();
      this.lblFrictionMethod = new System.Windows.Forms.Label();
      this.comboBox1 = new System.Windows.Forms.ComboBox();
      this.solveButtonControl = new Syrofen.FlowMaster.Forms.Components.SolveButtonControl();
      this.fdcSolveFor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.tabPageExtMessages = new System.Windows.Forms.TabPage();
      this.worksheetMessagesControl = new Syrofen.FlowMaster.Forms.Components.WorksheetMessagesControl();
      this.panel2.SuspendLayout();
      this.panel1.SuspendLayout();
      this.tabControlExtWorksheet.SuspendLayout();
      this.tabPageExtCalculations.SuspendLayout();
      this.tabPageExtMessages.SuspendLayout();
      this.SuspendLayout();
      // 
      // statusBarAdvWorksheet
      // 
      this.statusBarAdvWorksheet.DockPadding.All = 3;
      this.statusBarAdvWorksheet.Location = new System.Drawing.Point(0, 266);
      this.statusBarAdvWorksheet.Name = "statusBarAdvWorksheet";
      this.helpProviderSyrofenForm.SetShowHelp(this.statusBarAdvWorksheet, false);
      this.statusBarAdvWorksheet.Size = new System.Drawing.Size(642, 22);
      // 
      // statusBarAdvPanelWorksheet
      // 
      this.statusBarAdvPanelWorksheet.Name = "statusBarAdvPanelWorksheet";
      // 
      // panel2
      // 
      this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.panel2.Controls.Add(this.fdcSlope);
      this.panel2.Controls.Add(this.fdcSpread);
      this.panel2.Controls.Add(this.fdcRoadCrossSlope);
      this.panel2.Controls.Add(this.fdcGutterCrossSlope);
      this.panel2.Controls.Add(this.fdcDischarge);
      this.panel2.Controls.Add(this.fdcGutterWidth);
      this.panel2.Controls.Add(this.fdcRoughness);
      this.panel2.Font = new System.Drawing.Font("Arial", 8.25F);
      this.panel2.Location = new System.Drawing.Point(0, 45);
      this.panel2.Name = "panel2";
      this.helpProviderSyrofenForm.SetShowHelp(this.panel2, false);
      this.panel2.Size = new System.Drawing.Size(328, 184);
      this.panel2.TabIndex = 2;
      // 
      // fdcSlope
      // 
      this.fdcSlope.FieldDefinition = null;
      this.fdcSlope.FieldDefinitionName = null;
      this.fdcSlope.Font = new System.Drawing.Font("Arial", 8.25F);
      this.fdcSlope.HighReadOnlyColor = true;
      this.fdcSlope.InputBackColor = System.Drawing.Color.Empty;
      this.fdcSlope.Location = new System.Drawing.Point(8, 8);
      this.fdcSlope.Name = "fdcSlope";
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcSlope, false);
      this.fdcSlope.Size = new System.Drawing.Size(344, 22);
      this.fdcSlope.StandardCheckBox = false;
      this.fdcSlope.TabIndex = 0;
      this.fdcSlope.UnitsContextMenu = true;
      // 
      // fdcSpread
      // 
      this.fdcSpread.FieldDefinition = null;
      this.fdcSpread.FieldDefinitionName = null;
      this.fdcSpread.Font = new System.Drawing.Font("Arial", 8.25F);
      this.fdcSpread.HighReadOnlyColor = true;
      this.fdcSpread.InputBackColor = System.Drawing.Color.Empty;
      this.fdcSpread.Location = new System.Drawing.Point(8, 128);
      this.fdcSpread.Name = "fdcSpread";
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcSpread, false);
      this.fdcSpread.Size = new System.Drawing.Size(344, 22);
      this.fdcSpread.StandardCheckBox = false;
      this.fdcSpread.TabIndex = 5;
      this.fdcSpread.UnitsContextMenu = true;
      // 
      // fdcRoadCrossSlope
      // 
      this.fdcRoadCrossSlope.FieldDefinition = null;
      this.fdcRoadCrossSlope.FieldDefinitionName = null;
      this.fdcRoadCrossSlope.Font = new System.Drawing.Font("Arial", 8.25F);
      this.fdcRoadCrossSlope.HighReadOnlyColor = true;
      this.fdcRoadCrossSlope.InputBackColor = System.Drawing.Color.Empty;
      this.fdcRoadCrossSlope.Location = new System.Drawing.Point(8, 104);
      this.fdcRoadCrossSlope.Name = "fdcRoadCrossSlope";
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcRoadCrossSlope, false);
      this.fdcRoadCrossSlope.Size = new System.Drawing.Size(344, 22);
      this.fdcRoadCrossSlope.StandardCheckBox = false;
      this.fdcRoadCrossSlope.TabIndex = 4;
      this.fdcRoadCrossSlope.UnitsContextMenu = true;
      // 
      // fdcGutterCrossSlope
      // 
      this.fdcGutterCrossSlope.FieldDefinition = null;
      this.fdcGutterCrossSlope.FieldDefinitionName = null;
      this.fdcGutterCrossSlope.Font = new System.Drawing.Font("Arial", 8.25F);
      this.fdcGutterCrossSlope.HighReadOnlyColor = true;
      this.fdcGutterCrossSlope.InputBackColor = System.Drawing.Color.Empty;
      this.fdcGutterCrossSlope.Location = new System.Drawing.Point(8, 80);
      this.fdcGutterCrossSlope.Name = "fdcGutterCrossSlope";
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcGutterCrossSlope, false);
      this.fdcGutterCrossSlope.Size = new System.Drawing.Size(344, 22);
      this.fdcGutterCrossSlope.StandardCheckBox = false;
      this.fdcGutterCrossSlope.TabIndex = 3;
      this.fdcGutterCrossSlope.UnitsContextMenu = true;
      // 
      // fdcDischarge
      // 
      this.fdcDischarge.FieldDefinition = null;
      this.fdcDischarge.FieldDefinitionName = null;
      this.fdcDischarge.Font = new System.Drawing.Font("Arial", 8.25F);
      this.fdcDischarge.HighReadOnlyColor = true;
      this.fdcDischarge.InputBackColor = System.Drawing.Color.Empty;
      this.fdcDischarge.Location = new System.Drawing.Point(8, 32);
      this.fdcDischarge.Name = "fdcDischarge";
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcDischarge, false);
      this.fdcDischarge.Size = new System.Drawing.Size(344, 22);
      this.fdcDischarge.StandardCheckBox = false;
      this.fdcDischarge.TabIndex = 1;
      this.fdcDischarge.UnitsContextMenu = true;
      // 
      // fdcGutterWidth
      // 
      this.fdcGutterWidth.FieldDefinition = null;
      this.fdcGutterWidth.FieldDefinitionName = null;
      this.fdcGutterWidth.Font = new System.Drawing.Font("Arial", 8.25F);
      this.fdcGutterWidth.HighReadOnlyColor = true;
      this.fdcGutterWidth.InputBackColor = System.Drawing.Color.Empty;
      this.fdcGutterWidth.Location = new System.Drawing.Point(8, 56);
      this.fdcGutterWidth.Name = "fdcGutterWidth";
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcGutterWidth, false);
      this.fdcGutterWidth.Size = new System.Drawing.Size(344, 22);
      this.fdcGutterWidth.StandardCheckBox = false;
      this.fdcGutterWidth.TabIndex = 2;
      this.fdcGutterWidth.UnitsContextMenu = true;
      // 
      // fdcRoughness
      // 
      this.fdcRoughness.FieldDefinition = null;
      this.fdcRoughness.FieldDefinitionName = null;
      this.fdcRoughness.Font = new System.Drawing.Font("Arial", 8.25F);
      this.fdcRoughness.HighReadOnlyColor = true;
      this.fdcRoughness.InputBackColor = System.Drawing.Color.Empty;
      this.fdcRoughness.Location = new System.Drawing.Point(8, 152);
      this.fdcRoughness.Name = "fdcRoughness";
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcRoughness, false);
      this.fdcRoughness.Size = new System.Drawing.Size(344, 22);
      this.fdcRoughness.StandardCheckBox = false;
      this.fdcRoughness.TabIndex = 6;
      this.fdcRoughness.UnitsContextMenu = true;
      // 
      // panel1
      // 
      this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.panel1.Controls.Add(this.fdcVelocity);
      this.panel1.Controls.Add(this.fdcGutterDepression);
      this.panel1.Controls.Add(this.fdcDepth);
      this.panel1.Controls.Add(this.fdcFlowArea);
      this.panel1.Font = new System.Drawing.Font("Arial", 8.25F);
      this.panel1.Location = new System.Drawing.Point(328, 45);
      this.panel1.Name = "panel1";
      this.helpProviderSyrofenForm.SetShowHelp(this.panel1, false);
      this.panel1.Size = new System.Drawing.Size(304, 184);
      this.panel1.TabIndex = 3;
      // 
      // fdcVelocity
      // 
      this.fdcVelocity.FieldDefinition = null;
      this.fdcVelocity.FieldDefinitionName = null;
      this.fdcVelocity.Font = new System.Drawing.Font("Arial", 8.25F);
      this.fdcVelocity.HighReadOnlyColor = false;
      this.fdcVelocity.InputBackColor = System.Drawing.Color.Empty;
      this.fdcVelocity.Location = new System.Drawing.Point(8, 80);
      this.fdcVelocity.Name = "fdcVelocity";
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcVelocity, false);
      this.fdcVelocity.Size = new System.Drawing.Size(320, 22);
      this.fdcVelocity.StandardCheckBox = false;
      this.fdcVelocity.TabIndex = 3;
      this.fdcVelocity.TabStop = false;
      this.fdcVelocity.UnitsContextMenu = true;
      // 
      // fdcGutterDepression
      // 
      this.fdcGutterDepression.FieldDefinition = null;
      this.fdcGutterDepression.FieldDefinitionName = null;
      this.fdcGutterDepression.Font = new System.Drawing.Font("Arial", 8.25F);
      this.fdcGutterDepression.HighReadOnlyColor = false;
      this.fdcGutterDepression.InputBackColor = System.Drawing.Color.Empty;
      this.fdcGutterDepression.Location = new System.Drawing.Point(8, 56);
      this.fdcGutterDepression.Name = "fdcGutterDepression";
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcGutterDepression, false);
      this.fdcGutterDepression.Size = new System.Drawing.Size(320, 22);
      this.fdcGutterDepression.StandardCheckBox = false;
      this.fdcGutterDepression.TabIndex = 2;
      this.fdcGutterDepression.TabStop = false;
      this.fdcGutterDepression.UnitsContextMenu = true;
      // 
      // fdcDepth
      // 
      this.fdcDepth.FieldDefinition = null;
      this.fdcDepth.FieldDefinitionName = null;
      this.fdcDepth.Font = new System.Drawing.Font("Arial", 8.25F);
      this.fdcDepth.HighReadOnlyColor = false;
      this.fdcDepth.InputBackColor = System.Drawing.Color.Empty;
      this.fdcDepth.Location = new System.Drawing.Point(8, 32);
      this.fdcDepth.Name = "fdcDepth";
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcDepth, false);
      this.fdcDepth.Size = new System.Drawing.Size(320, 22);
      this.fdcDepth.StandardCheckBox = false;
      this.fdcDepth.TabIndex = 1;
      this.fdcDepth.TabStop = false;
      this.fdcDepth.UnitsContextMenu = true;
      // 
      // fdcFlowArea
      // 
      this.fdcFlowArea.FieldDefinition = null;
      this.fdcFlowArea.FieldDefinitionName = null;
      this.fdcFlowArea.Font = new System.Drawing.Font("Arial", 8.25F);
      this.fdcFlowArea.ForeColor = System.Drawing.SystemColors.ControlText;
      this.fdcFlowArea.HighReadOnlyColor = false;
      this.fdcFlowArea.InputBackColor = System.Drawing.Color.Empty;
      this.fdcFlowArea.Location = new System.Drawing.Point(8, 8);
      this.fdcFlowArea.Name = "fdcFlowArea";
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcFlowArea, false);
      this.fdcFlowArea.Size = new System.Drawing.Size(320, 22);
      this.fdcFlowArea.StandardCheckBox = false;
      this.fdcFlowArea.TabIndex = 0;
      this.fdcFlowArea.TabStop = false;
      this.fdcFlowArea.UnitsContextMenu = true;
      // 
      // tabControlExtWorksheet
      // 
      this.tabControlExtWorksheet.Controls.Add(this.tabPageExtCalculations);
      this.tabControlExtWorksheet.Controls.Add(this.tabPageExtMessages);
      this.tabControlExtWorksheet.Font = new System.Drawing.Font("Arial", 8.25F);
      this.tabControlExtWorksheet.HotTrack = true;
      this.tabControlExtWorksheet.Location = new System.Drawing.Point(0, 8);
      this.tabControlExtWorksheet.Name = "tabControlExtWorksheet";
      this.tabControlExtWorksheet.SelectedIndex = 0;
      this.helpProviderSyrofenForm.SetShowHelp(this.tabControlExtWorksheet, false);
      this.tabControlExtWorksheet.Size = new System.Drawing.Size(640, 256);
      this.tabControlExtWorksheet.TabIndex = 4;
      this.tabControlExtWorksheet.SelectedIndexChanged += new System.EventHandler(this.tabControlExtWorksheet_SelectedIndexChanged);
      // 
      // tabPageExtCalculations
      // 
      this.tabPageExtCalculations.AllowDrop = true;
      this.tabPageExtCalculations.Controls.Add(this.lblFrictionMethod);
      this.tabPageExtCalculations.Controls.Add(this.comboBox1);
      this.tabPageExtCalculations.Controls.Add(this.solveButtonControl);
      this.tabPageExtCalculations.Controls.Add(this.fdcSolveFor);
      this.tabPageExtCalculations.Controls.Add(this.panel1);
      this.tabPageExtCalculations.Controls.Add(this.panel2);
      this.tabPageExtCalculations.Location = new System.Drawing.Point(4, 23);
      this.tabPageExtCalculations.Name = "tabPageExtCalculations";
      this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtCalculations, false);
      this.tabPageExtCalculations.Size = new System.Drawing.Size(632, 229);
      this.tabPageExtCalculations.TabIndex = 0;
      this.tabPageExtCalculations.Text = "Calculations";
      this.tabPageExtCalculations.Click += new System.EventHandler(this.tabPageExtCalculations_Click);
      // 
      // lblFrictionMethod
      // 
      this.lblFrictionMethod.Location = new System.Drawing.Point(336, 12);
      this.lblFrictionMethod.Name = "lblFrictionMethod";
      this.lblFrictionMethod.Size = new System.Drawing.Size(88, 24);
      this.lblFrictionMethod.TabIndex = 6;
      this.lblFrictionMethod.Text = "Friction Method:";
      // 
      // comboBox1
      // 
      this.comboBox1.Enabled = false;
      this.comboBox1.Items.AddRange(new object[] {
            "Manning"});
      this.comboBox1.Location = new System.Drawing.Point(432, 12);
      this.comboBox1.MaxDropDownItems = 1;
      this.comboBox1.Name = "comboBox1";
      this.comboBox1.Size = new System.Drawing.Size(175, 22);
      this.comboBox1.TabIndex = 5;
      this.comboBox1.Text = "Manning Formula";
      // 
      // solveButtonControl
      // 
      this.solveButtonControl.Location = new System.Drawing.Point(248, 12);
      this.solveButtonControl.Name = "solveButtonControl";
      this.solveButtonControl.Size = new System.Drawing.Size(24, 22);
      this.solveButtonControl.TabIndex = 4;
      // 
      // fdcSolveFor
      // 
      this.fdcSolveFor.FieldDefinition = null;
      this.fdcSolveFor.FieldDefinitionName = null;
      this.fdcSolveFor.Font = new System.Drawing.Font("Arial", 8.25F);
      this.fdcSolveFor.HighReadOnlyColor = true;
      this.fdcSolveFor.InputBackColor = System.Drawing.Color.Empty;
      this.fdcSolveFor.Location = new System.Drawing.Point(0, 12);
      this.fdcSolveFor.Name = "fdcSolveFor";
      this.helpProviderSyrofenForm.SetShowHelp(this.fdcSolveFor, false);
      this.fdcSolveFor.Size = new System.Drawing.Size(272, 22);
      this.fdcSolveFor.StandardCheckBox = false;
      this.fdcSolveFor.TabIndex = 1;
      this.fdcSolveFor.UnitsContextMenu = true;
      // 
      // tabPageExtMessages
      // 
      this.tabPageExtMessages.Controls.Add(this.worksheetMessagesControl);
      this.tabPageExtMessages.Location = new System.Drawing.Point(4, 23);
      this.tabPageExtMessages.Name = "tabPageExtMessages";
      this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtMessages, false);
      this.tabPageExtMessages.Size = new System.Drawing.Size(632, 229);
      this.tabPageExtMessages.TabIndex = 1;
      this.tabPageExtMessages.Text = "Messages";
      // 
      // worksheetMessagesControl
      // 
      this.worksheetMessagesControl.Location = new System.Drawing.Point(8, 8);
      this.worksheetMessagesControl.Name = "worksheetMessagesControl";
      this.helpProviderSyrofenForm.SetShowHelp(this.worksheetMessagesControl, false);
      this.worksheetMessagesControl.Size = new System.Drawing.Size(624, 208);
      this.worksheetMessagesControl.TabIndex = 0;
      // 
      // GutterWorksheetForm
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(642, 288);
      this.Controls.Add(this.tabControlExtWorksheet);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.Name = "GutterWorksheetForm";
      this.helpProviderSyrofenForm.SetShowHelp(this, false);
      this.Text = "GutterWorksheetForm";
      this.Activated += new System.EventHandler(this.GutterWorksheetForm_Activated);
      this.Controls.SetChildIndex(this.statusBarAdvWorksheet, 0);
      this.Controls.SetChildIndex(this.tabControlExtWorksheet, 0);
      this.panel2.ResumeLayout(false);
      this.panel1.ResumeLayout(false);
      this.tabControlExtWorksheet.ResumeLayout(false);
      this.tabPageExtCalculations.ResumeLayout(false);
      this.tabPageExtMessages.ResumeLayout(false);
      this.ResumeLayout(false);

    }
  }
}
