/*
 * Edits the rating curve setup for one worksheet element and then generates and shows its graph.
 * The setup covers the variable to plot, a "Vs" variable with minimum, maximum and increment, and
 * an optional "Varying" variable with its own range. InitializeBindings binds the field controls
 * to the setup editor model, matches units and formatters to the chosen variables, and subscribes
 * to value changes. Every range edit reruns validation, which sets the status bar and the
 * ValidInputs flag. On OK, a valid setup is stored on the worksheet element, graph lines are
 * generated, and a RatingCurveForm is drawn and shown inside the MDI parent.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.RatingElements;
using Syrofen.FlowMaster.Adapting.RatingElements.RatingCurveElements;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Units;

namespace Syrofen.FlowMaster.Forms
{
	/// <summary>
	/// Works with two models. The setup editor model feeds the field bindings and validation, while
	/// the worksheet element editor model supplies the element label, the friction method and graph
	/// generation.
	/// </summary>
	public class RatingCurveSetupForm : FlowMasterForm
	{
		#region Windows Form Designer generated code
		
		//This form may be instantiated just to edit the rating curve properties or to draw the graph of the rating curve.
		//In the latter case, it is necessary to have a pointer to a FlowMasterElementEditorModel and not just a
		//RatingCurveSetupElementEditorModel.
		RatingCurveSetupElementEditorModel m_RatingCurveEditorModel;
		/// <summary>
		/// Supplied by both constructors; the setup model, the window title and the graph data are
		/// all reached through it.
		/// </summary>
		FlowMasterElementEditorModel m_worksheetElementEditorModel;
		/// <summary>
		/// Passed on unchanged to GenerateGraphLines and to a newly created RatingCurveForm.
		/// </summary>
		ArrayList m_FieldValues; //To store the value of Friction Loss Method for the Element in Design
		/// <summary>
		/// Set only by ValidateRatingCurveInputs; false until the first validation runs in
		/// InitializeBindings.
		/// </summary>
		bool m_ValidInputs = false;
		/// <summary>
		/// Null with the first constructor, so GenerateLinesAndGraph creates the graph window on
		/// first use and reuses it afterwards; the second constructor supplies an existing window
		/// to draw into.
		/// </summary>
		private RatingCurveForm m_RatingCurveForm = null;
		/// <summary>
		/// Becomes the MdiParent of the graph window just before it is shown.
		/// </summary>
		Form m_MdiParent;

		/// <summary>
		/// Constructor to only edit rating curve setup.
		/// </summary>
		/// <param name="formModel">Summons all FlowMasterForms across the Simulation</param>
		/// <param name="aModel"> FlowMaster Eleement Model which contains information about element subject to editing</param>
		/// <param name="attributeValues">Array containing friction method for selected element</param>
		/// <param name="aMdiParent">Form that is the MDI parent of this form</param>
		public RatingCurveSetupForm(SyrofenFormModel formModel, FlowMasterElementEditorModel aModel, ArrayList attributeValues, Form aMdiParent,
			ITreeNodeModel nodeModel)
			: base(formModel, nodeModel)
		{
			// InitializeComponent must run first, because InitializeHelp and the help provider use
			// buttonHelp and helpProviderSyrofenForm, which are set up there.
			InitializeComponent();
			InitializeHelp(buttonHelp, formModel.HelpFile);
			// Uses the same topic number that OpenHelp passes when Help or F1 is used.
			helpProviderSyrofenForm.SetHelpKeyword(this, 25170.ToString());

			m_worksheetElementEditorModel = aModel;
			// InitializeBindings looks up all of its field definitions in this setup model.
			m_RatingCurveEditorModel = aModel.RatingCurveEditorModel.RatingCurveSetupElementEditorModel;
			// HandleElementsChanged rebuilds this same title when the element's label changes.
			this.Text = TextManager.Current["fmRatingCurveSetup"] + " : " + m_worksheetElementEditorModel.CurrentElement.Label;
			m_FieldValues = attributeValues;
			m_MdiParent = aMdiParent;
			// Resets progress and its description before any calculation, so the progress form
			// starts from zero.
			m_worksheetElementEditorModel.RatingCurveEditorModel.ProgressValue = 0;
			m_worksheetElementEditorModel.RatingCurveEditorModel.ProgressDescription = TextManager.Current["fmCalculatingGraphPoints"];
			// Create a progress form to provide visual feedback for the long method that
			// is presumably subscribed to the FlowMasterElementEditorModel.RatingCurveEditorModel
			EyeCandyProgressForm progressForm = new EyeCandyProgressForm( m_worksheetElementEditorModel.RatingCurveEditorModel );
			// Owning the progress form keeps it in front of this dialog, as WinForms does for
			// owned forms.
			progressForm.Owner = this;
		}

		/// <summary>
		/// Constructor to use when we are doublecliking on a rating curve node on the worksheet to check the rating curve and edit it if necessary.
		/// </summary>
		/// <param name="formModel">Summons all FlowMasterForms across the Simulation</param>
		/// <param name="aModel">FlowMaster Eleement Model which contains information about element subject to editing</param>
		/// <param name="attributeValues">Array containing friction method for selected element</param>
		/// <param name="aMdiParent">Form that is the MDI parent of this form</param>
		/// <param name="aRatingCurveForm">RatingCurveForm that is created upon doubleclick on element</param>
		public RatingCurveSetupForm(SyrofenFormModel formModel, FlowMasterElementEditorModel aModel, ArrayList attributeValues, Form aMdiParent, RatingCurveForm aRatingCurveForm,
			ITreeNodeModel nodeModel)
			: base(formModel, nodeModel)
		{
			InitializeComponent();
			InitializeHelp(buttonHelp, formModel.HelpFile);
			helpProviderSyrofenForm.SetHelpKeyword(this, 25170.ToString());

			m_worksheetElementEditorModel = aModel;
			m_RatingCurveEditorModel = aModel.RatingCurveEditorModel.RatingCurveSetupElementEditorModel;
			this.Text = TextManager.Current["fmRatingCurveSetup"] + " : " + m_worksheetElementEditorModel.CurrentElement.Label;
			m_FieldValues = attributeValues;
			// Keeping the supplied graph window makes a later OK redraw it instead of opening a
			// new one; apart from this, the steps match the first constructor.
			m_RatingCurveForm = aRatingCurveForm;
			m_MdiParent = aMdiParent;
			m_worksheetElementEditorModel.RatingCurveEditorModel.ProgressValue = 0;
			m_worksheetElementEditorModel.RatingCurveEditorModel.ProgressDescription = TextManager.Current["fmCalculatingGraphPoints"];
			// Create a progress form to provide visual feedback for the long method that
			// is presumably subscribed to the FlowMasterElementEditorModel.RatingCurveEditorModel
			EyeCandyProgressForm progressForm = new EyeCandyProgressForm( m_worksheetElementEditorModel.RatingCurveEditorModel );
			progressForm.Owner = this;
		}

		/// <summary>
		/// The rating curve form.
		/// </summary>
		new public RatingCurveForm RatingCurveForm 
		{ 
			// Hides the base member with "new"; with the first constructor it stays null until OK
			// first produces a graph.
			get { return m_RatingCurveForm; }  
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on an explicit dispose; the base class is
			// called in both cases.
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
		/// Order matters here. The controls need their definitions before the two initializers read
		/// fdcVs and fdcVarying values, and validation needs the bound values. The handlers are
		/// attached last, so changes made during this first sync do not reach them.
		/// </summary>
		protected override void InitializeBindings()
		{
			// Pending window messages are processed and a wait cursor is shown before the slower
			// binding work; the cursor is restored at the end.
			System.Windows.Forms.Application.DoEvents();
			Cursor.Current = Cursors.WaitCursor;

			// Each control is bound to the setup model field with the given name.
			fdcPlot.FieldDefinition = CurveSetupEditorModel.FieldDefinitionNamed("FieldPlotID");
			fdcVs.FieldDefinition = CurveSetupEditorModel.FieldDefinitionNamed("FieldVsID");
			fdcVarying.FieldDefinition = CurveSetupEditorModel.FieldDefinitionNamed("FieldVaryingID");
			fdcVsMinimum.FieldDefinition = CurveSetupEditorModel.FieldDefinitionNamed("MinimumVs");
			fdcVaryingMinimum.FieldDefinition = CurveSetupEditorModel.FieldDefinitionNamed("MinimumVarying");
			fdcVsMaximum.FieldDefinition = CurveSetupEditorModel.FieldDefinitionNamed("MaximumVs");
			fdcVaryingMaximum.FieldDefinition = CurveSetupEditorModel.FieldDefinitionNamed("MaximumVarying");
			fdcVsIncrement.FieldDefinition = CurveSetupEditorModel.FieldDefinitionNamed("IncrementVs");
			fdcVaryingIncrement.FieldDefinition = CurveSetupEditorModel.FieldDefinitionNamed("IncrementVarying");
			// Vs is synced first, then Varying. Each resolves a case where both select the same
			// variable and applies units and formatters to its row's range controls.
			InitializeVsFieldDefinitionsOnLoad();
			InitializeVaryingFieldDefinitionsOnLoad();
			ValidateRatingCurveInputs();

			// A change of the Vs or Varying selection reruns the unit sync; a change of any of the
			// six range fields only reruns validation.
			fdcVs.FieldDefinition.ValueSet += new EventHandler(RatingCurveSetupForm_ValueSetVs);
			fdcVarying.FieldDefinition.ValueSet += new EventHandler(RatingCurveSetupForm_ValueSetVarying);
			fdcVsMinimum.FieldDefinition.ValueSet += new EventHandler(RatingCurveSetupForm_ValueSet);
			fdcVsMaximum.FieldDefinition.ValueSet += new EventHandler(RatingCurveSetupForm_ValueSet);
			fdcVsIncrement.FieldDefinition.ValueSet += new EventHandler(RatingCurveSetupForm_ValueSet);
			fdcVaryingMinimum.FieldDefinition.ValueSet += new EventHandler(RatingCurveSetupForm_ValueSet);
			fdcVaryingMaximum.FieldDefinition.ValueSet += new EventHandler(RatingCurveSetupForm_ValueSet);
			fdcVaryingIncrement.FieldDefinition.ValueSet += new EventHandler(RatingCurveSetupForm_ValueSet);

			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// The field definitions belong to the worksheet's editor model and outlive this dialog,
		/// so the value-set handlers added in InitializeBindings are removed when it closes.
		/// </summary>
		protected override void DisposeEvents()
		{
			// fdcVs stands for all nine controls, since InitializeBindings binds them together;
			// without a definition, no handler was ever attached. A new delegate removes the old
			// one because delegates compare by target and method.
			if (fdcVs.FieldDefinition != null)
			{
				fdcVs.FieldDefinition.ValueSet -= new EventHandler(RatingCurveSetupForm_ValueSetVs);
				fdcVarying.FieldDefinition.ValueSet -= new EventHandler(RatingCurveSetupForm_ValueSetVarying);
				fdcVsMinimum.FieldDefinition.ValueSet -= new EventHandler(RatingCurveSetupForm_ValueSet);
				fdcVsMaximum.FieldDefinition.ValueSet -= new EventHandler(RatingCurveSetupForm_ValueSet);
				fdcVsIncrement.FieldDefinition.ValueSet -= new EventHandler(RatingCurveSetupForm_ValueSet);
				fdcVaryingMinimum.FieldDefinition.ValueSet -= new EventHandler(RatingCurveSetupForm_ValueSet);
				fdcVaryingMaximum.FieldDefinition.ValueSet -= new EventHandler(RatingCurveSetupForm_ValueSet);
				fdcVaryingIncrement.FieldDefinition.ValueSet -= new EventHandler(RatingCurveSetupForm_ValueSet);
			}
			base.DisposeEvents();
		}

		/// <summary>
		/// Closing is handed straight to the base form.
		/// </summary>
		protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
		{
			base.SyrofenForm_Closing(sender, e);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Same object as m_RatingCurveEditorModel, which ValidateRatingCurveInputs reads directly.
		/// </summary>
		RatingCurveSetupElementEditorModel CurveSetupEditorModel
		{
			get { return m_RatingCurveEditorModel; }
			set { m_RatingCurveEditorModel = value; }
		}
		/// <summary>
		/// Read by buttonOK_Click to decide whether the dialog may close.
		/// </summary>
		bool ValidInputs
		{
			get { return m_ValidInputs; }
			set { m_ValidInputs = value; }
		}
		#endregion

		#region Designer code
		//Designer Variables
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.Button buttonCancel;

		#endregion
    private System.Windows.Forms.Button buttonOK;
		/// <summary>
		/// Switches the Varying row on and off and is stored as the element's FamilyOfCurves flag.
		/// </summary>
		private System.Windows.Forms.CheckBox checkBoxFamilyOfCurves;
		private System.Windows.Forms.GroupBox groupBoxSetupCurves;
		private System.Windows.Forms.Label labelMinimum;
		private System.Windows.Forms.Label labelMaximum;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcVsIncrement;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcVaryingIncrement;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcVsMaximum;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcVaryingMaximum;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcVaryingMinimum;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcVsMinimum;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcVarying;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcVs;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcPlot;
		private System.Windows.Forms.Label labelIncrement;
		private System.Windows.Forms.StatusStrip statusBarAdv1;
		/// <summary>
		/// Shows the validation result as an icon and a message.
		/// </summary>
		private System.Windows.Forms.ToolStripStatusLabel statusBarAdvPanelRatingCurveSetup;
		private System.ComponentModel.Container components = null;
		
		/// <summary>
		/// Designer layout: the Vs row sits at y 40 and the Varying row at y 64, with the minimum,
		/// maximum and increment columns at x 192, 304 and 416. The Varying controls start disabled
		/// to match the unchecked box. OK and Cancel carry DialogResult values, so a click closes
		/// the dialog unless a handler resets it to None.
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonHelp = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.checkBoxFamilyOfCurves = new System.Windows.Forms.CheckBox();
			this.groupBoxSetupCurves = new System.Windows.Forms.GroupBox();
			this.labelMinimum = new System.Windows.Forms.Label();
			this.fdcVsIncrement = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcVaryingIncrement = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcVsMaximum = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcVaryingMaximum = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcVaryingMinimum = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcVsMinimum = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcVs = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcPlot = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.labelIncrement = new System.Windows.Forms.Label();
			this.labelMaximum = new System.Windows.Forms.Label();
			this.fdcVarying = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.statusBarAdv1 = new System.Windows.Forms.StatusStrip();
			this.statusBarAdvPanelRatingCurveSetup = new System.Windows.Forms.ToolStripStatusLabel();
			this.groupBoxSetupCurves.SuspendLayout();
			this.statusBarAdv1.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonHelp
			// 
			this.buttonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonHelp.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonHelp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonHelp.Location = new System.Drawing.Point(174, 110);
			this.buttonHelp.Name = "buttonHelp";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, false);
			this.buttonHelp.Size = new System.Drawing.Size(75, 23);
			this.buttonHelp.TabIndex = 3;
			this.buttonHelp.Text = "Help";
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonCancel.Location = new System.Drawing.Point(93, 110);
			this.buttonCancel.Name = "buttonCancel";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonCancel, false);
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "Cancel";
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonOK.Location = new System.Drawing.Point(12, 110);
			this.buttonOK.Name = "buttonOK";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonOK, false);
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// checkBoxFamilyOfCurves
			// 
			this.checkBoxFamilyOfCurves.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.checkBoxFamilyOfCurves.Location = new System.Drawing.Point(8, 64);
			this.checkBoxFamilyOfCurves.Name = "checkBoxFamilyOfCurves";
			this.helpProviderSyrofenForm.SetShowHelp(this.checkBoxFamilyOfCurves, false);
			this.checkBoxFamilyOfCurves.Size = new System.Drawing.Size(72, 24);
			this.checkBoxFamilyOfCurves.TabIndex = 8;
			this.checkBoxFamilyOfCurves.Text = "Varying:";
			this.checkBoxFamilyOfCurves.CheckedChanged += new System.EventHandler(this.checkBoxFamilyOfCurves_CheckedChanged);
			// 
			// groupBoxSetupCurves
			// 
			this.groupBoxSetupCurves.Controls.Add(this.labelMinimum);
			this.groupBoxSetupCurves.Controls.Add(this.fdcVsIncrement);
			this.groupBoxSetupCurves.Controls.Add(this.fdcVaryingIncrement);
			this.groupBoxSetupCurves.Controls.Add(this.fdcVsMaximum);
			this.groupBoxSetupCurves.Controls.Add(this.fdcVaryingMaximum);
			this.groupBoxSetupCurves.Controls.Add(this.fdcVaryingMinimum);
			this.groupBoxSetupCurves.Controls.Add(this.fdcVsMinimum);
			this.groupBoxSetupCurves.Controls.Add(this.fdcVs);
			this.groupBoxSetupCurves.Controls.Add(this.fdcPlot);
			this.groupBoxSetupCurves.Controls.Add(this.labelIncrement);
			this.groupBoxSetupCurves.Controls.Add(this.labelMaximum);
			this.groupBoxSetupCurves.Controls.Add(this.checkBoxFamilyOfCurves);
			this.groupBoxSetupCurves.Controls.Add(this.fdcVarying);
			this.groupBoxSetupCurves.Location = new System.Drawing.Point(8, 8);
			this.groupBoxSetupCurves.Name = "groupBoxSetupCurves";
			this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxSetupCurves, false);
			this.groupBoxSetupCurves.Size = new System.Drawing.Size(632, 96);
			this.groupBoxSetupCurves.TabIndex = 0;
			this.groupBoxSetupCurves.TabStop = false;
			// 
			// labelMinimum
			// 
			this.labelMinimum.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelMinimum.Location = new System.Drawing.Point(200, 16);
			this.labelMinimum.Name = "labelMinimum";
			this.helpProviderSyrofenForm.SetShowHelp(this.labelMinimum, false);
			this.labelMinimum.Size = new System.Drawing.Size(104, 24);
			this.labelMinimum.TabIndex = 1;
			this.labelMinimum.Text = "Minimum";
			this.labelMinimum.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			// 
			// fdcVsIncrement
			// 
			this.fdcVsIncrement.FieldDefinition = null;
			this.fdcVsIncrement.FieldDefinitionName = null;
			this.fdcVsIncrement.InputBackColor = System.Drawing.Color.Empty;
			this.fdcVsIncrement.Location = new System.Drawing.Point(416, 40);
			this.fdcVsIncrement.Name = "fdcVsIncrement";
			this.fdcVsIncrement.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcVsIncrement, false);
			this.fdcVsIncrement.Size = new System.Drawing.Size(208, 24);
			this.fdcVsIncrement.StandardCheckBox = false;
			this.fdcVsIncrement.SupportsTooltips = false;
			this.fdcVsIncrement.TabIndex = 7;
			this.fdcVsIncrement.TooltipAutoPopDelay = 0;
			this.fdcVsIncrement.UnitsContextMenu = false;
			this.fdcVsIncrement.UseDropdownButton = false;
			this.fdcVsIncrement.UseExtraEditButton2 = false;
			// 
			// fdcVaryingIncrement
			// 
			this.fdcVaryingIncrement.Enabled = false;
			this.fdcVaryingIncrement.FieldDefinition = null;
			this.fdcVaryingIncrement.FieldDefinitionName = null;
			this.fdcVaryingIncrement.InputBackColor = System.Drawing.Color.Empty;
			this.fdcVaryingIncrement.Location = new System.Drawing.Point(416, 64);
			this.fdcVaryingIncrement.Name = "fdcVaryingIncrement";
			this.fdcVaryingIncrement.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcVaryingIncrement, false);
			this.fdcVaryingIncrement.Size = new System.Drawing.Size(208, 24);
			this.fdcVaryingIncrement.StandardCheckBox = false;
			this.fdcVaryingIncrement.SupportsTooltips = false;
			this.fdcVaryingIncrement.TabIndex = 12;
			this.fdcVaryingIncrement.TooltipAutoPopDelay = 0;
			this.fdcVaryingIncrement.UnitsContextMenu = false;
			this.fdcVaryingIncrement.UseDropdownButton = false;
			this.fdcVaryingIncrement.UseExtraEditButton2 = false;
			// 
			// fdcVsMaximum
			// 
			this.fdcVsMaximum.FieldDefinition = null;
			this.fdcVsMaximum.FieldDefinitionName = null;
			this.fdcVsMaximum.InputBackColor = System.Drawing.Color.Empty;
			this.fdcVsMaximum.Location = new System.Drawing.Point(304, 40);
			this.fdcVsMaximum.Name = "fdcVsMaximum";
			this.fdcVsMaximum.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcVsMaximum, false);
			this.fdcVsMaximum.Size = new System.Drawing.Size(208, 24);
			this.fdcVsMaximum.StandardCheckBox = false;
			this.fdcVsMaximum.SupportsTooltips = false;
			this.fdcVsMaximum.TabIndex = 6;
			this.fdcVsMaximum.TooltipAutoPopDelay = 0;
			this.fdcVsMaximum.UseDropdownButton = false;
			this.fdcVsMaximum.UseExtraEditButton2 = false;
			// 
			// fdcVaryingMaximum
			// 
			this.fdcVaryingMaximum.Enabled = false;
			this.fdcVaryingMaximum.FieldDefinition = null;
			this.fdcVaryingMaximum.FieldDefinitionName = null;
			this.fdcVaryingMaximum.InputBackColor = System.Drawing.Color.Empty;
			this.fdcVaryingMaximum.Location = new System.Drawing.Point(304, 64);
			this.fdcVaryingMaximum.Name = "fdcVaryingMaximum";
			this.fdcVaryingMaximum.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcVaryingMaximum, false);
			this.fdcVaryingMaximum.Size = new System.Drawing.Size(208, 24);
			this.fdcVaryingMaximum.StandardCheckBox = false;
			this.fdcVaryingMaximum.SupportsTooltips = false;
			this.fdcVaryingMaximum.TabIndex = 11;
			this.fdcVaryingMaximum.TooltipAutoPopDelay = 0;
			this.fdcVaryingMaximum.UseDropdownButton = false;
			this.fdcVaryingMaximum.UseExtraEditButton2 = false;
			// 
			// fdcVaryingMinimum
			// 
			this.fdcVaryingMinimum.Enabled = false;
			this.fdcVaryingMinimum.FieldDefinition = null;
			this.fdcVaryingMinimum.FieldDefinitionName = null;
			this.fdcVaryingMinimum.InputBackColor = System.Drawing.Color.Empty;
			this.fdcVaryingMinimum.Location = new System.Drawing.Point(192, 64);
			this.fdcVaryingMinimum.Name = "fdcVaryingMinimum";
			this.fdcVaryingMinimum.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcVaryingMinimum, false);
			this.fdcVaryingMinimum.Size = new System.Drawing.Size(208, 24);
			this.fdcVaryingMinimum.StandardCheckBox = false;
			this.fdcVaryingMinimum.SupportsTooltips = false;
			this.fdcVaryingMinimum.TabIndex = 10;
			this.fdcVaryingMinimum.TooltipAutoPopDelay = 0;
			this.fdcVaryingMinimum.UseDropdownButton = false;
			this.fdcVaryingMinimum.UseExtraEditButton2 = false;
			// 
			// fdcVsMinimum
			// 
			this.fdcVsMinimum.FieldDefinition = null;
			this.fdcVsMinimum.FieldDefinitionName = null;
			this.fdcVsMinimum.InputBackColor = System.Drawing.Color.Empty;
			this.fdcVsMinimum.Location = new System.Drawing.Point(192, 40);
			this.fdcVsMinimum.Name = "fdcVsMinimum";
			this.fdcVsMinimum.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcVsMinimum, false);
			this.fdcVsMinimum.Size = new System.Drawing.Size(208, 24);
			this.fdcVsMinimum.StandardCheckBox = false;
			this.fdcVsMinimum.SupportsTooltips = false;
			this.fdcVsMinimum.TabIndex = 5;
			this.fdcVsMinimum.TooltipAutoPopDelay = 0;
			this.fdcVsMinimum.UseDropdownButton = false;
			this.fdcVsMinimum.UseExtraEditButton2 = false;
			// 
			// fdcVs
			// 
			this.fdcVs.FieldDefinition = null;
			this.fdcVs.FieldDefinitionName = null;
			this.fdcVs.InputBackColor = System.Drawing.Color.Empty;
			this.fdcVs.Location = new System.Drawing.Point(8, 40);
			this.fdcVs.Name = "fdcVs";
			this.fdcVs.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcVs, false);
			this.fdcVs.Size = new System.Drawing.Size(280, 24);
			this.fdcVs.StandardCheckBox = false;
			this.fdcVs.SupportsTooltips = false;
			this.fdcVs.TabIndex = 4;
			this.fdcVs.TooltipAutoPopDelay = 0;
			this.fdcVs.UnitsContextMenu = false;
			this.fdcVs.UseDropdownButton = false;
			this.fdcVs.UseExtraEditButton2 = false;
			// 
			// fdcPlot
			// 
			this.fdcPlot.FieldDefinition = null;
			this.fdcPlot.FieldDefinitionName = null;
			this.fdcPlot.InputBackColor = System.Drawing.Color.Empty;
			this.fdcPlot.Location = new System.Drawing.Point(8, 16);
			this.fdcPlot.Name = "fdcPlot";
			this.fdcPlot.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcPlot, false);
			this.fdcPlot.Size = new System.Drawing.Size(280, 24);
			this.fdcPlot.StandardCheckBox = false;
			this.fdcPlot.SupportsTooltips = false;
			this.fdcPlot.TabIndex = 0;
			this.fdcPlot.TooltipAutoPopDelay = 0;
			this.fdcPlot.UseDropdownButton = false;
			this.fdcPlot.UseExtraEditButton2 = false;
			// 
			// labelIncrement
			// 
			this.labelIncrement.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelIncrement.Location = new System.Drawing.Point(416, 16);
			this.labelIncrement.Name = "labelIncrement";
			this.helpProviderSyrofenForm.SetShowHelp(this.labelIncrement, false);
			this.labelIncrement.Size = new System.Drawing.Size(112, 24);
			this.labelIncrement.TabIndex = 3;
			this.labelIncrement.Text = "Increment";
			this.labelIncrement.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			// 
			// labelMaximum
			// 
			this.labelMaximum.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelMaximum.Location = new System.Drawing.Point(304, 16);
			this.labelMaximum.Name = "labelMaximum";
			this.helpProviderSyrofenForm.SetShowHelp(this.labelMaximum, false);
			this.labelMaximum.Size = new System.Drawing.Size(112, 24);
			this.labelMaximum.TabIndex = 2;
			this.labelMaximum.Text = "Maximum";
			this.labelMaximum.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			// 
			// fdcVarying
			// 
			this.fdcVarying.Enabled = false;
			this.fdcVarying.FieldDefinition = null;
			this.fdcVarying.FieldDefinitionName = null;
			this.fdcVarying.InputBackColor = System.Drawing.Color.Empty;
			this.fdcVarying.Location = new System.Drawing.Point(16, 64);
			this.fdcVarying.Name = "fdcVarying";
			this.fdcVarying.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcVarying, false);
			this.fdcVarying.Size = new System.Drawing.Size(272, 24);
			this.fdcVarying.StandardCheckBox = false;
			this.fdcVarying.SupportsTooltips = false;
			this.fdcVarying.TabIndex = 9;
			this.fdcVarying.TooltipAutoPopDelay = 0;
			this.fdcVarying.UnitsContextMenu = false;
			this.fdcVarying.UseDropdownButton = false;
			this.fdcVarying.UseExtraEditButton2 = false;
			// 
			// statusBarAdv1
			// 
			this.statusBarAdv1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusBarAdvPanelRatingCurveSetup});
			this.statusBarAdv1.Location = new System.Drawing.Point(0, 146);
			this.statusBarAdv1.Name = "statusBarAdv1";
			this.statusBarAdv1.Size = new System.Drawing.Size(650, 22);
			this.statusBarAdv1.TabIndex = 4;
			this.statusBarAdv1.Text = "statusStrip1";
			// 
			// statusBarAdvPanelRatingCurveSetup
			// 
			this.statusBarAdvPanelRatingCurveSetup.Name = "statusBarAdvPanelRatingCurveSetup";
			this.statusBarAdvPanelRatingCurveSetup.Size = new System.Drawing.Size(0, 17);
			// 
			// RatingCurveSetupForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(650, 168);
			this.Controls.Add(this.statusBarAdv1);
			this.Controls.Add(this.groupBoxSetupCurves);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RatingCurveSetupForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, false);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Rating Curve Setup";
			this.Load += new System.EventHandler(this.RatingCurveSetupForm_Load);
			this.groupBoxSetupCurves.ResumeLayout(false);
			this.statusBarAdv1.ResumeLayout(false);
			this.statusBarAdv1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}


		private void HandleElementsChanged( object sender, DomainElementsChangedEventArgs e )
		{
			// Only the first id in the event is compared with the edited element.
			if( e.ElementIds[ 0 ] == m_worksheetElementEditorModel.ElementId)
			{
				this.Text = TextManager.Current[ "fmRatingCurveSetup" ] + " : " + m_worksheetElementEditorModel.CurrentElement.Label;
			}
		}
		/// <summary>
		/// Applies one unit and numeric formatter to the Vs minimum, maximum and increment. The
		/// casts require those definitions to be of the dynamic formatter type; any other type
		/// throws InvalidCastException.
		/// </summary>
		void SetVsFieldDefinitions( Unit newUnit, NumericFormatter newNumericFormatter )
		{
			((RatingCurveSetUpDynamicNumericFormatterFieldDefinition)fdcVsMinimum.FieldDefinition).Set(newUnit, newNumericFormatter);
			((RatingCurveSetUpDynamicNumericFormatterFieldDefinition)fdcVsMaximum.FieldDefinition).Set(newUnit, newNumericFormatter);
			((RatingCurveSetUpDynamicNumericFormatterFieldDefinition)fdcVsIncrement.FieldDefinition).Set(newUnit, newNumericFormatter);
			// The refreshes come after all three Set calls, so the controls redisplay their values
			// in the new unit.
			fdcVsMinimum.RefreshControls();
			fdcVsMaximum.RefreshControls();
			fdcVsIncrement.RefreshControls();
		}

		/// <summary>
		/// The Varying row's counterpart of SetVsFieldDefinitions, with the same cast requirement.
		/// </summary>
		void SetVaryingFieldDefinitions( Unit newUnit, NumericFormatter newNumericFormatter )
		{
				((RatingCurveSetUpDynamicNumericFormatterFieldDefinition)fdcVaryingMinimum.FieldDefinition).Set(newUnit, newNumericFormatter);
				((RatingCurveSetUpDynamicNumericFormatterFieldDefinition)fdcVaryingMaximum.FieldDefinition).Set(newUnit, newNumericFormatter);
				((RatingCurveSetUpDynamicNumericFormatterFieldDefinition)fdcVaryingIncrement.FieldDefinition).Set(newUnit, newNumericFormatter);
				fdcVaryingMinimum.RefreshControls();
				fdcVaryingMaximum.RefreshControls();
				fdcVaryingIncrement.RefreshControls();
		}

		#region Event Handling
		/// <summary>
		/// Enables or disables the whole Varying row and stores the state on the element. It then
		/// revalidates, because the checked branch of ValidateRatingCurveInputs also tests the
		/// Varying range.
		/// </summary>
		private void checkBoxFamilyOfCurves_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.checkBoxFamilyOfCurves.Checked)
			{
				fdcVarying.Enabled = true;
				fdcVaryingMinimum.Enabled = true;
				fdcVaryingMaximum.Enabled = true;
				fdcVaryingIncrement.Enabled =true;
				fdcVaryingIncrement.Enabled = true;
				// Writing the state to the model lets RatingCurveSetupForm_Load restore the
				// checkbox next time.
				SetCheckBoxState( true );
			}
			else
			{
				fdcVarying.Enabled = false;
				fdcVaryingMinimum.Enabled = false;
				fdcVaryingMaximum.Enabled = false;
				fdcVaryingIncrement.Enabled =false;
				SetCheckBoxState( false );
			}
			ValidateRatingCurveInputs();
		}

		void SetCheckBoxState( bool aState )
		{
			// The flag is stored on the current element of the setup editor model.
			CurveSetupEditorModel.CurrentElement.FamilyOfCurves = aState;
		}

		/// <summary>
		/// Reads both selections from the controls. If Vs has taken the variable Varying already
		/// uses, Varying moves to the next entry, and the Vs row then gets the storage unit and
		/// formatter matching its selection.
		/// </summary>
		void InitializeVsFieldDefinitionsOnLoad()
		{
			string selectedFieldVsID = (string)fdcVs.FieldDefinition.Value;
			string selectedFieldVaryingID = (string)fdcVarying.FieldDefinition.Value;
			ArrayList supportedVsVaryingLabels = m_worksheetElementEditorModel.RatingCurveEditorModel.RatingCurveSetupElementManager.SupportedVsVaryingLabels;
			ArrayList supportedVsVaryingIDs = m_worksheetElementEditorModel.RatingCurveEditorModel.RatingCurveSetupElementManager.SupportedVsVaryingIDs;
			ArrayList supportedVsVaryingUnits = m_worksheetElementEditorModel.RatingCurveEditorModel.SupportedVsVaryingUnits;
			ArrayList supportedVsVaryingNumericFormatters = m_worksheetElementEditorModel.RatingCurveEditorModel.SupportedVsVaryingNumericFormatters;
			ArrayList storageVsVaryingUnits = m_worksheetElementEditorModel.RatingCurveEditorModel.StorageVsVaryingUnits;

			// With a single supported variable there is no other choice, so a clash is left in
			// place.
			if ( supportedVsVaryingIDs.Count > 1 )
			{
				// The control value is looked up in the label list, and its position there indexes
				// the ID, unit and formatter lists, so those lists must be kept in the same order.
				if ( supportedVsVaryingLabels.Contains( selectedFieldVsID ) )
				{
					if (selectedFieldVsID.Equals(selectedFieldVaryingID))
					{
						int selectedIndex = supportedVsVaryingLabels.IndexOf( selectedFieldVsID );
						int newIndex;
						// Wraps to the first ID at the end of the list. With three IDs, Vs at
						// index 2 gives 3 > 2, so IDs[0] is used; Vs at index 0 gives IDs[1].
						if (selectedIndex +1 > supportedVsVaryingIDs.Count-1)
						{
							newIndex = (int)supportedVsVaryingIDs[0];
						}
						else
							newIndex = (int)supportedVsVaryingIDs[selectedIndex +1];
						// The chosen ID is written as a double into the Varying field of the setup
						// manager's current element.
						m_worksheetElementEditorModel.RatingCurveEditorModel.RatingCurveSetupElementManager.CurrentElement.FieldVaryingID = Convert.ToDouble(newIndex);
						// The Varying initializer reads both selections again and applies the
						// units for the new Varying variable.
						InitializeVaryingFieldDefinitionsOnLoad();
						fdcVarying.RefreshControls();
					}
				}
			}
			// The Vs selection must appear in the label list here, because IndexOf returns -1
			// otherwise and the ArrayList indexer throws ArgumentOutOfRangeException.
			SetVsFieldDefinitions( (Unit)(storageVsVaryingUnits[ supportedVsVaryingLabels.IndexOf( selectedFieldVsID ) ]), (NumericFormatter)(supportedVsVaryingNumericFormatters[ supportedVsVaryingLabels.IndexOf( selectedFieldVsID ) ]) );
		}

		/// <summary>
		/// Mirrors InitializeVsFieldDefinitionsOnLoad: when Varying takes the Vs variable, it is
		/// the Vs selection that moves to the next entry.
		/// </summary>
		void InitializeVaryingFieldDefinitionsOnLoad()
		{
			string selectedFieldVsID = (string)fdcVs.FieldDefinition.Value;
			string selectedFieldVaryingID = (string)fdcVarying.FieldDefinition.Value;
			ArrayList supportedVsVaryingLabels = m_worksheetElementEditorModel.RatingCurveEditorModel.RatingCurveSetupElementManager.SupportedVsVaryingLabels;
			ArrayList supportedVsVaryingIDs = m_worksheetElementEditorModel.RatingCurveEditorModel.RatingCurveSetupElementManager.SupportedVsVaryingIDs;
			ArrayList supportedVsVaryingUnits = m_worksheetElementEditorModel.RatingCurveEditorModel.SupportedVsVaryingUnits;
			ArrayList supportedVsVaryingNumericFormatters = m_worksheetElementEditorModel.RatingCurveEditorModel.SupportedVsVaryingNumericFormatters;
			ArrayList storageVsVaryingUnits = m_worksheetElementEditorModel.RatingCurveEditorModel.StorageVsVaryingUnits;

			if ( supportedVsVaryingIDs.Count > 1 )
			{
				if ( supportedVsVaryingLabels.Contains( selectedFieldVaryingID ) )
				{
					if (selectedFieldVaryingID.Equals(selectedFieldVsID))
					{
						int selectedIndex = supportedVsVaryingLabels.IndexOf( selectedFieldVaryingID );
						int newIndex;
						if (selectedIndex +1 > supportedVsVaryingIDs.Count-1)
						{
							newIndex = (int)supportedVsVaryingIDs[0];
						}
						else
							newIndex = (int)supportedVsVaryingIDs[selectedIndex +1];
						// The replacement is written into the Vs field, and the Vs row is then
						// resynced.
						m_worksheetElementEditorModel.RatingCurveEditorModel.RatingCurveSetupElementManager.CurrentElement.FieldVsID = Convert.ToDouble(newIndex);
						InitializeVsFieldDefinitionsOnLoad();
						fdcVs.RefreshControls();
					}
				}
			}
			// The same rule applies: the Varying selection must be in the label list, or the
			// indexer throws.
			SetVaryingFieldDefinitions( (Unit)(storageVsVaryingUnits[ supportedVsVaryingLabels.IndexOf( selectedFieldVaryingID ) ]), (NumericFormatter)(supportedVsVaryingNumericFormatters[ supportedVsVaryingLabels.IndexOf( selectedFieldVaryingID ) ]) );
		}


		/// <summary>
		/// Runs when the Vs selection changes.
		/// </summary>
		private void RatingCurveSetupForm_ValueSetVs(object sender, EventArgs e)
		{
			InitializeVsFieldDefinitionsOnLoad();
		}

		/// <summary>
		/// Runs when the Varying selection changes.
		/// </summary>
		private void RatingCurveSetupForm_ValueSetVarying(object sender, EventArgs e)
		{
			InitializeVaryingFieldDefinitionsOnLoad();
		}


		/// <summary>
		/// Each range must have minimum &lt; maximum and increment &gt; 0. The Varying range is
		/// checked only when the checkbox is ticked. The outcome is written to ValidInputs and the
		/// status bar, and the message names the first failing rule found.
		/// </summary>
		void ValidateRatingCurveInputs()
		{

			double vsMinimum = m_RatingCurveEditorModel.CurrentElement.MinimumVs;
			double vsMaximum = m_RatingCurveEditorModel.CurrentElement.MaximumVs;
			double vsIncrement = m_RatingCurveEditorModel.CurrentElement.IncrementVs;
			double varyingMinimum = m_RatingCurveEditorModel.CurrentElement.MinimumVarying;
			double varyingMaximum = m_RatingCurveEditorModel.CurrentElement.MaximumVarying;
			double varyingIncrement = m_RatingCurveEditorModel.CurrentElement.IncrementVarying;

			if ( this.checkBoxFamilyOfCurves.Checked )
			{
				// Example: Vs 0 to 10 step 1 with Varying 5 to 5 step 1 fails here. The error
				// chain then skips past the order and Vs equality tests and shows the
				// Varying-equal message.
				if ( vsMinimum < vsMaximum && vsIncrement > 0 && varyingMinimum < varyingMaximum && varyingIncrement > 0 )
				{
					// The icon comes from the graphic resource manager and is converted to a
					// bitmap for the status label.
					statusBarAdvPanelRatingCurveSetup.Image = ((Icon)GraphicResourceManager.Current["success"]).ToBitmap();
					statusBarAdvPanelRatingCurveSetup.Text = "Ready to Calculate Rating Curve";
					ValidInputs = true;
				}
				else 
				{
					statusBarAdvPanelRatingCurveSetup.Image = ((Icon)GraphicResourceManager.Current["error"]).ToBitmap();
					// This Vs order test has no else, so the Varying tests below can still replace
					// its message.
					if ( vsMinimum > vsMaximum )
						statusBarAdvPanelRatingCurveSetup.Text = TextManager.Current[ "fmVsMinimumMustBeLessThanTheVsMaximum" ];
					if ( varyingMinimum > varyingMaximum )
						statusBarAdvPanelRatingCurveSetup.Text = TextManager.Current[ "fmVaryingMinimumMustBeLessThanTheVaryingMaximum" ];
					else if ( vsMinimum == vsMaximum )
						statusBarAdvPanelRatingCurveSetup.Text = TextManager.Current[ "fmVsMinimumCantEqualVsMaximum" ];
					else if ( varyingMinimum == varyingMaximum )
						statusBarAdvPanelRatingCurveSetup.Text = TextManager.Current[ "fmVaryingMinimumCantEqualVaryingMaximum" ];
					else if ( vsIncrement <= 0 )
						statusBarAdvPanelRatingCurveSetup.Text = TextManager.Current[ "fmVsIncrementMustBeGreaterThanZero" ];
					else if ( varyingIncrement <= 0 )
						statusBarAdvPanelRatingCurveSetup.Text = TextManager.Current[ "fmVaryingIncrementMustBeGreaterThanZero" ];

					// With this false, OK leaves the dialog open.
					ValidInputs = false;
				}
				
			}
			else
			{
				// Without a family of curves, the values are read through the field definitions at
				// the model's current Position rather than from CurrentElement.
				double MaxVs = Convert.ToDouble( ((RatingCurveSetUpDynamicNumericFormatterFieldDefinition)
					m_RatingCurveEditorModel.FieldDefinitionNamed("MaximumVs")).GetValueAt(m_RatingCurveEditorModel.Position));
				double MinVs = Convert.ToDouble(((RatingCurveSetUpDynamicNumericFormatterFieldDefinition)
					m_RatingCurveEditorModel.FieldDefinitionNamed("MinimumVs")).GetValueAt(m_RatingCurveEditorModel.Position));
				double IncrementVs = Convert.ToDouble( ((RatingCurveSetUpDynamicNumericFormatterFieldDefinition)
					m_RatingCurveEditorModel.FieldDefinitionNamed("IncrementVs")).GetValueAt(m_RatingCurveEditorModel.Position));
				// Example: minimum 0, maximum 10, increment 0 fails only on the increment, so the
				// increment message is shown.
				if ( MinVs < MaxVs && IncrementVs > 0 )
				{
					statusBarAdvPanelRatingCurveSetup.Image = ((Icon)GraphicResourceManager.Current["success"]).ToBitmap();
					statusBarAdvPanelRatingCurveSetup.Text = "Ready to Calculate Rating Curve";
					ValidInputs = true;
				}
				else 
				{
					statusBarAdvPanelRatingCurveSetup.Image = ((Icon)GraphicResourceManager.Current["error"]).ToBitmap();
					if ( MinVs > MaxVs )
						statusBarAdvPanelRatingCurveSetup.Text = TextManager.Current[ "fmVsMinimumMustBeLessThanTheVsMaximum" ];
					else if ( MinVs == MaxVs )
						statusBarAdvPanelRatingCurveSetup.Text = TextManager.Current[ "fmVsMinimumCantEqualVsMaximum" ];
					else if ( IncrementVs <= 0 )
						statusBarAdvPanelRatingCurveSetup.Text = TextManager.Current[ "fmVsIncrementMustBeGreaterThanZero" ];
					ValidInputs = false;
				}
			}
		}
		#endregion

		/// <summary>
		/// Handles every range field, so the status bar follows each edit.
		/// </summary>
		private void RatingCurveSetupForm_ValueSet(object sender, EventArgs e)
		{
			ValidateRatingCurveInputs();
		}


		#region Methods
		/// <summary>
		/// Creates the graph window on first use, with the same form model, worksheet model, field
		/// values and tree node. It draws the lines, legend, axis labels, title and varying flag
		/// held by the rating curve model, so GenerateGraphLines must already have succeeded.
		/// </summary>
		void GenerateLinesAndGraph()
		{
			if ( m_RatingCurveForm == null )
				m_RatingCurveForm = new RatingCurveForm( m_formModel, m_worksheetElementEditorModel, m_FieldValues, ProjectExplorerTreeNodeModel );

			m_RatingCurveForm.DrawGraph( m_worksheetElementEditorModel.RatingCurveEditorModel.CurrentElement.Lines,
				m_worksheetElementEditorModel.RatingCurveEditorModel.CurrentElement.LegendArray, 
				m_worksheetElementEditorModel.RatingCurveEditorModel.CurrentElement.XLabel,  
				m_worksheetElementEditorModel.RatingCurveEditorModel.CurrentElement.YLabel, 
				m_worksheetElementEditorModel.RatingCurveEditorModel.CurrentElement.Title, 
				m_worksheetElementEditorModel.RatingCurveEditorModel.CurrentElement.IsVarying );

			// Setting the MDI parent before Show makes the graph open inside the parent window.
			m_RatingCurveForm.MdiParent = m_MdiParent;
			m_RatingCurveForm.Show();
		}
		#endregion


		#region Button Event Handling
		/// <summary>
		/// Because OK carries DialogResult.OK, the dialog closes unless this handler resets the
		/// result to None. It does so when the inputs are invalid or when line generation returns
		/// false.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			string currentFieldVsID = (string)fdcVs.FieldDefinition.Value;
			string currentFieldVaryingID = (string)fdcVarying.FieldDefinition.Value;
			ArrayList supportedVsVaryingLabels = m_worksheetElementEditorModel.RatingCurveEditorModel.RatingCurveSetupElementManager.SupportedVsVaryingLabels;
			ArrayList supportedVsVaryingIDs = m_worksheetElementEditorModel.RatingCurveEditorModel.RatingCurveSetupElementManager.SupportedVsVaryingIDs;
			ArrayList supportedVsVaryingUnits = m_worksheetElementEditorModel.RatingCurveEditorModel.SupportedVsVaryingUnits;
			ArrayList supportedVsVaryingNumericFormatters = m_worksheetElementEditorModel.RatingCurveEditorModel.SupportedVsVaryingNumericFormatters;
			ArrayList storageVsVaryingUnits = m_worksheetElementEditorModel.RatingCurveEditorModel.StorageVsVaryingUnits;
			// The Vs, Varying and Plot selections are passed as strings to GenerateGraphLines.
			string currentVsVariableID = (string)(fdcVs.FieldDefinition.Value);
			string currentVaryingVariableID = (string)(fdcVarying.FieldDefinition.Value);
			string currentPlotVariableID = (string)(fdcPlot.FieldDefinition.Value);
			// The wait cursor covers the calculation and is reset whichever branch runs.
			Cursor.Current = Cursors.WaitCursor;
			if ( ValidInputs )
			{
				ArrayList setupArrayList = new ArrayList();
				setupArrayList.Add( m_worksheetElementEditorModel.RatingCurveEditorModel.RatingCurveSetupElementManager.CurrentElement );
				// Replaces the element's setup collection with a one-item list holding the setup
				// manager's current element.
				m_worksheetElementEditorModel.CurrentElement.RatingCurveSetupCollection = setupArrayList;
				// The lines are generated from the element's friction method, the field values and
				// the three selected variables; the graph is drawn only if this returns true.
				if ( m_worksheetElementEditorModel.RatingCurveEditorModel.GenerateGraphLines( m_worksheetElementEditorModel.CurrentElement.SelectedFrictionMethod, m_FieldValues, currentVsVariableID, currentVaryingVariableID, currentPlotVariableID)  )
					GenerateLinesAndGraph();
				else
					this.DialogResult = DialogResult.None;
			}
			else
			{
				this.DialogResult = DialogResult.None;
			}
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Opens help topic 25170 in the TopicOnly window type.
		/// </summary>
		private void OpenHelp()
		{
			HelpDocument.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly, 25170);
		}

		private void buttonHelp_Click(object sender, System.EventArgs e)
		{
			OpenHelp();
		}

		private void RatingCurveSetupForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Only F1 opens help; other keys are ignored.
			if (e.KeyCode== System.Windows.Forms.Keys.F1) 
				OpenHelp();
		}
		#endregion


		private void RatingCurveSetupForm_Load(object sender, System.EventArgs e)
		{
			// Setting Checked raises CheckedChanged only when the value actually changes. In that
			// case the handler enables the Varying row, writes the flag back and revalidates.
			checkBoxFamilyOfCurves.Checked = m_worksheetElementEditorModel.RatingCurveEditorModel.RatingCurveSetupElementManager.CurrentElement.FamilyOfCurves;
		}

		private void cbVs_DropDown(object sender, EventArgs e)
		{
			// Widens the drop-down to fit its widest item, measured in the combo box's font. The
			// active input control must be a ComboBox of strings, or the casts throw.
			ComboBox cbVs = (ComboBox)fdcVs.ActiveInputControl;

			int maxWidth = 0;
			Graphics g = cbVs.CreateGraphics();
			for ( int count = 0; count < cbVs.Items.Count; count++ )
			{
				SizeF textSize = g.MeasureString( (string)cbVs.Items[ count ], cbVs.Font );
				// Widths are truncated to int. Example: a widest item of 143.6 gives 143, and with
				// 12 items over a MaxDropDownItems of 8 the width becomes 153.
				if ( maxWidth < textSize.Width )
					maxWidth = (int)textSize.Width;
			}
			// Check if there is a scrollbar so that DropDownWidth will be adjusted accordingly.
			if ( cbVs.MaxDropDownItems < cbVs.Items.Count )
				cbVs.DropDownWidth = maxWidth + 10; // 10 pix for scrollbar width
			else
				cbVs.DropDownWidth = maxWidth;
		}

		private void cbVarying_DropDown(object sender, EventArgs e)
		{
			// Same sizing as cbVs_DropDown, applied to the Varying list.
			ComboBox cbVarying = (ComboBox)fdcVarying.ActiveInputControl;

			int maxWidth = 0;
			Graphics g = cbVarying.CreateGraphics();
			for ( int count = 0; count < cbVarying.Items.Count; count++ )
			{
				SizeF textSize = g.MeasureString( (string)cbVarying.Items[ count ], cbVarying.Font );
				if ( maxWidth < textSize.Width )
					maxWidth = (int)textSize.Width;
			}

			// Check if there is a scrollbar so that DropDownWidth will be adjusted accordingly.
			if ( cbVarying.MaxDropDownItems < cbVarying.Items.Count )
				cbVarying.DropDownWidth = maxWidth + 10; // 10 pix for scrollbar width
			else
				cbVarying.DropDownWidth = maxWidth;
		}

		private void cbPlot_DropDown(object sender, EventArgs e)
		{
			// Same sizing as cbVs_DropDown, applied to the Plot list.
			ComboBox cbPlot = (ComboBox)fdcPlot.ActiveInputControl;

			int maxWidth = 0;
			Graphics g = cbPlot.CreateGraphics();
			for ( int count = 0; count < cbPlot.Items.Count; count++ )
			{
				SizeF textSize = g.MeasureString( (string)cbPlot.Items[ count ], cbPlot.Font );
				if ( maxWidth < textSize.Width )
					maxWidth = (int)textSize.Width;
			}

			// Check if there is a scrollbar so that DropDownWidth will be adjusted accordingly.
			if ( cbPlot.MaxDropDownItems < cbPlot.Items.Count )
				cbPlot.DropDownWidth = maxWidth + 10; // 10 pix for scrollbar width
			else
				cbPlot.DropDownWidth = maxWidth;
		}
	}
}
