/*
 * Shows a modal prompt that looks like a standard message box but lets the user tick a box so that
 * later calls with the same PromptKey return the remembered answer without showing anything. Every
 * public Show overload funnels into the ten-argument Show, which first asks
 * StoredResponseManager.Current for a stored answer and only builds a form through CreateForm when
 * none exists. Initialize must run before the form is shown: it sets localized button captions,
 * hides or moves buttons, sizes the label to the text and picks the icon that the Paint handler
 * draws. Answers are stored as MessageHandlerResult and turned back into DialogResult by the two
 * conversion methods.
 */
namespace Syrofen.Framework.Windows.Forms.Forms
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	
	using Syrofen.Framework.Support;
	using Syrofen.Framework.Windows.Forms.Support;
	using Syrofen.Support.Support;
	using Syrofen.Support.User;
	using SupportTextManager = Syrofen.Support.Support.TextManager;

	/// <summary>
	/// Message box that can remember the user's response and skip prompting next time.
	/// </summary>
	public class StoredResponseMessageBox : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label m_PromptLabel;
		private System.Windows.Forms.Button m_Button1;
		private System.Windows.Forms.CheckBox m_CheckBoxDoNotPromptAgain;
		private System.Windows.Forms.Button m_Button3;
		private System.Windows.Forms.Button m_Button2;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Only the location of this panel is used, as the top-left corner where the Paint handler
		/// draws the icon.
		/// </summary>
		private System.Windows.Forms.Panel panelForIconPlacement;
		private System.Windows.Forms.Button m_buttonHelp;
		private System.Windows.Forms.HelpProvider m_helpProvider;
		/// <summary>
		/// Stays null until Initialize picks an icon, and the Paint handler draws nothing while it
		/// is null.
		/// </summary>
		private System.Drawing.Icon m_Icon = null;
		/// <summary>
		/// Created only in Initialize when a help file name is given; the help button's Click
		/// handler calls it.
		/// </summary>
		private HtmlHelp m_htmlHelp;

		/// <summary>
		/// Private, so instances come only from CreateForm, which always calls Initialize right
		/// after construction.
		/// </summary>
		private StoredResponseMessageBox()
		{
			InitializeComponent();
		}

		#region Show Members

		/// <summary>
		/// Defaults to Yes/No buttons, the question icon, no owner, no default button and no help.
		/// </summary>
		public static DialogResult Show(PromptKey key, DialogResult defaultResponse, string text, string caption)
		{
			return Show(key, defaultResponse, null, text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, null, null, null);
		}

		public static DialogResult Show(PromptKey key, DialogResult defaultResponse, string text, string caption, MessageBoxButtons buttons)
		{
			return Show(key, defaultResponse, null, text, caption, buttons, MessageBoxIcon.Question, null, null, null);
		}

		public static DialogResult Show(PromptKey key, DialogResult defaultResponse, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return Show(key, defaultResponse, null, text, caption, buttons, icon, null, null, null);
		}

		/// <summary>
		/// The enum default button is boxed into the object parameter of the full overload, where
		/// null means no AcceptButton is set.
		/// </summary>
		public static DialogResult Show(PromptKey key, DialogResult defaultResponse, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, 
			MessageBoxDefaultButton defaultButton)
		{
			return Show(key, defaultResponse, null, text, caption, buttons, icon, defaultButton, null, null);
		}

		/// <summary>
		/// Same defaults as the owner-less overloads, but the dialog is shown modally to the given
		/// owner.
		/// </summary>
		public static DialogResult Show(PromptKey key, DialogResult defaultResponse, System.Windows.Forms.IWin32Window owner, string text, string caption)
		{
			return Show(key, defaultResponse, owner, text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, null, null, null);
		}

		public static DialogResult Show(PromptKey key, DialogResult defaultResponse, System.Windows.Forms.IWin32Window owner, string text, string caption, MessageBoxButtons buttons)
		{
			return Show(key, defaultResponse, owner, text, caption, buttons, MessageBoxIcon.Question, null, null, null);
		}

		public static DialogResult Show(PromptKey key, DialogResult defaultResponse, System.Windows.Forms.IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return Show(key, defaultResponse, owner, text, caption, buttons, icon, null, null, null);
		}

		public static DialogResult Show(PromptKey key, DialogResult defaultResponse, System.Windows.Forms.IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, 
			MessageBoxDefaultButton defaultButton)
		{
			return Show(key, defaultResponse, owner, text, caption, buttons, icon, defaultButton, null, null);
		}

		/// <summary>
		/// A non-null defaultButton must be a MessageBoxDefaultButton or the cast in Initialize
		/// throws. A null or empty helpFileName leaves the help button off. When a stored response
		/// exists, no form is built and defaultResponse is not checked.
		/// </summary>
		public static DialogResult Show(PromptKey key, DialogResult defaultResponse, System.Windows.Forms.IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, 
			object defaultButton, string helpFileName, string helpTopic)
		{
			DialogResult r;
			// If there is a stored response use it.
			if(ResponseExists(key, out r)) return r;

			// Create and show the dialog and get the result.
			StoredResponseMessageBox m = CreateForm(text, caption, buttons, icon, defaultButton, helpFileName, helpTopic);
			// ShowAndGetResponse throws unless defaultResponse is Yes, No or OK, and that check
			// happens only after the form has been built.
			return m.ShowAndGetResponse(key, defaultResponse, owner);
		}

		#endregion

		#region Conversion Methods

		/// <summary>
		/// Yes, No, OK and Cancel map one-to-one; any other result, such as Abort or None, becomes
		/// Cancel.
		/// </summary>
		public static MessageHandlerResult ConvertDialogResultToMessageHandlerResult(DialogResult result)
		{
			switch(result)
			{
				case DialogResult.Yes:
					return MessageHandlerResult.Yes;

				case DialogResult.No:
					return MessageHandlerResult.No;

				case DialogResult.OK:
					return MessageHandlerResult.OK;

				case DialogResult.Cancel:
					return MessageHandlerResult.Cancel;

				default:
					return MessageHandlerResult.Cancel;
			}
		}

		/// <summary>
		/// Unknown values map to None, so a round trip Yes to Yes to Yes keeps its value while
		/// unlisted values do not.
		/// </summary>
		public static DialogResult ConvertMessageHandlerResultToDialogResult(MessageHandlerResult result)
		{
			switch(result)
			{
				case MessageHandlerResult.Yes:
					return DialogResult.Yes;

				case MessageHandlerResult.No:
					return DialogResult.No;

				case MessageHandlerResult.OK:
					return DialogResult.OK;

				case MessageHandlerResult.Cancel:
					return DialogResult.Cancel;

				default:
					return DialogResult.None;
			}
		}

		#endregion

		#region Helper methods for construction

		/// <summary>
		/// The out value stays None when no response is stored for the key.
		/// </summary>
		private static bool ResponseExists(PromptKey key, out DialogResult response)
		{
			response = DialogResult.None;
			bool responseExists = StoredResponseManager.Current.HasStoredResponse(key);

			if(responseExists) response = ConvertMessageHandlerResultToDialogResult(StoredResponseManager.Current.StoredResponse(key));

			return responseExists;
		}

		private static StoredResponseMessageBox CreateForm(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, object defaultButton, string helpFileName, string helpTopicId)
		{
			StoredResponseMessageBox m = new StoredResponseMessageBox();
			m.Initialize(text, caption, buttons, icon, defaultButton, helpFileName, helpTopicId);

			return m;
		}

		/// <summary>
		/// The aliases Error and Stop share Hand's value, Information shares Asterisk's and Warning
		/// shares Exclamation's, so they match here too; None and any other value get the
		/// application icon, so some icon is always drawn.
		/// </summary>
		private static Icon GetIcon(MessageBoxIcon icon)
		{
			switch(icon)
			{
				case MessageBoxIcon.Hand:
					return SystemIcons.Error;

				case MessageBoxIcon.Asterisk:
					return SystemIcons.Information;

				case MessageBoxIcon.Question:
					return SystemIcons.Question;

				case MessageBoxIcon.Exclamation:
					return SystemIcons.Warning;

				default:
					return SystemIcons.Application;
			}
		}

		#endregion

		/// <summary>
		/// Layout is suspended so the caption, button and size changes below are applied together
		/// at ResumeLayout.
		/// </summary>
		private void Initialize(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, object defaultButton, string helpFileName, string helpTopicId)
		{
			// Suspend the layout logic for the form.
			this.SuspendLayout();

			// Set the form text.
			this.m_PromptLabel.Text = text;
			this.Text = caption;

			// Set up the help button.
			bool hasHelp = !String.IsNullOrEmpty(helpFileName);
			if(hasHelp)
			{
				// Registers the topic id for the form itself on the help provider, and HtmlHelp is
				// handed the same provider.
				m_helpProvider.SetHelpNavigator(this, HelpNavigator.TopicId);
				m_helpProvider.SetHelpKeyword(this, helpTopicId);
				m_htmlHelp = new HtmlHelp(helpFileName, this, m_helpProvider);
				m_buttonHelp.Visible = true;
			}

			// Depending on the buttons parameter, enable the appropriate number
			// of buttons and set the correct text.  Right now I've only implemented YesNo,
			// YesNoCancel, and OK.  While these are not all the buttons allowed for a normal
			// MessageBox, they are the most common and easiest to localize.
			if(buttons == MessageBoxButtons.OK || buttons == MessageBoxButtons.YesNo || buttons == MessageBoxButtons.YesNoCancel)
			{
				// For OK only m_Button1 remains and takes the OK result; when help is on,
				// m_Button1 moves into m_Button2's slot and the help button into m_Button3's, so
				// no gap is left where the hidden buttons were.
				if(buttons == MessageBoxButtons.OK)
				{
					this.m_Button1.Text = SupportTextManager.Current["buttonOK"];
					this.m_Button1.DialogResult = DialogResult.OK;
					this.m_Button2.Visible = false;
					this.m_Button3.Visible = false;
					if(hasHelp)
					{
						m_Button1.Location = m_Button2.Location;
						m_buttonHelp.Location = m_Button3.Location;
					}
				}
				else
				{
					this.m_Button1.Text = SupportTextManager.Current["buttonYes"];
					this.m_Button2.Text = SupportTextManager.Current["buttonNo"];
					// With three answer buttons all slots are used, so the help button is hidden
					// again even when a help file was given. m_Button3 keeps the Cancel result set
					// in InitializeComponent.
					if(buttons == MessageBoxButtons.YesNoCancel)
					{
						this.m_Button3.Text = SupportTextManager.Current["buttonCancel"];
						if(hasHelp)
						{
							m_buttonHelp.Visible = false;
						}
					}
					else
					{
						// For Yes/No the help button takes the empty slot of the hidden m_Button3.
						this.m_Button3.Visible = false;
						if(hasHelp)
						{
							m_buttonHelp.Location = m_Button3.Location;
						}
					}
				}
			}
			else
			{
				// Any other button set throws here, before ResumeLayout and before the form is
				// shown.
				throw new NotImplementedException("Only OK, YesNo and YesNoCancel currently supported.");
			}

			// Set the default button for the dialog box.
			if(defaultButton != null) 
			{
				// Any value other than Button1 or Button2 selects m_Button3.
				MessageBoxDefaultButton b = (MessageBoxDefaultButton) defaultButton;
				if(b == MessageBoxDefaultButton.Button1)
				{
					this.AcceptButton = m_Button1;
				}
				else if(b == MessageBoxDefaultButton.Button2)
				{
					this.AcceptButton = m_Button2;
				}
				else
				{
					this.AcceptButton = m_Button3;
				}
			}

			// Adjust the size of the text box and other controls.
			AdjustLayoutForText(text);

			// Get the appropriate icon.
			m_Icon = GetIcon(icon);

			// Resume the form layout.
			this.ResumeLayout();
		}

		private DialogResult ShowAndGetResponse(PromptKey key, DialogResult defaultResponse)
		{
			return ShowAndGetResponse(key, defaultResponse, null);
		}

		private DialogResult ShowAndGetResponse(PromptKey key, DialogResult defaultResponse, System.Windows.Forms.IWin32Window owner)
		{
			if(defaultResponse != DialogResult.Yes && defaultResponse != DialogResult.No && defaultResponse != DialogResult.OK)
			{
				throw new NotImplementedException("Only OK, Yes and No are currently allowed as default responses");
			}

			// Show the dialog and get the result.
			DialogResult result;
			// Without an owner, ShowDialog uses the currently active window as owner.
			if(owner != null)
				result = this.ShowDialog(owner);
			else
				result = this.ShowDialog();
			
			// Set the stored response if the user checked the checkbox.
			if(m_CheckBoxDoNotPromptAgain.Checked && result != DialogResult.Cancel)
			{
				// The value stored is the button that was clicked. Every later Show with this key
				// returns it without prompting.
				MessageHandlerResult storedResponse = ConvertDialogResultToMessageHandlerResult(result);
				// A Cancel result is never stored, so dismissing with Cancel leaves the prompt to
				// appear again even with the box ticked.
				StoredResponseManager.Current.SetStoredResponse(key, storedResponse);
			}

			// Return the result.
			return result;
		}

		#region Size adjuster helper methods

		/// <summary>
		/// Reading Handle creates the window handle if needed so text can be measured before the
		/// form is shown.
		/// </summary>
		private void AdjustLayoutForText(string text)
		{
			// Measure the text for the window.
			using(Graphics g = Graphics.FromHwnd(this.Handle))
			{
				// The text wraps at the label's width, and the measured height is divided by
				// DpiY/96 and then raised to at least the label's designed height, so the
				// difference computed below is never negative and short text leaves the layout
				// unchanged.
				SizeF windowDimensions = g.MeasureString(text, this.Font, m_PromptLabel.Size.Width);
				
				// Set the height of the window so that even one lines of text always appears the same
				// as when multiple lines appear.
				windowDimensions.Height = System.Math.Max(m_PromptLabel.Size.Height, windowDimensions.Height / (g.DpiY / 96));
                
				// Calculate the new form height.
				int heightDifference = (int) Math.Ceiling(windowDimensions.Height) - m_PromptLabel.Size.Height;

				// Reset the size and locations of the controls.
				m_PromptLabel.Size = new Size(m_PromptLabel.Size.Width, (int)Math.Ceiling(windowDimensions.Height));
				// Worked example: at DpiY 144 a measured height of 60 becomes 40; with a 26-pixel
				// label the difference is 14, so the label grows to 40, the form grows by 14 and
				// every button and the check box move down 14.
				this.Size = new Size(this.Size.Width, this.Size.Height + heightDifference);
				OffsetControl(m_Button1, heightDifference);
				OffsetControl(m_Button2, heightDifference);
				OffsetControl(m_Button3, heightDifference);
				OffsetControl(m_buttonHelp, heightDifference);
				OffsetControl(m_CheckBoxDoNotPromptAgain, heightDifference);
			}
		}

		/// <summary>
		/// Only the Y coordinate changes, so horizontal placement from the designer and from
		/// Initialize is kept.
		/// </summary>
		private void OffsetControl(Control control, int yOffset)
		{
			control.Location = new Point(control.Location.X, control.Location.Y + yOffset);
		}

		#endregion

		#region Disposal Methods

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StoredResponseMessageBox));
			this.m_PromptLabel = new System.Windows.Forms.Label();
			this.m_Button1 = new System.Windows.Forms.Button();
			this.m_Button3 = new System.Windows.Forms.Button();
			this.m_CheckBoxDoNotPromptAgain = new System.Windows.Forms.CheckBox();
			this.m_Button2 = new System.Windows.Forms.Button();
			this.panelForIconPlacement = new System.Windows.Forms.Panel();
			this.m_buttonHelp = new System.Windows.Forms.Button();
			this.m_helpProvider = new System.Windows.Forms.HelpProvider();
			this.SuspendLayout();
			// 
			// m_PromptLabel
			// 
			resources.ApplyResources(this.m_PromptLabel, "m_PromptLabel");
			this.m_PromptLabel.Name = "m_PromptLabel";
			// 
			// m_Button1
			// 
			this.m_Button1.DialogResult = System.Windows.Forms.DialogResult.Yes;
			resources.ApplyResources(this.m_Button1, "m_Button1");
			this.m_Button1.Name = "m_Button1";
			// 
			// m_Button3
			// 
			this.m_Button3.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.m_Button3, "m_Button3");
			this.m_Button3.Name = "m_Button3";
			// 
			// m_CheckBoxDoNotPromptAgain
			// 
			resources.ApplyResources(this.m_CheckBoxDoNotPromptAgain, "m_CheckBoxDoNotPromptAgain");
			this.m_CheckBoxDoNotPromptAgain.Name = "m_CheckBoxDoNotPromptAgain";
			// 
			// m_Button2
			// 
			this.m_Button2.DialogResult = System.Windows.Forms.DialogResult.No;
			resources.ApplyResources(this.m_Button2, "m_Button2");
			this.m_Button2.Name = "m_Button2";
			// 
			// panelForIconPlacement
			// 
			resources.ApplyResources(this.panelForIconPlacement, "panelForIconPlacement");
			this.panelForIconPlacement.Name = "panelForIconPlacement";
			// 
			// m_buttonHelp
			// 
			resources.ApplyResources(this.m_buttonHelp, "m_buttonHelp");
			this.m_helpProvider.SetHelpNavigator(this.m_buttonHelp, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("m_buttonHelp.HelpNavigator"))));
			this.m_buttonHelp.Name = "m_buttonHelp";
			this.m_helpProvider.SetShowHelp(this.m_buttonHelp, ((bool)(resources.GetObject("m_buttonHelp.ShowHelp"))));
			this.m_buttonHelp.Click += new System.EventHandler(this.m_buttonHelp_Click);
			// 
			// StoredResponseMessageBox
			// 
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.m_Button3;
			this.ControlBox = false;
			this.Controls.Add(this.m_buttonHelp);
			this.Controls.Add(this.panelForIconPlacement);
			this.Controls.Add(this.m_Button2);
			this.Controls.Add(this.m_CheckBoxDoNotPromptAgain);
			this.Controls.Add(this.m_Button3);
			this.Controls.Add(this.m_Button1);
			this.Controls.Add(this.m_PromptLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "StoredResponseMessageBox";
			this.ShowInTaskbar = false;
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.StoredResponseMessageBox_Paint);
			this.ResumeLayout(false);
		}

		#endregion

		#region Event handlers

		/// <summary>
		/// Draws the icon at the placeholder panel's top-left corner on every repaint, since the
		/// icon is not held by any control.
		/// </summary>
		private void StoredResponseMessageBox_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if(this.m_Icon != null)
				e.Graphics.DrawIcon(this.m_Icon, panelForIconPlacement.Location.X, panelForIconPlacement.Location.Y);
		}

		/// <summary>
		/// Relies on m_htmlHelp, which Initialize creates and pairs with making this button visible
		/// only when a help file name is given.
		/// </summary>
		private void m_buttonHelp_Click(object sender, EventArgs e)
		{
			m_htmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly, m_helpProvider);
		}
		#endregion
	}
}
