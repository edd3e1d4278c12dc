/*
 * Shows either one message label centred in the panel or a paragraph label, switching between the
 * two. SetMessage sets the text and centres the message label through PositionLabel. SetParagraph
 * shows the paragraph and hides the message. The messageShown flag records which mode is active,
 * so a size change re-centres the message only while in message mode.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Application;

namespace Syrofen.ScenarioComparison.Components
{
	public class PanelMessages : SyrofenUserControl
	{
		private IContainer components;
		private Label labelMessage;
		private Label labelParagraph;
		/// <summary>
		/// True while in message mode; the constructor seeds it from the message label's visibility
		/// as set by the designer.
		/// </summary>
		private bool messageShown;

		#region Constructors

		public PanelMessages()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			messageShown = labelMessage.Visible;
		}
        #endregion Constructors
		#region Methods
		public void SetMessage(string message)
		{
			labelMessage.Text = message;
			PositionLabel();
		}

		public void SetParagraph(string paragraph)
		{
			labelParagraph.Text = paragraph;
			// Leaving message mode also stops size changes from re-centring the message label.
			messageShown = false;
			labelMessage.Visible = false;
			labelParagraph.Visible = true;
		}

		#endregion Methods

#region Events
		/// <summary>
		/// Wired to SizeChanged in InitializeComponent, so the message stays centred as the panel
		/// is resized.
		/// </summary>
		private void PanelMessages_SizeChanged(object sender, EventArgs e)
		{
			if (!messageShown)
			{
				return;
			}
			PositionLabel();
		}

		/// <summary>
		/// Centres the label by halving the spare space: a 400x200 panel with a 100x20 label puts
		/// it at (150, 90). If the label is larger than the panel, the offsets go negative and the
		/// label overhangs on both sides. The method also enters message mode.
		/// </summary>
		private void PositionLabel()
		{
			int left = (Width - labelMessage.Width) / 2;
			int top = (Height - labelMessage.Height) / 2;
			labelMessage.Location = new Point(left, top);
			messageShown = true;
			labelMessage.Visible = true;
			labelParagraph.Visible = false;
		}
		#endregion Events
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PanelMessages));
			this.labelMessage = new System.Windows.Forms.Label();
			this.labelParagraph = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// labelMessage
			// 
			resources.ApplyResources(this.labelMessage, "labelMessage");
			this.labelMessage.Name = "labelMessage";
			// 
			// labelParagraph
			// 
			resources.ApplyResources(this.labelParagraph, "labelParagraph");
			this.labelParagraph.Name = "labelParagraph";
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.labelParagraph);
			this.Controls.Add(this.labelMessage);
			this.Name = "PanelMessages";
			this.SizeChanged += new System.EventHandler(this.PanelMessages_SizeChanged);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion Component Designer generated code
	}
}
