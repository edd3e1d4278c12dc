/*
 * Modal dialog over an ImportEditorFormModel: a list view bound to the model's
 * ImportListViewEditorModel shows the imported fields with status icons, and the buttons drive the
 * model's edit session. The constructor opens the session with Begin, OK calls Ok and Cancel calls
 * Cancel before closing, and every close ends the session with End. Captions are replaced by
 * localized text keyed on each control's Name.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;
using Syrofen.UserDataExtensions.Application;

namespace Syrofen.UserDataExtensions.Forms
{
    /// <summary>
    /// Dialog listing the fields read from an imported definitions file, each with a check box.
    /// OK keeps the checked fields and drops the others (ImportEditorFormModel.Ok); Cancel leaves
    /// it to the caller to put back the fields held before the import.
    /// </summary>
    public class ImportEditorForm : SyrofenForm
    {
        #region Private Data Members
        /// <summary>
        /// Stays null because InitializeComponent never creates it, hence the null check in
        /// Dispose.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Label labelImport;
        private ListViewControl listViewControlImport;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        #endregion

        #region Constructors

        /// <summary>
        /// The model passed in must be an ImportEditorFormModel, since the ImportEditorFormModel
        /// property casts FormModel to that type.
        /// </summary>
        public ImportEditorForm(SyrofenFormModel aformModel)
            : base(aformModel)
        {
            InitializeComponent();
            // Paired with End in SyrofenForm_Closed.
            FormModel.Begin();
        }

        #endregion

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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.labelImport = new System.Windows.Forms.Label();
            this.listViewControlImport = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelImport
            // 
            this.labelImport.Location = new System.Drawing.Point(8, 8);
            this.labelImport.Name = "labelImport";
            this.labelImport.Size = new System.Drawing.Size(480, 16);
            this.labelImport.TabIndex = 0;
            this.labelImport.Text = "Fields to import:";
            // 
            // listViewControlImport
            // 
            this.listViewControlImport.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right);
            this.listViewControlImport.BackColor = System.Drawing.SystemColors.Window;
            this.listViewControlImport.ListViewLargeImageList = null;
            this.listViewControlImport.ListViewModel = null;
            this.listViewControlImport.ListViewSmallImageList = null;
            this.listViewControlImport.Location = new System.Drawing.Point(8, 28);
            this.listViewControlImport.Name = "listViewControlImport";
            this.listViewControlImport.OverrideDoubleClick = false;
            this.listViewControlImport.Size = new System.Drawing.Size(480, 220);
            this.listViewControlImport.TabIndex = 1;
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.buttonOk.Location = new System.Drawing.Point(322, 256);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(80, 23);
            this.buttonOk.TabIndex = 2;
            this.buttonOk.Text = "OK";
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(408, 256);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(80, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // ImportEditorForm
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(496, 287);
            this.Controls.Add(this.labelImport);
            this.Controls.Add(this.listViewControlImport);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportEditorForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Import";
            this.ResumeLayout(false);
        }

        #endregion

        #region SyrofenForm Implementation

        protected override void InitializeBindings()
        {
            listViewControlImport.ListViewModel = ImportEditorFormModel.ImportListViewEditorModel;
            listViewControlImport.BindToListViewModel();
        }

        protected override void InitializeEvents()
        {
        }

        protected override void DisposeEvents()
        {
        }

        protected override void InitializeText()
        {
            // Each text is looked up by the control's Name, so renaming a control in the designer
            // also changes its text key.
            Text = TextManager.Current[Name];
            labelImport.Text = TextManager.Current[labelImport.Name];
            buttonOk.Text = TextManager.Current[buttonOk.Name];
            buttonCancel.Text = TextManager.Current[buttonCancel.Name];
        }

        /// <summary>
        /// The images in the order ImportListViewEditorModel.GetIndexOfImageAt counts them: new,
        /// shared, committed, committed shared.
        /// </summary>
        protected override void InitializeVisually()
        {
            ImageList imageList = new ImageList();
            imageList.Images.Add((Icon)GraphicResourceManager.Current["new"]);
            imageList.Images.Add((Icon)GraphicResourceManager.Current["fieldshared"]);
            imageList.Images.Add((Icon)GraphicResourceManager.Current["fieldcommitted"]);
            imageList.Images.Add((Icon)GraphicResourceManager.Current["fieldsharedcommitted"]);
            listViewControlImport.ListViewSmallImageList = imageList;
        }

        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            listViewControlImport.FullRefresh();
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Casts on every access; a form model of another type throws InvalidCastException here.
        /// </summary>
        private ImportEditorFormModel ImportEditorFormModel
        {
            get { return (ImportEditorFormModel)FormModel; }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Ok runs before DialogResult is set and the form closes, so the model's changes are made
        /// before the caller sees DialogResult.OK.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            FormModel.Ok();
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Escape also lands here, as this button is the form's CancelButton; closing from the
        /// title bar skips Cancel and runs only End.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            FormModel.Cancel();
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// End runs for every way the form closes, after any Ok or Cancel, before the base handler.
        /// </summary>
        protected override void SyrofenForm_Closed(object sender, EventArgs e)
        {
            FormModel.End();
            base.SyrofenForm_Closed(sender, e);
        }

        #endregion
    }
}
