/*
 * Runs the circular orifice worksheet window on top of WorksheetForm. Designer-built field
 * controls are bound to named fields of the element editor model, refreshed on request, and copied
 * to the clipboard as labelled text. The rating table and rating curve dialogs open only after
 * HandleSolveWorksheet returns true, and each gets a new editor model seeded from the worksheet's
 * current element. The designer leaves every control's FieldDefinition null, so InitializeBindings
 * must run before CopyWorksheetData or RefreshBoundControls reads them.
 */
namespace Syrofen.FlowMaster.Forms
{
	/// <summary>
	/// Supplies orifice-specific fields, bindings and report and cross-section types to the shared
	/// worksheet base class.
	/// </summary>
	public class CircularOrificeWorksheetForm : Syrofen.FlowMaster.Forms.WorksheetForm
	{
		private System.Windows.Forms.Panel panel2;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDiameter;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDischarge;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcTailwaterElevation;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcCentroidElevation;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcHeadwaterElevation;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcDischargeCoefficient;
		private System.Windows.Forms.Panel panel1;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcHeadwaterHeightAboveCentroid;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcTailwaterHeightAboveCentroid;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcVelocity;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFlowArea;
		/// <summary>
		/// Holds the most recent rating curve dialog; each call to OpenRatingCurveSetupForm
		/// replaces it.
		/// </summary>
		private Syrofen.FlowMaster.Forms.RatingCurveSetupForm ratingCurveSetupForm;
		/// <summary>
		/// Set once in the constructor by casting amodel; the CircularOrificeWorksheetFormModel
		/// property below reads base.FormModel instead of this field.
		/// </summary>
		private Syrofen.FlowMaster.Application.Orifices.CircularOrificeWorksheetEditorFormModel m_CircularOrificeWorksheetFormModel;
		private System.Windows.Forms.TabControl tabControlExtWorksheet;
		private System.Windows.Forms.TabPage tabPageExtCalculations;
		private System.Windows.Forms.TabPage tabPageExtMessages;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcSolveFor;
		private Syrofen.FlowMaster.Forms.Components.SolveButtonControl solveButtonControl;
		private Syrofen.FlowMaster.Forms.Components.WorksheetMessagesControl worksheetMessagesControl;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// InitializeComponent must come first, because InitializeIcons touches
		/// tabControlExtWorksheet and tabPageExtMessages, which are null until the designer code
		/// creates them. The cast of amodel throws InvalidCastException if a different form model
		/// type is passed in.
		/// </summary>
		public CircularOrificeWorksheetForm(Syrofen.Framework.Application.SyrofenFormModel amodel, int aIdentifier, Syrofen.Framework.Adapting.ITreeNodeModel nodeModel ) : base(amodel, aIdentifier, nodeModel)
		{
			InitializeComponent();
			m_CircularOrificeWorksheetFormModel = (Syrofen.FlowMaster.Application.Orifices.CircularOrificeWorksheetEditorFormModel)amodel;
			m_ElementID = CircularOrificeElementEditorModel.ElementId;

			InitializeIcons();

			FeatureType = OtherCompanyNameFeatureType.WeirsAndOrifices;
		}

	    /// <summary>
	    /// Builds one "label value unit" line per field, e.g. label Diameter, value 1.5 and unit ft
	    /// give "Diameter 1.5 ft". Messages and notes carry no unit.
	    /// </summary>
	    public override void CopyWorksheetData()
	    {
	        string dischargeProperties = fdcDischarge.FieldDefinition.FormLabel + " " + fdcDischarge.FieldDefinition.Value + " " + GetFieldDefinitionDisplayUnit(fdcDischarge.FieldDefinition);
            string headwaterElevation = fdcHeadwaterElevation.FieldDefinition.FormLabel + " " + fdcHeadwaterElevation.FieldDefinition.Value + " " + GetFieldDefinitionDisplayUnit(fdcHeadwaterElevation.FieldDefinition);
            string centroidElevation = fdcCentroidElevation.FieldDefinition.FormLabel + " " + fdcCentroidElevation.FieldDefinition.Value + " " + GetFieldDefinitionDisplayUnit(fdcCentroidElevation.FieldDefinition);
            string tailwaterElevation = fdcTailwaterElevation.FieldDefinition.FormLabel + " " + fdcTailwaterElevation.FieldDefinition.Value + " " + GetFieldDefinitionDisplayUnit(fdcTailwaterElevation.FieldDefinition);
            string dischargeCoefficient = fdcDischargeCoefficient.FieldDefinition.FormLabel + " " + fdcDischargeCoefficient.FieldDefinition.Value + " " + GetFieldDefinitionDisplayUnit(fdcDischargeCoefficient.FieldDefinition);
            string diameter = fdcDiameter.FieldDefinition.FormLabel + " " + fdcDiameter.FieldDefinition.Value + " " + GetFieldDefinitionDisplayUnit(fdcDiameter.FieldDefinition);
            string headwaterHeight = fdcHeadwaterHeightAboveCentroid.FieldDefinition.FormLabel + " " + fdcHeadwaterHeightAboveCentroid.FieldDefinition.Value + " " + GetFieldDefinitionDisplayUnit(fdcHeadwaterHeightAboveCentroid.FieldDefinition);
            string tailwaterHeight = fdcTailwaterHeightAboveCentroid.FieldDefinition.FormLabel + " " + fdcTailwaterHeightAboveCentroid.FieldDefinition.Value + " " + GetFieldDefinitionDisplayUnit(fdcTailwaterHeightAboveCentroid.FieldDefinition);
            string flowArea = fdcFlowArea.FieldDefinition.FormLabel + " " + fdcFlowArea.FieldDefinition.Value + " " + GetFieldDefinitionDisplayUnit(fdcFlowArea.FieldDefinition);
            string velocity = fdcVelocity.FieldDefinition.FormLabel + " " + fdcVelocity.FieldDefinition.Value + " " + GetFieldDefinitionDisplayUnit(fdcVelocity.FieldDefinition);
            string messages = worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.FormLabel + " " + worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition.Value;
            string notes = worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.FormLabel + " " + worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition.Value;
            // Blank lines split the text into three blocks: the six inputs, then the four computed
            // results, then messages and notes. SetDataObject replaces whatever the clipboard
            // held.
            System.Windows.Forms.Clipboard.SetDataObject(dischargeProperties + NewLine + headwaterElevation + NewLine + centroidElevation + NewLine + tailwaterElevation + NewLine + dischargeCoefficient + NewLine + diameter + NewLine + NewLine +
                                                           headwaterHeight + NewLine + tailwaterHeight + NewLine + flowArea + NewLine + velocity + NewLine + NewLine +
                                                           messages + NewLine + notes);
	    }


		/// <summary>
		/// Opens a modal rating table setup dialog for the six input fields. Nothing opens if the
		/// worksheet does not solve first.
		/// </summary>
		public override void OpenRatingTableSetupForm()
		{
		    // Returns at once when solving fails, so the dialog is never seeded from an unsolved
		    // element.
		    if( HandleSolveWorksheet() == false )
			return;

			// The six changeable fields are the worksheet inputs, in the same order as the input
			// block in CopyWorksheetData.
			System.Collections.ArrayList arlChangeableFieldIDs = new System.Collections.ArrayList();
			arlChangeableFieldIDs.Add(CircularOrificeElementEditorModel.CurrentElement.Discharge);
			arlChangeableFieldIDs.Add(CircularOrificeElementEditorModel.CurrentElement.HeadwaterElevation);
			arlChangeableFieldIDs.Add(CircularOrificeElementEditorModel.CurrentElement.CentroidElevation);
			arlChangeableFieldIDs.Add(CircularOrificeElementEditorModel.CurrentElement.TailwaterElevation);
			arlChangeableFieldIDs.Add(CircularOrificeElementEditorModel.CurrentElement.DischargeCoefficient);
			arlChangeableFieldIDs.Add(CircularOrificeElementEditorModel.CurrentElement.Diameter);

			// The dialog edits a new editor model from NewElementEditorModel. The worksheet's
			// current element supplies the solve-for, the position and the existing rating table
			// setup collection.
			Syrofen.FlowMaster.Adapting.Orifices.CircularOrificeElementEditorModel editorModel = (Syrofen.FlowMaster.Adapting.Orifices.CircularOrificeElementEditorModel)CircularOrificeElementEditorModel.NewElementEditorModel();
			editorModel.RatingTableElementEditorModel = new Syrofen.FlowMaster.Adapting.RatingElements.RatingTableElements.CircularOrificeRatingTableElementEditorModel(CircularOrificeElementEditorModel.GetRatingElementSelectableFieldIDs(), "CircularOrificeRatingTableElementEditorModel", 0, CircularOrificeElementEditorModel.CurrentElement.WorksheetSolveFor, editorModel);
			editorModel.Position = CircularOrificeElementEditorModel.Position;
			// Assigning the current setup collection lets the dialog open with the element's
			// existing rating table settings.
			editorModel.RatingTableElementEditorModel.RatingTableSetupElementEditorModel.AssignElements(CircularOrificeElementEditorModel.CurrentElement.RatingTableSetupCollection);

			// ShowDialog blocks until the dialog closes, with this worksheet as its owner.
			Syrofen.FlowMaster.Forms.RatingTableSetupForm frm = new RatingTableSetupForm(m_formModel.NewFlowMasterFormModel(), editorModel, arlChangeableFieldIDs, this.MdiParent, ProjectExplorerTreeNodeModel);
			frm.ShowDialog(this);
		}

		/// <summary>
		/// Works like OpenRatingTableSetupForm, but the rating curve model also needs an exclusion
		/// list, its own curve element manager and the current friction method.
		/// </summary>
		public override void OpenRatingCurveSetupForm()
		{
		    if( HandleSolveWorksheet() == false )
			return;

			System.Collections.ArrayList arlExcludeFieldInfo = new System.Collections.ArrayList();
			// The field being solved for and the LineIdentifier field are passed as excluded field
			// IDs, both cast to int.
			arlExcludeFieldInfo.Add((int)CircularOrificeElementEditorModel.CurrentElement.WorksheetSolveFor);
			arlExcludeFieldInfo.Add((int)Syrofen.FlowMaster.Domain.FlowMasterElement.FieldID.LineIdentifier);

			System.Collections.ArrayList arlChangeableFieldIDs = new System.Collections.ArrayList();
			arlChangeableFieldIDs.Add(CircularOrificeElementEditorModel.CurrentElement.Discharge);
			arlChangeableFieldIDs.Add(CircularOrificeElementEditorModel.CurrentElement.HeadwaterElevation);
			arlChangeableFieldIDs.Add(CircularOrificeElementEditorModel.CurrentElement.CentroidElevation);
			arlChangeableFieldIDs.Add(CircularOrificeElementEditorModel.CurrentElement.TailwaterElevation);
			arlChangeableFieldIDs.Add(CircularOrificeElementEditorModel.CurrentElement.DischargeCoefficient);
			arlChangeableFieldIDs.Add(CircularOrificeElementEditorModel.CurrentElement.Diameter);

			Syrofen.FlowMaster.Adapting.Orifices.CircularOrificeElementEditorModel editorModel = (Syrofen.FlowMaster.Adapting.Orifices.CircularOrificeElementEditorModel)CircularOrificeElementEditorModel.NewElementEditorModel();
			// The manager must exist before the next statement, which passes it into the curve
			// editor model's constructor.
			editorModel.CircularOrificeRatingCurveElementManager = new Syrofen.FlowMaster.Domain.RatingElements.RatingCurveElementManager();

			// Presentation manager, event channel and undo manager all come from the new
			// editorModel, not from the worksheet's own editor model.
			editorModel.RatingCurveEditorModel = new Syrofen.FlowMaster.Adapting.RatingElements.RatingCurveElements.CircularOrificeRatingCurveElementEditorModel(editorModel, arlExcludeFieldInfo, editorModel.GetRatingElementSelectableFieldIDs(), "CircularOrificeRatingCurveElementEditorModel", 0, editorModel.CircularOrificeRatingCurveElementManager, editorModel.NumericPresentationManager, editorModel.EventChannel, editorModel.UndoManager, CircularOrificeElementEditorModel.CurrentElement.WorksheetSolveFor, CircularOrificeElementEditorModel.CurrentElement.SelectedFrictionMethod);

			editorModel.Position = CircularOrificeElementEditorModel.Position;
			// Reached through RatingCurveEditorModel, so this must come after that model is
			// assigned above.
			editorModel.RatingCurveEditorModel.RatingCurveSetupElementEditorModel.AssignElements(CircularOrificeElementEditorModel.CurrentElement.RatingCurveSetupCollection);

			ratingCurveSetupForm = new Syrofen.FlowMaster.Forms.RatingCurveSetupForm(this.m_formModel.NewFlowMasterFormModel(), editorModel, arlChangeableFieldIDs, this.MdiParent, ProjectExplorerTreeNodeModel);
			ratingCurveSetupForm.ShowDialog(this);
		}

		/// <summary>
		/// Tells the base class which report editor model type belongs to a circular orifice.
		/// </summary>
		protected override System.Type DetailedReportEditorModelType
		{  
		    get
		    {  
		        return typeof(Syrofen.FlowMaster.Adapting.Reporting.CircularOrificeDetailedReportEditorModel);  
		    }
		}

        /// <summary>
        /// Tells the base class which drawing type renders the orifice cross-section.
        /// </summary>
        protected override System.Type CrossSectionType
        {
            get
            {
                return typeof(Syrofen.FlowMaster.Forms.Drawing.CircularOrificeCrossSection);
            }
        }

        /// <summary>
        /// The solve button finishes its deferred visual setup before the base class's visual
        /// initialization runs.
        /// </summary>
        protected override void InitializeVisually()
        {
            solveButtonControl.LazyInitializeVisually();
            base.InitializeVisually();
        }

		/// <summary>
		/// DoEvents drains pending UI messages first. The wait cursor is then shown while eleven
		/// fields are looked up by name. Each name must match a field the editor model knows. Notes
		/// and messages are bound after the cursor is restored. The solve-for input is then widened
		/// to 175, which casts ActiveInputControl to ComboBox and throws if it is any other control
		/// type.
		/// </summary>
		protected override void InitializeBindings()
		{
		    System.Windows.Forms.Application.DoEvents();

			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			fdcSolveFor.FieldDefinition = CircularOrificeElementEditorModel.FieldDefinitionNamed("WorksheetSolveFor");
			fdcDischarge.FieldDefinition = CircularOrificeElementEditorModel.FieldDefinitionNamed("Discharge");
			fdcHeadwaterElevation.FieldDefinition = CircularOrificeElementEditorModel.FieldDefinitionNamed("HeadwaterElevation");
			fdcCentroidElevation.FieldDefinition = CircularOrificeElementEditorModel.FieldDefinitionNamed("CentroidElevation");
			fdcTailwaterElevation.FieldDefinition = CircularOrificeElementEditorModel.FieldDefinitionNamed("TailwaterElevation");
			fdcDischargeCoefficient.FieldDefinition = CircularOrificeElementEditorModel.FieldDefinitionNamed("DischargeCoefficient");
			fdcDiameter.FieldDefinition = CircularOrificeElementEditorModel.FieldDefinitionNamed("Diameter");
			fdcHeadwaterHeightAboveCentroid.FieldDefinition = CircularOrificeElementEditorModel.FieldDefinitionNamed("HeadwaterHeightAboveCentroid");
			fdcTailwaterHeightAboveCentroid.FieldDefinition = CircularOrificeElementEditorModel.FieldDefinitionNamed("TailwaterHeightAboveCentroid");
			fdcFlowArea.FieldDefinition = CircularOrificeElementEditorModel.FieldDefinitionNamed("FlowArea");
			fdcVelocity.FieldDefinition = CircularOrificeElementEditorModel.FieldDefinitionNamed("Velocity");
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

			worksheetMessagesControl.NotesFieldDefinitionControl.FieldDefinition = CircularOrificeElementEditorModel.FieldDefinitionNamed("Notes");
			worksheetMessagesControl.MessagesFieldDefinitionControl.FieldDefinition = CircularOrificeElementEditorModel.FieldDefinitionNamed("Messages");

            ((System.Windows.Forms.ComboBox)fdcSolveFor.ActiveInputControl).Width = 175;
    }

		/// <summary>
		/// Event handler that redraws every bound control from its field definition.
		/// </summary>
		protected override void RefreshBoundControls(object aoSender, System.EventArgs aea)
		{
		    // Any exception from refreshing the solve-for control is swallowed, so the remaining
		    // controls still refresh. The calls after it are not guarded.
		    try
		    {
		        fdcSolveFor.RefreshControls();
		    }
		    catch { }
			fdcDischarge.RefreshControls();
			fdcHeadwaterElevation.RefreshControls();
			fdcCentroidElevation.RefreshControls();
			fdcTailwaterElevation.RefreshControls();
			fdcDischargeCoefficient.RefreshControls();
			fdcDiameter.RefreshControls();
			fdcHeadwaterHeightAboveCentroid.RefreshControls();
			fdcTailwaterHeightAboveCentroid.RefreshControls();
			fdcFlowArea.RefreshControls();
			fdcVelocity.RefreshControls();

			worksheetMessagesControl.NotesFieldDefinitionControl.RefreshControls();
			worksheetMessagesControl.MessagesFieldDefinitionControl.RefreshControls();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer component container only on explicit disposal; the base class
			// always gets its turn.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The window icon comes from the "worksheetorifice" graphic resource, cast to Icon.
		/// </summary>
		private void InitializeIcons()
		{
			Icon = (System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["worksheetorifice"];

            tabControlExtWorksheet.ImageList = Syrofen.FlowMaster.Images.ToolbarMenuImages.Images;
            // Only the Messages tab gets an image, index 36 of the shared toolbar image list; the
            // Calculations tab has none.
            tabPageExtMessages.ImageIndex = 36;
		}

		#region Windows Form Designer generated code
		#endregion

		private void buttonDraw_Click(object sender, System.EventArgs e)
		{
		}
		
		/// <summary>
		/// Index 1 is the Messages tab, the second page added in InitializeComponent. Moving to any
		/// other tab solves the worksheet; the result of the solve is ignored here.
		/// </summary>
		private void tabControlExtWorksheet_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(tabControlExtWorksheet.SelectedIndex != 1)
				HandleSolveWorksheet();
		}

		#region Properties
		/// <summary>
		/// Casts base.FormModel on every access.
		/// </summary>
		private Syrofen.FlowMaster.Application.Orifices.CircularOrificeWorksheetEditorFormModel CircularOrificeWorksheetFormModel
		{
			get
			{
				return ( (Syrofen.FlowMaster.Application.Orifices.CircularOrificeWorksheetEditorFormModel)base.FormModel);
			}
		}
		/// <summary>
		/// Source of every field definition, the current element and the element ID used across
		/// this form.
		/// </summary>
		private Syrofen.FlowMaster.Adapting.Orifices.CircularOrificeElementEditorModel CircularOrificeElementEditorModel
		{
			get
			{
				return ( CircularOrificeWorksheetFormModel.CircularOrificeElementEditorModel );
			}
		}

		#endregion

		/// <summary>
		/// Lays out two panels on the Calculations tab: inputs on the left (panel2 at x 0) and
		/// results on the right (panel1 at x 312). The result controls have TabStop false and
		/// HighReadOnlyColor false, so Tab skips them. Each FieldDefinition starts null until
		/// InitializeBindings assigns it, and the tab change handler is wired here.
		/// </summary>
		private void InitializeComponent()
		{
            this.panel2 = new System.Windows.Forms.Panel();
            this.fdcDiameter = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcDischarge = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcTailwaterElevation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcCentroidElevation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcHeadwaterElevation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcDischargeCoefficient = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.fdcHeadwaterHeightAboveCentroid = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcTailwaterHeightAboveCentroid = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcVelocity = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcFlowArea = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabControlExtWorksheet = new System.Windows.Forms.TabControl();
            this.tabPageExtCalculations = new System.Windows.Forms.TabPage();
            this.fdcSolveFor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabPageExtMessages = new System.Windows.Forms.TabPage();
            this.worksheetMessagesControl = new Syrofen.FlowMaster.Forms.Components.WorksheetMessagesControl();
            this.solveButtonControl = new Syrofen.FlowMaster.Forms.Components.SolveButtonControl();
            this.statusBarAdvWorksheet.SuspendLayout();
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
            this.statusBarAdvWorksheet.Location = new System.Drawing.Point(0, 242);
            this.statusBarAdvWorksheet.Name = "statusBarAdvWorksheet";
            this.helpProviderSyrofenForm.SetShowHelp(this.statusBarAdvWorksheet, false);
            this.statusBarAdvWorksheet.Size = new System.Drawing.Size(698, 22);
            // 
            // statusBarAdvPanelWorksheet
            // 
            this.statusBarAdvPanelWorksheet.Name = "statusBarAdvPanelWorksheet";
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel2.Controls.Add(this.fdcDiameter);
            this.panel2.Controls.Add(this.fdcDischarge);
            this.panel2.Controls.Add(this.fdcTailwaterElevation);
            this.panel2.Controls.Add(this.fdcCentroidElevation);
            this.panel2.Controls.Add(this.fdcHeadwaterElevation);
            this.panel2.Controls.Add(this.fdcDischargeCoefficient);
            this.panel2.Font = new System.Drawing.Font("Arial", 8.25F);
            this.panel2.Location = new System.Drawing.Point(0, 45);
            this.panel2.Name = "panel2";
            this.helpProviderSyrofenForm.SetShowHelp(this.panel2, false);
            this.panel2.Size = new System.Drawing.Size(312, 160);
            this.panel2.TabIndex = 2;
            // 
            // fdcDiameter
            // 
            this.fdcDiameter.FieldDefinition = null;
            this.fdcDiameter.FieldDefinitionName = null;
            this.fdcDiameter.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcDiameter.HighReadOnlyColor = true;
            this.fdcDiameter.InputBackColor = System.Drawing.Color.Empty;
            this.fdcDiameter.Location = new System.Drawing.Point(8, 128);
            this.fdcDiameter.Name = "fdcDiameter";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcDiameter, false);
            this.fdcDiameter.Size = new System.Drawing.Size(336, 22);
            this.fdcDiameter.StandardCheckBox = false;
            this.fdcDiameter.TabIndex = 5;
            this.fdcDiameter.UnitsContextMenu = true;
            // 
            // fdcDischarge
            // 
            this.fdcDischarge.FieldDefinition = null;
            this.fdcDischarge.FieldDefinitionName = null;
            this.fdcDischarge.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcDischarge.HighReadOnlyColor = true;
            this.fdcDischarge.InputBackColor = System.Drawing.Color.Empty;
            this.fdcDischarge.Location = new System.Drawing.Point(8, 8);
            this.fdcDischarge.Name = "fdcDischarge";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcDischarge, false);
            this.fdcDischarge.Size = new System.Drawing.Size(336, 22);
            this.fdcDischarge.StandardCheckBox = false;
            this.fdcDischarge.TabIndex = 0;
            this.fdcDischarge.UnitsContextMenu = true;
            // 
            // fdcTailwaterElevation
            // 
            this.fdcTailwaterElevation.FieldDefinition = null;
            this.fdcTailwaterElevation.FieldDefinitionName = null;
            this.fdcTailwaterElevation.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcTailwaterElevation.HighReadOnlyColor = true;
            this.fdcTailwaterElevation.InputBackColor = System.Drawing.Color.Empty;
            this.fdcTailwaterElevation.Location = new System.Drawing.Point(8, 80);
            this.fdcTailwaterElevation.Name = "fdcTailwaterElevation";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcTailwaterElevation, false);
            this.fdcTailwaterElevation.Size = new System.Drawing.Size(336, 22);
            this.fdcTailwaterElevation.StandardCheckBox = false;
            this.fdcTailwaterElevation.TabIndex = 3;
            this.fdcTailwaterElevation.UnitsContextMenu = true;
            // 
            // fdcCentroidElevation
            // 
            this.fdcCentroidElevation.FieldDefinition = null;
            this.fdcCentroidElevation.FieldDefinitionName = null;
            this.fdcCentroidElevation.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcCentroidElevation.HighReadOnlyColor = true;
            this.fdcCentroidElevation.InputBackColor = System.Drawing.Color.Empty;
            this.fdcCentroidElevation.Location = new System.Drawing.Point(8, 56);
            this.fdcCentroidElevation.Name = "fdcCentroidElevation";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcCentroidElevation, false);
            this.fdcCentroidElevation.Size = new System.Drawing.Size(336, 22);
            this.fdcCentroidElevation.StandardCheckBox = false;
            this.fdcCentroidElevation.TabIndex = 2;
            this.fdcCentroidElevation.UnitsContextMenu = true;
            // 
            // fdcHeadwaterElevation
            // 
            this.fdcHeadwaterElevation.FieldDefinition = null;
            this.fdcHeadwaterElevation.FieldDefinitionName = null;
            this.fdcHeadwaterElevation.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcHeadwaterElevation.HighReadOnlyColor = true;
            this.fdcHeadwaterElevation.InputBackColor = System.Drawing.Color.Empty;
            this.fdcHeadwaterElevation.Location = new System.Drawing.Point(8, 32);
            this.fdcHeadwaterElevation.Name = "fdcHeadwaterElevation";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcHeadwaterElevation, false);
            this.fdcHeadwaterElevation.Size = new System.Drawing.Size(336, 22);
            this.fdcHeadwaterElevation.StandardCheckBox = false;
            this.fdcHeadwaterElevation.TabIndex = 1;
            this.fdcHeadwaterElevation.UnitsContextMenu = true;
            // 
            // fdcDischargeCoefficient
            // 
            this.fdcDischargeCoefficient.FieldDefinition = null;
            this.fdcDischargeCoefficient.FieldDefinitionName = null;
            this.fdcDischargeCoefficient.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcDischargeCoefficient.HighReadOnlyColor = true;
            this.fdcDischargeCoefficient.InputBackColor = System.Drawing.Color.Empty;
            this.fdcDischargeCoefficient.Location = new System.Drawing.Point(8, 104);
            this.fdcDischargeCoefficient.Name = "fdcDischargeCoefficient";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcDischargeCoefficient, false);
            this.fdcDischargeCoefficient.Size = new System.Drawing.Size(336, 22);
            this.fdcDischargeCoefficient.StandardCheckBox = false;
            this.fdcDischargeCoefficient.TabIndex = 4;
            this.fdcDischargeCoefficient.UnitsContextMenu = true;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.fdcHeadwaterHeightAboveCentroid);
            this.panel1.Controls.Add(this.fdcTailwaterHeightAboveCentroid);
            this.panel1.Controls.Add(this.fdcVelocity);
            this.panel1.Controls.Add(this.fdcFlowArea);
            this.panel1.Font = new System.Drawing.Font("Arial", 8.25F);
            this.panel1.Location = new System.Drawing.Point(312, 45);
            this.panel1.Name = "panel1";
            this.helpProviderSyrofenForm.SetShowHelp(this.panel1, false);
            this.panel1.Size = new System.Drawing.Size(376, 160);
            this.panel1.TabIndex = 3;
            // 
            // fdcHeadwaterHeightAboveCentroid
            // 
            this.fdcHeadwaterHeightAboveCentroid.FieldDefinition = null;
            this.fdcHeadwaterHeightAboveCentroid.FieldDefinitionName = null;
            this.fdcHeadwaterHeightAboveCentroid.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcHeadwaterHeightAboveCentroid.ForeColor = System.Drawing.SystemColors.ControlText;
            this.fdcHeadwaterHeightAboveCentroid.HighReadOnlyColor = false;
            this.fdcHeadwaterHeightAboveCentroid.InputBackColor = System.Drawing.Color.Empty;
            this.fdcHeadwaterHeightAboveCentroid.Location = new System.Drawing.Point(8, 8);
            this.fdcHeadwaterHeightAboveCentroid.Name = "fdcHeadwaterHeightAboveCentroid";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcHeadwaterHeightAboveCentroid, false);
            this.fdcHeadwaterHeightAboveCentroid.Size = new System.Drawing.Size(400, 22);
            this.fdcHeadwaterHeightAboveCentroid.StandardCheckBox = false;
            this.fdcHeadwaterHeightAboveCentroid.TabIndex = 0;
            this.fdcHeadwaterHeightAboveCentroid.TabStop = false;
            this.fdcHeadwaterHeightAboveCentroid.UnitsContextMenu = true;
            // 
            // fdcTailwaterHeightAboveCentroid
            // 
            this.fdcTailwaterHeightAboveCentroid.FieldDefinition = null;
            this.fdcTailwaterHeightAboveCentroid.FieldDefinitionName = null;
            this.fdcTailwaterHeightAboveCentroid.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcTailwaterHeightAboveCentroid.ForeColor = System.Drawing.SystemColors.ControlText;
            this.fdcTailwaterHeightAboveCentroid.HighReadOnlyColor = false;
            this.fdcTailwaterHeightAboveCentroid.InputBackColor = System.Drawing.Color.Empty;
            this.fdcTailwaterHeightAboveCentroid.Location = new System.Drawing.Point(8, 32);
            this.fdcTailwaterHeightAboveCentroid.Name = "fdcTailwaterHeightAboveCentroid";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcTailwaterHeightAboveCentroid, false);
            this.fdcTailwaterHeightAboveCentroid.Size = new System.Drawing.Size(400, 22);
            this.fdcTailwaterHeightAboveCentroid.StandardCheckBox = false;
            this.fdcTailwaterHeightAboveCentroid.TabIndex = 1;
            this.fdcTailwaterHeightAboveCentroid.TabStop = false;
            this.fdcTailwaterHeightAboveCentroid.UnitsContextMenu = true;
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
            this.fdcVelocity.Size = new System.Drawing.Size(400, 22);
            this.fdcVelocity.StandardCheckBox = false;
            this.fdcVelocity.TabIndex = 3;
            this.fdcVelocity.TabStop = false;
            this.fdcVelocity.UnitsContextMenu = true;
            // 
            // fdcFlowArea
            // 
            this.fdcFlowArea.FieldDefinition = null;
            this.fdcFlowArea.FieldDefinitionName = null;
            this.fdcFlowArea.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcFlowArea.ForeColor = System.Drawing.SystemColors.ControlText;
            this.fdcFlowArea.HighReadOnlyColor = false;
            this.fdcFlowArea.InputBackColor = System.Drawing.Color.Empty;
            this.fdcFlowArea.Location = new System.Drawing.Point(8, 56);
            this.fdcFlowArea.Name = "fdcFlowArea";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcFlowArea, false);
            this.fdcFlowArea.Size = new System.Drawing.Size(400, 22);
            this.fdcFlowArea.StandardCheckBox = false;
            this.fdcFlowArea.TabIndex = 2;
            this.fdcFlowArea.TabStop = false;
            this.fdcFlowArea.UnitsContextMenu = true;
            // 
            // tabControlExtWorksheet
            // 
            this.tabControlExtWorksheet.Controls.Add(this.tabPageExtCalculations);
            this.tabControlExtWorksheet.Controls.Add(this.tabPageExtMessages);
            this.tabControlExtWorksheet.HotTrack = true;
            this.tabControlExtWorksheet.Location = new System.Drawing.Point(0, 8);
            this.tabControlExtWorksheet.Name = "tabControlExtWorksheet";
            this.tabControlExtWorksheet.SelectedIndex = 0;
            this.helpProviderSyrofenForm.SetShowHelp(this.tabControlExtWorksheet, false);
            this.tabControlExtWorksheet.Size = new System.Drawing.Size(696, 232);
            this.tabControlExtWorksheet.TabIndex = 4;
            this.tabControlExtWorksheet.SelectedIndexChanged += new System.EventHandler(this.tabControlExtWorksheet_SelectedIndexChanged);
            // 
            // tabPageExtCalculations
            // 
            this.tabPageExtCalculations.Controls.Add(this.solveButtonControl);
            this.tabPageExtCalculations.Controls.Add(this.fdcSolveFor);
            this.tabPageExtCalculations.Controls.Add(this.panel2);
            this.tabPageExtCalculations.Controls.Add(this.panel1);
            this.tabPageExtCalculations.Location = new System.Drawing.Point(4, 22);
            this.tabPageExtCalculations.Name = "tabPageExtCalculations";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtCalculations, false);
            this.tabPageExtCalculations.Size = new System.Drawing.Size(688, 206);
            this.tabPageExtCalculations.TabIndex = 0;
            this.tabPageExtCalculations.Text = "Calculations";
            // 
            // fdcSolveFor
            // 
            this.fdcSolveFor.FieldDefinition = null;
            this.fdcSolveFor.FieldDefinitionName = null;
            this.fdcSolveFor.Font = new System.Drawing.Font("Arial", 8.25F);
            this.fdcSolveFor.HighReadOnlyColor = true;
            this.fdcSolveFor.InputBackColor = System.Drawing.Color.Empty;
            this.fdcSolveFor.Location = new System.Drawing.Point(8, 12);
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
            this.tabPageExtMessages.Location = new System.Drawing.Point(4, 22);
            this.tabPageExtMessages.Name = "tabPageExtMessages";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExtMessages, false);
            this.tabPageExtMessages.Size = new System.Drawing.Size(688, 206);
            this.tabPageExtMessages.TabIndex = 1;
            this.tabPageExtMessages.Text = "Messages";
            // 
            // worksheetMessagesControl
            // 
            this.worksheetMessagesControl.Location = new System.Drawing.Point(8, 8);
            this.worksheetMessagesControl.Name = "worksheetMessagesControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.worksheetMessagesControl, false);
            this.worksheetMessagesControl.Size = new System.Drawing.Size(680, 184);
            this.worksheetMessagesControl.TabIndex = 0;
            // 
            // solveButtonControl
            // 
            this.solveButtonControl.Location = new System.Drawing.Point(256, 12);
            this.solveButtonControl.Name = "solveButtonControl";
            this.solveButtonControl.Size = new System.Drawing.Size(24, 22);
            this.solveButtonControl.TabIndex = 4;
            // 
            // CircularOrificeWorksheetForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(698, 264);
            this.Controls.Add(this.tabControlExtWorksheet);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "CircularOrificeWorksheetForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, false);
            this.Text = "CircularOrificeWorksheetForm";
            this.Controls.SetChildIndex(this.tabControlExtWorksheet, 0);
            this.Controls.SetChildIndex(this.statusBarAdvWorksheet, 0);
            this.statusBarAdvWorksheet.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.tabControlExtWorksheet.ResumeLayout(false);
            this.tabPageExtCalculations.ResumeLayout(false);
            this.tabPageExtMessages.ResumeLayout(false);
            this.ResumeLayout(false);

		}
	}
}
