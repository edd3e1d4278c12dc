/*
 * Modal dialog over a SharedFieldEditorFormModel: a list view bound to its
 * DomainElementTypeListViewEditorModel lists the element types, and OK is accepted only after the
 * form model validates the choice. The constructor starts the model's session with Begin, OK and
 * Cancel call Ok or Cancel before closing, and every close calls End. Control texts come from
 * TextManager keyed on each control's Name.
 */
using System;
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;
using Syrofen.UserDataExtensions.Application;

namespace Syrofen.UserDataExtensions.Forms
{
    /// <summary>
    /// Dialog listing the element types that share a field, each with a check box. OK moves the
    /// field to the shared fields or back to one type's fields to match
    /// (SharedFieldEditorFormModel.Ok); at least two types, or the field's own type, must stay
    /// checked.
    /// </summary>
    public class SharedFieldEditorForm : SyrofenForm
    {
        #region Private Data Members
        /// <summary>
        /// Never assigned by InitializeComponent, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Label labelDomainElementTypes;
        private ListViewControl listViewControlDomainElementTypes;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        #endregion

        #region Constructors

        /// <summary>
        /// FormModel must be a SharedFieldEditorFormModel; the private property of that name casts
        /// to it and would throw otherwise.
        /// </summary>
        public SharedFieldEditorForm(SyrofenFormModel aformModel)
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
            this.labelDomainElementTypes = new System.Windows.Forms.Label();
            this.listViewControlDomainElementTypes = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelDomainElementTypes
            // 
            this.labelDomainElementTypes.Location = new System.Drawing.Point(8, 8);
            this.labelDomainElementTypes.Name = "labelDomainElementTypes";
            this.labelDomainElementTypes.Size = new System.Drawing.Size(480, 16);
            this.labelDomainElementTypes.TabIndex = 0;
            this.labelDomainElementTypes.Text = "Element types sharing the field:";
            // 
            // listViewControlDomainElementTypes
            // 
            this.listViewControlDomainElementTypes.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right);
            this.listViewControlDomainElementTypes.BackColor = System.Drawing.SystemColors.Window;
            this.listViewControlDomainElementTypes.ListViewLargeImageList = null;
            this.listViewControlDomainElementTypes.ListViewModel = null;
            this.listViewControlDomainElementTypes.ListViewSmallImageList = null;
            this.listViewControlDomainElementTypes.Location = new System.Drawing.Point(8, 28);
            this.listViewControlDomainElementTypes.Name = "listViewControlDomainElementTypes";
            this.listViewControlDomainElementTypes.OverrideDoubleClick = false;
            this.listViewControlDomainElementTypes.Size = new System.Drawing.Size(480, 220);
            this.listViewControlDomainElementTypes.TabIndex = 1;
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
            // SharedFieldEditorForm
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(496, 287);
            this.Controls.Add(this.labelDomainElementTypes);
            this.Controls.Add(this.listViewControlDomainElementTypes);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SharedFieldEditorForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Share Field";
            this.ResumeLayout(false);
        }

        #endregion

        #region SyrofenForm Implementation

        protected override void InitializeBindings()
        {
            listViewControlDomainElementTypes.ListViewModel = SharedFieldEditorFormModel.DomainElementTypeListViewEditorModel;
            listViewControlDomainElementTypes.BindToListViewModel();
        }

        protected override void InitializeEvents()
        {
        }

        protected override void DisposeEvents()
        {
        }

        protected override void InitializeText()
        {
            Text = TextManager.Current[Name];
            labelDomainElementTypes.Text = TextManager.Current[labelDomainElementTypes.Name];
            buttonOk.Text = TextManager.Current[buttonOk.Name];
            buttonCancel.Text = TextManager.Current[buttonCancel.Name];
        }

        /// <summary>
        /// No images are set, so the list view's small image list stays null as InitializeComponent
        /// left it.
        /// </summary>
        protected override void InitializeVisually()
        {
        }

        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            listViewControlDomainElementTypes.FullRefresh();
        }

        #endregion

        #region Private Properties

        private SharedFieldEditorFormModel SharedFieldEditorFormModel
        {
            get { return (SharedFieldEditorFormModel)FormModel; }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// A selection that fails validation is reported and the dialog stays open.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            // The OK button has no DialogResult of its own, so returning here leaves the dialog
            // open and Ok uncalled.
            if (!SharedFieldEditorFormModel.Validate())
            {
                // The warning text is the string returned by the list model's Validate, a separate
                // call from the form model's Validate above.
                MessageBox.Show(this, SharedFieldEditorFormModel.DomainElementTypeListViewEditorModel.Validate(), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Ok runs only on a valid selection and before DialogResult is set, so the caller sees
            // OK only after the model's changes.
            FormModel.Ok();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Reached by Escape as well, since this is the CancelButton; the title-bar close box
            // bypasses Cancel.
            FormModel.Cancel();
            DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override void SyrofenForm_Closed(object sender, EventArgs e)
        {
            // Runs after any Ok or Cancel, ahead of the base handler.
            FormModel.End();
            base.SyrofenForm_Closed(sender, e);
        }

        #endregion
    }
}
