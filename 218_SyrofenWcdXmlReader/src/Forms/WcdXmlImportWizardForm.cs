/*
 * A modal dialog shows two file names taken from its WcdXmlImportWizardFormModel: the database
 * file and the presentation settings file. On load it fills both read-only text boxes from the
 * model. If the presentation settings file is missing, it shows a note and a Refresh button so the
 * user can check again. Pressing OK while the file is still missing asks the user to confirm
 * before the dialog closes with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.WcdXmlReader.Application;
using Syrofen.Mapping.Support;
using Syrofen.Support.Storage;

namespace Syrofen.WcdXmlReader.Forms
{
	/// <summary>
	/// WCD XML Import Wizard dialog.
	/// </summary>
	public class WcdXmlImportWizardForm : SyrofenForm
	{
		#region Fields

		private Button buttonOK;
		private Button buttonCancel;
		private Button buttonHelp;
		private Button buttonRefresh;
		private Label labelNoteUpgrade;
		private Label labelHeading;
		private Label labelMdbFilename;
		private Label labelPresentationSettings;
		private Label labelNotePresentationSettings;
		private TextBox textBoxMdbFilename;
		private TextBox textBoxPresentationSettingsFilename;
		private GroupBox groupBoxDivider;
		private System.Windows.Forms.PictureBox pictureBoxSplash;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private Container components = null;

		#endregion

		#region Constructors

		/// <summary>
		/// Default constructor required by some Visual Studio designers.
		/// </summary>
		public WcdXmlImportWizardForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Passes the model to the base form, and every update method and handler later casts
		/// base.FormModel back to WcdXmlImportWizardFormModel.
		/// </summary>
		public WcdXmlImportWizardForm(WcdXmlImportWizardFormModel formModel)
			: base(formModel)
		{
			InitializeComponent();

			// Help and focus
			InitializeHelpEx(buttonHelp, "9031");

			// Set after InitializeComponent, so the model's image replaces any image applied from
			// resources.
			pictureBoxSplash.Image = formModel.SplashImage;
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Owned components are released only on an explicit Dispose, but the base always gets
			// the call.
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
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WcdXmlImportWizardForm));
			this.pictureBoxSplash = new System.Windows.Forms.PictureBox();
			this.labelHeading = new System.Windows.Forms.Label();
			this.labelMdbFilename = new System.Windows.Forms.Label();
			this.labelPresentationSettings = new System.Windows.Forms.Label();
			this.textBoxPresentationSettingsFilename = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.groupBoxDivider = new System.Windows.Forms.GroupBox();
			this.buttonRefresh = new System.Windows.Forms.Button();
			this.labelNoteUpgrade = new System.Windows.Forms.Label();
			this.labelNotePresentationSettings = new System.Windows.Forms.Label();
			this.textBoxMdbFilename = new System.Windows.Forms.TextBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxSplash)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBoxSplash
			// 
			resources.ApplyResources(this.pictureBoxSplash, "pictureBoxSplash");
			this.pictureBoxSplash.Name = "pictureBoxSplash";
			this.helpProviderSyrofenForm.SetShowHelp(this.pictureBoxSplash, ((bool)(resources.GetObject("pictureBoxSplash.ShowHelp"))));
			this.pictureBoxSplash.TabStop = false;
			// 
			// labelHeading
			// 
			resources.ApplyResources(this.labelHeading, "labelHeading");
			this.labelHeading.Name = "labelHeading";
			this.helpProviderSyrofenForm.SetShowHelp(this.labelHeading, ((bool)(resources.GetObject("labelHeading.ShowHelp"))));
			// 
			// labelMdbFilename
			// 
			resources.ApplyResources(this.labelMdbFilename, "labelMdbFilename");
			this.labelMdbFilename.Name = "labelMdbFilename";
			this.helpProviderSyrofenForm.SetShowHelp(this.labelMdbFilename, ((bool)(resources.GetObject("labelMdbFilename.ShowHelp"))));
			// 
			// labelPresentationSettings
			// 
			resources.ApplyResources(this.labelPresentationSettings, "labelPresentationSettings");
			this.labelPresentationSettings.Name = "labelPresentationSettings";
			this.helpProviderSyrofenForm.SetShowHelp(this.labelPresentationSettings, ((bool)(resources.GetObject("labelPresentationSettings.ShowHelp"))));
			// 
			// textBoxPresentationSettingsFilename
			// 
			resources.ApplyResources(this.textBoxPresentationSettingsFilename, "textBoxPresentationSettingsFilename");
			this.textBoxPresentationSettingsFilename.Name = "textBoxPresentationSettingsFilename";
			this.textBoxPresentationSettingsFilename.ReadOnly = true;
			this.helpProviderSyrofenForm.SetShowHelp(this.textBoxPresentationSettingsFilename, ((bool)(resources.GetObject("textBoxPresentationSettingsFilename.ShowHelp"))));
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
			// 
			// groupBoxDivider
			// 
			resources.ApplyResources(this.groupBoxDivider, "groupBoxDivider");
			this.groupBoxDivider.Name = "groupBoxDivider";
			this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxDivider, ((bool)(resources.GetObject("groupBoxDivider.ShowHelp"))));
			this.groupBoxDivider.TabStop = false;
			// 
			// buttonRefresh
			// 
			resources.ApplyResources(this.buttonRefresh, "buttonRefresh");
			this.buttonRefresh.Name = "buttonRefresh";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonRefresh, ((bool)(resources.GetObject("buttonRefresh.ShowHelp"))));
			this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
			// 
			// labelNoteUpgrade
			// 
			resources.ApplyResources(this.labelNoteUpgrade, "labelNoteUpgrade");
			this.labelNoteUpgrade.Name = "labelNoteUpgrade";
			this.helpProviderSyrofenForm.SetShowHelp(this.labelNoteUpgrade, ((bool)(resources.GetObject("labelNoteUpgrade.ShowHelp"))));
			// 
			// labelNotePresentationSettings
			// 
			resources.ApplyResources(this.labelNotePresentationSettings, "labelNotePresentationSettings");
			this.labelNotePresentationSettings.Name = "labelNotePresentationSettings";
			this.helpProviderSyrofenForm.SetShowHelp(this.labelNotePresentationSettings, ((bool)(resources.GetObject("labelNotePresentationSettings.ShowHelp"))));
			// 
			// textBoxMdbFilename
			// 
			resources.ApplyResources(this.textBoxMdbFilename, "textBoxMdbFilename");
			this.textBoxMdbFilename.Name = "textBoxMdbFilename";
			this.textBoxMdbFilename.ReadOnly = true;
			this.helpProviderSyrofenForm.SetShowHelp(this.textBoxMdbFilename, ((bool)(resources.GetObject("textBoxMdbFilename.ShowHelp"))));
			// 
			// WcdXmlImportWizardForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.textBoxMdbFilename);
			this.Controls.Add(this.textBoxPresentationSettingsFilename);
			this.Controls.Add(this.labelNotePresentationSettings);
			this.Controls.Add(this.buttonRefresh);
			this.Controls.Add(this.groupBoxDivider);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.labelMdbFilename);
			this.Controls.Add(this.labelHeading);
			this.Controls.Add(this.pictureBoxSplash);
			this.Controls.Add(this.labelPresentationSettings);
			this.Controls.Add(this.labelNoteUpgrade);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WcdXmlImportWizardForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxSplash)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Called once from the load handler, after the base load has run.
		/// </summary>
		private void UpdateFields()
		{
			UpdateMdbFilenameField();
			UpdatePresentationSettingsFields();
		}

		private void UpdateMdbFilenameField()
		{
			textBoxMdbFilename.Text = ((WcdXmlImportWizardFormModel)base.FormModel).DatabaseFileName;
		}

		/// <summary>
		/// Both branches set the text box and the visibility of the note and the button, so the
		/// method can run any number of times.
		/// </summary>
		private void UpdatePresentationSettingsFields()
		{
			if (((WcdXmlImportWizardFormModel)base.FormModel).PresentationSettingsFileExists())
			{
				labelNotePresentationSettings.Visible = false;
				buttonRefresh.Visible = false;
				textBoxPresentationSettingsFilename.Text = ((WcdXmlImportWizardFormModel)base.FormModel).PresentationSettingsFileName;
			}
			else
			{
				// Needed for designer to be able to parse this WCD XML Reader project.
				ResourceManager resourceManager = new ResourceManager(typeof(WcdXmlImportWizardForm));
				// Reuses the text that ApplyResources gave this text box, so the dialog shows its
				// designed default text when the file is missing.
				textBoxPresentationSettingsFilename.Text = resourceManager.GetString("textBoxPresentationSettingsFilename.Text");
				// The note and Refresh stay visible only while the file is missing, so the user
				// can create it and check again.
				labelNotePresentationSettings.Visible = true;
				buttonRefresh.Visible = true;
			}
		}

		#endregion

		#region Event Handling

		/// <summary>
		/// The check runs again at click time, so a file created after the last refresh is seen
		/// here without a warning.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// Pop warning if presentation settings are not present.
			if (!((WcdXmlImportWizardFormModel)base.FormModel).PresentationSettingsFileExists())
			{
				DialogResult dlgResult = MessageBoxLibrary.ShowQuestion(
					this,
					TextManager.Current["presentationSettingsMissingPrompt"],
					TextManager.Current["presentationSettingsMissingTitle"]);

				// Any answer other than Yes returns early and leaves the dialog open.
				if (dlgResult != DialogResult.Yes)
				{
					return;
				}
			}

			DialogResult = DialogResult.OK;
			Close();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// The button's DialogResult is Cancel, so that is the result the caller gets.
			this.Close();
		}

		private void buttonRefresh_Click(object sender, System.EventArgs e)
		{
			// Only the presentation settings check runs again; the database file name is not
			// re-read.
			UpdatePresentationSettingsFields();
		}

		/// <summary>
		/// Intercept the load event to fill in the file name fields.
		/// </summary>
		protected override void SyrofenForm_Load(object sender, System.EventArgs e)
		{
			base.SyrofenForm_Load(sender, e);
			UpdateFields();
		}

		#endregion
	}
}
