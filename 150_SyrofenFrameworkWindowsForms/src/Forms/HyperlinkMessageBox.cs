/*
 * Displays a modal message box with a brief message, a detailed message and a link label whose
 * click opens a stored URL through Process.Start. Callers use the static ShowHyperlinkMessageBox,
 * which fills the controls of one shared form and shows it as a dialog.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Forms
{
	//--------------------------------------------------------
	/// <summary>
	/// HyperlinkMessageBox is similar to the standard Windows message box except 
	/// it displays brief text, followed by a detailed message text with a link.  
	/// The user can click the link to open a URL in their web browser.
	/// </summary>
	//--------------------------------------------------------
	public class HyperlinkMessageBox : System.Windows.Forms.Form
	{
		private System.Windows.Forms.LinkLabel linkLabelHyperlink;
		private System.Windows.Forms.Label labelInformationSymbol;
		private System.ComponentModel.Container components;

		private static HyperlinkMessageBox m_Instance;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Label labelBriefMessage;
		private System.Windows.Forms.Label labelDetailedMessage;

		private string m_URLString;

		public HyperlinkMessageBox()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Creates the form on first access and returns that same form afterwards, so each
		/// ShowHyperlinkMessageBox call overwrites the texts and URL left by the previous one.
		/// </summary>
		public static HyperlinkMessageBox Instance
		{
			get
			{
				if ( m_Instance == null )
				{
					m_Instance = new HyperlinkMessageBox();
				}

				return m_Instance;
			}
		}

		public static void ShowHyperlinkMessageBox( 
			IWin32Window owner, 
			string briefMessageText, 
			string detailedMessageText, 
			string linkDisplayText, 
			string URLString,
			string product)
		{
			Instance.labelBriefMessage.Text = briefMessageText;
			Instance.labelDetailedMessage.Text = detailedMessageText;
			Instance.Text = product;

			Instance.linkLabelHyperlink.Text = linkDisplayText;
			// The link area covers the whole display text, from 0 to its length, so
			// linkDisplayText must not be null.
			Instance.linkLabelHyperlink.LinkArea = new System.Windows.Forms.LinkArea(0,linkDisplayText.Length);

			// Kept on the form so the LinkClicked handler can open it after the dialog is shown.
			Instance.m_URLString = URLString;

			Instance.buttonOK.Focus();

			Instance.ShowDialog( owner );
		}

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

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HyperlinkMessageBox));
            this.linkLabelHyperlink = new System.Windows.Forms.LinkLabel();
            this.labelInformationSymbol = new System.Windows.Forms.Label();
            this.labelBriefMessage = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.labelDetailedMessage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // linkLabelHyperlink
            // 
            this.linkLabelHyperlink.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.linkLabelHyperlink, "linkLabelHyperlink");
            this.linkLabelHyperlink.Name = "linkLabelHyperlink";
            this.linkLabelHyperlink.TabStop = true;
            this.linkLabelHyperlink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelHyperlink_LinkClicked);
            // 
            // labelInformationSymbol
            // 
            resources.ApplyResources(this.labelInformationSymbol, "labelInformationSymbol");
            this.labelInformationSymbol.Name = "labelInformationSymbol";
            // 
            // labelBriefMessage
            // 
            this.labelBriefMessage.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.labelBriefMessage, "labelBriefMessage");
            this.labelBriefMessage.Name = "labelBriefMessage";
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            // 
            // labelDetailedMessage
            // 
            this.labelDetailedMessage.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.labelDetailedMessage, "labelDetailedMessage");
            this.labelDetailedMessage.Name = "labelDetailedMessage";
            // 
            // HyperlinkMessageBox
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.labelDetailedMessage);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.labelBriefMessage);
            this.Controls.Add(this.labelInformationSymbol);
            this.Controls.Add(this.linkLabelHyperlink);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HyperlinkMessageBox";
            this.ResumeLayout(false);

}
		#endregion

		private void linkLabelHyperlink_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Opens whatever URL the latest ShowHyperlinkMessageBox call stored.
			System.Diagnostics.Process.Start(m_URLString);
	
		}
	}
}
