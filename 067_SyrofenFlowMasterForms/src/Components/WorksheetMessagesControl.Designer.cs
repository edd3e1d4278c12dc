using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syrofen.FlowMaster.Forms.Components
{
    partial class WorksheetMessagesControl
    {
        private Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl fdcNotes;
        private Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl fdcMessages;
        private TableLayoutPanel tableLayoutPanel;
        /// <summary> 
        /// Required designer variable.
        /// </summary> 
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.fdcNotes = new Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl();
            this.fdcMessages = new Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl();
            this.tableLayoutPanel = new TableLayoutPanel();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // fdcNotes
            // 
            this.fdcNotes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fdcNotes.FieldDefinition = null;
            this.fdcNotes.Location = new System.Drawing.Point(3, 161);
            this.fdcNotes.Name = "fdcNotes";
            this.fdcNotes.NotesLabel = "<label>";
            this.fdcNotes.Size = new System.Drawing.Size(314, 153);
            this.fdcNotes.TabIndex = 0;
            // 
            // fdcMessages
            // 
            this.fdcMessages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fdcMessages.FieldDefinition = null;
            this.fdcMessages.Location = new System.Drawing.Point(3, 3);
            this.fdcMessages.Name = "fdcMessages";
            this.fdcMessages.NotesLabel = "<label>";
            this.fdcMessages.Size = new System.Drawing.Size(314, 152);
            this.fdcMessages.TabIndex = 1;
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 1;
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel.Controls.Add(this.fdcMessages, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.fdcNotes, 0, 1);
            this.tableLayoutPanel.Dock = DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 2;
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(320, 317);
            this.tableLayoutPanel.TabIndex = 2;
            // 
            // WorksheetMessagesControl
            // 
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "WorksheetMessagesControl";
            this.Size = new System.Drawing.Size(320, 317);
            this.tableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
