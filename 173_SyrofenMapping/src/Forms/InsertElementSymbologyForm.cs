/*
 * Asks the user how to resolve a collision between an existing element symbology child and an
 * incoming one at a given path, during paste or import. The constructor stores the two children,
 * the path and a proposed rename label. InitializeText renders both children against the project
 * and picks title, button and message texts from the insert manager's type and the existing
 * child's type. Each choice button closes the form with its own DialogResult and, when "do for
 * all" is checked, passes that result to the insert manager's SetDefinitionCollisionDoForAll.
 */
using System;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Forms
{
    public class InsertElementSymbologyForm : SyrofenForm
    {
        /// <summary>
        /// Used only to render the two children as text.
        /// </summary>
        private IDomainProject m_project;
        private ElementSymbologyInsertManager m_insertManager;
        private ElementSymbologyChild m_existingChild;
        private ElementSymbologyChild m_incomingChild;
        /// <summary>
        /// Shown in the main message next to the existing child's label.
        /// </summary>
        private string m_path;
        /// <summary>
        /// Name the incoming child would take on rename; inserted into the rename message.
        /// </summary>
        private string m_renameLabel;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label action;
        private System.Windows.Forms.Button buttonRename;
        private System.Windows.Forms.Button buttonReplace;
        private System.Windows.Forms.Label message;
        private System.Windows.Forms.CheckBox checkBoxDoForAll;
        private System.Windows.Forms.Button buttonSkip;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label messageReplace;
        private System.Windows.Forms.Label messageKeepOld;
        private System.Windows.Forms.Label messageRename;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private System.Windows.Forms.Button buttonKeepOld;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel6;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox incomingChild;
        private System.Windows.Forms.TextBox existingChild;

        /// <summary>
        /// The fields are set before InitializeComponent. InitializeText reads them, and both
        /// children must be non-null because their ToString is called there.
        /// </summary>
        public InsertElementSymbologyForm(IDomainProject project,
            ElementSymbologyInsertManager insertManager,
            string path,
            ElementSymbologyChild existing,
            ElementSymbologyChild incoming,
            string renameLabel)
        { 
            m_project = project;
            m_insertManager = insertManager;
            m_path = path;
            m_existingChild = existing;
            m_incomingChild = incoming;
            m_renameLabel = renameLabel;
            InitializeComponent(); 
        }

        /// <summary>
        /// Only the replace and rename messages differ between paste and import; the main message
        /// and keep-old message share keys. If the manager is neither type, or the existing child
        /// is neither an annotation nor a color coding definition, the affected labels keep
        /// whatever text they had before this method ran.
        /// </summary>
        protected override void InitializeText()
        {
            base.InitializeText();

            this.action.Text = TextManager.Current["InsertElementSymbologyAction", new string[0]];
            // Each child's text sits under the button that keeps it: the incoming child in the
            // Replace row, the existing child in the Keep Old row.
            this.incomingChild.Text = m_incomingChild.ToString(m_project);
            this.existingChild.Text = m_existingChild.ToString(m_project);
            this.checkBoxDoForAll.Text = TextManager.Current["InsertElementSymbologyDoForAll", new string[0]];
            this.buttonSkip.Text = TextManager.Current["Skip", new string[0]];
            this.buttonCancel.Text = TextManager.Current["Cancel", new string[0]];

            if (m_insertManager is ElementSymbologyCopyPasteManager)
            {
                this.Text = TextManager.Current["PasteElementSymbology", new string[0]];
                this.buttonReplace.Text = TextManager.Current["PasteElementSymbologyReplaceButton", new string[0]];
                this.buttonKeepOld.Text = TextManager.Current["PasteElementSymbologyIgnoreButton", new string[0]];
                this.buttonRename.Text = TextManager.Current["PasteElementSymbologyRenameButton", new string[0]];
                if (m_existingChild is ElementSymbologyAnnotationDefinition)
                {
                    // The message names the existing child's label, not the incoming one's.
                    this.message.Text = TextManager.Current["InsertAnnotationMessage", new string[] { m_existingChild.Label, m_path }];
                    this.messageReplace.Text = TextManager.Current["PasteAnnotationReplaceMessage", new string[0]];
                    this.messageKeepOld.Text = TextManager.Current["InsertAnnotationIgnoreMessage", new string[0]];
                    this.messageRename.Text = TextManager.Current["PasteAnnotationRenameMessage", new string[] { m_renameLabel }];
                }
                else if (m_existingChild is ElementSymbologyColorCodingDefinition)
                {
                    this.message.Text = TextManager.Current["InsertColorCodingMessage", new string[] { m_existingChild.Label, m_path }];
                    this.messageReplace.Text = TextManager.Current["PasteColorCodingReplaceMessage", new string[0]];
                    this.messageKeepOld.Text = TextManager.Current["InsertColorCodingIgnoreMessage", new string[0]];
                    this.messageRename.Text = TextManager.Current["PasteColorCodingRenameMessage", new string[] { m_renameLabel }];
                }
            }
            else if (m_insertManager is SymbologyDefinitionsImportExportManager)
            {
                this.Text = TextManager.Current["ImportElementSymbology", new string[0]];
                this.buttonReplace.Text = TextManager.Current["ImportElementSymbologyReplaceButton", new string[0]];
                this.buttonKeepOld.Text = TextManager.Current["ImportElementSymbologyIgnoreButton", new string[0]];
                this.buttonRename.Text = TextManager.Current["ImportElementSymbologyRenameButton", new string[0]];
                if (m_existingChild is ElementSymbologyAnnotationDefinition)
                {
                    this.message.Text = TextManager.Current["InsertAnnotationMessage", new string[] { m_existingChild.Label, m_path }];
                    this.messageReplace.Text = TextManager.Current["ImportAnnotationReplaceMessage", new string[0]];
                    this.messageKeepOld.Text = TextManager.Current["InsertAnnotationIgnoreMessage", new string[0]];
                    this.messageRename.Text = TextManager.Current["ImportAnnotationRenameMessage", new string[] { m_renameLabel }];
                }
                else if (m_existingChild is ElementSymbologyColorCodingDefinition)
                {
                    this.message.Text = TextManager.Current["InsertColorCodingMessage", new string[] { m_existingChild.Label, m_path }];
                    this.messageReplace.Text = TextManager.Current["ImportColorCodingReplaceMessage", new string[0]];
                    this.messageKeepOld.Text = TextManager.Current["InsertColorCodingIgnoreMessage", new string[0]];
                    this.messageRename.Text = TextManager.Current["ImportColorCodingRenameMessage", new string[] { m_renameLabel }];
                } 
            }
        }

        private void incomingChild_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            
        }

        private void existingChild_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            
        }

        /// <summary>
        /// Replace maps to DialogResult.Yes. The result must be assigned before
        /// SetCollisionDoForAll, which reads it.
        /// </summary>
        private void buttonReplace_Click(object sender, EventArgs e)
        {
            this.Close();
            this.DialogResult = DialogResult.Yes;
            SetCollisionDoForAll();
        }

        /// <summary>
        /// Keep Old maps to DialogResult.No.
        /// </summary>
        private void buttonKeepOld_Click(object sender, EventArgs e)
        {
            this.Close();
            this.DialogResult = DialogResult.No;
            SetCollisionDoForAll();
        }

        /// <summary>
        /// Rename maps to DialogResult.OK.
        /// </summary>
        private void buttonRename_Click(object sender, EventArgs e)
        {
            this.Close();
            this.DialogResult = DialogResult.OK;
            SetCollisionDoForAll();
        }

        /// <summary>
        /// Skip maps to DialogResult.Ignore.
        /// </summary>
        private void buttonSkip_Click(object sender, EventArgs e)
        {
            this.Close();
            this.DialogResult = DialogResult.Ignore;
            SetCollisionDoForAll();
        }

        /// <summary>
        /// Passes the current DialogResult to the manager only when the box is checked; when it is
        /// unchecked, nothing is passed.
        /// </summary>
        private void SetCollisionDoForAll()
        {
            if (checkBoxDoForAll.Checked)
            {
                m_insertManager.SetDefinitionCollisionDoForAll(this.DialogResult);
            }
        }

        /// <summary>
        /// Cancel never calls SetCollisionDoForAll, so the checkbox has no effect here. The Escape
        /// key also lands here because this button is the form's CancelButton.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
            this.DialogResult = DialogResult.Cancel;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Stacks the message, the action text, the Replace, Keep Old and Rename rows and the
        /// checkbox panel in rows 0 to 5 of tableLayoutPanel1. Enter triggers Replace through
        /// AcceptButton.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InsertElementSymbologyForm));
            this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.existingChild = new System.Windows.Forms.TextBox();
            this.buttonKeepOld = new System.Windows.Forms.Button();
            this.messageKeepOld = new System.Windows.Forms.Label();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.buttonReplace = new System.Windows.Forms.Button();
            this.messageReplace = new System.Windows.Forms.Label();
            this.incomingChild = new System.Windows.Forms.TextBox();
            this.action = new System.Windows.Forms.Label();
            this.message = new System.Windows.Forms.Label();
            this.tableLayoutPanel6 = new System.Windows.Forms.TableLayoutPanel();
            this.buttonRename = new System.Windows.Forms.Button();
            this.messageRename = new System.Windows.Forms.Label();
            this.checkBoxDoForAll = new System.Windows.Forms.CheckBox();
            this.buttonSkip = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel5.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.tableLayoutPanel6.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel5
            // 
            resources.ApplyResources(this.tableLayoutPanel5, "tableLayoutPanel5");
            this.tableLayoutPanel5.Controls.Add(this.existingChild, 0, 1);
            this.tableLayoutPanel5.Controls.Add(this.buttonKeepOld, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.messageKeepOld, 1, 0);
            this.tableLayoutPanel5.MaximumSize = new System.Drawing.Size(400, 500);
            this.tableLayoutPanel5.MinimumSize = new System.Drawing.Size(400, 0);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            // 
            // existingChild
            // 
            resources.ApplyResources(this.existingChild, "existingChild");
            this.existingChild.MaximumSize = new System.Drawing.Size(258, 45);
            this.existingChild.MinimumSize = new System.Drawing.Size(258, 45);
            this.existingChild.Name = "existingChild";
            this.existingChild.ReadOnly = true;
            this.helpProviderSyrofenForm.SetShowHelp(this.existingChild, ((bool)(resources.GetObject("existingChild.ShowHelp"))));
            // 
            // buttonKeepOld
            // 
            resources.ApplyResources(this.buttonKeepOld, "buttonKeepOld");
            this.buttonKeepOld.BackColor = System.Drawing.SystemColors.Control;
            this.buttonKeepOld.CausesValidation = false;
            this.buttonKeepOld.MaximumSize = new System.Drawing.Size(130, 50);
            this.buttonKeepOld.MinimumSize = new System.Drawing.Size(130, 50);
            this.buttonKeepOld.Name = "buttonKeepOld";
            this.tableLayoutPanel5.SetRowSpan(this.buttonKeepOld, 2);
            this.buttonKeepOld.UseVisualStyleBackColor = true;
            this.buttonKeepOld.Click += new System.EventHandler(this.buttonKeepOld_Click);
            // 
            // messageKeepOld
            // 
            resources.ApplyResources(this.messageKeepOld, "messageKeepOld");
            this.messageKeepOld.MaximumSize = new System.Drawing.Size(258, 400);
            this.messageKeepOld.MinimumSize = new System.Drawing.Size(258, 0);
            this.messageKeepOld.Name = "messageKeepOld";
            // 
            // tableLayoutPanel4
            // 
            resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
            this.tableLayoutPanel4.Controls.Add(this.buttonReplace, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.messageReplace, 1, 0);
            this.tableLayoutPanel4.Controls.Add(this.incomingChild, 1, 1);
            this.tableLayoutPanel4.MaximumSize = new System.Drawing.Size(400, 500);
            this.tableLayoutPanel4.MinimumSize = new System.Drawing.Size(400, 0);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            // 
            // buttonReplace
            // 
            resources.ApplyResources(this.buttonReplace, "buttonReplace");
            this.buttonReplace.BackColor = System.Drawing.SystemColors.Control;
            this.buttonReplace.CausesValidation = false;
            this.buttonReplace.MaximumSize = new System.Drawing.Size(130, 50);
            this.buttonReplace.MinimumSize = new System.Drawing.Size(130, 50);
            this.buttonReplace.Name = "buttonReplace";
            this.tableLayoutPanel4.SetRowSpan(this.buttonReplace, 2);
            this.buttonReplace.UseVisualStyleBackColor = true;
            this.buttonReplace.Click += new System.EventHandler(this.buttonReplace_Click);
            // 
            // messageReplace
            // 
            resources.ApplyResources(this.messageReplace, "messageReplace");
            this.messageReplace.MaximumSize = new System.Drawing.Size(258, 400);
            this.messageReplace.MinimumSize = new System.Drawing.Size(258, 0);
            this.messageReplace.Name = "messageReplace";
            // 
            // incomingChild
            // 
            resources.ApplyResources(this.incomingChild, "incomingChild");
            this.incomingChild.MaximumSize = new System.Drawing.Size(258, 45);
            this.incomingChild.MinimumSize = new System.Drawing.Size(258, 45);
            this.incomingChild.Name = "incomingChild";
            this.incomingChild.ReadOnly = true;
            // 
            // action
            // 
            resources.ApplyResources(this.action, "action");
            this.action.CausesValidation = false;
            this.action.MaximumSize = new System.Drawing.Size(400, 500);
            this.action.MinimumSize = new System.Drawing.Size(400, 0);
            this.action.Name = "action";
            // 
            // message
            // 
            resources.ApplyResources(this.message, "message");
            this.message.CausesValidation = false;
            this.message.MaximumSize = new System.Drawing.Size(400, 500);
            this.message.MinimumSize = new System.Drawing.Size(400, 0);
            this.message.Name = "message";
            this.message.UseMnemonic = false;
            // 
            // tableLayoutPanel6
            // 
            resources.ApplyResources(this.tableLayoutPanel6, "tableLayoutPanel6");
            this.tableLayoutPanel6.Controls.Add(this.buttonRename, 0, 0);
            this.tableLayoutPanel6.Controls.Add(this.messageRename, 1, 0);
            this.tableLayoutPanel6.MaximumSize = new System.Drawing.Size(400, 500);
            this.tableLayoutPanel6.MinimumSize = new System.Drawing.Size(400, 0);
            this.tableLayoutPanel6.Name = "tableLayoutPanel6";
            // 
            // buttonRename
            // 
            resources.ApplyResources(this.buttonRename, "buttonRename");
            this.buttonRename.BackColor = System.Drawing.SystemColors.Control;
            this.buttonRename.CausesValidation = false;
            this.buttonRename.MaximumSize = new System.Drawing.Size(130, 50);
            this.buttonRename.MinimumSize = new System.Drawing.Size(130, 50);
            this.buttonRename.Name = "buttonRename";
            this.buttonRename.UseVisualStyleBackColor = true;
            this.buttonRename.Click += new System.EventHandler(this.buttonRename_Click);
            // 
            // messageRename
            // 
            resources.ApplyResources(this.messageRename, "messageRename");
            this.messageRename.MaximumSize = new System.Drawing.Size(258, 400);
            this.messageRename.MinimumSize = new System.Drawing.Size(258, 0);
            this.messageRename.Name = "messageRename";
            this.messageRename.UseMnemonic = false;
            // 
            // checkBoxDoForAll
            // 
            resources.ApplyResources(this.checkBoxDoForAll, "checkBoxDoForAll");
            this.checkBoxDoForAll.CausesValidation = false;
            this.checkBoxDoForAll.Name = "checkBoxDoForAll";
            this.checkBoxDoForAll.UseVisualStyleBackColor = true;
            // 
            // buttonSkip
            // 
            resources.ApplyResources(this.buttonSkip, "buttonSkip");
            this.buttonSkip.Name = "buttonSkip";
            this.buttonSkip.UseVisualStyleBackColor = true;
            this.buttonSkip.Click += new System.EventHandler(this.buttonSkip_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.message, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel6, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.action, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel5, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel4, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 5);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.checkBoxDoForAll);
            this.panel1.Controls.Add(this.buttonSkip);
            this.panel1.Controls.Add(this.buttonCancel);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // InsertElementSymbologyForm
            // 
            this.AcceptButton = this.buttonReplace;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.buttonCancel;
            this.CausesValidation = false;
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InsertElementSymbologyForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel5.PerformLayout();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.tableLayoutPanel6.ResumeLayout(false);
            this.tableLayoutPanel6.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
