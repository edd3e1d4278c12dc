/*
 * Shows a welcome window with buttons that create or open a project, start the tutorials or show a
 * help topic, and a check box whose state is stored in the global user options when settings are
 * saved. Project actions go through the parent form passed to the constructor; the window is
 * closed before or after that parent acts, depending on the button. The build label and check box
 * are filled from the form model after the designer layout runs, so they replace the designer
 * defaults. When closed as a modeless form, the window disposes itself later through a message
 * posted to its own loop.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Domain;


namespace Syrofen.Framework.Windows.Forms.Forms
{
	public class WelcomeForm : SyrofenForm
	{
		#region Windows Form Designer generated code
		private delegate void DisposeDelegate();

		public WelcomeForm() : base()
		{
			InitializeComponent();
		}
		
		/// <summary>
		/// The help button can be wired only after InitializeComponent has created it; the check
		/// box's designer default of checked is replaced here by the stored option.
		/// </summary>
		public WelcomeForm(WelcomeFormModel aFormModel, IParentForm parentForm) : base(aFormModel)
		{
			m_ParentForm = parentForm;
			InitializeComponent();
			InitializeHelpEx(buttonHelp, GetHelpID());

			labelBuildInformation.Text = FormModel.ApplicationDescription.BuildDescription;
			checkBoxShowAtStartup.Checked = FormModel.LazyGlobalUserOptions.WelcomePage;
		}

		/// <summary>
		/// Writes the check box back before the base class saves, so the option it sets is
		/// included.
		/// </summary>
		protected override void SaveSettings()
		{
			FormModel.LazyGlobalUserOptions.WelcomePage = checkBoxShowAtStartup.Checked;
			base.SaveSettings ();
		}
	
	
			
		// Required designer variable.
		private System.Windows.Forms.Button buttonCreateNewProject;
		private System.Windows.Forms.Button buttonOpenExistingProject;
		private System.Windows.Forms.CheckBox checkBoxShowAtStartup;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.Label labelBuildInformation;
		protected System.Windows.Forms.Button buttonTutorials;
		public System.Windows.Forms.PictureBox pictureBoxBanner;
		private IParentForm m_ParentForm;
		protected System.Windows.Forms.Button buttonLearnRibbonInterface;

		private void InitializeComponent() 
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WelcomeForm));
			this.checkBoxShowAtStartup = new System.Windows.Forms.CheckBox();
			this.buttonClose = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.labelBuildInformation = new System.Windows.Forms.Label();
			this.buttonTutorials = new System.Windows.Forms.Button();
			this.buttonCreateNewProject = new System.Windows.Forms.Button();
			this.buttonOpenExistingProject = new System.Windows.Forms.Button();
			this.pictureBoxBanner = new System.Windows.Forms.PictureBox();
			this.buttonLearnRibbonInterface = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxBanner)).BeginInit();
			this.SuspendLayout();
			// 
			// checkBoxShowAtStartup
			// 
			resources.ApplyResources(this.checkBoxShowAtStartup, "checkBoxShowAtStartup");
			this.checkBoxShowAtStartup.Checked = true;
			this.checkBoxShowAtStartup.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxShowAtStartup.Name = "checkBoxShowAtStartup";
			this.helpProviderSyrofenForm.SetShowHelp(this.checkBoxShowAtStartup, ((bool)(resources.GetObject("checkBoxShowAtStartup.ShowHelp"))));
			// 
			// buttonClose
			// 
			resources.ApplyResources(this.buttonClose, "buttonClose");
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonClose.Name = "buttonClose";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonClose, ((bool)(resources.GetObject("buttonClose.ShowHelp"))));
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
			// 
			// labelBuildInformation
			// 
			resources.ApplyResources(this.labelBuildInformation, "labelBuildInformation");
			this.labelBuildInformation.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelBuildInformation.Name = "labelBuildInformation";
			this.helpProviderSyrofenForm.SetShowHelp(this.labelBuildInformation, ((bool)(resources.GetObject("labelBuildInformation.ShowHelp"))));
			// 
			// buttonTutorials
			// 
			resources.ApplyResources(this.buttonTutorials, "buttonTutorials");
			this.buttonTutorials.Name = "buttonTutorials";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonTutorials, ((bool)(resources.GetObject("buttonTutorials.ShowHelp"))));
			this.buttonTutorials.Click += new System.EventHandler(this.buttonTutorials_Click);
			// 
			// buttonCreateNewProject
			// 
			resources.ApplyResources(this.buttonCreateNewProject, "buttonCreateNewProject");
			this.buttonCreateNewProject.Name = "buttonCreateNewProject";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonCreateNewProject, ((bool)(resources.GetObject("buttonCreateNewProject.ShowHelp"))));
			this.buttonCreateNewProject.Click += new System.EventHandler(this.buttonCreateNewProject_Click);
			// 
			// buttonOpenExistingProject
			// 
			resources.ApplyResources(this.buttonOpenExistingProject, "buttonOpenExistingProject");
			this.buttonOpenExistingProject.Name = "buttonOpenExistingProject";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonOpenExistingProject, ((bool)(resources.GetObject("buttonOpenExistingProject.ShowHelp"))));
			this.buttonOpenExistingProject.Click += new System.EventHandler(this.buttonOpenExistingProject_Click);
			// 
			// pictureBoxBanner
			// 
			resources.ApplyResources(this.pictureBoxBanner, "pictureBoxBanner");
			this.pictureBoxBanner.Name = "pictureBoxBanner";
			this.helpProviderSyrofenForm.SetShowHelp(this.pictureBoxBanner, ((bool)(resources.GetObject("pictureBoxBanner.ShowHelp"))));
			this.pictureBoxBanner.TabStop = false;
			// 
			// buttonLearnRibbonInterface
			// 
			resources.ApplyResources(this.buttonLearnRibbonInterface, "buttonLearnRibbonInterface");
			this.buttonLearnRibbonInterface.Name = "buttonLearnRibbonInterface";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonLearnRibbonInterface, ((bool)(resources.GetObject("buttonLearnRibbonInterface.ShowHelp"))));
			this.buttonLearnRibbonInterface.Click += new System.EventHandler(this.buttonLearnRibbonInterface_Click);
			// 
			// WelcomeForm
			// 
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.buttonClose;
			this.Controls.Add(this.buttonLearnRibbonInterface);
			this.Controls.Add(this.buttonTutorials);
			this.Controls.Add(this.buttonOpenExistingProject);
			this.Controls.Add(this.buttonCreateNewProject);
			this.Controls.Add(this.pictureBoxBanner);
			this.Controls.Add(this.labelBuildInformation);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.checkBoxShowAtStartup);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WelcomeForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Closed += new System.EventHandler(this.WelcomeForm_Closed);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxBanner)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		protected virtual string GetHelpID()
		{
			// The invariant culture keeps the ID text the same under every locale.
			return WelcomeFormModel.WelcomeHelpID.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		void buttonLearnRibbonInterface_Click(object sender, System.EventArgs e)
		{
			HtmlHelp.ShowHelp(buttonLearnRibbonInterface, HtmlHelp.HelpWindowType.TopicOnly, "81300");
		}

		protected virtual void buttonCreateNewProject_Click(object sender, System.EventArgs e)
		{
			// The button is disabled and the form closed before FileNew runs, so the button can't
			// be clicked again while the new project is being set up; the wait cursor covers only
			// FileNew.
			ButtonCreateNewProject.Enabled = false;
			this.Close();
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
			SyrofenParentForm.FileNew();
			System.Windows.Forms.Cursor.Current = Cursors.Default;
		}

		protected virtual void buttonOpenExistingProject_Click(object sender, System.EventArgs e)
		{
			// The project is compared by reference before and after the ProjectWise open; only a
			// changed project closes the form and skips the local dialog, so a cancelled open
			// still falls through to the local prompt.
			if (SyrofenParentForm.IsProjectWiseAvailable() && Syrofen.ProjectWiseFacade.ProjectWiseManager.ShouldShowProjectWisePrompt(false))
			{
				WelcomeFormModel lFormModel = WelcomeFormModel;
				IProject lTempProject = lFormModel.CurrentProject;
				SyrofenParentForm.ProjectWiseOpen(lFormModel.ApplicationDescription.MultiExtensionOpenFileFilter);
				if (lTempProject != lFormModel.CurrentProject)
				{
					this.Close();
					return;
				}
			}
            
			if (Syrofen.ProjectWiseFacade.ProjectWiseManager.ShouldShowLocalPrompt())
			{
				System.Windows.Forms.OpenFileDialog lFileDialog = SyrofenParentForm.NewOpenFileDialog();
				
				// The form is closed only on OK, and before FileOpen is called; a cancelled dialog
				// leaves it open.
				if (lFileDialog.ShowDialog(this) == DialogResult.OK)
				{
					this.Close();
					SyrofenParentForm.FileOpen(lFileDialog.FileName);
				}
			}
		}

		protected virtual void buttonTutorials_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Any start failure is only traced, with the lesson path appended, and the form
				// closes either way.
				System.Diagnostics.Process.Start(FormModel.ApplicationDescription.LessonFile);
			}
			catch (Exception lException)
			{
				Syrofen.Support.Library.TraceLibrary.WriteLine( Syrofen.Support.Library.HmTraceLevel.Release, lException.ToString() + ": " + FormModel.ApplicationDescription.LessonFile );
			}
			this.Close();
		}

		// Derived Functions
		protected override void LockDownForm(bool aenabled)
		{
			// Locking disables the whole form rather than single controls.
			Enabled = aenabled;
		}

		/// <summary>
		/// The form has no data bindings or model events, so these overrides are left empty.
		/// </summary>
		protected override void InitializeBindings()
		{}

		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{}

		protected override void InitializeEvents()
		{}

		protected override void DisposeEvents()
		{}

		protected override void InitializeText()
		{
			// Text is looked up by each control's Name, so renaming a control changes its text
			// key.
			buttonTutorials.Text = TextManager.Current[buttonTutorials.Name];
			buttonCreateNewProject.Text = TextManager.Current[buttonCreateNewProject.Name];
			buttonOpenExistingProject.Text = TextManager.Current[buttonOpenExistingProject.Name];

			buttonLearnRibbonInterface.Text = TextManager.Current[buttonLearnRibbonInterface.Name];
			
			Text = TextManager.Current["welcomeText"];

		}

		protected override void InitializeVisually()
		{
			// For an application named "Tool" the key becomes "toolwelcomebanner".
			string lResourceName = FormModel.ApplicationDescription.Name.ToLowerInvariant();
			lResourceName += "welcomebanner";
			pictureBoxBanner.Image = (Bitmap)GraphicResourceManager.Current[lResourceName, System.Reflection.Assembly.GetAssembly(typeof(GraphicResourceManager))];
		}


        /// <summary>
        /// These accessors let derived forms reach the project and tutorial buttons.
        /// </summary>
        protected System.Windows.Forms.Button ButtonCreateNewProject
        {
            get { return buttonCreateNewProject; }
        }

        protected System.Windows.Forms.Button ButtonOpenExistingProject
        {
            get { return buttonOpenExistingProject; }
        }

        protected System.Windows.Forms.Button ButtonTutorials
        {
            get { return buttonTutorials; }
        }

		private void WelcomeForm_Closed(object sender, EventArgs e)
		{
			// Dispose is posted to the message loop rather than called here, so the form is
			// disposed only after the Closed handler and the rest of the close sequence have
			// returned. A form shown with ShowDialog is left to its caller: under Mono the posted
			// Dispose runs while the button that closed it still works (FileNew pumps messages),
			// and a form disposed inside its own modal loop never ends that loop, which keeps
			// the main window disabled.
			if (!Modal)
				BeginInvoke( new DisposeDelegate(Dispose) );
		}

		/// <summary>
		/// Close is called explicitly because the DialogResult on this button closes the form only
		/// when it is shown modally.
		/// </summary>
		private void buttonClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		private IParentForm SyrofenParentForm
		{
			get { return m_ParentForm; }
		}

		private WelcomeFormModel WelcomeFormModel
		{
			get { return (WelcomeFormModel)(object)FormModel; }
		}
	}
}
