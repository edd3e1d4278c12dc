/*
 * Shows a dialog for choosing a configuration file path and keeps the committed value in a
 * BmmpPluginData object, which ToXmlElement serializes. The constructor seeds that object and the
 * text box from an optional XmlElement. The browse button and manual typing only change the text
 * box. Only a successful OK copies the text into the data object, so callers should read
 * ToXmlElement after the dialog returns.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace Bentley.Map.Mobile.ICS.Plugin
{
  /// <summary>
  /// Summary description for PluginDialog.
  /// </summary>
  public class PluginDialog : System.Windows.Forms.Form
  {
    /// <summary>
    /// Together with the filter, this limits browsing to xml files.
    /// </summary>
    private const string DEFAULT_SAVED_SETTINGS_EXTENSION = "xml";
    private const string SAVE_OR_LOAD_FILE_FILTER = "Publishing settings file (*.xml)|*.xml";

    private System.Windows.Forms.TextBox ConfigFile_TextBox;
    private System.Windows.Forms.Label ConfigurationFileLabel;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;
    private System.Windows.Forms.Button Ok_Button;
    private System.Windows.Forms.Button Cancel_Button;
    private System.Windows.Forms.Button btnSelectConfigFile;
    
    /// <summary>
    /// Holds the last committed path, and only Ok_Button_Click writes it.
    /// </summary>
    private BmmpPluginData m_bmmpPluginData;
    
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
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
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PluginDialog));
      this.ConfigFile_TextBox = new System.Windows.Forms.TextBox();
      this.ConfigurationFileLabel = new System.Windows.Forms.Label();
      this.Ok_Button = new System.Windows.Forms.Button();
      this.Cancel_Button = new System.Windows.Forms.Button();
      this.btnSelectConfigFile = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // ConfigFile_TextBox
      // 
      resources.ApplyResources(this.ConfigFile_TextBox, "ConfigFile_TextBox");
      this.ConfigFile_TextBox.Name = "ConfigFile_TextBox";
      this.ConfigFile_TextBox.TextChanged += new System.EventHandler(this.ConfigFile_TextBox_TextChanged);
      // 
      // ConfigurationFileLabel
      // 
      resources.ApplyResources(this.ConfigurationFileLabel, "ConfigurationFileLabel");
      this.ConfigurationFileLabel.Name = "ConfigurationFileLabel";
      // 
      // Ok_Button
      // 
      resources.ApplyResources(this.Ok_Button, "Ok_Button");
      this.Ok_Button.Name = "Ok_Button";
      this.Ok_Button.UseVisualStyleBackColor = true;
      this.Ok_Button.Click += new System.EventHandler(this.Ok_Button_Click);
      // 
      // Cancel_Button
      // 
      this.Cancel_Button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      resources.ApplyResources(this.Cancel_Button, "Cancel_Button");
      this.Cancel_Button.Name = "Cancel_Button";
      this.Cancel_Button.UseVisualStyleBackColor = true;
      this.Cancel_Button.Click += new System.EventHandler(this.Cancel_Button_Click);
      // 
      // btnSelectConfigFile
      // 
      resources.ApplyResources(this.btnSelectConfigFile, "btnSelectConfigFile");
      this.btnSelectConfigFile.Name = "btnSelectConfigFile";
      this.btnSelectConfigFile.UseVisualStyleBackColor = true;
      this.btnSelectConfigFile.Click += new System.EventHandler(this.btnSelectConfigFile_Click);
      // 
      // PluginDialog
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.btnSelectConfigFile);
      this.Controls.Add(this.Cancel_Button);
      this.Controls.Add(this.Ok_Button);
      this.Controls.Add(this.ConfigurationFileLabel);
      this.Controls.Add(this.ConfigFile_TextBox);
      this.Name = "PluginDialog";
      this.Load += new System.EventHandler(this.PluginDialog_Load);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    public PluginDialog( XmlElement pluginConfig )
    {
      InitializeComponent();
      // With no stored config, the data starts from defaults and the text box keeps whatever text
      // the resources gave it.
      if( pluginConfig == null )
      {
        m_bmmpPluginData = new BmmpPluginData();
      }
      else
      {
        m_bmmpPluginData = new BmmpPluginData(pluginConfig);
        this.ConfigFile_TextBox.Text = m_bmmpPluginData.ConfigFile;
      }
    }

    /// <summary>
    /// The designer sets this button's DialogResult to Cancel, so the form closes on its own, and
    /// this only puts the text box back to the committed path.
    /// </summary>
    private void Cancel_Button_Click( object sender, System.EventArgs e )
    {
      this.ConfigFile_TextBox.Text = m_bmmpPluginData.ConfigFile;
    }

    private void Ok_Button_Click(object sender, System.EventArgs e)
    {
      string errorMessage = null;
      if (this.ConfigFile_TextBox.Text == null || this.ConfigFile_TextBox.Text.Length == 0)
      {
        errorMessage = PluginConstants.Resources.GetString("UserNameNotDefined");
      }

      // On error DialogResult stays unset, so the dialog remains open for the user to correct the
      // path.
      if (errorMessage != null)
      {
        MessageBox.Show
          (
            this, 
            errorMessage, 
            PluginConstants.Resources.GetString("DefaultErrorMessageBoxTitle"), 
            MessageBoxButtons.OK, 
            MessageBoxIcon.Hand
          );
      }
      else
      {
        // Commit happens only here, after the empty check passes.
        m_bmmpPluginData.ConfigFile = this.ConfigFile_TextBox.Text;
        this.DialogResult = DialogResult.OK;
        Close();
      }
    }
	
    public XmlElement ToXmlElement()
    {
      return m_bmmpPluginData.ToXmlElement();
    }

    private void PluginDialog_Load(object sender, System.EventArgs e)
    {

    }

    private void btnSelectConfigFile_Click(object sender, System.EventArgs e)
    {
      using (OpenFileDialog openFileDialog = new OpenFileDialog())
      {
        openFileDialog.DefaultExt = DEFAULT_SAVED_SETTINGS_EXTENSION;
        openFileDialog.Filter = SAVE_OR_LOAD_FILE_FILTER;
        openFileDialog.RestoreDirectory = true;

        // File.Exists is false for a missing, null or empty path, so the start folder is only set
        // when the committed path points at a real file. The typed text is not used here.
        if (System.IO.File.Exists(m_bmmpPluginData.ConfigFile))
        {
          openFileDialog.InitialDirectory = System.IO.Path.GetDirectoryName(m_bmmpPluginData.ConfigFile);
        }

        if (DialogResult.OK == openFileDialog.ShowDialog())
        {
          // The chosen path is not committed until OK is pressed.
          this.ConfigFile_TextBox.Text = openFileDialog.FileName;
        }
      }
    }

    private void ConfigFile_TextBox_TextChanged(object sender, EventArgs e)
    {

    }

    private void chkDebug_CheckedChanged(object sender, EventArgs e)
    {

    }

    private void ConfigurationFileLabel_Click(object sender, EventArgs e)
    {

    }
  }
}
