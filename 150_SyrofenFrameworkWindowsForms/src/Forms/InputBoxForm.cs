/*
 * Provides a modal dialog that asks for one line of text and checks it before the dialog can be
 * accepted. The constructors chain into one full constructor, which sets the captions and default
 * text and either binds a help button or hides it. When the text box loses focus, the Validating
 * handler trims the text and applies an optional non-blank rule and an optional caller-supplied
 * check. A failure keeps the focus in the box and shows the message through an ErrorProvider.
 * Cancel and Help do not cause validation, so they work even when the text is invalid.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Forms
{
	public class InputBoxForm : Form
	{
		private System.Windows.Forms.GroupBox groupBoxName;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.TextBox textBoxInput;
		private System.Windows.Forms.Button buttonHelp;
		private System.ComponentModel.Container components = null;
		private bool m_hasBeenShown = false;

		private System.Windows.Forms.ErrorProvider m_errValue;

		private ValidationDelegate m_validationDelegate;
		private bool m_provideBasicValidation;
		private bool m_validateNoChange = true;
		private string m_defaultText = "";

		/// <summary>
		/// A validator rejects a value by throwing; the exception message becomes the error shown
		/// beside the text box.
		/// </summary>
		public delegate void ValidationDelegate( string aname );

		/// <summary>
		/// Defaults: no blank check, validation even when the text is unchanged, and no help, so
		/// the Help button is hidden.
		/// </summary>
		public InputBoxForm( 
				string				aformText, 
				string				agroupBoxText, 
				string				adefaultText, 
				int					amaxLength,
				ValidationDelegate	avalidationDelegate)
			:this(aformText, agroupBoxText, adefaultText, amaxLength, avalidationDelegate, false, true, "", null)
		{
		}

		public InputBoxForm( string aformText, string agroupBoxText, string adefaultText, int amaxLength, ValidationDelegate avalidationDelegate, bool aprovideBasicValidation)
			:this(aformText, agroupBoxText, adefaultText, amaxLength, avalidationDelegate, aprovideBasicValidation, true, string.Empty, null)
		{
		}

		public InputBoxForm( string aformText, string agroupBoxText, string adefaultText, int amaxLength, ValidationDelegate avalidationDelegate, bool aprovideBasicValidation, bool avalidateNoChange)
			:this(aformText, agroupBoxText, adefaultText, amaxLength, avalidationDelegate, aprovideBasicValidation, avalidateNoChange, string.Empty, null)
		{
		}

		public InputBoxForm( string aformText, string agroupBoxText, string adefaultText, int amaxLength, ValidationDelegate avalidationDelegate, bool aprovideBasicValidation, bool avalidateNoChange, string ahelpKeyword, HelpProviderBinder ahelpProviderBinder)
		{
			// ReadResources must run after InitializeComponent, because it overwrites the button
			// captions that InitializeComponent loads from the form resources.
			InitializeComponent();

			//
			// Pull strings from resource manager
			//
			ReadResources();

			// 
			// Initial values
			//
			this.Text						= aformText;
			this.groupBoxName.Text			= agroupBoxText;
			this.textBoxInput.Text			= adefaultText;
			this.m_validationDelegate		= avalidationDelegate;
			this.m_provideBasicValidation	= aprovideBasicValidation;
			m_validateNoChange = avalidateNoChange;
			// Kept so validation can tell whether the user changed the starting text.
			m_defaultText = adefaultText;

			// 
			// Error handling
			//
			this.m_errValue		= new ErrorProvider( this );

			// 
			// Help
			// 
			if (ahelpKeyword != string.Empty && ahelpProviderBinder != null)
			{
				// Help is wired only when both a keyword and a binder are given.
				ahelpProviderBinder.Bind(this, this.buttonHelp, ahelpKeyword, "Click");
			}
			else // no help for this form, shift the buttons around
			{
				// Without help, OK moves to Cancel's position and Cancel moves to Help's position,
				// so no gap is left where the hidden Help button was.
				this.buttonOk.Location = this.buttonCancel.Location;
				this.buttonCancel.Location = this.buttonHelp.Location;
				this.buttonHelp.Visible = false;
			}


		}

		public void IncreaseWidthBy( int width )
		{
			this.Width+=width;
		}

		/// <summary>
		/// Because validation writes the trimmed text back into the box, this returns the trimmed
		/// value once validation has run.
		/// </summary>
		public string InputText
		{
			get
			{
				return this.textBoxInput.Text;
			}
		}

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

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InputBoxForm));
            this.groupBoxName = new System.Windows.Forms.GroupBox();
            this.textBoxInput = new System.Windows.Forms.TextBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.groupBoxName.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxName
            // 
            resources.ApplyResources(this.groupBoxName, "groupBoxName");
            this.groupBoxName.Controls.Add(this.textBoxInput);
            this.groupBoxName.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxName.Name = "groupBoxName";
            this.groupBoxName.TabStop = false;
            // 
            // textBoxInput
            // 
            resources.ApplyResources(this.textBoxInput, "textBoxInput");
            this.textBoxInput.Name = "textBoxInput";
            this.textBoxInput.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxInput_Validating);
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Name = "buttonOk";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.CausesValidation = false;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.CausesValidation = false;
            this.buttonHelp.Name = "buttonHelp";
            // 
            // InputBoxForm
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.groupBoxName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InputBoxForm";
            this.ShowInTaskbar = false;
            this.Activated += new System.EventHandler(this.InputBoxForm_Activated);
            this.groupBoxName.ResumeLayout(false);
            this.groupBoxName.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion


		private void ReadResources()
		{
			this.buttonOk.Text = Syrofen.Support.Support.TextManager.Current["buttonOk"];
			this.buttonCancel.Text = Syrofen.Support.Support.TextManager.Current["buttonCancel"];
			this.buttonHelp.Text = Syrofen.Support.Support.TextManager.Current["buttonHelp"];
		}


		/// <summary>
		/// The checks run in order: trim, unchanged-text shortcut, blank check, then the delegate;
		/// the first failure that throws ends up in the catch block.
		/// </summary>
		private void textBoxInput_Validating(object sender, CancelEventArgs e)
		{
			try
			{
				// Example: with validation of unchanged text turned off and a default of "Report",
				// input " Report " is trimmed to "Report", matches the default and is accepted
				// without calling the delegate.
				this.textBoxInput.Text = this.textBoxInput.Text.Trim();

				// Quick out: We are in a rename process, yet the text has not changed.
				if ( (!this.m_validateNoChange) && (this.InputText == this.m_defaultText) )
				{
					return;
				}


				// Do some basic validation automatically
				if ( m_provideBasicValidation && this.InputText.Length == 0 )
				{
					throw ( new Exception( Syrofen.Support.Support.TextManager.Current["valueCannotBeBlank"] ) );
				}


				if (this.m_validationDelegate != null )
				{
					// Call the validation delegate
					this.m_validationDelegate(this.InputText);
				}

			}
			catch (Exception fe)
			{
				// Cancelling the event keeps the focus in the text box, and selecting the text
				// lets the user overwrite it at once.
				e.Cancel = true;
				this.textBoxInput.Select(0, this.InputText.Length);

				this.m_errValue.SetError(this.textBoxInput, fe.Message);

				return;
			}
		}

		private void InputBoxForm_Activated(object sender, System.EventArgs e)
		{
			// Activated fires every time the form regains focus, so the flag limits focus and
			// select-all to the first activation and leaves later selections alone.
			if ( this.m_hasBeenShown ) 
			{
				// I only need to do this the first time the form is loaded.
				return;
			}

			// Set focus on the input field
			this.textBoxInput.Focus();
			this.textBoxInput.SelectAll();

			this.m_hasBeenShown = true;
		}

	}

}
