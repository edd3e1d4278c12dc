/*
 * Shows a modal message box with a prompt, an icon, up to three buttons, an optional help button
 * and a configurable check box, and returns the pressed button together with the check box state.
 * Every public Show overload calls the full Show, which stores the check box configuration in a
 * static field, builds the form through CreateForm and Initialize, sets the check box caption,
 * then runs ShowAndGetResponse. Initialize sets button captions, visibility, the default button
 * and the help wiring, and AdjustLayoutForText grows the form to fit the prompt. While the dialog
 * is open, ticking the check box disables the button named by the configuration, and the Paint
 * handler draws the chosen system icon.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Forms
{
    public class CheckBoxMessageBox : Form
    {
        private Label m_PromptLabel;
        private Button m_Button1;
        private CheckBox m_CheckBox;
        private Button m_Button2;
        private System.ComponentModel.Container components;
        private Panel panelForIconPlacement;
        private Button m_buttonHelp;
        private HelpProvider m_helpProvider;
        private Icon m_Icon;
        /// <summary>
        /// Static, so it holds the configuration of the most recent Show call, and the
        /// CheckedChanged handler of every instance reads it from here.
        /// </summary>
        private static CheckBoxConfiguration m_checkBoxConfig;
        private FlowLayoutPanel flowLayoutPanel1;
        private Button m_Button3;
        /// <summary>
        /// Created only when a help file name is given, which is also the only case where the help
        /// button is made visible.
        /// </summary>
        private Support.HtmlHelp m_htmlHelp;

        /// <summary>
        /// Private, so forms come only from CreateForm; the handler is attached after
        /// InitializeComponent because the check box exists only from then on.
        /// </summary>
        private CheckBoxMessageBox()
        {
            InitializeComponent();
            
            m_CheckBox.CheckedChanged += CheckBox_CheckedChanged;
        }

        /// <summary>
        /// Defaults to no owner, Yes and No buttons, the question icon, no default button and no
        /// help.
        /// </summary>
        public static DialogResultEx Show( CheckBoxConfiguration extraConfig, string text, string caption )
        {
            return Show(extraConfig, null, text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, null, null, null);
        }

        public static DialogResultEx Show( CheckBoxConfiguration extraConfig, string text, string caption, MessageBoxButtons buttons )
        {
            return Show(extraConfig, null, text, caption, buttons, MessageBoxIcon.Question, null, null, null);
        }

        public static DialogResultEx Show( CheckBoxConfiguration extraConfig, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon )
        {
            return Show(extraConfig, null, text, caption, buttons, icon, null, null, null);
        }

        public static DialogResultEx Show( CheckBoxConfiguration extraConfig, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton )
        {
            return Show(extraConfig, null, text, caption, buttons, icon, defaultButton, null, null);
        }

        public static DialogResultEx Show( CheckBoxConfiguration extraConfig, IWin32Window owner, string text, string caption )
        {
            return Show(extraConfig, owner, text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, null, null, null);
        }

        public static DialogResultEx Show( CheckBoxConfiguration extraConfig, IWin32Window owner, string text, string caption, MessageBoxButtons buttons )
        {
            return Show(extraConfig, owner, text, caption, buttons, MessageBoxIcon.Question, null, null, null);
        }

        public static DialogResultEx Show( CheckBoxConfiguration extraConfig, IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon )
        {
            return Show(extraConfig, owner, text, caption, buttons, icon, null, null, null);
        }

        public static DialogResultEx Show( CheckBoxConfiguration extraConfig, IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return Show(extraConfig, owner, text, caption, buttons, icon, defaultButton, null, null);
        }

        /// <summary>
        /// Passing null for defaultButton leaves AcceptButton unset; any other value must be a
        /// MessageBoxDefaultButton, because Initialize casts it. Button sets other than OK, YesNo
        /// and YesNoCancel make Initialize throw NotImplementedException.
        /// </summary>
        public static DialogResultEx Show( CheckBoxConfiguration extraConfig, IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, object defaultButton, string helpFileName, string helpTopic )
        {
            if (extraConfig == null)
                throw new ArgumentNullException("extraConfig");

            // Stored before the form is built, so the check box handler already sees this
            // configuration.
            m_checkBoxConfig = extraConfig;

            CheckBoxMessageBox box = CreateForm(text, caption, buttons, icon, defaultButton, helpFileName, helpTopic);

            // The caption is set after Initialize, so AdjustLayoutForText measures only the
            // prompt, not this text.
            box.m_CheckBox.Text = m_checkBoxConfig.Text;
            
            DialogResultEx result = box.ShowAndGetResponse(owner);
            return result;
        }

        /// <summary>
        /// Gives the raw check box state, whereas DialogResultEx.IsChecked is forced to false after
        /// Cancel.
        /// </summary>
        public bool IsChecked
        {
            get { return m_CheckBox.Checked; }
        }

        private static CheckBoxMessageBox CreateForm( string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, object defaultButton, string helpFileName, string helpTopicId )
        {
            CheckBoxMessageBox box = new CheckBoxMessageBox();

            box.Initialize(text, caption, buttons, icon, defaultButton, helpFileName, helpTopicId);

            return box;
        }

        /// <summary>
        /// MessageBoxIcon.None and any other unlisted value fall to the default branch, so an icon
        /// is always drawn.
        /// </summary>
        private static Icon GetIcon( MessageBoxIcon icon )
        {
            switch (icon)
            {
                case MessageBoxIcon.Error:
                    return SystemIcons.Error;

                case MessageBoxIcon.Information:
                    return SystemIcons.Information;

                case MessageBoxIcon.Question:
                    return SystemIcons.Question;

                case MessageBoxIcon.Warning:
                    return SystemIcons.Warning;

                default:
                    return SystemIcons.Application;
            }
        }

        private void Initialize( string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, object defaultButton, string helpFileName, string helpTopicId )
        {
            SuspendLayout();

            m_PromptLabel.Text = text;
            this.Text = caption;

            // A help file name turns help on; the topic ID is registered on the form with the help
            // provider and handed on to HtmlHelp.
            bool showHelp = !String.IsNullOrEmpty(helpFileName);
            if ( showHelp )
            {
                m_helpProvider.SetHelpNavigator(this, HelpNavigator.TopicId);
                m_helpProvider.SetHelpKeyword(this, helpTopicId);
                m_htmlHelp = new Support.HtmlHelp(helpFileName, this, m_helpProvider);
                m_buttonHelp.Visible = true;
            }

            if (buttons == MessageBoxButtons.YesNoCancel ||
                buttons == MessageBoxButtons.YesNo ||
                buttons == MessageBoxButtons.OK)
            {
                if (buttons == MessageBoxButtons.OK)
                {
                    // Button1 keeps its designer DialogResult of Yes, so pressing OK returns
                    // DialogResult.Yes.
                    m_Button1.Text = Syrofen.Support.Support.TextManager.Current["buttonOK"];
                    m_Button2.Visible = false;
                    m_Button3.Visible = false;
                    if (showHelp)
                    {
                        //help button is visible, shift to reasonable position
                        m_Button1.Location = m_Button2.Location;
                        // With Button2 and Button3 hidden, Button1 takes Button2's position and
                        // the help button takes Button3's.
                        m_buttonHelp.Location = m_Button3.Location;
                    }
                }
                else
                {
                    m_Button1.Text = Syrofen.Support.Support.TextManager.Current["buttonYes"];
                    m_Button2.Text = Syrofen.Support.Support.TextManager.Current["buttonNo"];

                    if (buttons == MessageBoxButtons.YesNoCancel)
                    {
                        // All three button slots are used, so the help button is hidden even when
                        // a help file was given; m_htmlHelp is still created.
                        m_Button3.Text = Syrofen.Support.Support.TextManager.Current["buttonCancel"];
                        if (showHelp)
                        {
                            m_buttonHelp.Visible = false;
                        }
                    }
                    else
                    {
                        // Button3 is hidden and the help button takes its place.
                        m_Button3.Visible = false;
                        if (showHelp)
                        {
                            //help button is visible, shift to reasonable position
                            m_buttonHelp.Location = m_Button3.Location;
                        }
                    }
                }
            }
            else
            {
                throw new NotImplementedException("Only OK, YesNo and YesNoCancel currently supported.");
            }

            if (defaultButton != null)
            {
                // Button1 and Button2 map directly; Button3 and any other value select m_Button3,
                // which is also the designer's CancelButton.
                var buttonIndex = ((MessageBoxDefaultButton)defaultButton);
                if (buttonIndex == MessageBoxDefaultButton.Button1)
                {
                    AcceptButton = m_Button1;
                }
                else if (buttonIndex == MessageBoxDefaultButton.Button2)
                {
                    AcceptButton = m_Button2;
                }
                else
                {
                    AcceptButton = m_Button3;
                }
            }

            // Runs after the buttons are set up, so the offsets it applies move them from their
            // final positions.
            AdjustLayoutForText(text);
            m_Icon = GetIcon(icon);

            ResumeLayout();
        }

        private DialogResultEx ShowAndGetResponse()
        {
            return ShowAndGetResponse(null);
        }

        /// <summary>
        /// Blocks until the dialog closes; the owner overload keeps the box modal to that window.
        /// </summary>
        private DialogResultEx ShowAndGetResponse(IWin32Window owner)
        {
            DialogResult result;

            if ( owner != null )
            {
                result = this.ShowDialog(owner);
            }
            else
            {
                result = this.ShowDialog();
            }

            // A ticked box counts only if the user did not cancel. For example, ticking and
            // pressing No gives Result No and IsChecked true, while ticking and pressing Cancel or
            // Escape gives IsChecked false.
            bool isChecked = 
                m_CheckBox.Checked &&
                result != DialogResult.Cancel;

            var finalResult = new DialogResultEx(result) { IsChecked = isChecked };
            return finalResult;
        }

        private void AdjustLayoutForText( string text )
        {
            // Reading Handle creates the window handle if needed, so the screen DPI can be
            // measured before the form is shown.
            using ( Graphics graphics = Graphics.FromHwnd(this.Handle) )
            {
                // Measures the prompt wrapped to the label's width, giving the height needed for
                // all lines.
                SizeF size = graphics.MeasureString(text, this.Font, m_PromptLabel.Size.Width);
                
                // graphics.DpiY divided by 96 is used to get the actual size of the text since the font is specified in the designer using pixels as the units (96 dpi)
                size.Height = Math.Max(m_PromptLabel.Size.Height, size.Height / (graphics.DpiY / 96));

                // Worked example: at 144 DPI a measured height of 60 becomes 60 / 1.5 = 40; with a
                // 26-pixel label the delta is 14, so the label grows to 40, the form grows by 14
                // and the buttons and check box move down by 14. Text shorter than the label gives
                // a delta of 0, so the form never shrinks.
                int heightDelta = (int) Math.Ceiling(size.Height) - m_PromptLabel.Size.Height;

                m_PromptLabel.Size = new Size(m_PromptLabel.Size.Width, (int) Math.Ceiling(size.Height));
                Size = new Size(Size.Width, Size.Height + heightDelta);

                OffsetControl(m_Button1, heightDelta);
                OffsetControl(m_Button2, heightDelta);
                OffsetControl(m_Button3, heightDelta);
                OffsetControl(m_buttonHelp, heightDelta);
                OffsetControl(m_CheckBox, heightDelta);
            }
        }

        /// <summary>
        /// Keeps the X position and shifts only the Y position.
        /// </summary>
        private void OffsetControl( Control control, int yOffset )
        {
            control.Location = new Point(control.Location.X, control.Location.Y + yOffset);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CheckBoxMessageBox));
            this.m_PromptLabel = new System.Windows.Forms.Label();
            this.m_Button1 = new System.Windows.Forms.Button();
            this.m_CheckBox = new System.Windows.Forms.CheckBox();
            this.m_Button2 = new System.Windows.Forms.Button();
            this.panelForIconPlacement = new System.Windows.Forms.Panel();
            this.m_buttonHelp = new System.Windows.Forms.Button();
            this.m_helpProvider = new System.Windows.Forms.HelpProvider();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.m_Button3 = new System.Windows.Forms.Button();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_PromptLabel
            // 
            resources.ApplyResources(this.m_PromptLabel, "m_PromptLabel");
            this.m_PromptLabel.Name = "m_PromptLabel";
            // 
            // m_Button1
            // 
            resources.ApplyResources(this.m_Button1, "m_Button1");
            this.m_Button1.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.m_Button1.Name = "m_Button1";
            // 
            // m_CheckBox
            // 
            resources.ApplyResources(this.m_CheckBox, "m_CheckBox");
            this.m_CheckBox.Name = "m_CheckBox";
            // 
            // m_Button2
            // 
            resources.ApplyResources(this.m_Button2, "m_Button2");
            this.m_Button2.DialogResult = System.Windows.Forms.DialogResult.No;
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
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.m_Button1);
            this.flowLayoutPanel1.Controls.Add(this.m_Button2);
            this.flowLayoutPanel1.Controls.Add(this.m_Button3);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // m_Button3
            // 
            resources.ApplyResources(this.m_Button3, "m_Button3");
            this.m_Button3.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_Button3.Name = "m_Button3";
            this.m_helpProvider.SetShowHelp(this.m_Button3, ((bool)(resources.GetObject("m_Button3.ShowHelp"))));
            // 
            // CheckBoxMessageBox
            // 
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.m_Button3;
            this.ControlBox = false;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.m_buttonHelp);
            this.Controls.Add(this.panelForIconPlacement);
            this.Controls.Add(this.m_CheckBox);
            this.Controls.Add(this.m_PromptLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CheckBoxMessageBox";
            this.ShowInTaskbar = false;
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.CheckBoxMessageBoxMessageBox_Paint);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The empty panel marks where the icon goes; the icon is drawn straight onto the form at
        /// the panel's location, and nothing is drawn until Initialize sets m_Icon.
        /// </summary>
        private void CheckBoxMessageBoxMessageBox_Paint( object sender, PaintEventArgs e )
        {
            if (m_Icon != null)
            {
                e.Graphics.DrawIcon(m_Icon, panelForIconPlacement.Location.X, panelForIconPlacement.Location.Y);
            }
        }

        /// <summary>
        /// Shows the topic only; m_htmlHelp is set only in the case where this button is visible.
        /// </summary>
        private void m_buttonHelp_Click( object sender, EventArgs e )
        {
            m_htmlHelp.ShowHelp(this, Support.HtmlHelp.HelpWindowType.TopicOnly, m_helpProvider);
        }

        /// <summary>
        /// All three buttons are enabled first, so unticking restores them and each change starts
        /// from a clean state; when ticked, only the one button named by DisableWhenChecked is
        /// disabled, and a value matching none of the three cases disables nothing.
        /// </summary>
        private void CheckBox_CheckedChanged( object sender, EventArgs e )
        {
            if ( m_checkBoxConfig != null )
            {
                m_Button1.Enabled = true;
                m_Button2.Enabled = true;
                m_Button3.Enabled = true;

                if ( m_CheckBox.Checked )
                {
                    switch (m_checkBoxConfig.DisableWhenChecked)
                    {
                        case ButtonOption.Button1:
                            m_Button1.Enabled = false;
                            break;

                        case ButtonOption.Button2:
                            m_Button2.Enabled = false;
                            break;

                        case ButtonOption.Button3:
                            m_Button3.Enabled = false;
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Pairs the dialog result with the check box state; IsChecked stays false unless it is set.
    /// </summary>
    public class DialogResultEx
    {
        public DialogResultEx(DialogResult result)
        {
            this.Result = result;
        }

        public DialogResult Result { get; set; }
        
        public bool IsChecked { get; set; }
    }

    /// <summary>
    /// Text becomes the check box caption, and DisableWhenChecked names the button to disable while
    /// the box is ticked.
    /// </summary>
    public class CheckBoxConfiguration
    {
        public CheckBoxConfiguration(string text)
        {
            this.Text = text;
        }

        public string Text { get; set; }

        public ButtonOption DisableWhenChecked { get; set; }
    }

}
