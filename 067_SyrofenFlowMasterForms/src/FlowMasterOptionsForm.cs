/*
 * An options dialog with two tabs, one holding a units grid control and one holding a ProjectWise
 * options control. The typed constructor first builds the controls, then fills each one from its
 * own sub-model of the form model, and then sets up help from the given help id and the model's
 * help file. OK commits the units control and closes the form. Cancel is wired as the form's
 * CancelButton with DialogResult.Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Reporting;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Adapting;

namespace Syrofen.FlowMaster.Forms
{
	public class FlowMasterOptionsForm : SyrofenForm
	{
		private string m_helpId;
		HtmlHelp aHelpDocument;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexUnitsControl flexUnitsControl1;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tabPageUnits;
		private System.Windows.Forms.TabPage tabPageProjectWise;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonHelp;
		private Syrofen.Framework.Windows.Forms.Components.ProjectWiseOptionsControl projectWiseOptionsControl;
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Builds the layout only: no models are loaded, and the help id and help document stay
        /// null.
        /// </summary>
        public FlowMasterOptionsForm()
            : base()
        {
            InitializeComponent();

        }

        /// <summary>
        /// InitializeComponent has to run before LoadControls, because LoadControls dereferences
        /// the controls it creates. m_helpId is assigned before the help keyword is set from it.
        /// </summary>
        public FlowMasterOptionsForm(FlowMasterOptionsFormModel aProjectOptionsFormModel, string helpId)
            : base(aProjectOptionsFormModel)
        {
            InitializeComponent();

			LoadControls();

            m_helpId = helpId;
            InitializeHelp(buttonHelp);
			helpProviderSyrofenForm.SetHelpKeyword(this, m_helpId);
			aHelpDocument = new HtmlHelp(aProjectOptionsFormModel.HelpFile);

        }

        /// <summary>
        /// Each handler added here is removed in DisposeEvents with a matching delegate, and the
        /// two lists must stay paired.
        /// </summary>
        protected override void InitializeEvents()
        {
            buttonOk.Click += new System.EventHandler(buttonOk_Click);

			flexUnitsControl1.StorageErrorOccurred += new StorageErrorHandler(flexUnitsControl1_ErrorOccured);

        }

        protected override void DisposeEvents()
        {
            buttonOk.Click -= new System.EventHandler(buttonOk_Click);

			flexUnitsControl1.StorageErrorOccurred -= new StorageErrorHandler(flexUnitsControl1_ErrorOccured);
        }

		/// <summary>
		/// Casts the base FormModel; only the typed constructor guarantees that the cast succeeds.
		/// </summary>
		private FlowMasterOptionsFormModel OptionsFormModel
		{
			get
			{
				return (FlowMasterOptionsFormModel)FormModel;
			}
		}

        protected override void InitializeBindings()
        {
        }

		/// <summary>
		/// It is called from the constructor, so a derived override runs before that subclass's
		/// constructor body has set its own fields.
		/// </summary>
		protected virtual void LoadControls()
		{
			flexUnitsControl1.LoadFlexUnitsControl(OptionsFormModel.FlexUnitsOptionsUserControlModel);
			projectWiseOptionsControl.LoadProjectWiseOptionsControl(OptionsFormModel.ProjectWiseOptionsControlModel);
		}

		/// <summary>
		/// Commit writes the pending unit edits before Close, so the values are stored before the
		/// form goes away.
		/// </summary>
		private void buttonOk_Click(object sender, System.EventArgs e)
		{
			flexUnitsControl1.Commit();

			Close();
		}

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

		private void flexUnitsControl1_ErrorOccured(object sender, Syrofen.Framework.Windows.Forms.Grid.Components.StorageErrorEventArgs e)
		{
		}

		private void InitializeComponent()
		{
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabPageUnits = new System.Windows.Forms.TabPage();
			this.tabPageProjectWise = new System.Windows.Forms.TabPage();
			this.flexUnitsControl1 = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexUnitsControl();
			this.projectWiseOptionsControl = new Syrofen.Framework.Windows.Forms.Components.ProjectWiseOptionsControl();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.tabControl.SuspendLayout();
			this.tabPageUnits.SuspendLayout();
			this.tabPageProjectWise.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tabPageUnits);
			this.tabControl.Controls.Add(this.tabPageProjectWise);
			this.tabControl.Location = new System.Drawing.Point(0, 0);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(464, 545);
			this.tabControl.TabIndex = 0;
			// 
			// tabPageUnits
			// 
			this.tabPageUnits.Controls.Add(this.flexUnitsControl1);
			this.tabPageUnits.Location = new System.Drawing.Point(4, 22);
			this.tabPageUnits.Name = "tabPageUnits";
			this.tabPageUnits.Size = new System.Drawing.Size(464, 545);
			this.tabPageUnits.TabIndex = 0;
			this.tabPageUnits.Text = "FlexUnits";
			// 
			// tabPageProjectWise
			// 
			this.tabPageProjectWise.Controls.Add(this.projectWiseOptionsControl);
			this.tabPageProjectWise.Location = new System.Drawing.Point(4, 22);
			this.tabPageProjectWise.Name = "tabPageProjectWise";
			this.tabPageProjectWise.Size = new System.Drawing.Size(456, 519);
			this.tabPageProjectWise.TabIndex = 4;
			this.tabPageProjectWise.Text = "ProjectWise";
			// 
			// flexUnitsControl1
			// 
			this.flexUnitsControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flexUnitsControl1.Location = new System.Drawing.Point(0, 0);
			this.flexUnitsControl1.Name = "flexUnitsControl1";
			this.flexUnitsControl1.Size = new System.Drawing.Size(440, 299);
			this.flexUnitsControl1.TabIndex = 1;
			// 
			// buttonOk
			// 
			this.buttonOk.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.buttonOk.Location = new System.Drawing.Point(244, 549);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(67, 25);
			this.buttonOk.TabIndex = 1;
			this.buttonOk.Text = "OK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.buttonCancel.Location = new System.Drawing.Point(316, 549);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(67, 25);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			// 
			// buttonHelp
			// 
			this.buttonHelp.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.buttonHelp.Location = new System.Drawing.Point(388, 549);
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.Size = new System.Drawing.Size(67, 25);
			this.buttonHelp.TabIndex = 3;
			this.buttonHelp.Text = "&Help";
			// 
			// FlowMasterOptionsForm
			// 
			this.AcceptButton = this.buttonOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(464, 580);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.tabControl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FlowMasterOptionsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Options";
			this.tabControl.ResumeLayout(false);
			this.tabPageUnits.ResumeLayout(false);
			this.tabPageProjectWise.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
