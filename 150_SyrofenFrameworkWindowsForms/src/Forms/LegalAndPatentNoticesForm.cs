using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Forms
{
	/// <summary>
	/// Shows the legal and patent notices of the about box, read-only, with the map provider's terms
	/// of use linked below them for applications that show maps.
	/// </summary>
	public class LegalAndPatentNoticesForm : Form
	{
		private TextBox textBoxNotices;
		private LinkLabel linkLabelBingMapsTermsOfUse;
		private Button buttonOk;

		public LegalAndPatentNoticesForm(string astringMessage)
		{
			InitializeComponent();

			Text = TextManager.Current["LegalAndPatentNoticesForm"];
			buttonOk.Text = TextManager.Current["buttonOk"];
			linkLabelBingMapsTermsOfUse.Text = TextManager.Current["BingMapsTermsOfUse"];
			textBoxNotices.Text = astringMessage;
		}

		public bool ShowBingMapsTermsOfUseLinks
		{
			get { return linkLabelBingMapsTermsOfUse.Visible; }
			set { linkLabelBingMapsTermsOfUse.Visible = value; }
		}

		private void InitializeComponent()
		{
			this.textBoxNotices = new System.Windows.Forms.TextBox();
			this.linkLabelBingMapsTermsOfUse = new System.Windows.Forms.LinkLabel();
			this.buttonOk = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// textBoxNotices
			// 
			this.textBoxNotices.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.textBoxNotices.Location = new System.Drawing.Point(12, 12);
			this.textBoxNotices.Multiline = true;
			this.textBoxNotices.Name = "textBoxNotices";
			this.textBoxNotices.ReadOnly = true;
			this.textBoxNotices.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxNotices.Size = new System.Drawing.Size(456, 300);
			// 
			// linkLabelBingMapsTermsOfUse
			// 
			this.linkLabelBingMapsTermsOfUse.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.linkLabelBingMapsTermsOfUse.AutoSize = true;
			this.linkLabelBingMapsTermsOfUse.Location = new System.Drawing.Point(12, 325);
			this.linkLabelBingMapsTermsOfUse.Name = "linkLabelBingMapsTermsOfUse";
			this.linkLabelBingMapsTermsOfUse.Visible = false;
			this.linkLabelBingMapsTermsOfUse.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabelBingMapsTermsOfUse_LinkClicked);
			// 
			// buttonOk
			// 
			this.buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOk.Location = new System.Drawing.Point(393, 320);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(75, 23);
			// 
			// LegalAndPatentNoticesForm
			// 
			this.AcceptButton = this.buttonOk;
			this.CancelButton = this.buttonOk;
			this.ClientSize = new System.Drawing.Size(480, 355);
			this.Controls.Add(this.textBoxNotices);
			this.Controls.Add(this.linkLabelBingMapsTermsOfUse);
			this.Controls.Add(this.buttonOk);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LegalAndPatentNoticesForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// The address is looked up through the discovery service under the link's name.
		/// </summary>
		private void linkLabelBingMapsTermsOfUse_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			string url = new BUDDIAccessor().GetURLFromBUDDI("BingMapsTermsOfUse");
			if (!string.IsNullOrEmpty(url))
			{
				Process.Start(url);
			}
		}
	}
}
