/*
 * Shows a fixed-size dialog that edits one notes field of an element editor model through a single
 * NotesFieldDefinitionControl, with OK and Cancel buttons. The constructor opens the form model's
 * session and reads which field to edit. InitializeBindings looks that field up by name and binds
 * it. The Closed override ends the session. Each button handler first moves focus to the clicked
 * button and then passes the choice to the form model's Ok or Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Forms
{
	public class NotesFieldEditorForm : SyrofenForm
	{
		#region Windows Form Designer generated code

		private Button buttonOk;
		private Button buttonCancel;
		private NotesFieldDefinitionControl notesFieldDefinitionControl;
		private Container components = null;

		#endregion

		#region Fields

		/// <summary>
		/// This default only lasts until the constructor replaces it with the name supplied by the
		/// form model.
		/// </summary>
		string m_notesFieldName = "Notes";

		#endregion

		#region Constructors

		public NotesFieldEditorForm( SyrofenFormModel aformmodel )
			: base( aformmodel )
		{
			InitializeComponent();

			// Opens the model session that SyrofenForm_Closed ends with FormModel.End(); the two
			// calls must stay paired.
			FormModel.Begin();

			// NotesFormModel casts FormModel directly, so a model that is not a
			// NotesFieldEditorFormModel throws InvalidCastException here.
			this.m_notesFieldName = NotesFormModel.NotesFieldName;
		}

		#endregion

		#region Methods

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( NotesFieldEditorForm ) );
			this.notesFieldDefinitionControl = new Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl();
			this.buttonOk = new Button();
			this.buttonCancel = new Button();
			this.SuspendLayout();
			// 
			// notesFieldDefinitionControl
			// 
			resources.ApplyResources( this.notesFieldDefinitionControl, "notesFieldDefinitionControl" );
			this.notesFieldDefinitionControl.FieldDefinition = null;
			this.notesFieldDefinitionControl.Name = "notesFieldDefinitionControl";
			this.helpProviderSyrofenForm.SetShowHelp( this.notesFieldDefinitionControl, ( (bool)( resources.GetObject( "notesFieldDefinitionControl.ShowHelp" ) ) ) );
			// 
			// buttonOk
			// 
			resources.ApplyResources( this.buttonOk, "buttonOk" );

			this.buttonOk.DialogResult = DialogResult.OK;
			this.buttonOk.Name = "buttonOk";
			this.helpProviderSyrofenForm.SetShowHelp( this.buttonOk, ( (bool)( resources.GetObject( "buttonOk.ShowHelp" ) ) ) );
			this.buttonOk.Click += new System.EventHandler( this.buttonOk_Click );
			// 
			// buttonCancel
			// 
			resources.ApplyResources( this.buttonCancel, "buttonCancel" );

			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.helpProviderSyrofenForm.SetShowHelp( this.buttonCancel, ( (bool)( resources.GetObject( "buttonCancel.ShowHelp" ) ) ) );
			// 
			// NotesFieldEditorForm
			// 
			this.AcceptButton = this.buttonOk;
			resources.ApplyResources( this, "$this" );
			this.CancelButton = this.buttonCancel;
			this.Controls.Add( this.buttonCancel );
			this.Controls.Add( this.buttonOk );
			this.Controls.Add( this.notesFieldDefinitionControl );
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NotesFieldEditorForm";
			this.helpProviderSyrofenForm.SetShowHelp( this, ( (bool)( resources.GetObject( "$this.ShowHelp" ) ) ) );
			this.ShowInTaskbar = false;
			this.ResumeLayout( false );

		}
		#endregion

		protected override void SyrofenForm_Closed( object sender, EventArgs e )
		{
			FormModel.End();
		}

		protected override void InitializeBindings()
		{
			// The lookup result is cast directly, so a field that is not an
			// IBindingFieldDefinition throws here. The refresh then fills the control from the
			// newly bound field.
			notesFieldDefinitionControl.FieldDefinition = ( IBindingFieldDefinition )NotesFormModel.ElementEditorModel.FieldDefinitionNamed( m_notesFieldName );
			RefreshBoundControls( this, EventArgs.Empty );

			buttonOk.Select();
		}

		protected override void InitializeEvents()
		{
			// InitializeComponent has already attached this handler. Removing it first leaves
			// exactly one subscription, so a single click calls Ok only once.
			this.buttonOk.Click -= new System.EventHandler( this.buttonOk_Click );
			this.buttonOk.Click += new System.EventHandler( this.buttonOk_Click );
			this.buttonCancel.Click += new System.EventHandler( this.buttonCancel_Click );
		}

		protected override void InitializeText()
		{
			this.buttonOk.Text = Syrofen.Support.Support.TextManager.Current[ this.buttonOk.Name ];
			this.buttonCancel.Text = Syrofen.Support.Support.TextManager.Current[ this.buttonCancel.Name ];
			this.Text = Syrofen.Support.Support.TextManager.Current[ this.Name ];
		}

		protected override void InitializeVisually()
		{
			base.InitializeVisually();

			// Because the multi-line textbox is taking up too much space, we stretch it out and
			// cover up the label by moving the textbox to the top left corner and making it
			// taller.

			int labelHeight = notesFieldDefinitionControl.ActiveInputControl.Location.Y;

			notesFieldDefinitionControl.ActiveInputControl.Location = new Point( notesFieldDefinitionControl.ActiveInputControl.Location.X, 0 );
			notesFieldDefinitionControl.ActiveInputControl.Size = new Size( notesFieldDefinitionControl.ActiveInputControl.Size.Width, 
				notesFieldDefinitionControl.ActiveInputControl.Size.Height + labelHeight );
		}

		protected override void RefreshBoundControls( object aoSender, EventArgs aea )
		{
			notesFieldDefinitionControl.RefreshControls();
		}

		protected override void DisposeEvents()
		{
			this.buttonOk.Click -= new System.EventHandler( this.buttonOk_Click );
			this.buttonCancel.Click -= new System.EventHandler( this.buttonCancel_Click );
		}

		#endregion

		#region Properties

		private Syrofen.Framework.Dialogs.NotesFieldEditorFormModel NotesFormModel
		{
			get
			{
				return ( Syrofen.Framework.Dialogs.NotesFieldEditorFormModel )FormModel;
			}
		}

		#endregion

		#region Event Handlers

		private void buttonOk_Click( object sender, EventArgs e )
		{
			// Selecting the button takes focus away from the input control, so its leave and
			// validation events run before the model's Ok. The button's DialogResult then closes
			// the dialog.
			buttonOk.Select();
			FormModel.Ok();
		}

		private void buttonCancel_Click( object sender, EventArgs e )
		{
			buttonCancel.Select();
			FormModel.Cancel();
		}

		#endregion
	}
}
