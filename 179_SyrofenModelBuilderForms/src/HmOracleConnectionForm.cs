/*
 * Collects Oracle connection settings in a modal dialog and copies them into an
 * HmOracleConnectionFormModel. The dialog closes with OK only after the model reports a successful
 * test connection. On Load the form copies the model's values into the controls, and the
 * connection-type combo box switches between host, port and service entry (index 0) and
 * service-name-only entry (index 1). Clicking OK runs UpdateUIVariables, the field checks and the
 * model's TestConnection in that order, so the model always holds the latest control values before
 * it is tested. When the model disallows host changes, every input except the password box is
 * disabled.
 */
namespace Syrofen.ModelBuilder.Forms
{
    using System;
    using System.Data.Common;
    using System.Windows.Forms;

    using Syrofen.Support.Support;
  
    /// <summary>
    /// A winform that allows users to enter a oracle database connection.
    /// </summary>
    public class HmOracleConnectionForm:System.Windows.Forms.Form 
    {
        /// <summary>
        /// Initializes an instance of HmOracleConnectionForm.
        /// </summary>
        /// <param name="formModel">HmOracleConnectionFormModel</param>
        public HmOracleConnectionForm(HmOracleConnectionFormModel formModel, bool isPlatformArcGISOrAutoCAD) 
        {
            // Every method reads and writes this same model instance through FormModel, and
            // LoadAssemblies receives the platform flag once, at construction.
            m_FormModel = formModel;
            InitializeComponent();
            m_FormModel.LoadAssemblies(isPlatformArcGISOrAutoCAD);
        }

        #region Private
        
        /// <summary>
        /// Pushes every control value into the model. ValidateInput calls this first so that its
        /// checks read what is on screen now rather than the values loaded at startup.
        /// </summary>
        private void UpdateUIVariables()
        {
            FormModel.UseOnlyServiceName = this.UseOnlyServiceName;
            FormModel.HostName = textBoxHost.Text;

            int port = -1;
            // Text that cannot be parsed becomes 0, which ValidateInput rejects in host mode. For
            // example, "1521" stores 1521 and "abc" stores 0, while "-5" parses to -5 and is
            // rejected by the same <= 0 check.
            if (int.TryParse(textBoxPort.Text, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.CurrentCulture, out port))
            {
            FormModel.Port = port;            
            }
            else
	{
            FormModel.Port = 0;
            }

            FormModel.ServiceName = textBoxService.Text;
            FormModel.UserName = textBoxUser.Text;
            FormModel.Password = textBoxPassword.Text;
            FormModel.RetrieveOnlyUserTables = checkBoxRetrieveOnlyUserTables.Checked;
	}

        /// <summary>
        /// Checks the fields in screen order and stops at the first empty or invalid one, showing a
        /// localized message and focusing that control. Returns true only when every required field
        /// passes.
        /// </summary>
        private bool ValidateInput()
        {
            UpdateUIVariables();

            // Host and port are required only in host mode; in service-name-only mode they are not
            // checked even if filled.
            if (!FormModel.UseOnlyServiceName)
            {
                if (FormModel.HostName == null || FormModel.HostName.Length <= 0)
                {
                    System.Windows.Forms.MessageBox.Show(this, TextManager.Current["hmf.EnterOracleHost"], TextManager.Current["MBName"]);
                    textBoxHost.Focus();
                    return false;
                }

                if (FormModel.Port <= 0)
                {
                    System.Windows.Forms.MessageBox.Show(this, TextManager.Current["hmf.EnterValidOraclePort"], TextManager.Current["MBName"]);
                    textBoxPort.Focus();
                    return false;
                }
            }

            if (FormModel.ServiceName == null || FormModel.ServiceName.Length <= 0)
            {
                System.Windows.Forms.MessageBox.Show(this, TextManager.Current["hmf.EnterOracleService"], TextManager.Current["MBName"]);
                textBoxService.Focus();
                return false;
            }

            if (FormModel.UserName == null || FormModel.UserName.Length <= 0)
            {
                System.Windows.Forms.MessageBox.Show(this, TextManager.Current["hmf.EnterOracleUserName"], TextManager.Current["MBName"]);
                textBoxUser.Focus();
                return false;
            }

            // InitializeVisually never fills the password box, so this check makes the user type a
            // password whenever the form is shown.
            if (FormModel.Password == null || FormModel.Password.Length <= 0)
            {
                System.Windows.Forms.MessageBox.Show(this, TextManager.Current["hmf.EnterOraclePassword"], TextManager.Current["MBName"]);
                textBoxPassword.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true when validation passes and the model connects; false keeps the dialog open.
        /// The wait cursor is shown only around the model call.
        /// </summary>
        private bool TestConnection()
        {
            bool isConnected = false;

            if (ValidateInput() == true)
            {
                string errorMessage = null;
                
                System.Windows.Forms.Cursor originalCursor = this.Cursor;
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                isConnected = FormModel.TestConnection(out errorMessage);

                this.Cursor = originalCursor;

                // just prompt user to enter correct password, no need to test other stuffs.
                if (isConnected == false)
                {
                    // In password-only mode, an error message containing ORA-12545 returns true
                    // without showing anything, so buttonOK_Click closes the dialog with OK. Any
                    // other failure shows the model's error text.
                    if (OnlyPasswordRequested && this.IsConnectError(errorMessage))
                    {
                        return true;
                    }

                    System.Windows.Forms.MessageBox.Show(errorMessage, TextManager.Current["MBName"]);
                }                
            }

            return isConnected;
        }

        /// <summary>
        /// Copies model values into the controls, leaving the password empty. Changing the combo
        /// box index here raises SelectedIndexChanged, which updates the enabled state of the host
        /// and port boxes.
        /// </summary>
        private void InitializeVisually() 
        {
            comboBoxConnectionType.SelectedIndex = (FormModel.UseOnlyServiceName == true) ? 1 : 0;

            textBoxHost.Text = FormModel.HostName;
            textBoxPort.Text = FormModel.Port.ToString(System.Globalization.CultureInfo.CurrentCulture);
            textBoxService.Text = FormModel.ServiceName;
            textBoxUser.Text = FormModel.UserName;
            checkBoxRetrieveOnlyUserTables.Checked = FormModel.RetrieveOnlyUserTables;

            if (this.OnlyPasswordRequested)
            {
                comboBoxConnectionType.Enabled = false;
                textBoxHost.Enabled = false;
                textBoxPort.Enabled = false;
                textBoxService.Enabled = false;
                textBoxUser.Enabled = false;
                checkBoxRetrieveOnlyUserTables.Enabled = false;
            }

        }

        private bool IsConnectError(string errorMessage)
        {
            // Matches the code anywhere in the message, ignoring case.
            return errorMessage.IndexOf("ORA-12545", StringComparison.InvariantCultureIgnoreCase) >= 0;
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// Returns a reference to the current instance of HmOracleConnectionFormModel.
        /// </summary>
        private HmOracleConnectionFormModel FormModel
        {
            get { return m_FormModel; }
        }

        private bool UseOnlyServiceName
        {
            // Index 1 is the service-name-only mode; index 0, or no selection at all, means host
            // mode.
            get { return (comboBoxConnectionType.SelectedIndex == 1 ) ? (true) : (false); }
        }

        private bool OnlyPasswordRequested
        {
            // True when the model forbids host changes, which leaves only the password editable.
            get { return !this.m_FormModel.AllowHostChanges; }
        }
        #endregion Properties

        #region Event Handlers

        /// <summary>
        /// Cancel closes through the DialogResult set on buttonCancel in InitializeComponent, so
        /// this handler deals only with OK, which succeeds only when TestConnection does.
        /// </summary>
        private void buttonOK_Click(object sender, System.EventArgs e)
        {      
            if (this.TestConnection() == false)
            {
                return;
            }

            // Only close if the test passed.
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        private void HmOracleConnectionForm_Load(object sender, System.EventArgs e)
        {
            // The designer leaves the combo box unselected (-1). This assignment therefore makes
            // SelectedIndexChanged fire at least once and set the host and port state, even when
            // InitializeVisually picks index 0 again.
            comboBoxConnectionType.SelectedIndex = 0;            
            InitializeVisually(); 
        }

        private void comboBoxConnectionType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Host and port are editable only in host mode, and only when host changes are
            // allowed.
            textBoxHost.Enabled = !this.UseOnlyServiceName && !this.OnlyPasswordRequested;
            textBoxPort.Enabled = !this.UseOnlyServiceName && !this.OnlyPasswordRequested;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true or false.</param>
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

        /// <summary>
        /// DesignerGenerated Method.  Do not change contents.
        /// </summary>
        private void InitializeComponent()
        {			
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HmOracleConnectionForm));
            this.instructionsLabel = new System.Windows.Forms.Label();
            this.labelHost = new System.Windows.Forms.Label();
            this.labelPort = new System.Windows.Forms.Label();
            this.labelUser = new System.Windows.Forms.Label();
            this.labelPassword = new System.Windows.Forms.Label();
            this.textBoxHost = new System.Windows.Forms.TextBox();
            this.textBoxPort = new System.Windows.Forms.TextBox();
            this.textBoxUser = new System.Windows.Forms.TextBox();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.groupBoxLogin = new System.Windows.Forms.GroupBox();
            this.checkBoxRetrieveOnlyUserTables = new System.Windows.Forms.CheckBox();
            this.groupBoxConnection = new System.Windows.Forms.GroupBox();
            this.labelService = new System.Windows.Forms.Label();
            this.textBoxService = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.comboBoxConnectionType = new System.Windows.Forms.ComboBox();
            this.labelConnectionType = new System.Windows.Forms.Label();
            this.groupBoxLogin.SuspendLayout();
            this.groupBoxConnection.SuspendLayout();
            this.SuspendLayout();
            // 
            // instructionsLabel
            // 
            resources.ApplyResources(this.instructionsLabel, "instructionsLabel");
            this.instructionsLabel.Name = "instructionsLabel";
            // 
            // labelHost
            // 
            resources.ApplyResources(this.labelHost, "labelHost");
            this.labelHost.Name = "labelHost";
            // 
            // labelPort
            // 
            resources.ApplyResources(this.labelPort, "labelPort");
            this.labelPort.Name = "labelPort";
            // 
            // labelUser
            // 
            resources.ApplyResources(this.labelUser, "labelUser");
            this.labelUser.Name = "labelUser";
            // 
            // labelPassword
            // 
            resources.ApplyResources(this.labelPassword, "labelPassword");
            this.labelPassword.Name = "labelPassword";
            // 
            // textBoxHost
            // 
            resources.ApplyResources(this.textBoxHost, "textBoxHost");
            this.textBoxHost.Name = "textBoxHost";
            // 
            // textBoxPort
            // 
            resources.ApplyResources(this.textBoxPort, "textBoxPort");
            this.textBoxPort.Name = "textBoxPort";
            // 
            // textBoxUser
            // 
            resources.ApplyResources(this.textBoxUser, "textBoxUser");
            this.textBoxUser.Name = "textBoxUser";
            // 
            // textBoxPassword
            // 
            resources.ApplyResources(this.textBoxPassword, "textBoxPassword");
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.UseSystemPasswordChar = true;
            // 
            // groupBoxLogin
            // 
            this.groupBoxLogin.Controls.Add(this.checkBoxRetrieveOnlyUserTables);
            this.groupBoxLogin.Controls.Add(this.textBoxPassword);
            this.groupBoxLogin.Controls.Add(this.labelUser);
            this.groupBoxLogin.Controls.Add(this.textBoxUser);
            this.groupBoxLogin.Controls.Add(this.labelPassword);
            resources.ApplyResources(this.groupBoxLogin, "groupBoxLogin");
            this.groupBoxLogin.Name = "groupBoxLogin";
            this.groupBoxLogin.TabStop = false;
            // 
            // checkBoxRetrieveOnlyUserTables
            // 
            resources.ApplyResources(this.checkBoxRetrieveOnlyUserTables, "checkBoxRetrieveOnlyUserTables");
            this.checkBoxRetrieveOnlyUserTables.Checked = true;
            this.checkBoxRetrieveOnlyUserTables.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxRetrieveOnlyUserTables.Name = "checkBoxRetrieveOnlyUserTables";
            this.checkBoxRetrieveOnlyUserTables.UseVisualStyleBackColor = true;
            // 
            // groupBoxConnection
            // 
            this.groupBoxConnection.Controls.Add(this.labelService);
            this.groupBoxConnection.Controls.Add(this.textBoxService);
            this.groupBoxConnection.Controls.Add(this.textBoxPort);
            this.groupBoxConnection.Controls.Add(this.labelHost);
            this.groupBoxConnection.Controls.Add(this.labelPort);
            this.groupBoxConnection.Controls.Add(this.textBoxHost);
            resources.ApplyResources(this.groupBoxConnection, "groupBoxConnection");
            this.groupBoxConnection.Name = "groupBoxConnection";
            this.groupBoxConnection.TabStop = false;
            // 
            // labelService
            // 
            resources.ApplyResources(this.labelService, "labelService");
            this.labelService.Name = "labelService";
            // 
            // textBoxService
            // 
            resources.ApplyResources(this.textBoxService, "textBoxService");
            this.textBoxService.Name = "textBoxService";
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // comboBoxConnectionType
            // 
            this.comboBoxConnectionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxConnectionType.FormattingEnabled = true;
            this.comboBoxConnectionType.Items.AddRange(new object[] {
            resources.GetString("comboBoxConnectionType.Items"),
            resources.GetString("comboBoxConnectionType.Items1")});
            resources.ApplyResources(this.comboBoxConnectionType, "comboBoxConnectionType");
            this.comboBoxConnectionType.Name = "comboBoxConnectionType";
            this.comboBoxConnectionType.SelectedIndexChanged += new System.EventHandler(this.comboBoxConnectionType_SelectedIndexChanged);
            // 
            // labelConnectionType
            // 
            resources.ApplyResources(this.labelConnectionType, "labelConnectionType");
            this.labelConnectionType.Name = "labelConnectionType";
            // 
            // HmOracleConnectionForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.labelConnectionType);
            this.Controls.Add(this.comboBoxConnectionType);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.groupBoxConnection);
            this.Controls.Add(this.groupBoxLogin);
            this.Controls.Add(this.instructionsLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HmOracleConnectionForm";
            this.Load += new System.EventHandler(this.HmOracleConnectionForm_Load);
            this.groupBoxLogin.ResumeLayout(false);
            this.groupBoxLogin.PerformLayout();
            this.groupBoxConnection.ResumeLayout(false);
            this.groupBoxConnection.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion Windows Form Designer generated code
        
        #endregion

        #region Private Data Members

        /// <summary>
        /// Model passed to the constructor; it supplies the initial control values and receives the
        /// edited ones.
        /// </summary>
        private HmOracleConnectionFormModel m_FormModel;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label instructionsLabel;
        private System.Windows.Forms.Label labelHost;
        private System.Windows.Forms.Label labelPort;
        private System.Windows.Forms.Label labelUser;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.TextBox textBoxHost;
        private System.Windows.Forms.TextBox textBoxPort;
        private System.Windows.Forms.TextBox textBoxUser;
        private TextBox textBoxPassword;
        private System.Windows.Forms.GroupBox groupBoxLogin;
        private System.Windows.Forms.GroupBox groupBoxConnection;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label labelService;
        private System.Windows.Forms.TextBox textBoxService;
        private System.Windows.Forms.ComboBox comboBoxConnectionType;
        private System.Windows.Forms.Label labelConnectionType;
        private System.Windows.Forms.CheckBox checkBoxRetrieveOnlyUserTables;
        #endregion Private Data Members
    }
}
