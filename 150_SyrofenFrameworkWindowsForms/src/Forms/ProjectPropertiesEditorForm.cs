/*
 * A fixed-size dialog for editing project properties. Five field controls are bound by name to
 * field definitions from the project's editor model, a read-only box shows the project filename,
 * and four buttons ask the form model to open folders. The constructor builds the controls, begins
 * an edit on the editor model and fills in the filename. OK and Cancel forward to FormModel.Ok and
 * FormModel.Cancel, and closing the form calls FormModel.End. The editor model and folder actions
 * are reached by casting FormModel to ProjectPropertiesFormModel.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Forms
{
	public class ProjectPropertiesEditorForm : SyrofenForm
	{
	    FieldDefinitionControl fieldDefinitionControlTitle;
		FieldDefinitionControl fieldDefinitionControlEngineer;
		FieldDefinitionControl fieldDefinitionControlCompany;
		FieldDefinitionControl fieldDefinitionControlDate;
		Button buttonOk;
		Button buttonCancel;
		Button buttonHelp;
		NotesFieldDefinitionControl fieldDefinitionControlNotes;
		Label labelFilename;
		TextBox textBoxFilename;
		private GroupBox groupBox1;
		private Button buttonOpenFileLocation;
		private Button buttonOpenWorkingFolder;
		private Button buttonOpenProgramDataFolder;
		private Button buttonOpenUserSettingsFolder;

	    /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ProjectPropertiesEditorForm( ProjectPropertiesFormModel aformmodel, string projectFilename, string helpID ) : base( aformmodel )
		{
		    // This must run first, because textBoxFilename and buttonHelp are only created here;
		    // the later lines would otherwise dereference null fields.
		    InitializeComponent();
		    // The edit session is opened here, after the controls exist; SyrofenForm_Closed ends
		    // it, and OK or Cancel decides whether the edits are kept.
		    ProjectPropertiesEditorModel.BeginEdit();

			textBoxFilename.Text = projectFilename;

		    // Wires buttonHelp to the caller's helpID, so each dialog instance can point at its
		    // own help topic.
		    InitializeHelpEx( buttonHelp, helpID );
		}

	    /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( components != null ) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectPropertiesEditorForm));
			this.fieldDefinitionControlTitle = new FieldDefinitionControl();
			this.fieldDefinitionControlEngineer = new FieldDefinitionControl();
			this.fieldDefinitionControlCompany = new FieldDefinitionControl();
			this.fieldDefinitionControlDate = new FieldDefinitionControl();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.fieldDefinitionControlNotes = new NotesFieldDefinitionControl();
			this.labelFilename = new System.Windows.Forms.Label();
			this.textBoxFilename = new System.Windows.Forms.TextBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.buttonOpenFileLocation = new System.Windows.Forms.Button();
			this.buttonOpenWorkingFolder = new System.Windows.Forms.Button();
			this.buttonOpenProgramDataFolder = new System.Windows.Forms.Button();
			this.buttonOpenUserSettingsFolder = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// fieldDefinitionControlTitle
			// 
			this.fieldDefinitionControlTitle.BackColor = System.Drawing.SystemColors.Control;
			this.fieldDefinitionControlTitle.ControlWidthPercent = 73;
			this.fieldDefinitionControlTitle.ExpandInputControlOverUnitLabel = true;
			this.fieldDefinitionControlTitle.FieldDefinition = null;
			this.fieldDefinitionControlTitle.FieldDefinitionName = null;
			this.fieldDefinitionControlTitle.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlTitle.LabelWidthPercent = 27;
            resources.ApplyResources(this.fieldDefinitionControlTitle, "fieldDefinitionControlTitle");
			this.fieldDefinitionControlTitle.ManualSizing = true;
			this.fieldDefinitionControlTitle.Name = "fieldDefinitionControlTitle";
			this.fieldDefinitionControlTitle.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlTitle, ((bool)(resources.GetObject("fieldDefinitionControlTitle.ShowHelp"))));
			this.fieldDefinitionControlTitle.SupportsTooltips = false;
			this.fieldDefinitionControlTitle.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlTitle.UseDropdownButton = false;
			this.fieldDefinitionControlTitle.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlEngineer
			// 
			this.fieldDefinitionControlEngineer.BackColor = System.Drawing.SystemColors.Control;
			this.fieldDefinitionControlEngineer.ControlWidthPercent = 73;
			this.fieldDefinitionControlEngineer.ExpandInputControlOverUnitLabel = true;
			this.fieldDefinitionControlEngineer.FieldDefinition = null;
			this.fieldDefinitionControlEngineer.FieldDefinitionName = null;
			this.fieldDefinitionControlEngineer.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlEngineer.LabelWidthPercent = 27;
            resources.ApplyResources(this.fieldDefinitionControlEngineer, "fieldDefinitionControlEngineer");
			this.fieldDefinitionControlEngineer.ManualSizing = true;
			this.fieldDefinitionControlEngineer.Name = "fieldDefinitionControlEngineer";
			this.fieldDefinitionControlEngineer.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlEngineer, ((bool)(resources.GetObject("fieldDefinitionControlEngineer.ShowHelp"))));
			this.fieldDefinitionControlEngineer.SupportsTooltips = false;
			this.fieldDefinitionControlEngineer.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlEngineer.UseDropdownButton = false;
			this.fieldDefinitionControlEngineer.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlCompany
			// 
			this.fieldDefinitionControlCompany.BackColor = System.Drawing.SystemColors.Control;
			this.fieldDefinitionControlCompany.ControlWidthPercent = 73;
			this.fieldDefinitionControlCompany.ExpandInputControlOverUnitLabel = true;
			this.fieldDefinitionControlCompany.FieldDefinition = null;
			this.fieldDefinitionControlCompany.FieldDefinitionName = null;
			this.fieldDefinitionControlCompany.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlCompany.LabelWidthPercent = 27;
            resources.ApplyResources(this.fieldDefinitionControlCompany, "fieldDefinitionControlCompany");
			this.fieldDefinitionControlCompany.ManualSizing = true;
			this.fieldDefinitionControlCompany.Name = "fieldDefinitionControlCompany";
			this.fieldDefinitionControlCompany.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlCompany, ((bool)(resources.GetObject("fieldDefinitionControlCompany.ShowHelp"))));
			this.fieldDefinitionControlCompany.SupportsTooltips = false;
			this.fieldDefinitionControlCompany.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlCompany.UseDropdownButton = false;
			this.fieldDefinitionControlCompany.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlDate
			// 
			this.fieldDefinitionControlDate.BackColor = System.Drawing.SystemColors.Control;
			this.fieldDefinitionControlDate.FieldDefinition = null;
			this.fieldDefinitionControlDate.FieldDefinitionName = null;
			this.fieldDefinitionControlDate.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlDate, "fieldDefinitionControlDate");
			this.fieldDefinitionControlDate.Name = "fieldDefinitionControlDate";
			this.fieldDefinitionControlDate.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlDate, ((bool)(resources.GetObject("fieldDefinitionControlDate.ShowHelp"))));
			this.fieldDefinitionControlDate.SupportsTooltips = false;
			this.fieldDefinitionControlDate.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlDate.UseDropdownButton = false;
			this.fieldDefinitionControlDate.UseExtraEditButton2 = false;
			// 
			// buttonOk
			// 
            resources.ApplyResources(this.buttonOk, "buttonOk");
			this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOk.Name = "buttonOk";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonOk, ((bool)(resources.GetObject("buttonOk.ShowHelp"))));
			// 
			// buttonCancel
			// 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
			// 
			// buttonHelp
			// 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
			// 
			// fieldDefinitionControlNotes
			// 
			this.fieldDefinitionControlNotes.FieldDefinition = null;
            resources.ApplyResources(this.fieldDefinitionControlNotes, "fieldDefinitionControlNotes");
			this.fieldDefinitionControlNotes.Name = "fieldDefinitionControlNotes";
			this.fieldDefinitionControlNotes.NotesLabel = "<label>";
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlNotes, ((bool)(resources.GetObject("fieldDefinitionControlNotes.ShowHelp"))));
			// 
			// labelFilename
			// 
            resources.ApplyResources(this.labelFilename, "labelFilename");
			this.labelFilename.Name = "labelFilename";
			this.helpProviderSyrofenForm.SetShowHelp(this.labelFilename, ((bool)(resources.GetObject("labelFilename.ShowHelp"))));
			// 
			// textBoxFilename
			// 
            resources.ApplyResources(this.textBoxFilename, "textBoxFilename");
			this.textBoxFilename.Name = "textBoxFilename";
			this.textBoxFilename.ReadOnly = true;
			this.helpProviderSyrofenForm.SetShowHelp(this.textBoxFilename, ((bool)(resources.GetObject("textBoxFilename.ShowHelp"))));
			// 
			// groupBox1
			// 
            resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.helpProviderSyrofenForm.SetShowHelp(this.groupBox1, ((bool)(resources.GetObject("groupBox1.ShowHelp"))));
			this.groupBox1.TabStop = false;
			// 
			// buttonOpenFileLocation
			// 
            resources.ApplyResources(this.buttonOpenFileLocation, "buttonOpenFileLocation");
			this.buttonOpenFileLocation.Name = "buttonOpenFileLocation";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonOpenFileLocation, ((bool)(resources.GetObject("buttonOpenFileLocation.ShowHelp"))));
			this.buttonOpenFileLocation.Click += new System.EventHandler(this.buttonOpenFileLocation_Click);
			// 
			// buttonOpenWorkingFolder
			// 
            resources.ApplyResources(this.buttonOpenWorkingFolder, "buttonOpenWorkingFolder");
			this.buttonOpenWorkingFolder.Name = "buttonOpenWorkingFolder";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonOpenWorkingFolder, ((bool)(resources.GetObject("buttonOpenWorkingFolder.ShowHelp"))));
			this.buttonOpenWorkingFolder.Click += new System.EventHandler(this.buttonOpenWorkingFolder_Click);
			// 
			// buttonOpenProgramDataFolder
			// 
            resources.ApplyResources(this.buttonOpenProgramDataFolder, "buttonOpenProgramDataFolder");
			this.buttonOpenProgramDataFolder.Name = "buttonOpenProgramDataFolder";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonOpenProgramDataFolder, ((bool)(resources.GetObject("buttonOpenProgramDataFolder.ShowHelp"))));
			this.buttonOpenProgramDataFolder.Click += new System.EventHandler(this.buttonOpenProgramDataFolder_Click);
			// 
			// buttonOpenUserSettingsFolder
			// 
            resources.ApplyResources(this.buttonOpenUserSettingsFolder, "buttonOpenUserSettingsFolder");
			this.buttonOpenUserSettingsFolder.Name = "buttonOpenUserSettingsFolder";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonOpenUserSettingsFolder, ((bool)(resources.GetObject("buttonOpenUserSettingsFolder.ShowHelp"))));
			this.buttonOpenUserSettingsFolder.Click += new System.EventHandler(this.buttonOpenUserSettingsFolder_Click);
			// 
			// ProjectPropertiesEditorForm
			// 
			this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.buttonOpenUserSettingsFolder);
			this.Controls.Add(this.buttonOpenProgramDataFolder);
			this.Controls.Add(this.buttonOpenWorkingFolder);
			this.Controls.Add(this.buttonOpenFileLocation);
			this.Controls.Add(this.textBoxFilename);
			this.Controls.Add(this.labelFilename);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.fieldDefinitionControlDate);
			this.Controls.Add(this.fieldDefinitionControlCompany);
			this.Controls.Add(this.fieldDefinitionControlEngineer);
			this.Controls.Add(this.fieldDefinitionControlTitle);
			this.Controls.Add(this.fieldDefinitionControlNotes);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.FormHelpButton = this.buttonHelp;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProjectPropertiesEditorForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion


		protected override void InitializeEvents()
		{
			// These handlers are added here rather than in InitializeComponent. The buttons also
			// carry DialogResult OK and Cancel, so a click calls the model and then lets a modal
			// dialog close. Enter and Escape reach them through AcceptButton and CancelButton.
			buttonOk.Click += new EventHandler(buttonOk_Click);
			buttonCancel.Click += new EventHandler(buttonCancel_Click);	
		}


		protected override void DisposeEvents()
		{
		}

	    protected override void SyrofenForm_Closed(object sender, EventArgs e)
		{
			// End runs on every close, including a close from the title bar, which calls neither
			// Ok nor Cancel.
			FormModel.End();
			base.SyrofenForm_Closed (sender, e);
		}

		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			// Each of the five bound controls re-reads its value from its field definition.
			fieldDefinitionControlTitle.RefreshControls();
			fieldDefinitionControlNotes.RefreshControls();
			fieldDefinitionControlEngineer.RefreshControls();
			fieldDefinitionControlDate.RefreshControls();
			fieldDefinitionControlCompany.RefreshControls();
		}

		protected override void InitializeBindings()
		{
			// Each name must match a field definition known to the editor model, or that control
			// gets whatever the lookup returns for an unknown name.
			fieldDefinitionControlCompany.FieldDefinition = ProjectPropertiesEditorModel.BindingFieldDefinitionNamed( "Company" );
			fieldDefinitionControlDate.FieldDefinition = ProjectPropertiesEditorModel.BindingFieldDefinitionNamed( "Date" );
			fieldDefinitionControlEngineer.FieldDefinition = ProjectPropertiesEditorModel.BindingFieldDefinitionNamed("Engineer");
			fieldDefinitionControlNotes.FieldDefinition = ProjectPropertiesEditorModel.BindingFieldDefinitionNamed( "Notes" );
			fieldDefinitionControlTitle.FieldDefinition = ProjectPropertiesEditorModel.BindingFieldDefinitionNamed("Title");
		}


		protected override void InitializeText()
		{
			// The label uses a fixed key. The buttons and the window title are looked up by their
			// control Name, so renaming a control changes its text key.
			labelFilename.Text = TextManager.Current[ "hfwf.FileNameLabel" ];

			buttonOk.Text = TextManager.Current[buttonOk.Name];
			buttonCancel.Text = TextManager.Current[buttonCancel.Name];
			buttonHelp.Text = TextManager.Current[buttonHelp.Name];

			Text = TextManager.Current[Name];

			buttonOpenFileLocation.Text = TextManager.Current["OpenFileLocation"];
			buttonOpenWorkingFolder.Text = TextManager.Current["OpenWorkingFolder"];
			buttonOpenProgramDataFolder.Text = TextManager.Current["OpenProgramDataLocation"];
			buttonOpenUserSettingsFolder.Text = TextManager.Current["OpenUserSettingsLocation"];
		}

		protected override void InitializeVisually()
		{
			// ToBitmap is called once per button, so each button holds its own bitmap copy of the
			// same icon.
			this.buttonOpenFileLocation.Image = ((Icon)GraphicResourceManager.Current["folderopen"]).ToBitmap();
			this.buttonOpenWorkingFolder.Image = ((Icon)GraphicResourceManager.Current["folderopen"]).ToBitmap();
			this.buttonOpenProgramDataFolder.Image = ((Icon)GraphicResourceManager.Current["folderopen"]).ToBitmap();
			this.buttonOpenUserSettingsFolder.Image = ((Icon)GraphicResourceManager.Current["folderopen"]).ToBitmap();
		}
		#region Event Handlers

		private void buttonOk_Click( object sender, EventArgs e )
		{
			FormModel.Ok();
		}

		private void buttonCancel_Click( object sender, EventArgs e )
		{
			FormModel.Cancel();
		}
		#endregion

		// Convienience accessor for the ProjectPropertiesEditorModel.
		private Framework.EditorModel.ProjectPropertiesEditorModel ProjectPropertiesEditorModel
		{
			// Throws InvalidCastException if FormModel is not a ProjectPropertiesFormModel.
			get { return ((ProjectPropertiesFormModel)FormModel).ProjectPropertiesEditorModel; }
		}


		/// <summary>
		/// The four folder buttons only forward to the form model, which decides what path to open.
		/// </summary>
		private void buttonOpenFileLocation_Click( object sender, EventArgs e )
		{
			((ProjectPropertiesFormModel)FormModel).OpenFileLocation();
		}

		private void buttonOpenWorkingFolder_Click( object sender, EventArgs e )
		{
			((ProjectPropertiesFormModel)FormModel).OpenWorkingFolder();
		}

		private void buttonOpenProgramDataFolder_Click( object sender, EventArgs e )
		{
			((ProjectPropertiesFormModel)FormModel).OpenProgramDataFolder();
		}

		private void buttonOpenUserSettingsFolder_Click( object sender, EventArgs e )
		{
			((ProjectPropertiesFormModel)FormModel).OpenUserSettingsFolder();
		}
	}
}
