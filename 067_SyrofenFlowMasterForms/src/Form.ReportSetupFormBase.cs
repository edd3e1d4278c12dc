/*
 * Base dialog that collects one report title in a text box, with OK and Cancel. Subclasses must
 * override DefaultReportTitle and SetReportTitle, whose base versions throw
 * InvalidOperationException outside design mode. InitializeText fills the box from
 * DefaultReportTitle. OK sets the dialog result, calls SetReportTitle and closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Forms
{
	// This super-simplified report content editor is probably only appropriate for
	// reports with little or no content.
	public class ReportSetupFormBase : Syrofen.Framework.Windows.Forms.Forms.SyrofenForm
	{
		public ReportSetupFormBase()
		{
			InitializeComponent();
		}
		public ReportSetupFormBase( Syrofen.Framework.Application.SyrofenFormModel formModel ) : base( formModel )
		{
			InitializeComponent();
		}

		/// <summary>
		/// Reads the text box live, so it returns whatever the user last typed.
		/// </summary>
		public string ReportTitle
		{
			get { return ReportTitleText; }
		}
		protected string ReportTitleText
		{
			get { return textBoxReportTitle.Text; }
		}
		protected virtual string DefaultReportTitle
		{
			// Design mode gets an empty title so the designer can render the form.
			get { if( DesignMode ) return string.Empty; else throw new InvalidOperationException(); }
		}

		#region Windows Form Designer generated code

		private System.Windows.Forms.Label labelReportTitle;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.TextBox textBoxReportTitle;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelReportTitle = new System.Windows.Forms.Label();
			this.textBoxReportTitle = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelReportTitle
			// 
			this.labelReportTitle.Location = new System.Drawing.Point(8, 18);
			this.labelReportTitle.Name = "labelReportTitle";
			this.labelReportTitle.Size = new System.Drawing.Size(72, 16);
			this.labelReportTitle.TabIndex = 0;
			this.labelReportTitle.Text = "Report Title:";
			// 
			// textBoxReportTitle
			// 
			this.textBoxReportTitle.Location = new System.Drawing.Point(80, 16);
			this.textBoxReportTitle.Name = "textBoxReportTitle";
			this.textBoxReportTitle.Size = new System.Drawing.Size(192, 20);
			this.textBoxReportTitle.TabIndex = 1;
			this.textBoxReportTitle.Text = "";
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(104, 56);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(80, 24);
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "OK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(192, 56);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(80, 24);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "Cancel";
			// 
			// ReportSetupFormBase
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(282, 96);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.textBoxReportTitle);
			this.Controls.Add(this.labelReportTitle);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ReportSetupFormBase";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "GenericReportSetupForm";
			this.ResumeLayout(false);

		}

		#endregion
		
		#region Operations
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Overrides
		protected override void InitializeEvents()
		{
			// buttonOK has no designer DialogResult, so this handler is what sets OK;
			// DisposeEvents removes it.
			buttonOK.Click += new EventHandler(buttonOK_Click);

		}
		protected override void DisposeEvents()
		{
			buttonOK.Click -= new EventHandler(buttonOK_Click);
		}

		protected override void InitializeText()
		{
			this.Text = TextManager.Current["GenericReportSetupForm"];

			labelReportTitle.Text = TextManager.Current["ReportTitle"];
			// A subclass that does not override DefaultReportTitle throws here at run time.
			textBoxReportTitle.Text = DefaultReportTitle;

			buttonOK.Text = TextManager.Current["ok"];
			buttonCancel.Text = TextManager.Current["cancel"];
		}

		protected override void InitializeBindings()
		{
		}

		#endregion

		#region Event Handling
		protected void buttonOK_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			// If SetReportTitle throws, Close is not reached.
			SetReportTitle();
			this.Close();
		}

		protected virtual void SetReportTitle()
		{
			if( !DesignMode ) throw new InvalidOperationException();
		}

		#endregion
	}
}
