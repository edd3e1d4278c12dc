using System;
using System.Resources; 
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Bentley.EngineeringContent.Storage;



namespace Bentley.EngineeringContent.StorageConfiguration.Oracle
{
/// <summary>
/// ServiceNameEditControl extends UserControl for the purpose of 
/// allowing the user to edit a ServiceName type configuration set.
/// </summary>
public class ServiceNameEditControl : 
    System.Windows.Forms.UserControl,
    IConfigurationSetUserControl
{
        /// <summary>
        /// Captured at the end of the binding constructor, as 288x200 from InitializeComponent. The
        /// parameterless constructor never sets it.
        /// </summary>
        private System.Drawing.Size     m_preferredSize;

        /// <summary>
        /// ConfigurationSet object bound to this edit control, may be null.
        /// </summary>
        private ServiceNameConfigurationSet  m_configSet;

        /// <summary>
        /// Current behavior of the Test or Connect button.
        /// </summary>
        private ConnectButtonModeEnum m_connectButtonMode;

        /// <summary>
        /// Current field access capabilities of the edit control.
        /// </summary>
        private EditControlFieldAccessEnum m_fieldAccess;

        #region Private Controls
        private System.Windows.Forms.GroupBox ConfigSetGroupBox;
        private System.Windows.Forms.GroupBox ConnectParamGroupBox;
        private System.Windows.Forms.GroupBox DatabaseLoginGroupBox;
        private System.Windows.Forms.Label PasswordLabel;
        private System.Windows.Forms.Label UserLabel;
        private System.Windows.Forms.Panel PasswordPanel;
        private System.Windows.Forms.TextBox PasswordTextBox;
        private System.Windows.Forms.Button TestOrConnectButton;
        private System.Windows.Forms.TextBox UserTextBox;
        private System.Windows.Forms.Label ServiceLabel;
        private System.Windows.Forms.TextBox ServiceNameTextBox;
        private System.Windows.Forms.Label DescrLabel;
        private System.Windows.Forms.Label ConfigSetNameLabel;
        private System.Windows.Forms.TextBox ConfigSetDescrTextBox;
        private System.Windows.Forms.TextBox ConfigSetNameTextBox;

        #endregion

        #region Provide Localized Strings
        /// <summary>
        /// Provides the localized instances of text displayed in the widget.
        /// </summary>
        private void LoadLocalizableStrings()
        {
            // Must run after InitializeComponent, which creates these controls. It overwrites the
            // designer's English defaults. The button text is set separately by ConnectButtonMode.
            DatabaseLoginGroupBox.Text = StringResourceManager.LocalizedString.GetString("DatabaseLoginGroupBoxText");
            PasswordLabel.Text = StringResourceManager.LocalizedString.GetString("PasswordLabelText");
            UserLabel.Text = StringResourceManager.LocalizedString.GetString("UserLabelText");
            ConnectParamGroupBox.Text  = StringResourceManager.LocalizedString.GetString("ConnectParamGroupBoxText");
            ServiceLabel.Text = StringResourceManager.LocalizedString.GetString("ServiceLabelText");
            ConfigSetGroupBox.Text = StringResourceManager.LocalizedString.GetString("ConfigSetGroupBoxText");
            DescrLabel.Text = StringResourceManager.LocalizedString.GetString("DescrLabelText");
            ConfigSetNameLabel.Text = StringResourceManager.LocalizedString.GetString("ConfigSetNameLabelText");
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for ServiceNameEditControl
        /// </summary>
        public ServiceNameEditControl()
        {
	        // Required by the Windows Form Designer
	        InitializeComponent();

            // Initialize Strings
            LoadLocalizableStrings();

            // No set is bound here and Synchronize is not called. FieldAccess is stored without
            // touching the boxes, so they keep the designer's editable state.
            m_fieldAccess = EditControlFieldAccessEnum.AllUpdateable;
            ConnectButtonMode = ConnectButtonModeEnum.Test;
            m_configSet = null;
        }

        /// <summary>
        /// Constructor for ServiceNameEditControl. 
        /// </summary>
        /// <param name="configSet">
        /// IRepositoryConfigurationSet object bound to this edit control.  May be null.
        /// </param>   
        public ServiceNameEditControl( ServiceNameConfigurationSet configSet,
            EditControlFieldAccessEnum fieldAccess, ConnectButtonModeEnum connectButtonMode)
        {
	        // Required by the Windows Form Designer
	        InitializeComponent();

            // Initialize Strings
            LoadLocalizableStrings();

            // Must be assigned before Synchronize, which reads every field from it.
            m_configSet = configSet;
            Synchronize();

            FieldAccess  = fieldAccess;
            ConnectButtonMode = connectButtonMode;

            // Taken before any parent has a chance to resize the control.
            m_preferredSize = this.Size;
        }

        #endregion

        #region Control Events

        /// <summary>
        /// Event sent when the edit control has attempted connecting the bound
        /// configuration set. 
        /// </summary>
        public event ConnectEventHandler AttemptedConnection;

        /// <summary>
        /// Event sent when the edit control has attempted test connecting the bound
        /// configuration set. 
        /// </summary>
        public event ConnectEventHandler AttemptedTestConnection;

        /// <summary>
        /// Event sent when the password field is changed. 
        /// </summary>
        public event PasswordChangedEventHandler PasswordChanged;
        #endregion

        /// <summary>
        /// Control the behavior of the Test or Connect
        /// button on this edit control.
        /// </summary> 
        public ConnectButtonModeEnum ConnectButtonMode
        {
            get {return m_connectButtonMode;}
            set
            {
                m_connectButtonMode = value;
                String txt;
                // Only Connect labels the button Connect. Every other value labels it
                // Test, which matches the branch taken on click.
                if (m_connectButtonMode == ConnectButtonModeEnum.Connect)
                {
                    txt = StringResourceManager.LocalizedString.GetString("BtnTextConnect");
                }
                else
                {
                    txt = StringResourceManager.LocalizedString.GetString("BtnTextTest");
                }
                TestOrConnectButton.Text = txt;
            }
        }

        /// <summary>
        /// IConfigurationSet object currently bound to this control
        /// </summary>
        public IConfigurationSet BoundConfigurationSet
        {
            get { return (m_configSet); }
        }

        /// <summary>
        /// EditControlFieldAccess to define field access capabilities of the edit control.
        /// </summary>
        public EditControlFieldAccessEnum FieldAccess
        {
            get { return m_fieldAccess; }
            set 
            { 
                m_fieldAccess = value; 
                // Only Disabled hides the password box, its label and the button, and the
                // writable cases show them again and make the user box writable.
                switch (m_fieldAccess)
                {
                    case EditControlFieldAccessEnum.AllReadOnly:
                    {
	                    ConfigSetNameTextBox.ReadOnly = true;
			            ConfigSetDescrTextBox.ReadOnly = true;
                        ServiceNameTextBox.ReadOnly = true;
                        UserTextBox.ReadOnly = true;
                    }
                        break;
                    case EditControlFieldAccessEnum.Disabled:
                    {
	                    ConfigSetNameTextBox.ReadOnly = true;
			            ConfigSetDescrTextBox.ReadOnly = true;
                        ServiceNameTextBox.ReadOnly = true;
                        UserTextBox.ReadOnly = true;
                        PasswordLabel.Visible = false;
                        TestOrConnectButton.Visible = false;
                        PasswordTextBox.Visible = false;
                    }
                        break;
                    case EditControlFieldAccessEnum.NameReadOnly:
                    case EditControlFieldAccessEnum.AllUpdateable:
                    default:
                    {
                        UserTextBox.ReadOnly = false;
                        PasswordLabel.Visible = true;
                        TestOrConnectButton.Visible = true;
                        PasswordTextBox.Visible = true;
	                    ConfigSetNameTextBox.ReadOnly = m_fieldAccess == EditControlFieldAccessEnum.NameReadOnly;
			            ConfigSetDescrTextBox.ReadOnly = false;
                        ServiceNameTextBox.ReadOnly = false;
                    }
                        break;
                }
            }
        }


        /// <summary>
        /// Method to perform the Connect button operation on the edit control.
        /// Note this method does the same action as pressing the connect button.
        /// It is provided for testing purposes only.  There is no reason to 
        /// intentionally call this method, as it is called from the Connect button.
        /// </summary>
        public void Connect()
        {
            Cursor currentCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // Validation comes first, so no connection is attempted with an incomplete set or
                // an empty password.
                ValidateConfigSetFields();
                // The set releases any existing connection before reconnecting, so a failure here
                // leaves it disconnected.
                m_configSet.Connect(PasswordTextBox.Text);
                // The cursor is restored before the event is raised, so handlers run with the
                // normal cursor. On failure, finally restores it instead. A null second argument
                // signals success.
                Cursor.Current = currentCursor;
                // throw event to indicate successful connection
                if (AttemptedConnection != null)
                    AttemptedConnection(this, null);
            }
            catch (Exception e)
            {
                throw ( e );
            }
            finally {Cursor.Current = currentCursor;}
        }


        /// <summary>
        /// Method to perform the Test button operation on the edit control.
        /// Note this method does the same action as pressing the test button.
        /// It is provided for testing purposes only.  There is no reason to 
        /// intentionally call this method, as it is called from the Test button.
        /// </summary>
        public void TestConnect()
        {
            Cursor currentCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                ValidateConfigSetFields();
                m_configSet.TestConnect(PasswordTextBox.Text);
                Cursor.Current = currentCursor;
                // When nothing subscribes, success is reported with a message box; otherwise
                // reporting is left to the subscriber.
                if (AttemptedTestConnection != null)
                    AttemptedTestConnection(this, null);
                else
                {
                    String s1 = StringResourceManager.LocalizedString.GetString("TestSucceeded");
                    String s2 = StringResourceManager.LocalizedString.GetString("ConnectSucceededTitle");
                    MessageBox.Show( s1, s2,
                        MessageBoxButtons.OK, MessageBoxIcon.Information ); 
                }
            }
            catch (Exception e)
            {
                throw ( e );
            }
            finally {Cursor.Current = currentCursor;}
        }

        /// <summary>
        /// User name property for connection parameters.
        /// </summary>
        public String UserName
        {
            get { return (UserTextBox.Text);}
            set { UserTextBox.Text = value; }
        }

        /// <summary>
        /// Password property for connection parameters.
        /// </summary>
        public String Password
        {
            // The password exists only in this box and is never copied into the bound set.
            get { return (PasswordTextBox.Text);}
            set { PasswordTextBox.Text = value; }
        }

        /// <summary>
        /// Arrange the control's tab stops so that all field textboxes
        /// are in one group before the connect button and all labels
        /// are removed from the group (not tab>able).  This makes
        /// it so that a non-mouse-based GUI user can tab through
        /// the fields, then trigger    a connect.
        /// </summary>
        public void FixTabStops()
        {
            // TabIndex orders only controls that share a parent. Group boxes 1 to 3 order the
            // sections. PasswordPanel at 10 follows UserTextBox at 4 inside the login group, and
            // inside the panel the password box (5) comes before the button (6). Containers with
            // TabStop off are skipped, but their children still take focus.
            ConfigSetGroupBox.TabStop = false;
            DescrLabel.TabStop = false;
            ConfigSetNameLabel.TabStop = false;
            ConnectParamGroupBox.TabStop = false;
            ServiceLabel.TabStop = false;
            DatabaseLoginGroupBox.TabStop = false;
            PasswordPanel.TabStop = false;
            PasswordPanel.TabIndex = 10;
            PasswordLabel.TabStop = false;
            UserLabel.TabStop = false;

            ConfigSetNameTextBox.TabIndex = 1;
            ConfigSetDescrTextBox.TabIndex = 2;
            ServiceNameTextBox.TabIndex = 3;
            UserTextBox.TabIndex = 4;
            PasswordTextBox.TabIndex = 5;
            TestOrConnectButton.TabIndex = 6;
        }

        #region Private Local Methods
        /// <summary>
        /// Event handler for Test Connection Button Click
        /// </summary>
        private void TestOrConnectButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Only Test runs a test; any other mode connects.
                if (m_connectButtonMode == ConnectButtonModeEnum.Test)
                    TestConnect();
                else
                    Connect();
            }
            catch (Exception ex)
            {
                // The failure goes to the event that matches the mode, with the exception as the
                // second argument. If no one subscribes, or the mode is neither of these values,
                // it is shown in a warning box. Exceptions never leave this handler.
                if (m_connectButtonMode == ConnectButtonModeEnum.Test && AttemptedTestConnection != null)
                    AttemptedTestConnection(this, ex);
                else if (m_connectButtonMode == ConnectButtonModeEnum.Connect && AttemptedConnection != null)
                    AttemptedConnection(this, ex);
                else
                {
                    String s = StringResourceManager.LocalizedString.GetString("ConnectFailedTitle");
                    MessageBox.Show( ex.Message, s,
                             MessageBoxButtons.OK, MessageBoxIcon.Warning );
                }
            }
        }

        /// <summary>
        /// Synchronize the local text box controls with the current
        /// state of the IConfigurationSet object.
        /// </summary>
        public void Synchronize()
        {
            // Each assignment that changes a box raises ConfigSet_TextChanged, which writes the
            // box's text back into the set. A null property shows as an empty box (given as
            // empty text: Mono's box raises TextChanged for null, which wrote empty parameters).
            ConfigSetNameTextBox.Text = m_configSet.Name;
            ConfigSetDescrTextBox.Text = m_configSet.Description;
            ServiceNameTextBox.Text = m_configSet.ServiceName ?? string.Empty;
            UserTextBox.Text = m_configSet.UserName ?? string.Empty;
        }

        /// <summary>
        /// Initialize all labels and text boxes on this control.
        /// </summary>
	    private void InitializeComponent()
	    {
            this.ConfigSetGroupBox = new System.Windows.Forms.GroupBox();
            this.ConfigSetDescrTextBox = new System.Windows.Forms.TextBox();
            this.ConfigSetNameTextBox = new System.Windows.Forms.TextBox();
            this.DescrLabel = new System.Windows.Forms.Label();
            this.ConfigSetNameLabel = new System.Windows.Forms.Label();
            this.ConnectParamGroupBox = new System.Windows.Forms.GroupBox();
            this.ServiceNameTextBox = new System.Windows.Forms.TextBox();
            this.ServiceLabel = new System.Windows.Forms.Label();
            this.DatabaseLoginGroupBox = new System.Windows.Forms.GroupBox();
            this.PasswordPanel = new System.Windows.Forms.Panel();
            this.PasswordTextBox = new System.Windows.Forms.TextBox();
            this.TestOrConnectButton = new System.Windows.Forms.Button();
            this.UserTextBox = new System.Windows.Forms.TextBox();
            this.PasswordLabel = new System.Windows.Forms.Label();
            this.UserLabel = new System.Windows.Forms.Label();
            this.ConfigSetGroupBox.SuspendLayout();
            this.ConnectParamGroupBox.SuspendLayout();
            this.DatabaseLoginGroupBox.SuspendLayout();
            this.PasswordPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // ConfigSetGroupBox
            // 
            this.ConfigSetGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right);
            this.ConfigSetGroupBox.Controls.AddRange(new Control[]{this.ConfigSetDescrTextBox,
                                                                      this.ConfigSetNameTextBox,
                                                                      this.DescrLabel,
                                                                      this.ConfigSetNameLabel});
            this.ConfigSetGroupBox.Location = new System.Drawing.Point(0, 1);
            this.ConfigSetGroupBox.Name = "ConfigSetGroupBox";
            this.ConfigSetGroupBox.Size = new System.Drawing.Size(288, 65);
            this.ConfigSetGroupBox.TabIndex = 1;
            this.ConfigSetGroupBox.TabStop = false;
            this.ConfigSetGroupBox.Text = "Configuration Set";
            // 
            // ConfigSetDescrTextBox
            // 
            this.ConfigSetDescrTextBox.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right);
            this.ConfigSetDescrTextBox.Location = new System.Drawing.Point(120, 37);
            this.ConfigSetDescrTextBox.Name = "ConfigSetDescrTextBox";
            this.ConfigSetDescrTextBox.Size = new System.Drawing.Size(160, 20);
            this.ConfigSetDescrTextBox.TabIndex = 2;
            this.ConfigSetDescrTextBox.Text = "";
	        this.ConfigSetDescrTextBox.TextChanged += new EventHandler(ConfigSet_TextChanged);
            // 
            // ConfigSetNameTextBox
            // 
            this.ConfigSetNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right);
            this.ConfigSetNameTextBox.Location = new System.Drawing.Point(120, 11);
            this.ConfigSetNameTextBox.Name = "ConfigSetNameTextBox";
            this.ConfigSetNameTextBox.Size = new System.Drawing.Size(160, 20);
            this.ConfigSetNameTextBox.TabIndex = 1;
            this.ConfigSetNameTextBox.Text = "";
	        this.ConfigSetNameTextBox.TextChanged += new EventHandler(ConfigSet_TextChanged);
            // 
            // DescrLabel
            // 
            this.DescrLabel.Location = new System.Drawing.Point(8, 33);
            this.DescrLabel.Name = "DescrLabel";
            this.DescrLabel.Size = new System.Drawing.Size(104, 24);
            this.DescrLabel.TabIndex = 0;
            this.DescrLabel.Text = "Description";
            this.DescrLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ConfigSetNameLabel
            // 
            this.ConfigSetNameLabel.Location = new System.Drawing.Point(8, 16);
            this.ConfigSetNameLabel.Name = "ConfigSetNameLabel";
            this.ConfigSetNameLabel.Size = new System.Drawing.Size(104, 16);
            this.ConfigSetNameLabel.TabIndex = 0;
            this.ConfigSetNameLabel.Text = "Name";
            this.ConfigSetNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ConnectParamGroupBox
            // 
            this.ConnectParamGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right);
            this.ConnectParamGroupBox.Controls.AddRange(new Control[]{this.ServiceNameTextBox,
                                                                         this.ServiceLabel});
            this.ConnectParamGroupBox.Location = new System.Drawing.Point(0, 70);
            this.ConnectParamGroupBox.Name = "ConnectParamGroupBox";
            this.ConnectParamGroupBox.Size = new System.Drawing.Size(288, 48);
            this.ConnectParamGroupBox.TabIndex = 2;
            this.ConnectParamGroupBox.TabStop = false;
            this.ConnectParamGroupBox.Text = "Connection Parameters";
            // 
            // ServiceNameTextBox
            // 
            this.ServiceNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right);
            this.ServiceNameTextBox.Location = new System.Drawing.Point(120, 18);
            this.ServiceNameTextBox.Name = "ServiceNameTextBox";
            this.ServiceNameTextBox.Size = new System.Drawing.Size(160, 20);
            this.ServiceNameTextBox.TabIndex = 1;
            this.ServiceNameTextBox.Text = "";
	        this.ServiceNameTextBox.TextChanged += new EventHandler(ConfigSet_TextChanged);
            // 
            // ServiceLabel
            // 
            this.ServiceLabel.Location = new System.Drawing.Point(8, 16);
            this.ServiceLabel.Name = "ServiceLabel";
            this.ServiceLabel.Size = new System.Drawing.Size(104, 24);
            this.ServiceLabel.TabIndex = 0;
            this.ServiceLabel.Text = "Service Name";
            this.ServiceLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // DatabaseLoginGroupBox
            // 
            this.DatabaseLoginGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right);
            this.DatabaseLoginGroupBox.Controls.AddRange(new Control[]{this.PasswordPanel,
                                                                          this.UserTextBox,
                                                                          this.PasswordLabel,
                                                                          this.UserLabel});
            this.DatabaseLoginGroupBox.Location = new System.Drawing.Point(0, 125);
            this.DatabaseLoginGroupBox.Name = "DatabaseLoginGroupBox";
            this.DatabaseLoginGroupBox.Size = new System.Drawing.Size(288, 70);
            this.DatabaseLoginGroupBox.TabIndex = 3;
            this.DatabaseLoginGroupBox.TabStop = false;
            this.DatabaseLoginGroupBox.Text = "Database Login";
            // 
            // PasswordPanel
            // 
            this.PasswordPanel.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right);
            this.PasswordPanel.Controls.AddRange(new Control[]{this.PasswordTextBox,
                this.TestOrConnectButton});
            this.PasswordPanel.Location = new System.Drawing.Point(120, 38);
            this.PasswordPanel.Name = "PasswordPanel";
            this.PasswordPanel.Size = new System.Drawing.Size(160, 23);
            this.PasswordPanel.TabIndex = 4;
            // 
            // PasswordTextBox
            // 
            this.PasswordTextBox.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right);
            this.PasswordTextBox.Name = "PasswordTextBox";
            this.PasswordTextBox.PasswordChar = '*';
            this.PasswordTextBox.Size = new System.Drawing.Size(72, 20);
            this.PasswordTextBox.TabIndex = 1;
            this.PasswordTextBox.Text = "";
            this.PasswordTextBox.TextChanged += new System.EventHandler(this.ConfigSet_TextChanged);
            // 
            // TestOrConnectButton
            // 
            this.TestOrConnectButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.TestOrConnectButton.Location = new System.Drawing.Point(80, 0);
            this.TestOrConnectButton.Name = "TestOrConnectButton";
            this.TestOrConnectButton.Size = new System.Drawing.Size(80, 23);
            this.TestOrConnectButton.TabIndex = 2;
            this.TestOrConnectButton.Text = "DYN_TXT";
            this.TestOrConnectButton.Click += new EventHandler(TestOrConnectButton_Click);
            // 
            // UserTextBox
            // 
            this.UserTextBox.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right);
            this.UserTextBox.Location = new System.Drawing.Point(120, 13);
            this.UserTextBox.Name = "UserTextBox";
            this.UserTextBox.Size = new System.Drawing.Size(160, 20);
            this.UserTextBox.TabIndex = 1;
            this.UserTextBox.Text = "";        
            this.UserTextBox.TextChanged += new EventHandler(ConfigSet_TextChanged);
            // 
            // PasswordLabel
            // 
            this.PasswordLabel.Location = new System.Drawing.Point(8, 37);
            this.PasswordLabel.Name = "PasswordLabel";
            this.PasswordLabel.Size = new System.Drawing.Size(104, 24);
            this.PasswordLabel.TabIndex = 0;
            this.PasswordLabel.Text = "Password";
            this.PasswordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // UserLabel
            // 
            this.UserLabel.Location = new System.Drawing.Point(16, 18);
            this.UserLabel.Name = "UserLabel";
            this.UserLabel.Size = new System.Drawing.Size(96, 16);
            this.UserLabel.TabIndex = 0;
            this.UserLabel.Text = "User";
            this.UserLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ServiceNameEditControl
            // 
            this.Controls.AddRange(new Control[]{this.DatabaseLoginGroupBox,
                                                    this.ConnectParamGroupBox,
                                                    this.ConfigSetGroupBox});
            this.Name = "ServiceNameEditControl";
            this.Size = new System.Drawing.Size(288, 200);
            this.ConfigSetGroupBox.ResumeLayout(false);
            this.ConnectParamGroupBox.ResumeLayout(false);
            this.DatabaseLoginGroupBox.ResumeLayout(false);
            this.PasswordPanel.ResumeLayout(false);
            this.ResumeLayout(false);
	    }

        /// <summary>
        /// Validate fields which are part of the ConfigurationSet (unique 
        /// to the authentication type of this configuration set)
        /// </summary>
        public void ValidateConfigSetFields()
        {
            // The set checks name, '#', service and user. The password is checked here because the
            // set does not hold it.
            m_configSet.Validate();

            // A password should always be filled out
            if (PasswordTextBox.Text == null || PasswordTextBox.Text.Equals(String.Empty))
            {
                throw ( new Exception(StringResourceManager.LocalizedString.GetString("PleaseProvidePassword")) );
            }
        }

        /// <summary>
        /// Catch-all event handler for TextChanged event from ConfigSetName,
        /// ConfigSetDescr, ServiceName, UserName and Password
        /// text boxes. Updates the underlying ConfigurationSet object when
        /// any of these change.
        /// </summary>
        /// <param name="sender">The sender of this event.</param>
        /// <param name="e">The event parameters. Not used.</param>
        private void ConfigSet_TextChanged(object sender, EventArgs e)
        {
            // All five boxes share this handler, so it dispatches on sender. Each keystroke
            // updates the set immediately, without validation. The password is never copied; it
            // only raises PasswordChanged. With no set bound (parameterless constructor) there is
            // nothing to update.
            if (m_configSet == null && sender != PasswordTextBox)
                return;
            if (sender == ConfigSetNameTextBox)
            {
                m_configSet.Name = ConfigSetNameTextBox.Text;
            }
            else if (sender == ConfigSetDescrTextBox)
            {
                m_configSet.Description = ConfigSetDescrTextBox.Text;
            }
            else if (sender == ServiceNameTextBox)
            {
                m_configSet.ServiceName = ServiceNameTextBox.Text;
             }
            else if (sender == UserTextBox)
            {
                m_configSet.UserName = UserTextBox.Text;
            }
            else if (sender == PasswordTextBox && PasswordChanged != null)
            {
                PasswordChanged(this);
            }
        }

        /// <summary>
        /// Clear all fields of the bound configuration set.
        /// </summary>
        public void ClearConfigSet()
        {
            // The boxes are not refreshed here and keep their text until Synchronize is called.
            m_configSet.Clear();
        }
    
        /// <summary>
        /// The preferred size of the control.
        /// </summary>
        /// <remarks>
        /// The overridden control client size is set to a fixed value so we have our
        /// own dynamic version.
        /// </remarks>
        public Size PreferredSize
        {
            // Returns the size captured at construction, not the current size.
            get {return(m_preferredSize);}
        }

#endregion Private methods
}
}
