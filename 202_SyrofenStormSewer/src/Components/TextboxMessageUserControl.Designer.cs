using System.Windows.Forms;

namespace Syrofen.StormSewer.Components
{
	partial class TextboxMessageUserControl
	{
		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextboxMessageUserControl));
			this.richTextBoxMessage = new System.Windows.Forms.RichTextBox();
			this.SuspendLayout();
			// 
			// richTextBoxMessage
			// 
			resources.ApplyResources(this.richTextBoxMessage, "richTextBoxMessage");
			this.richTextBoxMessage.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.richTextBoxMessage.Name = "richTextBoxMessage";
			this.richTextBoxMessage.ReadOnly = true;
			// 
			// TextboxMessageUserControl
			// 
			this.Controls.Add(this.richTextBoxMessage);
			this.Name = "TextboxMessageUserControl";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);

		}

		#endregion

		private RichTextBox richTextBoxMessage;
	}
}
