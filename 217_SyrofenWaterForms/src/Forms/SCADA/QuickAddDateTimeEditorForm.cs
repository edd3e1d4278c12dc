/*
 * A dialog that edits a start date and time through QuickAddStartDateTimeUserControl and commits
 * them to its form model only when OK is pressed. Cancel, which Escape also triggers through
 * CancelButton, closes without committing, and Enter triggers OK through AcceptButton.
 */
using System;
using System.Windows.Forms;

using Syrofen.Support.Support;

using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Mapping.Forms;
using Syrofen.Mapping.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Water.Forms.Application.SCADA;
using Syrofen.Water.Forms.UserControls.SCADA;

namespace Syrofen.Water.Forms.Forms.SCADA
{
    public class QuickAddDateTimeEditorForm : SyrofenForm
    {
        private System.ComponentModel.IContainer components = null;
        private QuickAddStartDateTimeUserControl quickAddStartDateTimeUserControl;
        private Button buttonOK;
        private Button buttonCancel;

        public QuickAddDateTimeEditorForm( SyrofenFormModel formModel )
            : base( formModel )
        {
            InitializeComponent();
        }

        protected override void InitializeBindings()
        {
            // The user control is loaded with a new model from the form model each time bindings
            // are initialized.
            quickAddStartDateTimeUserControl.LoadUserControl( QuickAddDateTimeEditorFormModel.NewQuickAddStartDateTimeUserControlModel() );
        }

        protected override void InitializeText()
        {
            Text = FormModel.Label;
        }

        private QuickAddDateTimeEditorFormModel QuickAddDateTimeEditorFormModel
        {
            get { return FormModel as QuickAddDateTimeEditorFormModel; }

        }

        private void buttonOK_Click( object sender, EventArgs e )
        {
            DialogResult = DialogResult.OK;
            // Focus moves first so the focused input's leave and validation events run before its
            // selected date and time are read.
            SelectNextControl( this, true, true, true, true );

            QuickAddDateTimeEditorFormModel.Commit(quickAddStartDateTimeUserControl.SelectedStartDate, 
                quickAddStartDateTimeUserControl.SelectedStartTime);

            Close();
        }

        private void buttonCancel_Click( object sender, EventArgs e )
        {
            DialogResult = DialogResult.Cancel;
            // Closes without calling Commit, so the date and time selected here are dropped.
            Close();
        }

        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( QuickAddDateTimeEditorForm ) );
            this.quickAddStartDateTimeUserControl = new QuickAddStartDateTimeUserControl();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            // 
            // quickAddStartDateTimeUserControl
            // 
            this.quickAddStartDateTimeUserControl.SyrofenContainerControlModel = null;
            resources.ApplyResources( this.quickAddStartDateTimeUserControl, "quickAddStartDateTimeUserControl" );
            this.quickAddStartDateTimeUserControl.Name = "quickAddStartDateTimeUserControl";
            // 
            // buttonOK
            // 
            resources.ApplyResources( this.buttonOK, "buttonOK" );
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler( this.buttonOK_Click );
            // 
            // buttonCancel
            // 
            resources.ApplyResources( this.buttonCancel, "buttonCancel" );
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler( this.buttonCancel_Click );
            // 
            // QuickAddDateTimeEditorForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources( this, "$this" );
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add( this.buttonCancel );
            this.Controls.Add( this.buttonOK );
            this.Controls.Add( this.quickAddStartDateTimeUserControl );
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QuickAddDateTimeEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp( this, ( (bool)( resources.GetObject( "$this.ShowHelp" ) ) ) );
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout( false );
        }
    }
}
