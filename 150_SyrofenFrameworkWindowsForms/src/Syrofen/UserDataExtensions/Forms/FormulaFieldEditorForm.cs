/*
 * Runs a modal dialog for editing a formula against a FormulaFieldEditorFormModel: the fields
 * list, the functions list and the operator buttons insert text at the caret of textBoxExpression,
 * and the toolbar copies, pastes or validates that text. The constructor calls Begin on the model.
 * OK writes the text back to the model, validates it and calls Ok, while Cancel calls Cancel.
 * SyrofenForm_Closing then calls End, unless OK found the formula invalid; in that case it cancels
 * the close and the dialog stays open. Every model access goes through the cast property, so the
 * form only works with that model type.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Library;
using Syrofen.Framework.Library.Application;
using Syrofen.Framework.Logging;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Extensions;
using Syrofen.Framework.Support.Identifiers;
using Syrofen.Framework.Support.Information;
using Syrofen.Framework.Support.ProjectWiseWorkspaceSupport;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Domain;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.MapSourceTab;
using Syrofen.Framework.Windows.Forms.Wizards;
using Syrofen.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.UserDataExtensions.Forms
{
  public class FormulaFieldEditorForm : SyrofenForm
  {
    #region Windows Form Designer generated code
    private System.ComponentModel.IContainer components;
    private Syrofen.Framework.Windows.Forms.Forms.Components.QuickAttributeSelectionUserControl quickAttributeSelection;
    private Syrofen.Framework.Windows.Forms.Components.ListViewControlEx listViewControlFunctions;
    private Syrofen.Framework.Windows.Forms.Components.ListViewControlEx listViewControlFields;
    private System.Windows.Forms.Button buttonPower;
    private System.Windows.Forms.Button buttonBrackets;
    private System.Windows.Forms.Button buttonMultiply;
    private System.Windows.Forms.Button buttonDivide;
    private System.Windows.Forms.Button buttonMinus;
    private System.Windows.Forms.Button buttonPlus;
    private System.Windows.Forms.Label labelFunctions;
    private System.Windows.Forms.Label labelFields;
    private System.Windows.Forms.TextBox textBoxExpression;
    private System.Windows.Forms.Button buttonHelp;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.ToolStrip toolStripFormula;
    private System.Windows.Forms.ToolStripButton toolStripButtonCopy;
    private System.Windows.Forms.ToolStripButton toolStripButtonPaste;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripButton toolStripButtonValidate;
    private System.Windows.Forms.Label labelUnitsDescription;
    private System.Windows.Forms.Button buttonIIf;
    private System.Windows.Forms.ToolTip toolTip;

    public FormulaFieldEditorForm(SyrofenFormModel formModel)
      : base(formModel)
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
      // The model is begun once per form. SyrofenForm_Closing ends it unless the close is aborted.
      formModel.Begin();
    }

    #region Initialization

    protected override void InitializeBindings()
    {
      InitializeHelpEx(buttonHelp, "70002");
      //init fields (variables)
      listViewControlFields.ListViewModel = FormulaFieldEditorFormModel.VariableListViewEditorModel;
      listViewControlFields.BindToListViewModel();

      //init functions
      listViewControlFunctions.ListViewModel = FormulaFieldEditorFormModel.MathFunctionListViewEditorModel;
      listViewControlFunctions.BindToListViewModel();
      listViewControlFunctions.ListView.ShowItemToolTips = true;

      //set field selector
      if (FormulaFieldEditorFormModel.SupportsFieldSelection)
      {
        // The quick selection control is loaded only when field selection is supported;
        // InitializeVisually hides it otherwise.
        quickAttributeSelection.LoadUserControl(FormulaFieldEditorFormModel.NewQuickAttributeSelectionUserControlModel());
      }

      SetFunctionTooltips();

      //load the formula
      textBoxExpression.Text = FormulaFieldEditorFormModel.Formula;
    }

    protected override void InitializeEvents()
    {
    }

    protected override void DisposeEvents()
    {
    }

    protected override void InitializeText()
    {
      Text = FormModel.Label;
      // The fields label takes its text key from the model, while every other control is looked up
      // by its Name, so renaming a control in the designer changes its text key.
      labelFields.Text = TextManager.Current[FormulaFieldEditorFormModel.VariableListLabelKey];
      labelFunctions.Text = TextManager.Current[labelFunctions.Name];
      labelUnitsDescription.Text = TextManager.Current[labelUnitsDescription.Name];

      buttonOK.Text = TextManager.Current[buttonOK.Name];
      buttonCancel.Text = TextManager.Current[buttonCancel.Name];
      buttonHelp.Text = TextManager.Current[buttonHelp.Name];
      toolStripButtonCopy.ToolTipText = TextManager.Current[toolStripButtonCopy.Name];
      toolStripButtonPaste.ToolTipText = TextManager.Current[toolStripButtonPaste.Name];
      toolStripButtonValidate.ToolTipText = TextManager.Current[toolStripButtonValidate.Name];

      // Replaces the tooltip and caption that InitializeComponent set for the iif button with
      // localized text.
      this.toolTip.SetToolTip(this.buttonIIf, TextManager.Current["IifTooltip"]);
      this.buttonIIf.Text = TextManager.Current[this.buttonIIf.Name];
    }

    protected override void InitializeVisually()
    {
      ImageList iconImageList = new ImageList();
      iconImageList.Images.Add(GraphicResourceManager.Current["copy"]);
      iconImageList.Images.Add(GraphicResourceManager.Current["paste"]);
      iconImageList.Images.Add(GraphicResourceManager.Current["validate"]);
      iconImageList.Images.Add(GraphicResourceManager.Current["checkall"]);
      iconImageList.Images.Add(GraphicResourceManager.Current["uncheckall"]);
      toolStripFormula.ImageList = iconImageList;

      // The indexes follow the order of the Add calls above, so reordering those calls moves the
      // icons.
      toolStripButtonCopy.ImageIndex = 0;
      toolStripButtonPaste.ImageIndex = 1;
      toolStripButtonValidate.ImageIndex = 2;

      //set visibility acccording to FormulaFieldEditorFormModel maps
      this.quickAttributeSelection.Visible = FormulaFieldEditorFormModel.SupportsFieldSelection;
      this.labelUnitsDescription.Visible = FormulaFieldEditorFormModel.SupportsUnitSelection;
    }

    private void SetFunctionTooltips()
    {
      // Item N gets the description at index N, so this relies on the function model listing its
      // descriptions in the same order as the rows it binds.
      for (int itemIndex = 0; itemIndex < listViewControlFunctions.ListView.Items.Count; ++itemIndex)
      {
        ListViewItem item = listViewControlFunctions.ListView.Items[itemIndex];
        item.ToolTipText = FormulaFieldEditorFormModel.FunctionDescriptionAt(itemIndex);
      }
    }    
    
    private void CopyToClipboard()
    {
      try
      {
        // Passing false means the text is not kept on the clipboard after the application exits;
        // any failure is only traced and no message is shown.
        Clipboard.SetDataObject(textBoxExpression.Text, false);
      }
      catch (Exception e)
      {
        TraceLibrary.WriteLine(HmTraceLevel.Exceptioninfo, this, "CopyToClipboard", "Message failed to copy.\n" + e.ToString());
      }
    }

    private void PasteFromClipboard()
    {
      try
      {
        int cursorSelectionStart = textBoxExpression.SelectionStart;
        // If the clipboard holds no string, GetData gives null and Insert throws; the catch traces
        // it and the text stays as it was.
        string pastedString = (string)Clipboard.GetDataObject().GetData(DataFormats.StringFormat);
        // The text is inserted at the caret without replacing a selection, and the caret ends up
        // after the inserted text; for example, "a+b" with the caret at 2 and "x" pasted gives
        // "a+xb" with the caret at 3.
        textBoxExpression.Text = textBoxExpression.Text.Insert(cursorSelectionStart, pastedString);
        cursorSelectionStart += pastedString.Length;
        textBoxExpression.SelectionStart = cursorSelectionStart;
        textBoxExpression.SelectionLength = 0;
      }
      catch (Exception e)
      {
        TraceLibrary.WriteLine(HmTraceLevel.Exceptioninfo, this, "PasteFromClipboard", "Message failed to paste.\n" + e.ToString());
      }
    }

    private void ValidateFormula(bool showMessage)
    {
      // The return value is ignored here; only buttonOK_Click acts on it.
      FormulaFieldEditorFormModel.Validate(textBoxExpression.Text, showMessage);
    }

    #endregion

    /// <summary>
    /// The as-cast gives null for any other model type, and every member that uses this property
    /// would then throw.
    /// </summary>
    private FormulaFieldEditorFormModel FormulaFieldEditorFormModel => FormModel as FormulaFieldEditorFormModel;

    /// <summary>
    /// This is left empty, so the calls from the position and quick selection handlers currently do
    /// nothing.
    /// </summary>
    protected override void RefreshBoundControls(object aoSender, EventArgs aea)
    {
    }

    private void toolStripFormula_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
      // The command comes from the Tag strings set in InitializeComponent; an item with no
      // matching Tag, such as the separator, falls through the switch and does nothing.
      string toolStripButtonCommand = (string)((e.ClickedItem)).Tag;
      switch (toolStripButtonCommand)
      {
        case "Copy":
          CopyToClipboard();
          break;
        case "Paste":
          PasteFromClipboard();
          break;
        case "Validate":
          ValidateFormula(true);
          break;
      }
    }

    private void listViewControlFields_PositionChanged(object aobject, Syrofen.Framework.Adapting.PositionEventArgs apea)
    {
      RefreshBoundControls(this, apea);
    }

    private void listViewControlFields_MenuRequested(object aobject, Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuEventArgs e)
    {
      // The menu is cleared every time, so the display unit entry is the only item it can show,
      // and only when a row is selected.
      e.ContextMenuStrip.Items.Clear();

      //add a menu to change Display Unit
      if(FormulaFieldEditorFormModel.VariableListViewEditorModel.Position > -1)
      {
        IFormulaVariable formVar = FormulaFieldEditorFormModel.VariableListViewEditorModel.GetVariableAt(FormulaFieldEditorFormModel.VariableListViewEditorModel.Position);
        // Variables whose working unit is Text get no unit menu.
        if (formVar.WorkingUnit != eUnitTypeH.Text)
        {
          ToolStripMenuItem toolMenuItemForDisplayUnit = new ToolStripMenuItem(TextManager.Current["editDisplayUnit"], null, new EventHandler(EditDisplayUnit));
          e.ContextMenuStrip.Items.Add(toolMenuItemForDisplayUnit);
        }
      }
    }

    private void EditDisplayUnit(object sender, EventArgs e)
    {
      // The list row is redrawn only when the model reports that the unit was changed.
      if (FormulaFieldEditorFormModel.EditVariableDisplayUnit(this, FormulaFieldEditorFormModel.VariableListViewEditorModel.Position))
      {
        listViewControlFields.RefreshListView(FormulaFieldEditorFormModel.VariableListViewEditorModel.Position, 0);
      }
    }

    private void quickAttributeSelection_SelectionEnded(object sender, QuickAttributeSelectionEventArgs e)
    {
      // Moves the fields list selection to the variable that has the picked field's name.
      int selectedIndex = FormulaFieldEditorFormModel.VariableListViewEditorModel.GetPositionOfVariable(e.Field.Name);
      FormulaFieldEditorFormModel.VariableListViewEditorModel.Position = selectedIndex;
      RefreshBoundControls(this, EventArgs.Empty);
    }

    private void buttonPlus_Click(object sender, EventArgs e)
    {
      Syrofen.Framework.Windows.Forms.Library.ControlLibrary.AddString(textBoxExpression, "+");
    }

    private void buttonMinus_Click(object sender, EventArgs e)
    {
      Syrofen.Framework.Windows.Forms.Library.ControlLibrary.AddString(textBoxExpression, "-");
    }

    private void buttonMultiply_Click(object sender, EventArgs e)
    {
      Syrofen.Framework.Windows.Forms.Library.ControlLibrary.AddString(textBoxExpression, "*");
    }

    private void buttonDivide_Click(object sender, EventArgs e)
    {
      Syrofen.Framework.Windows.Forms.Library.ControlLibrary.AddString(textBoxExpression, "/");
    }

    private void buttonBrackets_Click(object sender, EventArgs e)
    {
      // The caret is moved back into the inserted brackets, two places or one depending on what
      // AddString returns; for example, a caret at 5 after a true result moves to 3. The checks
      // compare with 0, so a caret at 2, or at 1 after a false result, does not move.
      if(Syrofen.Framework.Windows.Forms.Library.ControlLibrary.AddString(textBoxExpression, "()"))
      {
        if(textBoxExpression.SelectionStart - 2 > 0)
          textBoxExpression.SelectionStart -= 2;
      }
      else if (textBoxExpression.SelectionStart - 1 > 0)
        textBoxExpression.SelectionStart -= 1;
    }

    private void buttonPower_Click(object sender, EventArgs e)
    {
      Syrofen.Framework.Windows.Forms.Library.ControlLibrary.AddString(textBoxExpression, "^");
    }

    private void listViewControlFields_SelectionEdited(object aobject, Syrofen.Framework.Adapting.SelectionEditedEventArgs e)
    {
      // Inserts the display text of the edited variable row, not its raw name.
      Syrofen.Framework.Windows.Forms.Library.ControlLibrary.AddString(textBoxExpression, FormulaFieldEditorFormModel.VariableListViewEditorModel.GetVariableText(e.Position));
    }

    private void listViewControlFunctions_SelectionEdited(object aobject, Syrofen.Framework.Adapting.SelectionEditedEventArgs e)
    {
      Syrofen.Framework.Adapting.IPositioningFieldDefinition methodNameFieldHolder = FormulaFieldEditorFormModel.MathFunctionListViewEditorModel.FieldDefinitionNamed(
        Syrofen.Framework.Windows.Forms.Domain.MathExpressionFieldNames.MathFunctionMethodNameFieldName) as Syrofen.Framework.Adapting.IPositioningFieldDefinition;
      // The method name and the parameter count are read through different references to the same
      // model, which InitializeBindings assigns to this list, so both use the same row.
      string methodName = (string)methodNameFieldHolder.GetValueAt(FormulaFieldEditorFormModel.MathFunctionListViewEditorModel.Position);

      int parameterCount = 0;
      Syrofen.Framework.Adapting.IPositioningFieldDefinition parFieldHolder = FormulaFieldEditorFormModel.MathFunctionListViewEditorModel.FieldDefinitionNamed(
        Syrofen.Framework.Windows.Forms.Domain.MathExpressionFieldNames.MathFunctionParameterCountFieldName) as Syrofen.Framework.Adapting.IPositioningFieldDefinition;
      parameterCount = (int)parFieldHolder.GetValueAt(listViewControlFunctions.ListViewModel.Position);

      int numCharsToLeap = 0;
      // The caret is moved back from the end of the inserted name by a distance that depends on
      // the parameter count and on what AddString returns; for two parameters that is 3 or 2
      // characters.
      if (parameterCount > 1)
      {
        if(Syrofen.Framework.Windows.Forms.Library.ControlLibrary.AddString(textBoxExpression, methodName))
        {
          numCharsToLeap = parameterCount + 1; //this includes +1 for function name plus parameterCount - 1 for commas between args
        }
        else 
        {
          numCharsToLeap = parameterCount; 
        }
      }
      else if (parameterCount == 1)
      {
        if(Syrofen.Framework.Windows.Forms.Library.ControlLibrary.AddString(textBoxExpression, methodName))
        {
          numCharsToLeap = 2;
        }
        else
        {
          numCharsToLeap = 1;
        }
      }
      else
      {
        // Functions with no parameters leave the caret where AddString puts it, since the step
        // back stays 0.
        Syrofen.Framework.Windows.Forms.Library.ControlLibrary.AddString(textBoxExpression, methodName);
      }
      textBoxExpression.SelectionStart -= numCharsToLeap;
    }

    /// <summary>
    /// The formula is written to the model before it is validated, so an invalid formula is still
    /// stored. An invalid result sets Abort, and SyrofenForm_Closing then cancels the close, which
    /// keeps the dialog open. FormModel.Ok() runs in both cases.
    /// </summary>
    private void buttonOK_Click(object sender, EventArgs e)
    {
      FormulaFieldEditorFormModel.Formula = textBoxExpression.Text;
      this.DialogResult = DialogResult.OK;
      if(!FormulaFieldEditorFormModel.Validate(textBoxExpression.Text, false))
      {
        this.DialogResult = DialogResult.Abort;
      }
      FormModel.Ok();
      this.Close();
    }

    /// <summary>
    /// The model is cancelled before the form closes. DialogResult Cancel lets SyrofenForm_Closing
    /// call End().
    /// </summary>
    private void buttonCancel_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      FormModel.Cancel();
      this.Close();
    }

    protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // Abort is set only by buttonOK_Click for an invalid formula. The close is stopped without
      // calling End, so the model stays open and OK can be pressed again.
      if (this.DialogResult == DialogResult.Abort)
      {
        e.Cancel = true;
      }
      else
      {
        // Every other result ends the model, including a close through the window's close box.
        FormModel.End();
      }
      base.SyrofenForm_Closing(sender, e);
    }

    private void buttonIIf_Click(object sender, EventArgs e)
    {
      int numCharsToLeap = 0;
      // The template holds three empty arguments, so the caret steps back 4 or 3 characters,
      // depending on what AddString returns.
      int parameterCount = 3;
      if (Syrofen.Framework.Windows.Forms.Library.ControlLibrary.AddString(textBoxExpression, "iif(,,)"))
      {
        numCharsToLeap = parameterCount + 1; //this includes +1 for function name plus parameterCount - 1 for commas between args
      }
      else
      {
        numCharsToLeap = parameterCount;
      }
      textBoxExpression.SelectionStart -= numCharsToLeap;
    }

    private void listViewControlFunctions_MenuRequested(object aobject, Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuEventArgs e)
    {
      // The functions list never shows a context menu, because its items are always cleared.
      e.ContextMenuStrip.Items.Clear();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // components owns the tooltip, so disposing it also frees the tooltip.
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// The Tag values set here drive toolStripFormula_ItemClicked, and the captions and tooltips
    /// are replaced at run time by InitializeText and InitializeVisually. Because CancelButton is
    /// buttonCancel, pressing Esc goes through buttonCancel_Click, so the model is cancelled on
    /// that path as well.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormulaFieldEditorForm));
      this.listViewControlFunctions = new Syrofen.Framework.Windows.Forms.Components.ListViewControlEx();
      this.listViewControlFields = new Syrofen.Framework.Windows.Forms.Components.ListViewControlEx();
      this.quickAttributeSelection = new Syrofen.Framework.Windows.Forms.Forms.Components.QuickAttributeSelectionUserControl();
      this.buttonPower = new System.Windows.Forms.Button();
      this.buttonBrackets = new System.Windows.Forms.Button();
      this.buttonMultiply = new System.Windows.Forms.Button();
      this.buttonDivide = new System.Windows.Forms.Button();
      this.buttonMinus = new System.Windows.Forms.Button();
      this.buttonPlus = new System.Windows.Forms.Button();
      this.labelFunctions = new System.Windows.Forms.Label();
      this.labelFields = new System.Windows.Forms.Label();
      this.textBoxExpression = new System.Windows.Forms.TextBox();
      this.buttonHelp = new System.Windows.Forms.Button();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.buttonOK = new System.Windows.Forms.Button();
      this.toolStripFormula = new System.Windows.Forms.ToolStrip();
      this.toolStripButtonCopy = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonPaste = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonValidate = new System.Windows.Forms.ToolStripButton();
      this.labelUnitsDescription = new System.Windows.Forms.Label();
      this.buttonIIf = new System.Windows.Forms.Button();
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      this.toolStripFormula.SuspendLayout();
      this.SuspendLayout();
      // 
      // listViewControlFunctions
      // 
      this.listViewControlFunctions.BackColor = System.Drawing.SystemColors.Window;
      this.listViewControlFunctions.ListViewLargeImageList = null;
      this.listViewControlFunctions.ListViewModel = null;
      this.listViewControlFunctions.ListViewSmallImageList = null;
      this.listViewControlFunctions.Location = new System.Drawing.Point(482, 38);
      this.listViewControlFunctions.Name = "listViewControlFunctions";
      this.listViewControlFunctions.OverrideDoubleClick = false;
      this.listViewControlFunctions.Size = new System.Drawing.Size(140, 146);
      this.listViewControlFunctions.TabIndex = 11;
      this.listViewControlFunctions.SelectionEdited += new Syrofen.Framework.Adapting.SelectionEditedEventHandler(this.listViewControlFunctions_SelectionEdited);
      this.listViewControlFunctions.MenuRequested += new Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuRequestedHandler(this.listViewControlFunctions_MenuRequested);
      // 
      // listViewControlFields
      // 
      this.listViewControlFields.BackColor = System.Drawing.SystemColors.Window;
      this.listViewControlFields.ListViewLargeImageList = null;
      this.listViewControlFields.ListViewModel = null;
      this.listViewControlFields.ListViewSmallImageList = null;
      this.listViewControlFields.Location = new System.Drawing.Point(12, 38);
      this.listViewControlFields.Name = "listViewControlFields";
      this.listViewControlFields.OverrideDoubleClick = false;
      this.listViewControlFields.Size = new System.Drawing.Size(372, 146);
      this.listViewControlFields.TabIndex = 2;
      this.listViewControlFields.SelectionEdited += new Syrofen.Framework.Adapting.SelectionEditedEventHandler(this.listViewControlFields_SelectionEdited);
      this.listViewControlFields.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.listViewControlFields_PositionChanged);
      this.listViewControlFields.MenuRequested += new Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuRequestedHandler(this.listViewControlFields_MenuRequested);
      // 
      // quickAttributeSelection
      // 
      this.quickAttributeSelection.SyrofenContainerControlModel = null;
      this.quickAttributeSelection.Location = new System.Drawing.Point(364, 15);
      this.quickAttributeSelection.Name = "quickAttributeSelection";
      this.quickAttributeSelection.QuickAttributeButtonText = ">";
      this.quickAttributeSelection.Size = new System.Drawing.Size(20, 20);
      this.quickAttributeSelection.TabIndex = 3;
      this.quickAttributeSelection.SelectionEnded += new Syrofen.Framework.Windows.Forms.Application.QuickAttributeSelectionEndedEventHandler(this.quickAttributeSelection_SelectionEnded);
      // 
      // buttonPower
      // 
      this.buttonPower.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this.buttonPower.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.buttonPower.ImeMode = System.Windows.Forms.ImeMode.Inherit;
      this.buttonPower.Location = new System.Drawing.Point(436, 96);
      this.buttonPower.Name = "buttonPower";
      this.buttonPower.Size = new System.Drawing.Size(40, 23);
      this.buttonPower.TabIndex = 9;
      this.buttonPower.Text = "^";
      this.buttonPower.Click += new System.EventHandler(this.buttonPower_Click);
      // 
      // buttonBrackets
      // 
      this.buttonBrackets.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this.buttonBrackets.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.buttonBrackets.ImeMode = System.Windows.Forms.ImeMode.Inherit;
      this.buttonBrackets.Location = new System.Drawing.Point(390, 96);
      this.buttonBrackets.Name = "buttonBrackets";
      this.buttonBrackets.Size = new System.Drawing.Size(40, 23);
      this.buttonBrackets.TabIndex = 8;
      this.buttonBrackets.Text = "( )";
      this.buttonBrackets.Click += new System.EventHandler(this.buttonBrackets_Click);
      // 
      // buttonMultiply
      // 
      this.buttonMultiply.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this.buttonMultiply.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.buttonMultiply.ImeMode = System.Windows.Forms.ImeMode.Inherit;
      this.buttonMultiply.Location = new System.Drawing.Point(390, 67);
      this.buttonMultiply.Name = "buttonMultiply";
      this.buttonMultiply.Size = new System.Drawing.Size(40, 23);
      this.buttonMultiply.TabIndex = 6;
      this.buttonMultiply.Text = "*";
      this.buttonMultiply.Click += new System.EventHandler(this.buttonMultiply_Click);
      // 
      // buttonDivide
      // 
      this.buttonDivide.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this.buttonDivide.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.buttonDivide.ImeMode = System.Windows.Forms.ImeMode.Inherit;
      this.buttonDivide.Location = new System.Drawing.Point(436, 67);
      this.buttonDivide.Name = "buttonDivide";
      this.buttonDivide.Size = new System.Drawing.Size(40, 23);
      this.buttonDivide.TabIndex = 7;
      this.buttonDivide.Text = "/";
      this.buttonDivide.Click += new System.EventHandler(this.buttonDivide_Click);
      // 
      // buttonMinus
      // 
      this.buttonMinus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this.buttonMinus.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.buttonMinus.ImeMode = System.Windows.Forms.ImeMode.Inherit;
      this.buttonMinus.Location = new System.Drawing.Point(436, 38);
      this.buttonMinus.Name = "buttonMinus";
      this.buttonMinus.Size = new System.Drawing.Size(40, 23);
      this.buttonMinus.TabIndex = 5;
      this.buttonMinus.Text = "-";
      this.buttonMinus.Click += new System.EventHandler(this.buttonMinus_Click);
      // 
      // buttonPlus
      // 
      this.buttonPlus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this.buttonPlus.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.buttonPlus.ImeMode = System.Windows.Forms.ImeMode.Inherit;
      this.buttonPlus.Location = new System.Drawing.Point(390, 38);
      this.buttonPlus.Name = "buttonPlus";
      this.buttonPlus.Size = new System.Drawing.Size(40, 23);
      this.buttonPlus.TabIndex = 4;
      this.buttonPlus.Text = "+";
      this.buttonPlus.Click += new System.EventHandler(this.buttonPlus_Click);
      // 
      // labelFunctions
      // 
      this.labelFunctions.AutoSize = true;
      this.labelFunctions.Location = new System.Drawing.Point(479, 22);
      this.labelFunctions.Name = "labelFunctions";
      this.labelFunctions.Size = new System.Drawing.Size(99, 13);
      this.labelFunctions.TabIndex = 10;
      this.labelFunctions.Text = "Available Functions";
      // 
      // labelFields
      // 
      this.labelFields.AutoSize = true;
      this.labelFields.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.labelFields.ImeMode = System.Windows.Forms.ImeMode.Inherit;
      this.labelFields.Location = new System.Drawing.Point(12, 9);
      this.labelFields.Name = "labelFields";
      this.labelFields.Size = new System.Drawing.Size(34, 13);
      this.labelFields.TabIndex = 0;
      this.labelFields.Text = "Fields";
      // 
      // textBoxExpression
      // 
      this.textBoxExpression.Location = new System.Drawing.Point(12, 215);
      this.textBoxExpression.Multiline = true;
      this.textBoxExpression.Name = "textBoxExpression";
      this.textBoxExpression.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.textBoxExpression.Size = new System.Drawing.Size(610, 194);
      this.textBoxExpression.TabIndex = 13;
      // 
      // buttonHelp
      // 
      this.buttonHelp.Location = new System.Drawing.Point(555, 415);
      this.buttonHelp.Name = "buttonHelp";
      this.buttonHelp.Size = new System.Drawing.Size(67, 25);
      this.buttonHelp.TabIndex = 17;
      this.buttonHelp.Text = "&Help";
      this.buttonHelp.UseVisualStyleBackColor = true;
      // 
      // buttonCancel
      // 
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Location = new System.Drawing.Point(482, 415);
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Size = new System.Drawing.Size(67, 25);
      this.buttonCancel.TabIndex = 16;
      this.buttonCancel.Text = "Cancel";
      this.buttonCancel.UseVisualStyleBackColor = true;
      this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
      // 
      // buttonOK
      // 
      this.buttonOK.Location = new System.Drawing.Point(405, 415);
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.Size = new System.Drawing.Size(67, 25);
      this.buttonOK.TabIndex = 15;
      this.buttonOK.Text = "OK";
      this.buttonOK.UseVisualStyleBackColor = true;
      this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
      // 
      // toolStripFormula
      // 
      this.toolStripFormula.Dock = System.Windows.Forms.DockStyle.None;
      this.toolStripFormula.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStripFormula.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonCopy,
            this.toolStripButtonPaste,
            this.toolStripSeparator1,
            this.toolStripButtonValidate});
      this.toolStripFormula.Location = new System.Drawing.Point(12, 187);
      this.toolStripFormula.Name = "toolStripFormula";
      this.toolStripFormula.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
      this.toolStripFormula.Size = new System.Drawing.Size(78, 25);
      this.toolStripFormula.TabIndex = 12;
      this.toolStripFormula.Text = "toolStrip1";
      this.toolStripFormula.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripFormula_ItemClicked);
      // 
      // toolStripButtonCopy
      // 
      this.toolStripButtonCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonCopy.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonCopy.Image")));
      this.toolStripButtonCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonCopy.Name = "toolStripButtonCopy";
      this.toolStripButtonCopy.Size = new System.Drawing.Size(23, 22);
      this.toolStripButtonCopy.Tag = "Copy";
      this.toolStripButtonCopy.ToolTipText = "Copy";
      // 
      // toolStripButtonPaste
      // 
      this.toolStripButtonPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonPaste.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonPaste.Image")));
      this.toolStripButtonPaste.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonPaste.Name = "toolStripButtonPaste";
      this.toolStripButtonPaste.Size = new System.Drawing.Size(23, 22);
      this.toolStripButtonPaste.Tag = "Paste";
      this.toolStripButtonPaste.ToolTipText = "Paste";
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
      // 
      // toolStripButtonValidate
      // 
      this.toolStripButtonValidate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonValidate.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonValidate.Image")));
      this.toolStripButtonValidate.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonValidate.Name = "toolStripButtonValidate";
      this.toolStripButtonValidate.Size = new System.Drawing.Size(23, 22);
      this.toolStripButtonValidate.Tag = "Validate";
      this.toolStripButtonValidate.ToolTipText = "Validate";
      // 
      // labelUnitsDescription
      // 
      this.labelUnitsDescription.AutoSize = true;
      this.labelUnitsDescription.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.labelUnitsDescription.ImeMode = System.Windows.Forms.ImeMode.Inherit;
      this.labelUnitsDescription.Location = new System.Drawing.Point(15, 22);
      this.labelUnitsDescription.Name = "labelUnitsDescription";
      this.labelUnitsDescription.Size = new System.Drawing.Size(34, 13);
      this.labelUnitsDescription.TabIndex = 1;
      this.labelUnitsDescription.Text = "Fields";
      // 
      // buttonIIf
      // 
      this.buttonIIf.Location = new System.Drawing.Point(390, 125);
      this.buttonIIf.Name = "buttonIIf";
      this.buttonIIf.Size = new System.Drawing.Size(86, 23);
      this.buttonIIf.TabIndex = 18;
      this.buttonIIf.Text = "Iif";
      this.toolTip.SetToolTip(this.buttonIIf, "iif(<condition>, <then-return-value>, <else-return-value>");
      this.buttonIIf.UseVisualStyleBackColor = true;
      this.buttonIIf.Click += new System.EventHandler(this.buttonIIf_Click);
      // 
      // FormulaFieldEditorForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.buttonCancel;
      this.ClientSize = new System.Drawing.Size(634, 452);
      this.Controls.Add(this.buttonIIf);
      this.Controls.Add(this.labelUnitsDescription);
      this.Controls.Add(this.toolStripFormula);
      this.Controls.Add(this.buttonHelp);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.buttonOK);
      this.Controls.Add(this.labelFunctions);
      this.Controls.Add(this.labelFields);
      this.Controls.Add(this.buttonPower);
      this.Controls.Add(this.buttonBrackets);
      this.Controls.Add(this.buttonMultiply);
      this.Controls.Add(this.buttonDivide);
      this.Controls.Add(this.buttonMinus);
      this.Controls.Add(this.buttonPlus);
      this.Controls.Add(this.quickAttributeSelection);
      this.Controls.Add(this.listViewControlFunctions);
      this.Controls.Add(this.listViewControlFields);
      this.Controls.Add(this.textBoxExpression);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(16, 410);
      this.Name = "FormulaFieldEditorForm";
      this.helpProviderSyrofenForm.SetShowHelp(this, false);
      this.ShowIcon = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.Text = "FormulaFieldEditorForm";
      this.toolStripFormula.ResumeLayout(false);
      this.toolStripFormula.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
