/*
 * Hosts a dialog that edits the options for creating links between 1D network nodes and a 2D mesh,
 * then starts their generation. InitializeBindings ties each field control to a named field
 * definition of the form model's CreateLinksEditorModel, and the model's FormatChanged event and
 * the node fields' ValueSet events re-read the controls from that model. Picking an upstream or
 * downstream node hides the dialog and runs a single pick on the drawing; the dialog is shown
 * again when the pick raises SelectionEnded. The generate button checks the spacing between links,
 * then asks the model to validate, and only then asks it to interpolate with a progress indicator.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewerProduct.Support;
using Syrofen.StormSewerProduct.Support.Network;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Mapping.Support;
using Syrofen.Mapping.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms;
using Syrofen.StormSewerProduct.Application.Components.Mesh;

namespace Syrofen.StormSewerProduct.Forms.Components.Mesh
{
  public class Create1D2DLinksEditorForm : SyrofenForm
  {
    #region Fields 

    /// <summary>
    /// Holds the pick created by the latest DoSelection; each new selection replaces it, and the
    /// SelectionEnded handler reads it through SinglePick to unsubscribe.
    /// </summary>
    ISinglePick m_singlePick;
    #endregion
   
    #region Construction

    /// <summary>
    /// Creates only the designer controls, with no form model and no help topic.
    /// </summary>
    public Create1D2DLinksEditorForm()
    {
      InitializeComponent();
    }

    /// <summary>
    /// The model passed to the base is what FormModel, and so CreateLinksFormModel, returns to
    /// every other member.
    /// </summary>
    public Create1D2DLinksEditorForm(Create1D2DLinksFormModel formModel)
      : base(formModel)
    {
      InitializeComponent();
      InitializeHelpEx(buttonHelp, "00420");
    }

    #endregion

    #region Methods

    /// <summary>
    /// Gives outside callers a way to re-read the bound values from the model after changing it.
    /// </summary>
    public void RefreshControls()
    {
      RefreshBoundControls(this, EventArgs.Empty);
    }

    #endregion

    #region SyrofenForm Overrides

    protected override void InitializeVisually()
    {
      base.InitializeVisually();
      Icon = (Icon)GraphicResourceManager.Current["externaltool"];
    }

    /// <summary>
    /// Each node input is moved 10 px left and widened by 75 px, and its edit button is placed 6 px
    /// past its right edge; for example, Left 100 and Width 120 become Left 90 and Width 195, so
    /// the button's Left is 90 + 195 + 6 = 291.
    /// </summary>
    protected override void InitializeBindings()
    {
      const int extraWidth = 75;
      const int leftShift = 10;

      //1d 
      fdcStartNode.FieldDefinition = CreateLinksFormModel.CreateLinksEditorModel.FieldDefinitionNamed("UpstreamNodeID") as IBindingFieldDefinition;
      fdcStartNode.FieldLabel.AutoSize = true;
      ((FieldDefinition)fdcStartNode.FieldDefinition).ValueSet += NodeID_ValueSet;
      fdcStartNode.ActiveInputControl.Left -= leftShift;
      fdcStartNode.ActiveInputControl.Width += extraWidth;
      fdcStartNode.ExtraEditButton.Left = fdcStartNode.ActiveInputControl.Left + fdcStartNode.ActiveInputControl.Width + 6;
      fdcStartNode.ExtraEditButton.Visible = true;
      fdcStartNode.ExtraEditButton.Enabled = true;
      // The extra edit button runs this command, which starts a drawing pick for the upstream
      // node.
      fdcStartNode.FieldDefinition.ExtraEditCommands.Add(new CommandItem(TextManager.Current["SelectUpstreamNode"], new SimpleCommand(HandleSelectUpstreamNode)));

      fdcStopNode.FieldDefinition = CreateLinksFormModel.CreateLinksEditorModel.FieldDefinitionNamed("DownstreamNodeID") as IBindingFieldDefinition;
      fdcStopNode.FieldLabel.AutoSize = true;
      ((FieldDefinition)fdcStopNode.FieldDefinition).ValueSet += NodeID_ValueSet;
      fdcStopNode.ActiveInputControl.Left -= leftShift;
      fdcStopNode.ActiveInputControl.Width += extraWidth;
      fdcStopNode.ExtraEditButton.Left = fdcStopNode.ActiveInputControl.Left + fdcStopNode.ActiveInputControl.Width + 6;
      fdcStopNode.ExtraEditButton.Visible = true;
      fdcStopNode.ExtraEditButton.Enabled = true;
      fdcStopNode.FieldDefinition.ExtraEditCommands.Add(new CommandItem(TextManager.Current["SelectDownstreamNode"], new SimpleCommand(HandleSelectDownstreamNode)));

      // The other fields are only bound, with the designer layout left unchanged.
      fdcLinkConnectionType.FieldDefinition = CreateLinksFormModel.CreateLinksEditorModel.FieldDefinitionNamed("LinkConnectionType") as IBindingFieldDefinition;
      fdcIsUsingMeshDeltaX.FieldDefinition = CreateLinksFormModel.CreateLinksEditorModel.FieldDefinitionNamed("IsUsingMeshDeltaX") as IBindingFieldDefinition;
      fdcDistBetweenMeshLinks.FieldDefinition = CreateLinksFormModel.CreateLinksEditorModel.FieldDefinitionNamed("DistBetweenMeshLinks") as IBindingFieldDefinition;

      fdcManningsN.FieldDefinition = CreateLinksFormModel.CreateLinksEditorModel.FieldDefinitionNamed("ManningsN") as IBindingFieldDefinition;
      fdcRectWidth.FieldDefinition = CreateLinksFormModel.CreateLinksEditorModel.FieldDefinitionNamed("RectWidth") as IBindingFieldDefinition;
      fdcRectLength.FieldDefinition = CreateLinksFormModel.CreateLinksEditorModel.FieldDefinitionNamed("RectLength") as IBindingFieldDefinition;

      fdcWeirCoeff.FieldDefinition = CreateLinksFormModel.CreateLinksEditorModel.FieldDefinitionNamed("WeirCoeff") as IBindingFieldDefinition;
      fdcWeirWidth.FieldDefinition = CreateLinksFormModel.CreateLinksEditorModel.FieldDefinitionNamed("WeirWidth") as IBindingFieldDefinition;

      fdcOrificeCoeff.FieldDefinition = CreateLinksFormModel.CreateLinksEditorModel.FieldDefinitionNamed("OrificeCoeff") as IBindingFieldDefinition;
      fdcOrificeWidth.FieldDefinition = CreateLinksFormModel.CreateLinksEditorModel.FieldDefinitionNamed("OrificeWidth") as IBindingFieldDefinition;
    }

    /// <summary>
    /// The generate button is wired to buttonOK_Click rather than to buttonGenerateMesh_Click, so
    /// the spacing check runs before generation.
    /// </summary>
    protected override void InitializeEvents()
    {
      CreateLinksFormModel.CreateLinksEditorModel.FormatChanged += CreateLinksEditorModel_FormatChanged;
      buttonGenerateMesh.Click += buttonOK_Click;
      buttonCancel.Click += buttonCancel_Click;
    }

    /// <summary>
    /// Captions are looked up by control Name, so renaming a control in the designer changes its
    /// text key.
    /// </summary>
    protected override void InitializeText()
    {
      Text = TextManager.Current["Create1D2DLinksFormTitle"];
      buttonGenerateMesh.Text = TextManager.Current[buttonGenerateMesh.Name];
      buttonCancel.Text = TextManager.Current[buttonCancel.Name];
      buttonHelp.Text = TextManager.Current[buttonHelp.Name];

      groupBox1DElements.Text = TextManager.Current[groupBox1DElements.Name];
      groupBoxWeir.Text = TextManager.Current[groupBoxWeir.Name];
      groupBoxOrifice.Text = TextManager.Current[groupBoxOrifice.Name];
      groupBoxRect.Text = TextManager.Current[groupBoxRect.Name];
      groupBoxLinkageTo2D.Text = TextManager.Current[groupBoxLinkageTo2D.Name];
    }

    /// <summary>
    /// Must mirror every subscription made in InitializeEvents and InitializeBindings, or the model
    /// and field definitions keep referencing this form after it closes.
    /// </summary>
    protected override void DisposeEvents()
    {
      base.DisposeEvents();
      CreateLinksFormModel.CreateLinksEditorModel.FormatChanged -= CreateLinksEditorModel_FormatChanged;
      ((FieldDefinition)fdcStartNode.FieldDefinition).ValueSet -= NodeID_ValueSet;
      ((FieldDefinition)fdcStopNode.FieldDefinition).ValueSet -= NodeID_ValueSet;
      buttonGenerateMesh.Click -= buttonOK_Click;
      buttonCancel.Click -= buttonCancel_Click;
    }

    /// <summary>
    /// Re-reads each listed control from the model; it is reached from FormatChanged, from node
    /// ValueSet, and from RefreshControls.
    /// </summary>
    protected override void RefreshBoundControls(object aoSender, EventArgs aea)
    {
      fdcStartNode.RefreshControls();
      fdcLinkConnectionType.RefreshControls();
      fdcIsUsingMeshDeltaX.RefreshControls();
      fdcDistBetweenMeshLinks.RefreshControls();

      fdcManningsN.RefreshControls();
      fdcRectWidth.RefreshControls();
      fdcRectLength.RefreshControls();

      fdcWeirCoeff.RefreshControls();
      fdcWeirWidth.RefreshControls();

      fdcOrificeCoeff.RefreshControls();
      fdcOrificeWidth.RefreshControls();
    }

    ISinglePick SinglePick
    {
      get { return m_singlePick; }
    }
    #endregion

    #region Private Members

    /// <summary>
    /// Typed view of the model given to the constructor.
    /// </summary>
    Create1D2DLinksFormModel CreateLinksFormModel
    {
      get {return (Create1D2DLinksFormModel)FormModel;}
    }

    void HandleSelectUpstreamNode()
    {
      DoSelection("UpstreamNodeID");
    }

    void HandleSelectDownstreamNode()
    {
      DoSelection("DownstreamNodeID");
    }
    /// <summary>
    /// The field name both selects what the pick fills in and builds the text keys, so
    /// "UpstreamNodeID" looks up "InterpolationTool_SelectUpstreamNodeID" and
    /// "InterpolationTool_UpstreamNodeID".
    /// </summary>
    void DoSelection(string fieldName)
    {
      FormLibrary.EnableOwnerWindow(CreateLinksFormModel.ParentFormUIModel.OwnerWindow);         

      // A new pick is made on each call, so SinglePick refers to this selection only.
      m_singlePick = CreateLinksFormModel.NewSinglePick(fieldName);

      FormLibrary.EnableOwnerWindow(CreateLinksFormModel.ParentFormUIModel.OwnerWindow);

      SelectFromDrawingAssistanceForm selectForm = new SelectFromDrawingAssistanceForm(SinglePick, CreateLinksFormModel.FeatureManager, TextManager.Current["InterpolationTool_Select" + fieldName], TextManager.Current["InterpolationTool_" + fieldName]);


      selectForm.UseFind(new HmIDCollection(new int[] { 1, 9 }));
      FormLibrary.Show(selectForm, CreateLinksFormModel.ParentFormUIModel.OwnerWindow);

      // Subscribing before DoSinglePick runs means a selection that ends during that call still
      // reaches the handler.
      SinglePick.SelectionEnded += SinglePick_SelectionEnded;

      // The dialog is hidden while the user picks on the drawing; SinglePick_SelectionEnded shows
      // it again.
      this.Hide();
      CreateLinksFormModel.DoSinglePick(SinglePick);
    }

    /// <summary>
    /// Unsubscribes first so that repeated picks do not stack handlers on an old pick. The owner
    /// window is disabled again because the dialog returns to the front.
    /// </summary>
    void SinglePick_SelectionEnded(object sender, SelectionEndedEventArgs e)
    {
      SinglePick.SelectionEnded -= SinglePick_SelectionEnded;

      CreateLinksFormModel.SelectionEnded();
      FormLibrary.DisableOwnerWindow(CreateLinksFormModel.ParentFormUIModel.OwnerWindow);
      // FindForm walks up from this control to the first Form, which is this dialog itself.
      Form form = FindForm();
      form.Show();
    }

    private void CreateLinksEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
    {
      RefreshBoundControls(aobject, afea);
    }

    /// <summary>
    /// DialogResult is set to OK first so that a passing check keeps OK; a failed check resets it
    /// to None, which keeps the dialog open. For example, a spacing of 0.5 shows the warning and
    /// skips generation, while 1.0 passes.
    /// </summary>
    private void buttonOK_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.OK;

      //validate the mesh gen options...
      bool shouldReturnFromForm = false;
      string errMsg = String.Empty;
      MeshGenerationOptions meshGenOpts = CreateLinksFormModel.CreateLinksEditorModel.MeshGenOptions;
      //build the warning message... is empty if all okay
      if (meshGenOpts.DistBetweenLinks < 1.0)
        errMsg = TextManager.Current["MeshGenerationOptions.DistBetweenLinksInvalid"];

      if (!String.IsNullOrEmpty(errMsg))
      {
        MessageBoxLibrary.ShowWarning(this, errMsg, CreateLinksFormModel.ApplicationDescription.Label);
        this.DialogResult = DialogResult.None;
        shouldReturnFromForm = true;
      }

      if (!shouldReturnFromForm)
        buttonGenerateMesh_Click(sender, e);
    }

    /// <summary>
    /// Sets Cancel before closing so the caller can tell this from a completed generation.
    /// </summary>
    private void buttonCancel_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
      Close();
    }

    /// <summary>
    /// Any change to either node ID refreshes all the bound controls.
    /// </summary>
    private void NodeID_ValueSet(object sender, EventArgs e)
    {
      RefreshBoundControls(this, EventArgs.Empty);
    }

    #endregion

    #region  Generate Mesh
    /// <summary>
    /// Validate returns null when the options are acceptable; any other string is shown as a
    /// warning, and DialogResult None keeps the dialog open.
    /// </summary>
    private void buttonGenerateMesh_Click(object sender, EventArgs e)
    {
      string warningMessage = CreateLinksFormModel.Validate();

      if (warningMessage == null)
      {
        IProgressIndicator progressIndicator = new ProgressIndicatorForm(false, this);
        // The result is cast to StatusManager. A null result, or one that is not a StatusManager,
        // closes the dialog without showing a status report.
        StatusManager statusManager = CreateLinksFormModel.Interpolate(progressIndicator) as StatusManager;
        if (statusManager != null)
        {
          StatusManagerForm meshStatusManagerForm = new StatusManagerForm(statusManager, HtmlHelp);
          FormLibrary.ShowDialog(meshStatusManagerForm, this, true);

          // The dialog closes only when the report holds no error messages; otherwise it stays
          // open for the user to edit the options and try again.
          if (!statusManager.MessageManager.HasErrorMessages)
          {
            Close();
          }
          else
          {
            this.DialogResult = DialogResult.None;
            FormLibrary.EnableOwnerWindow(this);
          }
        }
        else
        { 
          Close();
        }
      }
      else
      {
        this.DialogResult = DialogResult.None;
        base.ShowWarning(warningMessage);
      }
    }
    #endregion

    #region Visual Controls
    /// <summary>
    /// Disposes the designer component container, if there is one, before the base form releases
    /// its own resources.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
        components.Dispose();
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Create1D2DLinksEditorForm));
        this.groupBox1DElements = new System.Windows.Forms.GroupBox();
        this.fdcStopNode = new FieldDefinitionControl();
        this.fdcStartNode = new FieldDefinitionControl();
        this.groupBoxLinkageTo2D = new System.Windows.Forms.GroupBox();
        this.fdcIsUsingMeshDeltaX = new FieldDefinitionControl();
        this.fdcDistBetweenMeshLinks = new FieldDefinitionControl();
        this.fdcLinkConnectionType = new FieldDefinitionControl();
        this.buttonGenerateMesh = new System.Windows.Forms.Button();
        this.buttonCancel = new System.Windows.Forms.Button();
        this.buttonHelp = new System.Windows.Forms.Button();
        this.groupBoxRect = new System.Windows.Forms.GroupBox();
        this.fdcManningsN = new FieldDefinitionControl();
        this.fdcRectWidth = new FieldDefinitionControl();
        this.fdcRectLength = new FieldDefinitionControl();
        this.groupBoxWeir = new System.Windows.Forms.GroupBox();
        this.fdcWeirCoeff = new FieldDefinitionControl();
        this.fdcWeirWidth = new FieldDefinitionControl();
        this.groupBoxOrifice = new System.Windows.Forms.GroupBox();
        this.fdcOrificeCoeff = new FieldDefinitionControl();
        this.fdcOrificeWidth = new FieldDefinitionControl();
        this.groupBox1DElements.SuspendLayout();
        this.groupBoxLinkageTo2D.SuspendLayout();
        this.groupBoxRect.SuspendLayout();
        this.groupBoxWeir.SuspendLayout();
        this.groupBoxOrifice.SuspendLayout();
        this.SuspendLayout();
        // 
        // groupBox1DElements
        // 
        this.groupBox1DElements.Controls.Add(this.fdcStopNode);
        this.groupBox1DElements.Controls.Add(this.fdcStartNode);
        resources.ApplyResources(this.groupBox1DElements, "groupBox1DElements");
        this.groupBox1DElements.Name = "groupBox1DElements";
        this.groupBox1DElements.TabStop = false;
        // 
        // fdcStopNode
        // 
        this.fdcStopNode.ControlWidthPercent = 40;
        this.fdcStopNode.FieldDefinition = null;
        this.fdcStopNode.FieldDefinitionName = null;
        this.fdcStopNode.InputBackColor = System.Drawing.Color.Empty;
        this.fdcStopNode.LabelWidthPercent = 60;
        resources.ApplyResources(this.fdcStopNode, "fdcStopNode");
        this.fdcStopNode.Name = "fdcStopNode";
        this.fdcStopNode.ReadOnlyDelegate = null;
        this.fdcStopNode.StandardCheckBox = false;
        this.fdcStopNode.SupportsTooltips = false;
        this.fdcStopNode.TooltipAutoPopDelay = 0;
        this.fdcStopNode.UnitWidth = 24;
        this.fdcStopNode.UseDropdownButton = false;
        this.fdcStopNode.UseExtraEditButton2 = false;
        // 
        // fdcStartNode
        // 
        this.fdcStartNode.ControlWidthPercent = 40;
        this.fdcStartNode.FieldDefinition = null;
        this.fdcStartNode.FieldDefinitionName = null;
        this.fdcStartNode.InputBackColor = System.Drawing.Color.Empty;
        this.fdcStartNode.LabelWidthPercent = 60;
        resources.ApplyResources(this.fdcStartNode, "fdcStartNode");
        this.fdcStartNode.Name = "fdcStartNode";
        this.fdcStartNode.ReadOnlyDelegate = null;
        this.fdcStartNode.StandardCheckBox = false;
        this.fdcStartNode.SupportsTooltips = false;
        this.fdcStartNode.TooltipAutoPopDelay = 0;
        this.fdcStartNode.UnitWidth = 24;
        this.fdcStartNode.UseDropdownButton = false;
        this.fdcStartNode.UseExtraEditButton2 = false;
        // 
        // groupBoxLinkageTo2D
        // 
        this.groupBoxLinkageTo2D.Controls.Add(this.fdcIsUsingMeshDeltaX);
        this.groupBoxLinkageTo2D.Controls.Add(this.fdcDistBetweenMeshLinks);
        this.groupBoxLinkageTo2D.Controls.Add(this.fdcLinkConnectionType);
        resources.ApplyResources(this.groupBoxLinkageTo2D, "groupBoxLinkageTo2D");
        this.groupBoxLinkageTo2D.Name = "groupBoxLinkageTo2D";
        this.groupBoxLinkageTo2D.TabStop = false;
        // 
        // fdcIsUsingMeshDeltaX
        // 
        this.fdcIsUsingMeshDeltaX.ControlWidthPercent = 55;
        this.fdcIsUsingMeshDeltaX.FieldDefinition = null;
        this.fdcIsUsingMeshDeltaX.FieldDefinitionName = null;
        this.fdcIsUsingMeshDeltaX.InputBackColor = System.Drawing.Color.Empty;
        this.fdcIsUsingMeshDeltaX.LabelWidthPercent = 45;
        resources.ApplyResources(this.fdcIsUsingMeshDeltaX, "fdcIsUsingMeshDeltaX");
        this.fdcIsUsingMeshDeltaX.ManualSizing = true;
        this.fdcIsUsingMeshDeltaX.Name = "fdcIsUsingMeshDeltaX";
        this.fdcIsUsingMeshDeltaX.ReadOnlyDelegate = null;
        this.fdcIsUsingMeshDeltaX.SupportsTooltips = false;
        this.fdcIsUsingMeshDeltaX.TooltipAutoPopDelay = 0;
        this.fdcIsUsingMeshDeltaX.UnitWidth = 24;
        this.fdcIsUsingMeshDeltaX.UseDropdownButton = false;
        this.fdcIsUsingMeshDeltaX.UseExtraEditButton2 = false;
        // 
        // fdcDistBetweenMeshLinks
        // 
        this.fdcDistBetweenMeshLinks.ControlWidthPercent = 40;
        this.fdcDistBetweenMeshLinks.FieldDefinition = null;
        this.fdcDistBetweenMeshLinks.FieldDefinitionName = null;
        this.fdcDistBetweenMeshLinks.InputBackColor = System.Drawing.Color.Empty;
        this.fdcDistBetweenMeshLinks.LabelWidthPercent = 60;
        resources.ApplyResources(this.fdcDistBetweenMeshLinks, "fdcDistBetweenMeshLinks");
        this.fdcDistBetweenMeshLinks.ManualSizing = true;
        this.fdcDistBetweenMeshLinks.Name = "fdcDistBetweenMeshLinks";
        this.fdcDistBetweenMeshLinks.ReadOnlyDelegate = null;
        this.fdcDistBetweenMeshLinks.SupportsTooltips = false;
        this.fdcDistBetweenMeshLinks.TooltipAutoPopDelay = 0;
        this.fdcDistBetweenMeshLinks.UnitWidth = 24;
        this.fdcDistBetweenMeshLinks.UseDropdownButton = false;
        this.fdcDistBetweenMeshLinks.UseExtraEditButton2 = false;
        // 
        // fdcLinkConnectionType
        // 
        this.fdcLinkConnectionType.ControlWidthPercent = 55;
        this.fdcLinkConnectionType.FieldDefinition = null;
        this.fdcLinkConnectionType.FieldDefinitionName = null;
        this.fdcLinkConnectionType.InputBackColor = System.Drawing.Color.Empty;
        this.fdcLinkConnectionType.LabelWidthPercent = 45;
        resources.ApplyResources(this.fdcLinkConnectionType, "fdcLinkConnectionType");
        this.fdcLinkConnectionType.ManualSizing = true;
        this.fdcLinkConnectionType.Name = "fdcLinkConnectionType";
        this.fdcLinkConnectionType.ReadOnlyDelegate = null;
        this.fdcLinkConnectionType.SupportsTooltips = false;
        this.fdcLinkConnectionType.TooltipAutoPopDelay = 0;
        this.fdcLinkConnectionType.UnitWidth = 24;
        this.fdcLinkConnectionType.UseDropdownButton = false;
        this.fdcLinkConnectionType.UseExtraEditButton2 = false;
        // 
        // buttonGenerateMesh
        // 
        resources.ApplyResources(this.buttonGenerateMesh, "buttonGenerateMesh");
        this.buttonGenerateMesh.Name = "buttonGenerateMesh";
        // 
        // buttonCancel
        // 
        resources.ApplyResources(this.buttonCancel, "buttonCancel");
        this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.buttonCancel.Name = "buttonCancel";
        // 
        // buttonHelp
        // 
        resources.ApplyResources(this.buttonHelp, "buttonHelp");
        this.buttonHelp.Name = "buttonHelp";
        // 
        // groupBoxRect
        // 
        this.groupBoxRect.Controls.Add(this.fdcManningsN);
        this.groupBoxRect.Controls.Add(this.fdcRectWidth);
        this.groupBoxRect.Controls.Add(this.fdcRectLength);
        resources.ApplyResources(this.groupBoxRect, "groupBoxRect");
        this.groupBoxRect.Name = "groupBoxRect";
        this.groupBoxRect.TabStop = false;
        // 
        // fdcManningsN
        // 
        this.fdcManningsN.ControlWidthPercent = 55;
        this.fdcManningsN.FieldDefinition = null;
        this.fdcManningsN.FieldDefinitionName = null;
        this.fdcManningsN.InputBackColor = System.Drawing.Color.Empty;
        this.fdcManningsN.LabelWidthPercent = 45;
        resources.ApplyResources(this.fdcManningsN, "fdcManningsN");
        this.fdcManningsN.ManualSizing = true;
        this.fdcManningsN.Name = "fdcManningsN";
        this.fdcManningsN.ReadOnlyDelegate = null;
        this.fdcManningsN.SupportsTooltips = false;
        this.fdcManningsN.TooltipAutoPopDelay = 0;
        this.fdcManningsN.UnitWidth = 48;
        this.fdcManningsN.UseDropdownButton = false;
        this.fdcManningsN.UseExtraEditButton2 = false;
        // 
        // fdcRectWidth
        // 
        this.fdcRectWidth.ControlWidthPercent = 55;
        this.fdcRectWidth.FieldDefinition = null;
        this.fdcRectWidth.FieldDefinitionName = null;
        this.fdcRectWidth.InputBackColor = System.Drawing.Color.Empty;
        this.fdcRectWidth.LabelWidthPercent = 45;
        resources.ApplyResources(this.fdcRectWidth, "fdcRectWidth");
        this.fdcRectWidth.ManualSizing = true;
        this.fdcRectWidth.Name = "fdcRectWidth";
        this.fdcRectWidth.ReadOnlyDelegate = null;
        this.fdcRectWidth.SupportsTooltips = false;
        this.fdcRectWidth.TooltipAutoPopDelay = 0;
        this.fdcRectWidth.UnitWidth = 48;
        this.fdcRectWidth.UseDropdownButton = false;
        this.fdcRectWidth.UseExtraEditButton2 = false;
        // 
        // fdcRectLength
        // 
        this.fdcRectLength.ControlWidthPercent = 55;
        this.fdcRectLength.FieldDefinition = null;
        this.fdcRectLength.FieldDefinitionName = null;
        this.fdcRectLength.InputBackColor = System.Drawing.Color.Empty;
        this.fdcRectLength.LabelWidthPercent = 45;
        resources.ApplyResources(this.fdcRectLength, "fdcRectLength");
        this.fdcRectLength.ManualSizing = true;
        this.fdcRectLength.Name = "fdcRectLength";
        this.fdcRectLength.ReadOnlyDelegate = null;
        this.fdcRectLength.SupportsTooltips = false;
        this.fdcRectLength.TooltipAutoPopDelay = 0;
        this.fdcRectLength.UnitWidth = 48;
        this.fdcRectLength.UseDropdownButton = false;
        this.fdcRectLength.UseExtraEditButton2 = false;
        // 
        // groupBoxWeir
        // 
        this.groupBoxWeir.Controls.Add(this.fdcWeirCoeff);
        this.groupBoxWeir.Controls.Add(this.fdcWeirWidth);
        resources.ApplyResources(this.groupBoxWeir, "groupBoxWeir");
        this.groupBoxWeir.Name = "groupBoxWeir";
        this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxWeir, ((bool)(resources.GetObject("groupBoxWeir.ShowHelp"))));
        this.groupBoxWeir.TabStop = false;
        // 
        // fdcWeirCoeff
        // 
        this.fdcWeirCoeff.ControlWidthPercent = 55;
        this.fdcWeirCoeff.FieldDefinition = null;
        this.fdcWeirCoeff.FieldDefinitionName = null;
        this.fdcWeirCoeff.InputBackColor = System.Drawing.Color.Empty;
        this.fdcWeirCoeff.LabelWidthPercent = 45;
        resources.ApplyResources(this.fdcWeirCoeff, "fdcWeirCoeff");
        this.fdcWeirCoeff.ManualSizing = true;
        this.fdcWeirCoeff.Name = "fdcWeirCoeff";
        this.fdcWeirCoeff.ReadOnlyDelegate = null;
        this.helpProviderSyrofenForm.SetShowHelp(this.fdcWeirCoeff, ((bool)(resources.GetObject("fdcWeirCoeff.ShowHelp"))));
        this.fdcWeirCoeff.SupportsTooltips = false;
        this.fdcWeirCoeff.TooltipAutoPopDelay = 0;
        this.fdcWeirCoeff.UnitWidth = 48;
        this.fdcWeirCoeff.UseDropdownButton = false;
        this.fdcWeirCoeff.UseExtraEditButton2 = false;
        // 
        // fdcWeirWidth
        // 
        this.fdcWeirWidth.ControlWidthPercent = 55;
        this.fdcWeirWidth.FieldDefinition = null;
        this.fdcWeirWidth.FieldDefinitionName = null;
        this.fdcWeirWidth.InputBackColor = System.Drawing.Color.Empty;
        this.fdcWeirWidth.LabelWidthPercent = 45;
        resources.ApplyResources(this.fdcWeirWidth, "fdcWeirWidth");
        this.fdcWeirWidth.ManualSizing = true;
        this.fdcWeirWidth.Name = "fdcWeirWidth";
        this.fdcWeirWidth.ReadOnlyDelegate = null;
        this.helpProviderSyrofenForm.SetShowHelp(this.fdcWeirWidth, ((bool)(resources.GetObject("fdcWeirWidth.ShowHelp"))));
        this.fdcWeirWidth.SupportsTooltips = false;
        this.fdcWeirWidth.TooltipAutoPopDelay = 0;
        this.fdcWeirWidth.UnitWidth = 48;
        this.fdcWeirWidth.UseDropdownButton = false;
        this.fdcWeirWidth.UseExtraEditButton2 = false;
        // 
        // groupBoxOrifice
        // 
        this.groupBoxOrifice.Controls.Add(this.fdcOrificeCoeff);
        this.groupBoxOrifice.Controls.Add(this.fdcOrificeWidth);
        resources.ApplyResources(this.groupBoxOrifice, "groupBoxOrifice");
        this.groupBoxOrifice.Name = "groupBoxOrifice";
        this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxOrifice, ((bool)(resources.GetObject("groupBoxOrifice.ShowHelp"))));
        this.groupBoxOrifice.TabStop = false;
        // 
        // fdcOrificeCoeff
        // 
        this.fdcOrificeCoeff.ControlWidthPercent = 55;
        this.fdcOrificeCoeff.FieldDefinition = null;
        this.fdcOrificeCoeff.FieldDefinitionName = null;
        this.fdcOrificeCoeff.InputBackColor = System.Drawing.Color.Empty;
        this.fdcOrificeCoeff.LabelWidthPercent = 45;
        resources.ApplyResources(this.fdcOrificeCoeff, "fdcOrificeCoeff");
        this.fdcOrificeCoeff.ManualSizing = true;
        this.fdcOrificeCoeff.Name = "fdcOrificeCoeff";
        this.fdcOrificeCoeff.ReadOnlyDelegate = null;
        this.helpProviderSyrofenForm.SetShowHelp(this.fdcOrificeCoeff, ((bool)(resources.GetObject("fdcOrificeCoeff.ShowHelp"))));
        this.fdcOrificeCoeff.SupportsTooltips = false;
        this.fdcOrificeCoeff.TooltipAutoPopDelay = 0;
        this.fdcOrificeCoeff.UnitWidth = 48;
        this.fdcOrificeCoeff.UseDropdownButton = false;
        this.fdcOrificeCoeff.UseExtraEditButton2 = false;
        // 
        // fdcOrificeWidth
        // 
        this.fdcOrificeWidth.ControlWidthPercent = 55;
        this.fdcOrificeWidth.FieldDefinition = null;
        this.fdcOrificeWidth.FieldDefinitionName = null;
        this.fdcOrificeWidth.InputBackColor = System.Drawing.Color.Empty;
        this.fdcOrificeWidth.LabelWidthPercent = 45;
        resources.ApplyResources(this.fdcOrificeWidth, "fdcOrificeWidth");
        this.fdcOrificeWidth.ManualSizing = true;
        this.fdcOrificeWidth.Name = "fdcOrificeWidth";
        this.fdcOrificeWidth.ReadOnlyDelegate = null;
        this.helpProviderSyrofenForm.SetShowHelp(this.fdcOrificeWidth, ((bool)(resources.GetObject("fdcOrificeWidth.ShowHelp"))));
        this.fdcOrificeWidth.SupportsTooltips = false;
        this.fdcOrificeWidth.TooltipAutoPopDelay = 0;
        this.fdcOrificeWidth.UnitWidth = 48;
        this.fdcOrificeWidth.UseDropdownButton = false;
        this.fdcOrificeWidth.UseExtraEditButton2 = false;
        // 
        // Create1D2DLinksEditorForm
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.groupBoxOrifice);
        this.Controls.Add(this.groupBoxWeir);
        this.Controls.Add(this.groupBoxRect);
        this.Controls.Add(this.groupBox1DElements);
        this.Controls.Add(this.groupBoxLinkageTo2D);
        this.Controls.Add(this.buttonGenerateMesh);
        this.Controls.Add(this.buttonCancel);
        this.Controls.Add(this.buttonHelp);
        this.Name = "Create1D2DLinksEditorForm";
        this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
        this.groupBox1DElements.ResumeLayout(false);
        this.groupBoxLinkageTo2D.ResumeLayout(false);
        this.groupBoxRect.ResumeLayout(false);
        this.groupBoxWeir.ResumeLayout(false);
        this.groupBoxOrifice.ResumeLayout(false);
        this.ResumeLayout(false);

    }
    #endregion
    
    IContainer components;
    /// <summary>
    /// Designer-created controls; their field definitions start as null and are set in
    /// InitializeBindings.
    /// </summary>
    GroupBox groupBox1DElements;
    FieldDefinitionControl fdcStopNode;
    FieldDefinitionControl fdcStartNode;
    GroupBox groupBoxLinkageTo2D;
    FieldDefinitionControl fdcIsUsingMeshDeltaX;
    FieldDefinitionControl fdcDistBetweenMeshLinks;
    FieldDefinitionControl fdcLinkConnectionType;
    Button buttonGenerateMesh;
    Button buttonCancel;
    Button buttonHelp;
    GroupBox groupBoxRect;
    FieldDefinitionControl fdcRectWidth;
    FieldDefinitionControl fdcRectLength;
    FieldDefinitionControl fdcManningsN;
    GroupBox groupBoxWeir;
    FieldDefinitionControl fdcWeirCoeff;
    FieldDefinitionControl fdcWeirWidth;
    GroupBox groupBoxOrifice;
    FieldDefinitionControl fdcOrificeCoeff;
    FieldDefinitionControl fdcOrificeWidth;
    #endregion
  }
}
