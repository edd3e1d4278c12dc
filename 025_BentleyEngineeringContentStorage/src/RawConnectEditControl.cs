using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Security.Principal;

namespace Bentley.EngineeringContent.StorageConfiguration.Oracle
{
	/// <summary>
	/// This control allows the user to enter (or select) a configuration
	/// set that is Oracle raw connect specific.
	/// </summary>
	public class RawConnectEditControl : UserControl, IConfigurationSetUserControl
	{
		// The preferred size (for auto resizing)
		private Size m_preferredSize;

		// The corresponding configuration set
		private RawConnectConfigurationSet m_configSet;

		// Designer objects

		// Connect Parameter fields.
		private System.Windows.Forms.GroupBox DatabaseLoginGroupBox;
		private System.Windows.Forms.Label UserLabel;
		private System.Windows.Forms.TextBox UserTextBox;
		private System.Windows.Forms.Label PasswordLabel;
		private System.Windows.Forms.Panel PasswordPanel;
		private System.Windows.Forms.TextBox PasswordTextBox;
		private System.Windows.Forms.Button TestOrConnectButton;
		private System.Windows.Forms.GroupBox ConnectParamGroupBox;
		private System.Windows.Forms.Label ServiceLabel;
		private System.Windows.Forms.TextBox RemoteServiceNameTextBox;
		private System.Windows.Forms.Label PortLabel;
		private System.Windows.Forms.TextBox PortTextBox;
		private System.Windows.Forms.Label HostNameLabel;
		private System.Windows.Forms.TextBox HostTextBox;
		// Configuration Set group box
		private System.Windows.Forms.GroupBox ConfigSetGroupBox;
		private System.Windows.Forms.Label DescrLabel;
		private System.Windows.Forms.Label ConfigSetNameLabel;
		private System.Windows.Forms.TextBox ConfigSetDescrTextBox;
		private System.Windows.Forms.TextBox ConfigSetNameTextBox;
		// Main panel
		private System.Windows.Forms.Panel MainPanel;

		/// <summary>
		/// Load localized strings for the controls on the form.
		/// </summary>
		private void LoadLocalizableStrings()
		{
			this.DatabaseLoginGroupBox.Text = StringResourceManager.LocalizedString.GetString(
				"DatabaseLoginGroupBoxText");
			this.PasswordLabel.Text = StringResourceManager.LocalizedString.GetString(
				"PasswordLabelText");
			this.UserLabel.Text = StringResourceManager.LocalizedString.GetString(
				"UserLabelText");
			this.ConnectParamGroupBox.Text = StringResourceManager.LocalizedString.GetString(
				"ConnectParamGroupBoxText");
			this.ServiceLabel.Text = StringResourceManager.LocalizedString.GetString(
				"ServiceLabelText");
			this.PortLabel.Text = StringResourceManager.LocalizedString.GetString(
				"PortLabelText");
			this.HostNameLabel.Text = StringResourceManager.LocalizedString.GetString(
				"HostNameLabelText");
			this.ConfigSetGroupBox.Text = StringResourceManager.LocalizedString.GetString(
				"ConfigSetGroupBoxText");
			this.DescrLabel.Text = StringResourceManager.LocalizedString.GetString(
				"DescrLabelText");
			this.ConfigSetNameLabel.Text = StringResourceManager.LocalizedString.GetString(
				"ConfigSetNameLabelText");
		}

		public RawConnectEditControl() : base()
		{
			InitializeComponent();
			LoadLocalizableStrings();

			// The field is set directly rather than through FieldAccess, so the text boxes keep
			// the writable state the designer gave them. No configuration set is bound here, and
			// Synchronize and Connect need one. m_preferredSize stays
			// empty.
			m_fieldAccess = EditControlFieldAccessEnum.AllUpdateable;
			ConnectButtonMode = ConnectButtonModeEnum.Test;

			m_configSet = null;
		}

		// This form allows the user to add a new connection or modify an existing one
		// and then connect with that connection.  Only one connection is allowed to
		// be open at once.
		//
		// [in] configSet:			The configuration set that this dialog will manipulate
		// [in] fieldAccess:		The current field access on the fields in this form
		// [in] connectButtonMode:	The button's intended use (i.e. Connect or Test)
		public RawConnectEditControl(RawConnectConfigurationSet configSet,
			EditControlFieldAccessEnum fieldAccess, ConnectButtonModeEnum connectButtonMode)
		{
			InitializeComponent();
			LoadLocalizableStrings();

			m_configSet = configSet;
			// Synchronize runs before FieldAccess and ConnectButtonMode are set. m_configSet must
			// not be null here.
			Synchronize();

			FieldAccess = fieldAccess;
			ConnectButtonMode = connectButtonMode;

			// This records the designer size after layout is built, before any parent resizes the
			// control.
			m_preferredSize = this.Size;
		}

		/// <summary>
		/// Occurs when the user selects the Connect button after a connection has
		/// been attempted.
		/// </summary>
		public event ConnectEventHandler AttemptedConnection;

		/// <summary>
		/// Occurs when the user selects the Test button after a test connection has
		/// been attempted.
		/// </summary>
		public event ConnectEventHandler AttemptedTestConnection;

		/// <summary>
		/// An event that occurs when the password is changed.
		/// </summary>
		public event PasswordChangedEventHandler PasswordChanged;

		/// <summary>
		/// Defines the role of the connect button.  It can be either a test connection
		/// button or a real connection establishing button.
		/// </summary>
		private ConnectButtonModeEnum m_connectButtonMode;
		public ConnectButtonModeEnum ConnectButtonMode
		{
			set
			{
				m_connectButtonMode = value;

				string btnText;

				// Any mode other than Connect shows the test text. The click handler also treats
				// any mode other than Test as Connect.
				if (m_connectButtonMode == ConnectButtonModeEnum.Connect)
				{
					btnText = StringResourceManager.LocalizedString.GetString(
						"BtnTextConnect");
				}
				else
				{
					btnText = StringResourceManager.LocalizedString.GetString(
						"BtnTextTest");
				}

				this.TestOrConnectButton.Text = btnText;
			}
			get
			{
				return m_connectButtonMode;
			}
		}

		/// <summary>
		/// The bound configuration set.  If no configuration set is bound, null is returned.
		/// </summary>
		public IConfigurationSet BoundConfigurationSet
		{
			get
			{
				return m_configSet;
			}
		}

		/// <summary>
		/// Gets or sets the enable state of the fields.
		/// </summary>
		private EditControlFieldAccessEnum m_fieldAccess;
		public EditControlFieldAccessEnum FieldAccess
		{
			get
			{
				return m_fieldAccess;
			}
			set
			{
				m_fieldAccess = value;

				switch (m_fieldAccess)
				{
					case EditControlFieldAccessEnum.AllReadOnly:
						this.ConfigSetNameTextBox.ReadOnly = true;
						this.ConfigSetDescrTextBox.ReadOnly = true;
						this.HostTextBox.ReadOnly = true;
						this.RemoteServiceNameTextBox.ReadOnly = true;
						this.PortTextBox.ReadOnly = true;
						this.UserTextBox.ReadOnly = true;
						break;
					// This is the only case that hides the password box, its label and the button.
					// NameReadOnly and the default case make them visible again.
					case EditControlFieldAccessEnum.Disabled:
						this.ConfigSetNameTextBox.ReadOnly = true;
						this.ConfigSetDescrTextBox.ReadOnly = true;
						this.HostTextBox.ReadOnly = true;
						this.RemoteServiceNameTextBox.ReadOnly = true;
						this.PortTextBox.ReadOnly = true;
						this.UserTextBox.ReadOnly = true;
						this.PasswordLabel.Visible = false;
						this.TestOrConnectButton.Visible = false;
						this.PasswordTextBox.Visible = false;
						break;
					case EditControlFieldAccessEnum.NameReadOnly:
					default:
						this.UserTextBox.ReadOnly = false;
						this.PasswordLabel.Visible = true;
						this.TestOrConnectButton.Visible = true;
						this.PasswordTextBox.Visible = true;
						this.ConfigSetNameTextBox.ReadOnly = m_fieldAccess == EditControlFieldAccessEnum.NameReadOnly;
						this.ConfigSetDescrTextBox.ReadOnly = false;
						this.HostTextBox.ReadOnly = false;
						this.RemoteServiceNameTextBox.ReadOnly = false;
						this.PortTextBox.ReadOnly = false;
						break;
				}
			}
		}

		/// <summary>
		/// This method actually performs the connection making.  It uses the
		/// underlying configuration Set.  After the connection has been made,
		/// then the configuration set can be used to return an object to the
		/// relational storage.  If anything goes wrong with the connection, then
		/// an exception is thrown.
		/// </summary>
		public void Connect()
		{
			Cursor currentCursor = Cursor.Current;

			Cursor.Current = Cursors.WaitCursor;

			try
			{
				ValidateConfigSetFields();

				m_configSet.Connect(PasswordTextBox.Text);

				// The cursor is restored before the event fires, so subscribers run with the
				// normal cursor. The finally block restores it again when an exception is thrown.
				Cursor.Current = currentCursor;

				if (AttemptedConnection != null)
				{
					// A null exception argument signals success. Failures reach this event only
					// through the click handler.
					AttemptedConnection(this, null);
				}
			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				Cursor.Current = currentCursor;
			}
		}

		/// <summary>
		/// This method performs a test connection.  It uses the underlying
		/// configuration Set and releases the connection right away.  If
		/// anything goes wrong with the connection, then an exception is thrown.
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

				if (AttemptedTestConnection != null)
				{
					// If nobody subscribes, success is reported with a message box instead.
					AttemptedTestConnection(this, null);
				}
				else
				{
					string msgBoxy = StringResourceManager.LocalizedString.GetString(
						"TestSucceeded");

					string cap = StringResourceManager.LocalizedString.GetString(
						"ConnectSucceededTitle");

					MessageBox.Show( msgBoxy, cap,
						MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				Cursor.Current = currentCursor;
			}
		}

		/// <summary>
		/// Gets or sets the text displayed in the user text box.
		/// </summary>
		public string UserName
		{
			set
			{
				UserTextBox.Text = value;
			}
			get
			{
				return UserTextBox.Text;
			}
		}

		/// <summary>
		/// Gets or sets the text displayed in the password text box.
		/// </summary>
		public string Password
		{
			set
			{
				PasswordTextBox.Text = value;
			}
			get
			{
				return PasswordTextBox.Text;
			}
		}

		/// <summary>
		/// If this control is part of a wizard then 'true' tab stops are
		/// usually fixed in the parent wizard control.  Therefore child
		/// controls should not have tab stops.  This method will turn off
		/// all tab stops for child controls on this form.
		/// </summary>
		public void FixTabStops()
		{
			this.DatabaseLoginGroupBox.TabStop = false;
			this.PasswordPanel.TabStop = false;
			this.PasswordLabel.TabStop = false;
			this.UserLabel.TabStop = false;
			this.ConnectParamGroupBox.TabStop = false;
			this.ServiceLabel.TabStop = false;
			this.PortLabel.TabStop = false;
			this.HostNameLabel.TabStop = false;
			this.ConfigSetGroupBox.TabStop = false;
			this.DescrLabel.TabStop = false;
			this.ConfigSetNameLabel.TabStop = false;
			this.MainPanel.TabStop = false;
			// TabIndex orders controls only among siblings of the same parent. These numbers run
			// in sequence across the group boxes, but the group boxes' own indices still decide
			// which group comes first.
			this.ConfigSetNameTextBox.TabIndex = 1;
			this.ConfigSetDescrTextBox.TabIndex = 2;
			this.HostTextBox.TabIndex = 3;
			this.PortTextBox.TabIndex = 4;
			this.RemoteServiceNameTextBox.TabIndex = 5;
			this.UserTextBox.TabIndex = 6;
			this.PasswordTextBox.TabIndex = 7;
			this.TestOrConnectButton.TabIndex = 8;
		}

		/// <summary>
		/// This is where we handle events when the user clicks the test connection
		/// button (in the lower right hand corner).
		/// </summary>
		private void TestOrConnectButton_Click(object sender, EventArgs e)
		{
			try
			{
				if (m_connectButtonMode == ConnectButtonModeEnum.Test)
				{
					TestConnect();
				}
				else
				{
					Connect();
				}

			}
			catch (Exception exception)
			{
				// Failures go to the event for the current mode if it has a subscriber; otherwise
				// a message box shows them. An exception thrown by a subscriber during a
				// successful attempt also lands here, so the same event is raised a second time,
				// now with that exception.
				if (m_connectButtonMode == ConnectButtonModeEnum.Test
					&& AttemptedTestConnection != null)
				{
					AttemptedTestConnection(this, exception);
				}
				else if (m_connectButtonMode == ConnectButtonModeEnum.Connect
					&& AttemptedConnection != null)
				{
					AttemptedConnection(this, exception);
				}
				else
				{
					string cap = StringResourceManager.LocalizedString.GetString(
						"ConnectFailedTitle");

					MessageBox.Show( exception.Message, cap,
						MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}
		}

		/// <summary>
		/// Syncs the dialog with the underlying and bound ConfigurationSet.
		/// </summary>
		public void Synchronize()
		{
			// Each assignment that changes a box raises TextChanged, which writes the value back
			// to the set. A null value shows as empty text and stays null in the set (given as
			// empty text: Mono's box raises TextChanged for null, which wrote empty parameters).
			ConfigSetNameTextBox.Text = m_configSet.Name;
			ConfigSetDescrTextBox.Text = m_configSet.Description;

			HostTextBox.Text = m_configSet.Host ?? string.Empty;
			PortTextBox.Text = m_configSet.Port ?? string.Empty;
			RemoteServiceNameTextBox.Text = m_configSet.RemoteServiceName ?? string.Empty;

			UserTextBox.Text = m_configSet.UserName ?? string.Empty;
		}

		#region Designer generated methods

		/// <summary>
		/// Designer texts, including the button's placeholder text, are replaced later by
		/// LoadLocalizableStrings and ConnectButtonMode. TextChanged handlers are attached after
		/// each box's initial text is set.
		/// </summary>
		private void InitializeComponent()
		{
			this.MainPanel = new System.Windows.Forms.Panel();
			this.DatabaseLoginGroupBox = new System.Windows.Forms.GroupBox();
			
			this.UserTextBox = new System.Windows.Forms.TextBox();
			this.PasswordPanel = new System.Windows.Forms.Panel();

			this.PasswordTextBox = new System.Windows.Forms.TextBox();
			this.TestOrConnectButton = new System.Windows.Forms.Button();
			this.PasswordLabel = new System.Windows.Forms.Label();
			this.UserLabel = new System.Windows.Forms.Label();

			this.ConnectParamGroupBox = new System.Windows.Forms.GroupBox();
			this.ServiceLabel = new System.Windows.Forms.Label();
			this.RemoteServiceNameTextBox = new System.Windows.Forms.TextBox();
			this.PortLabel = new System.Windows.Forms.Label();
			this.PortTextBox = new System.Windows.Forms.TextBox();
			this.HostNameLabel = new System.Windows.Forms.Label();
			this.HostTextBox = new System.Windows.Forms.TextBox();

			this.ConfigSetGroupBox = new System.Windows.Forms.GroupBox();
			this.ConfigSetDescrTextBox = new System.Windows.Forms.TextBox();
			this.ConfigSetNameTextBox = new System.Windows.Forms.TextBox();
			this.DescrLabel = new System.Windows.Forms.Label();
			this.ConfigSetNameLabel = new System.Windows.Forms.Label();
			this.MainPanel.SuspendLayout();
			this.DatabaseLoginGroupBox.SuspendLayout();
			this.PasswordPanel.SuspendLayout();
			this.ConnectParamGroupBox.SuspendLayout();
			this.ConfigSetGroupBox.SuspendLayout();
			this.SuspendLayout();

			// DatabaseLoginGroupBox "Database Login"

			this.DatabaseLoginGroupBox.Anchor = ((
				System.Windows.Forms.AnchorStyles.Top | 
				System.Windows.Forms.AnchorStyles.Left) | 
				System.Windows.Forms.AnchorStyles.Right);
			this.DatabaseLoginGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] 
			{
				this.UserTextBox,
				this.PasswordPanel,
				this.PasswordLabel,
				this.UserLabel
			});
			this.DatabaseLoginGroupBox.Location = new System.Drawing.Point(0, 165);
			this.DatabaseLoginGroupBox.Name = "DatabaseLoginGroupBox";
			this.DatabaseLoginGroupBox.Size = new System.Drawing.Size(288, 75);
			this.DatabaseLoginGroupBox.TabIndex = 3;
			this.DatabaseLoginGroupBox.TabStop = false;
			this.DatabaseLoginGroupBox.Text = "Database Login";

			// UserTextBox

			this.UserTextBox.Anchor = ((
				System.Windows.Forms.AnchorStyles.Top | 
				System.Windows.Forms.AnchorStyles.Left) | 
				System.Windows.Forms.AnchorStyles.Right);
			this.UserTextBox.Location = new System.Drawing.Point(112, 17);
			this.UserTextBox.Name = "UserTextBox";
			this.UserTextBox.Size = new System.Drawing.Size(168, 20);
			this.UserTextBox.TabIndex = 5;
			this.UserTextBox.Text = "";
			this.UserTextBox.TextChanged += new System.EventHandler(
				this.ConfigSet_TextChanged);

			// PasswordPanel

			this.PasswordPanel.Anchor = ((
				System.Windows.Forms.AnchorStyles.Top | 
				System.Windows.Forms.AnchorStyles.Left) | 
				System.Windows.Forms.AnchorStyles.Right);
			this.PasswordPanel.Controls.AddRange(new System.Windows.Forms.Control[] 
			{
				this.PasswordTextBox,
				this.TestOrConnectButton
			});
			this.PasswordPanel.Location = new System.Drawing.Point(112, 41);
			this.PasswordPanel.Name = "PasswordPanel";
			this.PasswordPanel.Size = new System.Drawing.Size(168, 23);
			this.PasswordPanel.TabIndex = 6;

			// PasswordTextBox

			this.PasswordTextBox.Anchor = ((
				System.Windows.Forms.AnchorStyles.Top | 
				System.Windows.Forms.AnchorStyles.Left) | 
				System.Windows.Forms.AnchorStyles.Right);
			this.PasswordTextBox.Name = "PasswordTextBox";
			this.PasswordTextBox.PasswordChar = '*';
			this.PasswordTextBox.Size = new System.Drawing.Size(80, 20);
			this.PasswordTextBox.TabIndex = 7;
			this.PasswordTextBox.Text = "";
			this.PasswordTextBox.TextChanged += new System.EventHandler(
				this.ConfigSet_TextChanged);

			// TestOrConnectButton

			this.TestOrConnectButton.Dock = System.Windows.Forms.DockStyle.Right;
			this.TestOrConnectButton.Location = new System.Drawing.Point(88, 0);
			this.TestOrConnectButton.Name = "TestOrConnectButton";
			this.TestOrConnectButton.Size = new System.Drawing.Size(80, 23);
			this.TestOrConnectButton.TabIndex = 8;
			this.TestOrConnectButton.Text = "DYN_TXT";
			this.TestOrConnectButton.Click += new System.EventHandler(
				this.TestOrConnectButton_Click);

			// PasswordLabel

			this.PasswordLabel.Location = new System.Drawing.Point(16, 43);
			this.PasswordLabel.Name = "PasswordLabel";
			this.PasswordLabel.Size = new System.Drawing.Size(88, 24);
			this.PasswordLabel.TabIndex = 1;
			this.PasswordLabel.Text = "Password";
			this.PasswordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

			// UserLabel

			this.UserLabel.Location = new System.Drawing.Point(12, 17);
			this.UserLabel.Name = "UserLabel";
			this.UserLabel.Size = new System.Drawing.Size(92, 23);
			this.UserLabel.TabIndex = 0;
			this.UserLabel.Text = "User";
			this.UserLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

			// ConnectionParametersGroupBox

			this.ConnectParamGroupBox.Anchor = ((
				System.Windows.Forms.AnchorStyles.Top | 
				System.Windows.Forms.AnchorStyles.Left) | 
				System.Windows.Forms.AnchorStyles.Right);
			this.ConnectParamGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] 
			{
				this.ServiceLabel,
				this.RemoteServiceNameTextBox,
				this.PortLabel,
				this.PortTextBox,
				this.HostNameLabel,
				this.HostTextBox
			});
			this.ConnectParamGroupBox.Location = new System.Drawing.Point(0, 66);
			this.ConnectParamGroupBox.Name = "ConnectParamGroupBox";
			this.ConnectParamGroupBox.Size = new System.Drawing.Size(288, 96);
			this.ConnectParamGroupBox.TabIndex = 2;
			this.ConnectParamGroupBox.TabStop = false;
			this.ConnectParamGroupBox.Text = "Connection Parameters";

			// ServiceLabel

			this.ServiceLabel.Location = new System.Drawing.Point(16, 66);
			this.ServiceLabel.Name = "ServiceLabel";
			this.ServiceLabel.Size = new System.Drawing.Size(88, 24);
			this.ServiceLabel.TabIndex = 0;
			this.ServiceLabel.Text = "Service";
			this.ServiceLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

			// RemoteServiceNameTextBox

			this.RemoteServiceNameTextBox.Anchor = ((
				System.Windows.Forms.AnchorStyles.Top | 
				System.Windows.Forms.AnchorStyles.Left) | 
				System.Windows.Forms.AnchorStyles.Right);
			this.RemoteServiceNameTextBox.Location = new System.Drawing.Point(112, 66);
			this.RemoteServiceNameTextBox.Name = "RemoteServiceNameTextBox";
			this.RemoteServiceNameTextBox.Size = new System.Drawing.Size(168, 20);
			this.RemoteServiceNameTextBox.TabIndex = 3;
			this.RemoteServiceNameTextBox.Text = "";
			this.RemoteServiceNameTextBox.TextChanged += new System.EventHandler(
				this.ConfigSet_TextChanged);

			// PortLabel

			this.PortLabel.Location = new System.Drawing.Point(16, 44);
			this.PortLabel.Name = "PortLabel";
			this.PortLabel.Size = new System.Drawing.Size(88, 15);
			this.PortLabel.TabIndex = 0;
			this.PortLabel.Text = "Port";
			this.PortLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

			// PortTextBox

			this.PortTextBox.Anchor = ((
				System.Windows.Forms.AnchorStyles.Top | 
				System.Windows.Forms.AnchorStyles.Left) | 
				System.Windows.Forms.AnchorStyles.Right);
			this.PortTextBox.Location = new System.Drawing.Point(112, 40);
			this.PortTextBox.Name = "PortTextBox";
			this.PortTextBox.Size = new System.Drawing.Size(168, 20);
			this.PortTextBox.TabIndex = 2;
			this.PortTextBox.Text = "";
			this.PortTextBox.TextChanged += new System.EventHandler(
				this.ConfigSet_TextChanged);

			// HostNameLabel

			this.HostNameLabel.Location = new System.Drawing.Point(16, 16);
			this.HostNameLabel.Name = "HostNameLabel";
			this.HostNameLabel.Size = new System.Drawing.Size(88, 24);
			this.HostNameLabel.TabIndex = 0;
			this.HostNameLabel.Text = "Host";
			this.HostNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

			// HostTextBox

			this.HostTextBox.Anchor = ((
				System.Windows.Forms.AnchorStyles.Top | 
				System.Windows.Forms.AnchorStyles.Left) | 
				System.Windows.Forms.AnchorStyles.Right);
			this.HostTextBox.Location = new System.Drawing.Point(112, 16);
			this.HostTextBox.Name = "HostTextBox";
			this.HostTextBox.Size = new System.Drawing.Size(168, 20);
			this.HostTextBox.TabIndex = 1;
			this.HostTextBox.Text = "";
			this.HostTextBox.TextChanged += new System.EventHandler(
				this.ConfigSet_TextChanged);

			// ConfigSetGroupBox

			this.ConfigSetGroupBox.Anchor = ((
				System.Windows.Forms.AnchorStyles.Top | 
				System.Windows.Forms.AnchorStyles.Left) | 
				System.Windows.Forms.AnchorStyles.Right);
			this.ConfigSetGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] 
			{
				this.ConfigSetDescrTextBox,
				this.ConfigSetNameTextBox,
				this.DescrLabel,
				this.ConfigSetNameLabel
			});
			this.ConfigSetGroupBox.Location = new System.Drawing.Point(0, 1);
			this.ConfigSetGroupBox.Name = "ConfigSetGroupBox";
			this.ConfigSetGroupBox.Size = new System.Drawing.Size(288, 64);
			this.ConfigSetGroupBox.TabIndex = 1;
			this.ConfigSetGroupBox.TabStop = false;
			this.ConfigSetGroupBox.Text = "Configuration Set";

			// ConfigSetDescrTextBox

			this.ConfigSetDescrTextBox.Anchor = ((
				System.Windows.Forms.AnchorStyles.Top | 
				System.Windows.Forms.AnchorStyles.Left) | 
				System.Windows.Forms.AnchorStyles.Right);
			this.ConfigSetDescrTextBox.Location = new System.Drawing.Point(112, 36);
			this.ConfigSetDescrTextBox.Name = "ConfigSetDescrTextBox";
			this.ConfigSetDescrTextBox.Size = new System.Drawing.Size(168, 20);
			this.ConfigSetDescrTextBox.TabIndex = 2;
			this.ConfigSetDescrTextBox.Text = "";
			this.ConfigSetDescrTextBox.TextChanged += new System.EventHandler(
				this.ConfigSet_TextChanged);

			// ConfigSetNameTextBox

			this.ConfigSetNameTextBox.Anchor = ((
				System.Windows.Forms.AnchorStyles.Top | 
				System.Windows.Forms.AnchorStyles.Left) | 
				System.Windows.Forms.AnchorStyles.Right);
			this.ConfigSetNameTextBox.Location = new System.Drawing.Point(112, 10);
			this.ConfigSetNameTextBox.Name = "ConfigSetNameTextBox";
			this.ConfigSetNameTextBox.Size = new System.Drawing.Size(168, 20);
			this.ConfigSetNameTextBox.TabIndex = 1;
			this.ConfigSetNameTextBox.Text = "";
			this.ConfigSetNameTextBox.TextChanged += new System.EventHandler(
				this.ConfigSet_TextChanged);

			// DescrLabel

			this.DescrLabel.Location = new System.Drawing.Point(16, 33);
			this.DescrLabel.Name = "DescrLabel";
			this.DescrLabel.Size = new System.Drawing.Size(88, 24);
			this.DescrLabel.TabIndex = 0;
			this.DescrLabel.Text = "Description";
			this.DescrLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

			// ConfigSetNameLabel

			this.ConfigSetNameLabel.Location = new System.Drawing.Point(16, 16);
			this.ConfigSetNameLabel.Name = "ConfigSetNameLabel";
			this.ConfigSetNameLabel.Size = new System.Drawing.Size(88, 16);
			this.ConfigSetNameLabel.TabIndex = 0;
			this.ConfigSetNameLabel.Text = "Name";
			this.ConfigSetNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

			// MainPanel

			this.MainPanel.Controls.AddRange(new System.Windows.Forms.Control[] 
			{
				this.ConfigSetGroupBox,
				this.ConnectParamGroupBox,
				this.DatabaseLoginGroupBox
			});
			this.MainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.MainPanel.Name = "MainPanel";
			this.MainPanel.Size = new System.Drawing.Size(288, 248);
			this.MainPanel.TabIndex = 0;

			// Final form stuff

			this.Controls.AddRange(new System.Windows.Forms.Control[] 
			{this.MainPanel});
			this.Name = "RawConnectEditControl";
			this.Size = new System.Drawing.Size(288, 248);
			this.DatabaseLoginGroupBox.ResumeLayout(false);
			this.PasswordPanel.ResumeLayout(false);
			this.ConnectParamGroupBox.ResumeLayout(false);
			this.ConfigSetGroupBox.ResumeLayout(false);
			this.MainPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		// Validate the current configuration set fields.  Throw an exception if anything
		// goes wrong.
		public void ValidateConfigSetFields()
		{
			// The set is checked first, so its message takes precedence over the password message.
			m_configSet.Validate();

			// Now validate the password.  Password is the only field that is not part of
			// the configuration set.

			if (PasswordTextBox.Text == null || PasswordTextBox.Text.Equals(  String.Empty))
			{
				// The password is held only in the text box and never stored in the configuration
				// set.
				string msg = StringResourceManager.LocalizedString.GetString(
					"PleaseProvidePassword");

				throw new Exception (msg);
			}
		}

		/// <summary>
		/// Handles the TextChanged events for the TextBox controls on this control.
		/// </summary>
		private void ConfigSet_TextChanged(object sender, EventArgs e)
		{
			// With no set bound (parameterless constructor) there is nothing to update.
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
			else if (sender == HostTextBox)
			{
				m_configSet.Host = HostTextBox.Text;
			}
			else if (sender == PortTextBox)
			{
				m_configSet.Port = PortTextBox.Text;
			}
			else if (sender == RemoteServiceNameTextBox)
			{
				m_configSet.RemoteServiceName = RemoteServiceNameTextBox.Text;
			}
			else if (sender == UserTextBox)
			{
				m_configSet.UserName = UserTextBox.Text;
			}
			else if (sender == PasswordTextBox)
			{
				// The event carries no password. Subscribers read it through the Password
				// property.
				if (PasswordChanged != null)
				{
					PasswordChanged(this);
				}
			}
		}

		/// <summary>
		/// Clears the bound configuration set.
		/// </summary>
		public void ClearConfigSet()
		{
			// The text boxes are not refreshed here. Synchronize shows the set's current values.
			m_configSet.Clear();
		}

		/// <summary>
		/// Gets the size of the control as it was laid out when it was created.
		/// </summary>
		public Size PreferredSize
		{
			get
			{
				return m_preferredSize;
			}
		}
	}
}
