/*
 * First wizard page: it shows the model path read-only and a choice between forging a new model or
 * an existing one. The constructor loads the current project's full path through
 * InitializeProjectFilename, which keeps the text box, the field and the link's database filename
 * in step. Changes to the radio buttons write the forge operation to the link. QueryDeactivate
 * lets the wizard move on only when the path box is not empty.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.ModelBuilder.Forms
{
  public class HmExternalDatabasePageStart : UserControl, Syrofen.Framework.Windows.Forms.Components.IWizardPageControl
  {
    private Syrofen.Framework.Application.IProjectManager m_projectManager;
    private IExternalDatabaseLink m_externalDatabaseLink;
    private string m_filename;
    private bool m_isProjectOpen;
    private Label m_labelPanel;
    private Panel m_panelGroup2;
    private RadioButton m_radioButtonForgeNew;
    private RadioButton m_radioButtonForgeExisting;
    private Label m_labelForgeOperation;
    private TextBox textBoxModelPath;
    private Label labelPath;
    private Button buttonBrowse;
    private HelpProvider m_helpProvider;
    private System.ComponentModel.Container components;


    /// <summary>
    /// m_projectManager and the link must be assigned before InitializeProjectFilename, because it
    /// reads the project manager's application model and writes to the link.
    /// </summary>
    public HmExternalDatabasePageStart(Syrofen.Framework.Application.IProjectManager projectManager, IExternalDatabaseLink aexdblink)
    {
      InitializeComponent();
      m_isProjectOpen = false;
      m_projectManager = projectManager;
      m_externalDatabaseLink = aexdblink;

      InitializeProjectFilename(m_projectManager.CurrentProject.FullPath);

      InitializeForgeOperation();
      m_labelPanel.Image = (System.Drawing.Image)Syrofen.Support.Support.GraphicResourceManager.Current["ModelBuilderWizardPanelImage"];
    }
    /// <summary>
    /// Returns ForgeExistingModel whatever the radio buttons show; the user's choice reaches the
    /// link through UpdateForgeOperation.
    /// </summary>
    public HmEnumForgeOperation ForgeOperation
    {
      get { return HmEnumForgeOperation.ForgeExistingModel; }
    }
    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
          components.Dispose();
      }
      base.Dispose(disposing);
    }


    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HmExternalDatabasePageStart));

      this.m_labelPanel = new Label();
      this.m_panelGroup2 = new Panel();
      this.m_radioButtonForgeNew = new RadioButton();
      this.m_radioButtonForgeExisting = new RadioButton();
      this.m_labelForgeOperation = new Label();
      this.textBoxModelPath = new TextBox();
      this.labelPath = new System.Windows.Forms.Label();
      this.buttonBrowse = new System.Windows.Forms.Button();
      this.m_helpProvider = new HelpProvider();
      this.m_panelGroup2.SuspendLayout();
      this.SuspendLayout();

      // 
      // m_labelPanel
      // 
      resources.ApplyResources(this.m_labelPanel, "m_labelPanel");
      this.m_labelPanel.BackColor = System.Drawing.Color.Transparent;
      this.m_labelPanel.BorderStyle = BorderStyle.Fixed3D;
      this.m_labelPanel.Name = "m_labelPanel";
      this.m_helpProvider.SetShowHelp(this.m_labelPanel, ((bool)(resources.GetObject("m_labelPanel.ShowHelp"))));
      // 
      // m_panelGroup2
      // 
      this.m_panelGroup2.Controls.Add(this.m_radioButtonForgeNew);
      this.m_panelGroup2.Controls.Add(this.m_radioButtonForgeExisting);
      resources.ApplyResources(this.m_panelGroup2, "m_panelGroup2");
      this.m_panelGroup2.Name = "m_panelGroup2";
      this.m_helpProvider.SetShowHelp(this.m_panelGroup2, ((bool)(resources.GetObject("m_panelGroup2.ShowHelp"))));
      // 
      // m_radioButtonForgeNew
      // 
      this.m_radioButtonForgeNew.Checked = true;
      resources.ApplyResources(this.m_radioButtonForgeNew, "m_radioButtonForgeNew");
      this.m_radioButtonForgeNew.Name = "m_radioButtonForgeNew";
      this.m_helpProvider.SetShowHelp(this.m_radioButtonForgeNew, ((bool)(resources.GetObject("m_radioButtonForgeNew.ShowHelp"))));
      this.m_radioButtonForgeNew.TabStop = true;
      this.m_radioButtonForgeNew.CheckedChanged += new System.EventHandler(this.m_radioButtonForgeNew_CheckedChanged);
      // 
      // m_radioButtonForgeExisting
      // 
      resources.ApplyResources(this.m_radioButtonForgeExisting, "m_radioButtonForgeExisting");
      this.m_radioButtonForgeExisting.Name = "m_radioButtonForgeExisting";
      this.m_helpProvider.SetShowHelp(this.m_radioButtonForgeExisting, ((bool)(resources.GetObject("m_radioButtonForgeExisting.ShowHelp"))));
      this.m_radioButtonForgeExisting.CheckedChanged += new System.EventHandler(this.m_radioButtonForgeExisting_CheckedChanged);
      // 
      // m_labelForgeOperation
      // 
      resources.ApplyResources(this.m_labelForgeOperation, "m_labelForgeOperation");
      this.m_labelForgeOperation.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_labelForgeOperation.Name = "m_labelForgeOperation";
      this.m_helpProvider.SetShowHelp(this.m_labelForgeOperation, ((bool)(resources.GetObject("m_labelForgeOperation.ShowHelp"))));
      // 
      // textBoxModelPath
      // 
      resources.ApplyResources(this.textBoxModelPath, "textBoxModelPath");
      this.textBoxModelPath.Name = "textBoxModelPath";
      this.textBoxModelPath.ReadOnly = true;
      this.m_helpProvider.SetShowHelp(this.textBoxModelPath, ((bool)(resources.GetObject("textBoxModelPath.ShowHelp"))));
      // 
      // labelPath
      // 
      resources.ApplyResources(this.labelPath, "labelPath");
      this.labelPath.Name = "labelPath";
      this.m_helpProvider.SetShowHelp(this.labelPath, ((bool)(resources.GetObject("labelPath.ShowHelp"))));
      // 
      // buttonBrowse
      // 
      resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
      this.buttonBrowse.Name = "buttonBrowse";
      this.m_helpProvider.SetShowHelp(this.buttonBrowse, ((bool)(resources.GetObject("buttonBrowse.ShowHelp"))));
      this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
      // 
      // HmExternalDatabasePageStart
      // 
      this.Controls.Add(this.buttonBrowse);
      this.Controls.Add(this.labelPath);
      this.Controls.Add(this.textBoxModelPath);
      this.Controls.Add(this.m_panelGroup2);
      this.Controls.Add(this.m_labelForgeOperation);
      this.Controls.Add(this.m_labelPanel);
      this.m_helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
      this.Name = "HmExternalDatabasePageStart";
      this.m_helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
      resources.ApplyResources(this, "$this");
      this.m_panelGroup2.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #region IWizardPageControl Members

    public string HelpKeyword
    {
      get
      {
        return "40010";
      }
    }

    /// <summary>
    /// An empty path shows a warning and keeps the page open. Otherwise OpenProject sets
    /// m_isProjectOpen, so the result is true.
    /// </summary>
    public bool QueryDeactivate()
    {
      if (this.IsValidFilename())
      {
        OpenProject();
        return m_isProjectOpen;
      }
      return false;
    }

    public void OnPostActivate(bool aboolforward)
    {
    }

    public bool QueryBackButtonEnable()
    {
      return true;
    }

    public Syrofen.Framework.Windows.Forms.Application.IWizardPageControlModel WizardPageControlModel
    {
      get
      {
        throw new NotSupportedException();
      }
    }

    public void OnPreDeactivate()
    {
    }

    public void OnPreActivate(bool aboolforward)
    {
    }

    #endregion

    #region private functions
    private bool IsValidFilename()
    {
      if (textBoxModelPath.Text == String.Empty || textBoxModelPath.Text == null)
      {
        MessageBoxLibrary.ShowWarning(this, "Please select the path to the model.", Syrofen.Support.Support.TextManager.Current["MBName"]);
        return false;
      }
      return true;
    }

    private string GetModelPath(FileDialogType fileDialogType)
    {
      return textBoxModelPath.Text;
    }
    #endregion
    /// <summary>
    /// The dialog type follows the radio choice. The returned path then goes through
    /// InitializeProjectFilename so that the box, the field and the link agree.
    /// </summary>
    private void buttonBrowse_Click(object sender, EventArgs e)
    {
      CloseProject();

      if (m_radioButtonForgeNew.Checked)
        m_filename = GetModelPath(FileDialogType.SaveDialog);
      else
        m_filename = GetModelPath(FileDialogType.OpenFileDialog);
      InitializeProjectFilename(m_filename);

    }
    #region forge operation selection
    private void InitializeForgeOperation()
    {
    }
    /// <summary>
    /// A checked Existing button maps to ForgeExistingModel; any other state maps to ForgeNewModel.
    /// </summary>
    private void UpdateForgeOperation()
    {
      if (m_radioButtonForgeExisting.Checked)
        m_externalDatabaseLink.ForgeOperation = HmEnumForgeOperation.ForgeExistingModel;
      else
        m_externalDatabaseLink.ForgeOperation = HmEnumForgeOperation.ForgeNewModel;

    }
    #endregion
    #region project open/close
    private void CloseProject()
    {

    }

    private void OpenProject()
    {
      m_isProjectOpen = true;
    }
    #endregion
    #region events handlers
    /// <summary>
    /// Also runs when this button loses its check, so a switch between buttons can call
    /// UpdateForgeOperation twice.
    /// </summary>
    private void m_radioButtonForgeNew_CheckedChanged(object sender, EventArgs e)
    {
        UpdateForgeOperation();
        CloseProject();
    }

    private void m_radioButtonForgeExisting_CheckedChanged(object sender, EventArgs e)
    {
        UpdateForgeOperation();
        CloseProject();
    }
    #endregion

    /// <summary>
    /// The label text is a TextManager lookup keyed by the application model's description name,
    /// followed by a fixed suffix. Refresh repaints it immediately.
    /// </summary>
    private void InitializeProjectFilename(string filename)
    {
      m_filename = filename;
      textBoxModelPath.Text = filename;
      m_externalDatabaseLink.GEMSDatabaseFilename = filename;
      labelPath.Text = Syrofen.Support.Support.TextManager.Current[m_projectManager.ApplicationModel.Description.Name] + " Model Path:";
      labelPath.Refresh();
    }
  }
}
