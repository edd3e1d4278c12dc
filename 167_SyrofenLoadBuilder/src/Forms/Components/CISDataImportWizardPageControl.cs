/*
 * Shows a wizard page where the user picks a CIS data file and edits a flow-unit field, both kept
 * on the import model reached through the base page model. InitializeBindings binds the flow-unit
 * control to its field definition and fills the read-only file box from the stored file proxy. The
 * Browse handler opens a file dialog and, on OK, writes the chosen file's display text to the box.
 * It also stores the local file name and the proxy on the model, so a later InitializeBindings
 * shows the same file again.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;

using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.Framework.Application;


using Syrofen.LoadBuilder.Application;

using Syrofen.LoadBuilder.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.Domain;


namespace Syrofen.LoadBuilder.Forms.Components
{
  public class CISDataImportWizardPageControl : LoadBuilderPageControlBase
  {
    #region Windows Controls

    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlFlowUnit;
    private System.Windows.Forms.TextBox textBoxCISDataFileName;
    private System.Windows.Forms.Button buttonBrowse;
    private System.Windows.Forms.Label labelCISDataFileName;

    #endregion Windows Controls

    #region Constructors
    public CISDataImportWizardPageControl()
    {
      InitializeComponent();
    }
    #endregion 

    #region Properties

    /// <summary>
    /// Casts the base WizardPageControlModel, so the page must be given a
    /// CISDataImportWizardPageControlModel or this getter throws InvalidCastException.
    /// </summary>
    private CISDataImportWizardPageControlModel CISDataImport
    {
      get { return (CISDataImportWizardPageControlModel)WizardPageControlModel; }
    }

    #endregion 

    #region Public Methods

    #region Control Setup Methods

    public override String HelpKeyword
    {
      get
      {
        return "75012";
      }
    }

    protected override void InitializeBindings()
    {
      // The flow-unit field is found by name on the import model and handed to the control, which
      // then shows and edits that field.
      IBindingFieldDefinition ifieldDefinition =
        (IBindingFieldDefinition)CISDataImport.CISDataImportModel.FieldDefinitionNamed(LoadBuilderFieldNames.CISDataImportFlowUnit);
      fieldDefinitionControlFlowUnit.FieldDefinition = ifieldDefinition;
      // With no proxy stored the box is cleared. Otherwise it shows the proxy's text, the same
      // form the Browse handler writes.
      textBoxCISDataFileName.Text = CISDataImport.CISDataImportModel.CisDataFileNamePWProxy == null ? String.Empty : CISDataImport.CISDataImportModel.CisDataFileNamePWProxy.ToString();      
    }

    protected override void InitializeEvents()
    {
    }

    protected override void DisposeEvents()
    {
    }

    protected override void RefreshBoundControls()
    {
    }

    protected override void InitializeVisually()
    {
    }

    #endregion Control Setup Methods


    #endregion Public Methods

    #region Private Methods

    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(CISDataImportWizardPageControl));
      this.fieldDefinitionControlFlowUnit = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.labelCISDataFileName = new System.Windows.Forms.Label();
      this.textBoxCISDataFileName = new System.Windows.Forms.TextBox();
      this.buttonBrowse = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.errorProviderValidation)).BeginInit();
      this.SuspendLayout();
      // 
      // labelNotVisible
      // 
      resources.ApplyResources(this.labelNotVisible, "labelNotVisible");
      // 
      // fieldDefinitionControlFlowUnit
      // 
      this.fieldDefinitionControlFlowUnit.FieldDefinition = null;
      this.fieldDefinitionControlFlowUnit.FieldDefinitionName = null;
      this.fieldDefinitionControlFlowUnit.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlFlowUnit, "fieldDefinitionControlFlowUnit");
      this.fieldDefinitionControlFlowUnit.Name = "fieldDefinitionControlFlowUnit";
      this.fieldDefinitionControlFlowUnit.ReadOnlyDelegate = null;
      this.fieldDefinitionControlFlowUnit.StandardCheckBox = false;
      // 
      // labelCISDataFileName
      // 
      resources.ApplyResources(this.labelCISDataFileName, "labelCISDataFileName");
      this.labelCISDataFileName.Name = "labelCISDataFileName";
      // 
      // textBoxCISDataFileName
      // 
      resources.ApplyResources(this.textBoxCISDataFileName, "textBoxCISDataFileName");
      this.textBoxCISDataFileName.Name = "textBoxCISDataFileName";
      this.textBoxCISDataFileName.ReadOnly = true;
      // 
      // buttonBrowse
      // 
      resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
      this.buttonBrowse.Name = "buttonBrowse";
      this.buttonBrowse.UseVisualStyleBackColor = true;
      this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
      // 
      // CISDataImportWizardPageControl
      // 
      this.Controls.Add(this.buttonBrowse);
      this.Controls.Add(this.textBoxCISDataFileName);
      this.Controls.Add(this.labelCISDataFileName);
      this.Controls.Add(this.fieldDefinitionControlFlowUnit);
      this.Name = "CISDataImportWizardPageControl";
      resources.ApplyResources(this, "$this");
      this.Controls.SetChildIndex(this.labelNotVisible, 0);
      this.Controls.SetChildIndex(this.fieldDefinitionControlFlowUnit, 0);
      this.Controls.SetChildIndex(this.labelCISDataFileName, 0);
      this.Controls.SetChildIndex(this.textBoxCISDataFileName, 0);
      this.Controls.SetChildIndex(this.buttonBrowse, 0);
      ((System.ComponentModel.ISupportInitialize)(this.errorProviderValidation)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion Private Methods

    #region Event Handlers
    private void buttonBrowse_Click(object sender, EventArgs e)
    {
      #region Extract data from Options Dialog

      String fileExtension = Syrofen.Support.Support.TextManager.Current["CISDataImport_FileExtension"];

      #region Set Up Dialog

      OpenFileWrapper openFileDialog = new OpenFileWrapper();

      // A filter is label|pattern pairs: the first entry lists only .txt files under the localized
      // label, and the second lists every file. Invariant culture keeps the pattern text the same
      // in every locale.
      openFileDialog.Filter = String.Format(CultureInfo.InvariantCulture,
                                              "{0}|*.txt|{1}|*.*",
                                              fileExtension, Syrofen.Support.Support.TextManager.Current["CISDataImport_AllFiles"]);

      #endregion Set Up Dialog

      DialogResult dialogResult = openFileDialog.ShowPrompt(ParentForm, false);

      // Any result other than OK leaves the box and the model unchanged.
      if (dialogResult != DialogResult.OK)
      {
        return;
      }

      IFileProxy openFileProxy = openFileDialog.FileProxy;

      textBoxCISDataFileName.Text = openFileProxy.ToString();
      // The model keeps both the local path and the proxy; InitializeBindings reads only the proxy
      // back.
      CISDataImport.CISDataImportModel.CISDataFileName = openFileProxy.LocalFileName;
      CISDataImport.CISDataImportModel.CisDataFileNamePWProxy = openFileProxy;
      openFileDialog.Dispose();      
      
      #endregion Extract data from Options Dialog...

 
    }
    #endregion Event Handlers
  }
}
