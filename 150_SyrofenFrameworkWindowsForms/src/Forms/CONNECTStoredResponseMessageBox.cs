/*
 * Shows a modal prompt whose answer can be remembered per PromptKey in
 * StoredResponseManager.Current, so later calls with the same key return that stored answer
 * without showing anything. Every public Show overload funnels into the full Show, which checks
 * for a stored answer, then builds the form through CreateForm and Initialize, and finally runs
 * ShowAndGetResponse, which shows the dialog and stores the answer when the checkbox is ticked.
 * The form also carries a pair of radio buttons bound to
 * IGlobalUserOptions.AlwaysPromptAssociateCONNECTEDProject, and changes to them are written
 * straight back to that options object.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;

namespace Syrofen.Framework.Windows.Forms.Forms
{
	public class CONNECTStoredResponseMessageBox : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label m_PromptLabel;
		private System.Windows.Forms.Button m_Button1;
        private System.Windows.Forms.CheckBox m_CheckBoxDoNotNotifyAgain;
		private System.Windows.Forms.Button m_Button3;
		private System.Windows.Forms.Button m_Button2;
		private System.ComponentModel.Container components = null;

        private System.Windows.Forms.Panel panelForIconPlacement;
        private System.Windows.Forms.Button m_buttonHelp;
		private HelpProvider m_helpProvider;
        /// <summary>
        /// Chosen by GetIcon during Initialize and drawn by the Paint handler; it stays null until
        /// Initialize has run.
        /// </summary>
        private Icon m_Icon;

        private RadioButton radioButtonAlwaysPrompt;
        private RadioButton radioButtonNeverPrompt;
        private Label labelAssociateProjectPrompt;

        /// <summary>
        /// Assigned only when Initialize receives a non-empty help file name; otherwise it stays
        /// null.
        /// </summary>
        private HtmlHelp m_htmlHelp;

        #region Constructor

        /// <summary>
        /// Private so that instances come only from CreateForm, which guarantees Initialize runs
        /// before the dialog is shown.
        /// </summary>
        private CONNECTStoredResponseMessageBox()
        {
            InitializeComponent();
        }
        #endregion


        /// <summary>
        /// The convenience overloads fill the omitted arguments with a null owner, the Question
        /// icon, YesNo buttons, no default button, no help file, and the checkbox shown, then call
        /// the full overload.
        /// </summary>
        public static DialogResult Show(PromptKey key, DialogResult defaultResponse, string text, string caption, IGlobalUserOptions globalOptions)
        {
            return Show(key, defaultResponse, null, text, caption, 
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question, null, null, null, globalOptions, true);			
        }

        public static DialogResult Show(PromptKey key, DialogResult defaultResponse, string text, string caption, MessageBoxButtons buttons, IGlobalUserOptions globalOptions)
        {
            return Show(key, defaultResponse, null, text, caption, buttons, MessageBoxIcon.Question, null, null, null, globalOptions, true);	
        }

        public static DialogResult Show(PromptKey key, DialogResult defaultResponse, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, IGlobalUserOptions globalOptions)
        {
            return Show(key, defaultResponse, null, text, caption, buttons, icon, null, null, null, globalOptions, true);
        }

        public static DialogResult Show(PromptKey key, DialogResult defaultResponse, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, 
                                                        MessageBoxDefaultButton defaultButton, IGlobalUserOptions globalOptions)
        {
            return Show(key, defaultResponse, null, text, caption, buttons, icon, defaultButton, null, null, globalOptions, true);
        }		


        public static DialogResult Show(PromptKey key, DialogResult defaultResponse, IWin32Window owner, string text, string caption, IGlobalUserOptions globalOptions)
        {
            return Show(key, defaultResponse, owner, text, caption, 
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, null, null, null, globalOptions, true);			
        }

        public static DialogResult Show(PromptKey key, DialogResult defaultResponse, IWin32Window owner, string text, string caption, MessageBoxButtons buttons, IGlobalUserOptions globalOptions)
        {
            return Show(key, defaultResponse, owner, text, caption, buttons, MessageBoxIcon.Question, null, null, null, globalOptions, true);	
        }

        public static DialogResult Show(PromptKey key, DialogResult defaultResponse, IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, IGlobalUserOptions globalOptions)
        {
            return Show(key, defaultResponse, owner, text, caption, buttons, icon, null, null, null, globalOptions, true);
        }

        public static DialogResult Show(PromptKey key, DialogResult defaultResponse, IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, 
                                                        MessageBoxDefaultButton defaultButton, IGlobalUserOptions globalOptions)
        {
            return Show(key, defaultResponse, owner, text, caption, buttons, icon, defaultButton, null, null, globalOptions, true);
        }	

		/// <summary>
		/// defaultButton is an object so that null can mean the form's own default. When it is not
		/// null it must be a boxed MessageBoxDefaultButton.
		/// </summary>
		public static DialogResult Show(PromptKey key, DialogResult defaultResponse, IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, 
            object defaultButton, string helpFileName, string helpTopic, IGlobalUserOptions globalOptions, bool showDoNotPromptAgainCheckbox)
		{
			DialogResult result;
			
			//Should we still bother prompting based on stored Reutrns
			if(showDoNotPromptAgainCheckbox && ResponseExists(key, out result))
			{
				return result;
			}

            CONNECTStoredResponseMessageBox form = CreateForm(text, caption, buttons, icon, defaultButton, helpFileName, helpTopic, globalOptions, showDoNotPromptAgainCheckbox);
			return form.ShowAndGetResponse(key, defaultResponse, owner);
		}

        /// <summary>
        /// Anything outside the four handled values, such as DialogResult.None or Abort, collapses
        /// to Cancel.
        /// </summary>
        public static MessageHandlerResult ConvertDialogResultToMessageHandlerResult(DialogResult result)
		{
			switch(result)
			{
				case (DialogResult.Yes) :
					return MessageHandlerResult.Yes;
				case (DialogResult.No) :
					return MessageHandlerResult.No;
				case (DialogResult.OK) :
					return MessageHandlerResult.OK;
				case (DialogResult.Cancel) :
					return MessageHandlerResult.Cancel;
				default :
					return MessageHandlerResult.Cancel;
			}
		}

        /// <summary>
        /// Unknown values map to DialogResult.None rather than throwing.
        /// </summary>
        public static DialogResult ConvertMessageHandlerResultToDialogResult(MessageHandlerResult result)
		{
			switch(result)
			{
                case (MessageHandlerResult.Yes) :
					return DialogResult.Yes;
                case (MessageHandlerResult.No) :
					return DialogResult.No;
                case (MessageHandlerResult.OK) :
					return DialogResult.OK;
                case (MessageHandlerResult.Cancel) :
					return DialogResult.Cancel;
				default:
					return DialogResult.None;
			}
		}

		/// <summary>
		/// Leaves response as DialogResult.None when nothing is stored for the key, so callers must
		/// rely on the returned flag.
		/// </summary>
		private static bool ResponseExists(PromptKey key, out DialogResult response)
		{
			response = DialogResult.None;
			bool responseExists = StoredResponseManager.Current.HasStoredResponse(key);
			if(responseExists)
			{
				response = ConvertMessageHandlerResultToDialogResult(StoredResponseManager.Current.StoredResponse(key));
			}

			return responseExists;
		}

        private static CONNECTStoredResponseMessageBox CreateForm(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, object defaultButton, 
                                                                                            string helpFileName, string helpTopicId, IGlobalUserOptions globalOptions, bool showDoNotPromptAgainCheckbox)
		{
            CONNECTStoredResponseMessageBox form = new CONNECTStoredResponseMessageBox();			
			form.Initialize(text, caption, buttons, icon, defaultButton, helpFileName, helpTopicId, globalOptions, showDoNotPromptAgainCheckbox);
			return form;
		}

        /// <summary>
        /// Hand, Asterisk and Exclamation share values with Error/Stop, Information and Warning, so
        /// those names land in the same cases. MessageBoxIcon.None falls to the default and still
        /// draws the application icon.
        /// </summary>
        private static System.Drawing.Icon GetIcon(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Hand:
                    return System.Drawing.SystemIcons.Error;
                case MessageBoxIcon.Asterisk:
                    return System.Drawing.SystemIcons.Information;
                case MessageBoxIcon.Question:
                    return System.Drawing.SystemIcons.Question;
                case MessageBoxIcon.Exclamation:
                    return System.Drawing.SystemIcons.Warning;
                default:
                    return System.Drawing.SystemIcons.Application;
            }
        }


        private void Initialize(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, object defaultButton, string helpFileName,
                                            string helpTopicId, IGlobalUserOptions globalOptions, bool showDoNotPromptAgainCheckbox)
		{
			// Layout is suspended so that the many text, visibility and position changes below are
			// applied in one pass at ResumeLayout.
			SuspendLayout();
			m_CheckBoxDoNotNotifyAgain.Text = TextManager.Current[m_CheckBoxDoNotNotifyAgain.Name];
			m_PromptLabel.Text	= text;
			this.Text	= caption;

			// Help is enabled only for a non-empty file name; helpTopicId is then used as a
			// topic-id keyword for F1 help.
			bool hasHelp = !String.IsNullOrEmpty(helpFileName);
			if(hasHelp)
			{
				m_helpProvider.SetHelpNavigator(this, HelpNavigator.TopicId);
				m_helpProvider.SetHelpKeyword(this, helpTopicId);				
                m_htmlHelp = new HtmlHelp(helpFileName, this, m_helpProvider);					
				m_buttonHelp.Visible = true;
			}


            if (buttons == MessageBoxButtons.YesNo || buttons == MessageBoxButtons.YesNoCancel || buttons == MessageBoxButtons.OK)
			{
                // Buttons start with the designer's results of Yes, No and Cancel. OK reuses
                // Button1 and replaces its result with OK.
                if (buttons == MessageBoxButtons.OK)
                {
                    m_Button1.Text = TextManager.Current["buttonOK"];
                    m_Button1.DialogResult = DialogResult.OK;
                    m_Button2.Visible = false;
                    m_Button3.Visible = false;
                    if (hasHelp)
                    {
                        // With help shown, the lone OK button moves into Button2's slot and help
                        // takes Button3's slot, keeping the pair right-aligned.
                        m_Button1.Location = m_Button2.Location;
                        m_buttonHelp.Location = m_Button3.Location;
                    }
                }
                else
                {
                    m_Button1.Text = TextManager.Current["buttonYes"];
				    m_Button2.Text = TextManager.Current["buttonNo"];
				    if(buttons == MessageBoxButtons.YesNoCancel)
				    {
					    m_Button3.Text = TextManager.Current["buttonCancel"];
					    if(hasHelp)
					    {
						    // All three button slots are taken, so the help button is hidden even
						    // when a help file was given.
						    m_buttonHelp.Visible = false;
					    }
				    }
				    else
				    {
					    m_Button3.Visible = false;
					    if(hasHelp)
					    {
						    // Button3 is hidden, so the help button takes its place.
						    m_buttonHelp.Location = m_Button3.Location;
					    }
				    }
                }

                radioButtonAlwaysPrompt.Text = TextManager.Current[radioButtonAlwaysPrompt.Name];
                radioButtonNeverPrompt.Text = TextManager.Current[radioButtonNeverPrompt.Name];
                labelAssociateProjectPrompt.Text = TextManager.Current[labelAssociateProjectPrompt.Name];
			}
			else
			{
				// OKCancel, RetryCancel and AbortRetryIgnore throw here, after some texts have
				// already been set on the unshown form.
				throw new NotImplementedException("Only OK, YesNo and YesNoCancel currently supported.");
			}

            if (globalOptions == null)
            {
                throw new InvalidOperationException("GlobalOptions is null but is required for this dialog.");
            }

            // GlobalOptions must be set before the radio buttons are checked below, because
            // changing Checked can raise radioButtonAlwaysPrompt_CheckedChanged, which writes to
            // GlobalOptions.
            GlobalOptions = globalOptions;

            //Initialize Always Prompt Choice
            radioButtonAlwaysPrompt.Checked = GlobalOptions.AlwaysPromptAssociateCONNECTEDProject;
            radioButtonNeverPrompt.Checked = !globalOptions.AlwaysPromptAssociateCONNECTEDProject;


			if(defaultButton != null)
			{
                // Unboxing throws InvalidCastException if the object is not a
                // MessageBoxDefaultButton. Any value other than Button1 or Button2, Button4
                // included, selects Button3.
                MessageBoxDefaultButton button = (MessageBoxDefaultButton)defaultButton;
                if (button == MessageBoxDefaultButton.Button1)
                {
                    AcceptButton = m_Button1;
                }
                else if (button == MessageBoxDefaultButton.Button2)
                {
                    AcceptButton = m_Button2;
                }
                else
                {
                    AcceptButton = m_Button3;
                }
			}
            			
            // This runs after all texts are set, because it measures the prompt text and shifts
            // controls below the label by the growth.
            AdjustLayoutForText(text);

            m_Icon = GetIcon(icon);
			
			m_CheckBoxDoNotNotifyAgain.Visible = showDoNotPromptAgainCheckbox;

			ResumeLayout();
		}

		private DialogResult ShowAndGetResponse(PromptKey key, DialogResult defaultResponse)
		{
			return ShowAndGetResponse(key, defaultResponse, null);
		}

        /// <summary>
        /// The check on defaultResponse runs before anything is shown, so an unsupported value such
        /// as Cancel fails without displaying the dialog.
        /// </summary>
        private DialogResult ShowAndGetResponse(PromptKey key, DialogResult defaultResponse, IWin32Window owner)
        {
            if (defaultResponse != DialogResult.Yes && defaultResponse != DialogResult.No && defaultResponse != DialogResult.OK)
            {
                throw new NotImplementedException("Only OK, Yes and No are currently allowed as default responses");
            }

            DialogResult result;
            if(owner != null)
            {
                // Without an owner, ShowDialog() makes the currently active window the owner.
                result = ShowDialog(owner);
            }
            else
            {
                result = ShowDialog();
            }
            
            // A Cancel answer is never stored, so cancelling always leads to the prompt again,
            // even with the checkbox ticked.
            if (m_CheckBoxDoNotNotifyAgain.Checked && result != DialogResult.Cancel)
				{
				MessageHandlerResult storedResult = ConvertDialogResultToMessageHandlerResult(result);
				StoredResponseManager.Current.SetStoredResponse(key, storedResult);
			}

			return result;
		}

        /// <summary>
        /// This method should adjust the layout to accommodate the text contents.  This is necessary due to 
        /// different font size and length.
        /// </summary>
        private void AdjustLayoutForText(string text)
        {
            // Reading Handle creates the window handle if needed, so the measurement can run
            // inside Initialize before the form is shown.
            using (Graphics g = Graphics.FromHwnd(this.Handle))
            {
                // The width is limited to the label's width, so long text wraps and grows only in
                // height.
                SizeF textSize = g.MeasureString(text, this.Font, m_PromptLabel.Size.Width);

                // The measured height is scaled back to 96-dpi units and never falls below the
                // label's designed height. For example, 90 pixels at 144 dpi becomes 90 / 1.5 =
                // 60.
                textSize.Height = Math.Max(m_PromptLabel.Size.Height, (textSize.Height / (g.DpiY / 96)));

                // This is the growth in pixels and is zero when the text fits. For example, a
                // 40-pixel label with text needing 60 gives yOffset 20.
                int yOffset = (int)Math.Ceiling(textSize.Height) - m_PromptLabel.Size.Height;

                m_PromptLabel.Size = new Size(m_PromptLabel.Size.Width, (int)Math.Ceiling(textSize.Height));
                // The form grows by the same amount as the label, so controls pushed down below
                // stay inside the client area.
                this.Size = new Size(this.Size.Width, this.Size.Height + yOffset);

                OffsetControl(m_Button1, yOffset);
                OffsetControl(m_Button2, yOffset);
                OffsetControl(m_Button3, yOffset);
                OffsetControl(m_buttonHelp, yOffset);
                // Every control under the label moves by yOffset. The icon panel is not moved
                // because it sits beside the text.
                OffsetControl(m_CheckBoxDoNotNotifyAgain, yOffset);
                OffsetControl(labelAssociateProjectPrompt, yOffset);
                OffsetControl(radioButtonAlwaysPrompt, yOffset);
                OffsetControl(radioButtonNeverPrompt, yOffset);
            }
        }

        private void OffsetControl(Control control, int yOffset)
        {
            control.Location = new Point(control.Location.X, control.Location.Y + yOffset);
        }


		#region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // components is disposed only on the explicit disposing path; the base class handles
            // the control tree.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }		

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CONNECTStoredResponseMessageBox));
            this.m_PromptLabel = new System.Windows.Forms.Label();
            this.m_Button1 = new System.Windows.Forms.Button();
            this.m_Button3 = new System.Windows.Forms.Button();
            this.m_CheckBoxDoNotNotifyAgain = new System.Windows.Forms.CheckBox();
            this.m_Button2 = new System.Windows.Forms.Button();
            this.panelForIconPlacement = new System.Windows.Forms.Panel();
            this.m_buttonHelp = new System.Windows.Forms.Button();
            this.m_helpProvider = new System.Windows.Forms.HelpProvider();
            this.radioButtonAlwaysPrompt = new System.Windows.Forms.RadioButton();
            this.radioButtonNeverPrompt = new System.Windows.Forms.RadioButton();
            this.labelAssociateProjectPrompt = new System.Windows.Forms.Label();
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
            // m_CheckBoxDoNotNotifyAgain
            // 
            resources.ApplyResources(this.m_CheckBoxDoNotNotifyAgain, "m_CheckBoxDoNotNotifyAgain");
            this.m_CheckBoxDoNotNotifyAgain.Name = "m_CheckBoxDoNotNotifyAgain";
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
            // radioButtonAlwaysPrompt
            // 
            resources.ApplyResources(this.radioButtonAlwaysPrompt, "radioButtonAlwaysPrompt");
            this.radioButtonAlwaysPrompt.Checked = true;
            this.radioButtonAlwaysPrompt.Name = "radioButtonAlwaysPrompt";
            this.radioButtonAlwaysPrompt.TabStop = true;
            this.radioButtonAlwaysPrompt.UseVisualStyleBackColor = true;
            this.radioButtonAlwaysPrompt.CheckedChanged += new System.EventHandler(this.radioButtonAlwaysPrompt_CheckedChanged);
            // 
            // radioButtonNeverPrompt
            // 
            resources.ApplyResources(this.radioButtonNeverPrompt, "radioButtonNeverPrompt");
            this.radioButtonNeverPrompt.Name = "radioButtonNeverPrompt";
            this.radioButtonNeverPrompt.UseVisualStyleBackColor = true;
            // 
            // labelAssociateProjectPrompt
            // 
            resources.ApplyResources(this.labelAssociateProjectPrompt, "labelAssociateProjectPrompt");
            this.labelAssociateProjectPrompt.Name = "labelAssociateProjectPrompt";
            // 
            // CONNECTStoredResponseMessageBox
            // 
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.m_Button3;
            this.ControlBox = false;
            this.Controls.Add(this.labelAssociateProjectPrompt);
            this.Controls.Add(this.radioButtonNeverPrompt);
            this.Controls.Add(this.radioButtonAlwaysPrompt);
            this.Controls.Add(this.m_buttonHelp);
            this.Controls.Add(this.panelForIconPlacement);
            this.Controls.Add(this.m_Button2);
            this.Controls.Add(this.m_CheckBoxDoNotNotifyAgain);
            this.Controls.Add(this.m_Button3);
            this.Controls.Add(this.m_Button1);
            this.Controls.Add(this.m_PromptLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CONNECTStoredResponseMessageBox";
            this.m_helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.StoredResponseMessageBox_Paint);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion


        /// <summary>
        /// Set from Initialize before either radio button's Checked state is touched, and read by
        /// the radio-button handler.
        /// </summary>
        private IGlobalUserOptions GlobalOptions { get; set; }

		/// <summary>
		/// The icon is drawn onto the form surface at the panel's top-left corner rather than
		/// placed in a control, so it is repainted on every Paint.
		/// </summary>
		private void StoredResponseMessageBox_Paint(object sender, PaintEventArgs e)
		{
			if(m_Icon != null)
			{
                e.Graphics.DrawIcon(m_Icon, panelForIconPlacement.Location.X, panelForIconPlacement.Location.Y);
			}
		}

		private void m_buttonHelp_Click(object sender, System.EventArgs e)
		{
			// m_htmlHelp is assigned only when a help file was given, and Initialize makes this
			// button visible only in that same case.
			m_htmlHelp.ShowHelp(this, HtmlHelp.HelpWindowType.TopicOnly, m_helpProvider);
		}

        private void radioButtonAlwaysPrompt_CheckedChanged(object sender, EventArgs e)
        {
            // The option is written as soon as the selection changes, not when the dialog closes,
            // so a Cancel answer keeps the change. Checking the Never button unchecks this one
            // within the same container, so that path lands here as well.
            GlobalOptions.AlwaysPromptAssociateCONNECTEDProject = radioButtonAlwaysPrompt.Checked;
        }
	}



}
