/*
 * Dialog for editing a formula as text. The user builds the expression in a multiline text box by
 * typing, clicking operator and iif buttons, choosing entries in a field list and a math-function
 * list, or pasting from the clipboard. The form model, reached through the
 * FormulaFieldEditorFormModel property, supplies the list models, the starting formula, function
 * descriptions, variable text and validation. The constructor builds the controls and then calls
 * Begin on the model. OK stores and validates the text and calls Ok only on success, Cancel calls
 * Cancel, and the closing handler calls End unless DialogResult is Abort, which keeps the dialog
 * open. The field list's context menu can open a nested dialog that changes a unitized field's
 * working unit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;
using Syrofen.UserDataExtensions.Application;
using Syrofen.Framework.Windows.Forms.Forms.Components;
using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.UserDataExtensions.Forms
{
    #region Class FormulaFieldEditorForm

    /// <summary>
    /// The form model passed to the constructor must be a FormulaFieldEditorFormModel, because
    /// nearly every handler reaches it through the typed property below.
    /// </summary>
    public class FormulaFieldEditorForm : SyrofenForm
    {
        #region Fields
        
        /// <summary>
        /// Owns the tooltip component created in InitializeComponent, so disposing it in Dispose
        /// also releases the tooltip.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        private QuickAttributeSelectionUserControl quickAttributeSelection;
        private Syrofen.Framework.Windows.Forms.Components.ListViewControlEx listViewControlFunctions;
        private Syrofen.Framework.Windows.Forms.Components.ListViewControlEx listViewControlFields;
        private Button buttonPower;
        private Button buttonBrackets;
        private Button buttonMultiply;
        private Button buttonDivide;
        private Button buttonMinus;
        private Button buttonPlus;
        private Label labelFunctions;
        private Label labelFields;
        private TextBox textBoxExpression;
        private Button buttonHelp;
        private Button buttonCancel;
        private Button buttonOK;
        private ToolStrip toolStripFormula;
        private ToolStripButton toolStripButtonCopy;
        private ToolStripButton toolStripButtonPaste;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButtonValidate;
        private Label labelUnitsDescription;
        private ToolTip toolTip;
        private Button buttonIIf;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Controls are created before Begin runs on the model; the matching End call is made in
        /// SyrofenForm_Closing.
        /// </summary>
        public FormulaFieldEditorForm( SyrofenFormModel formModel )
            : base( formModel )
        {
            InitializeComponent();
            formModel.Begin();
        }

        #endregion Constructors

        #region Methods

        protected override void InitializeBindings()
        {
            // Add context sensitive help.
            this.InitializeHelpEx( buttonHelp, ContextHelp.FormulaFieldEditorForm );

            //Initialize the list views to display their related data
            listViewControlFields.ListViewModel         = FormulaFieldEditorFormModel.FieldListViewEditorModel;
            // Both list view models are assigned before BindToListViewModel runs, because binding
            // reads the assigned model.
            listViewControlFunctions.ListViewModel      = FormulaFieldEditorFormModel.MathFunctionListViewEditorModel;

            // Bind list view controls to respective models
            listViewControlFields.BindToListViewModel();
            listViewControlFunctions.BindToListViewModel();            
            // Must be true for the per-item ToolTipText set in SetFunctionTooltips to show on
            // hover.
            listViewControlFunctions.ListView.ShowItemToolTips          = true;

            //Set the quick attributes box
            quickAttributeSelection.LoadUserControl( FormulaFieldEditorFormModel.NewQuickAttributeSelectionUserControlModel() );
            
            // Runs after binding because it walks the list items that binding created.
            SetFunctionTooltips();

            //Initialize the formulabox
            textBoxExpression.Text          = FormulaFieldEditorFormModel.Formula;
        }

        protected override void InitializeEvents()
        {
        }

        protected override void DisposeEvents()
        {
        }

        /// <summary>
        /// Each label, button and tooltip looks up its display text with the control's Name as the
        /// key, so renaming a control changes which text it gets.
        /// </summary>
        protected override void InitializeText()
        {
            this.Text                           = FormModel.Label;
            labelFields.Text                    = TextManager.Current[ labelFields.Name ];
            labelFunctions.Text                 = TextManager.Current[ labelFunctions.Name ];
            labelUnitsDescription.Text          = TextManager.Current[ labelUnitsDescription.Name ];
            buttonOK.Text                       = TextManager.Current[ buttonOK.Name ];
            buttonCancel.Text                   = TextManager.Current[ buttonCancel.Name ];
            buttonHelp.Text                     = TextManager.Current[ buttonHelp.Name ];
            toolStripButtonCopy.ToolTipText     = TextManager.Current[ toolStripButtonCopy.Name ];
            toolStripButtonPaste.ToolTipText    = TextManager.Current[ toolStripButtonPaste.Name ];
            toolStripButtonValidate.ToolTipText = TextManager.Current[ toolStripButtonValidate.Name ];
            // Replaces the fixed tooltip text given to the iif button in InitializeComponent.
            toolTip.SetToolTip( buttonIIf, TextManager.Current["IifTooltip"] );
            buttonIIf.Text                      = TextManager.Current[ buttonIIf.Name ];
        }

        protected override void InitializeVisually()
        {
            ImageList toolstripImageList = new ImageList();
            toolstripImageList.Images.Add( (Icon)GraphicResourceManager.Current["copy"] );
            toolstripImageList.Images.Add( (Icon)GraphicResourceManager.Current["paste"] );
            toolstripImageList.Images.Add( (Icon)GraphicResourceManager.Current["validate"] );
            toolstripImageList.Images.Add( (Icon)GraphicResourceManager.Current["checkall"] );
            toolstripImageList.Images.Add( (Icon)GraphicResourceManager.Current["uncheckall"] );
            toolStripFormula.ImageList = toolstripImageList;

            // The indices follow the order of the Add calls above: copy is 0, paste is 1 and
            // validate is 2. Adding or reordering images shifts these indices.
            toolStripButtonCopy.ImageIndex      = 0;
            toolStripButtonPaste.ImageIndex     = 1;
            toolStripButtonValidate.ImageIndex  = 2;

        }

        #endregion Methods

        #region FormulaFieldEditorForm events

        private void SetFunctionTooltips()
        {
            //Set the tooltips of the function items
            for( int i = 0; i < listViewControlFunctions.ListView.Items.Count; i++ )
            {
                ListViewItem listItem       = listViewControlFunctions.ListView.Items[i];
                // Assumes list item i and function description i refer to the same function, so
                // the model's list order and the displayed order must match.
                listItem.ToolTipText        = FormulaFieldEditorFormModel.FunctionDescriptionAt( i );
            }
        }

        private void CopyToClipboard()
        {
            try
            {
                // Passing false means the text is not kept on the clipboard after the application
                // exits. A clipboard failure is only traced and is not shown to the user.
                Clipboard.SetDataObject( textBoxExpression.Text, false );
            }
            catch( System.Exception e )
            {
                TraceLibrary.WriteLine( HmTraceLevel.Release, this, "CopyToClipboard",
                    "Message failed to copy.\n" + e.ToString() );
            }
        }

        private void PasteFromClipboard()
        {
            try
            {
                int currSelectionStart      = textBoxExpression.SelectionStart;
                // If the clipboard holds no string, this returns null and the Insert or Length
                // call throws. The catch below traces the error and leaves the text unchanged.
                string clipboardString      = (string)Clipboard.GetDataObject().GetData( DataFormats.StringFormat );
                // Inserts at the start of the selection and keeps any selected text. Assigning
                // Text moves the caret, which is why the caret is restored below.
                textBoxExpression.Text      = textBoxExpression.Text.Insert( currSelectionStart, clipboardString );

                // Puts the caret just after the pasted text: with the caret at 3 and a paste of
                // "ab", the caret ends at 5.
                currSelectionStart          += clipboardString.Length;
                textBoxExpression.SelectionStart                = currSelectionStart;
                textBoxExpression.SelectionLength               = 0;
            }
            catch( System.Exception e )
            {
                TraceLibrary.WriteLine( HmTraceLevel.Release, this, "PasteFromClipboard",
                    "Message failed to paste.\n" + e.ToString() );
            }
        }

        /// <summary>
        /// The toolbar passes true so the model reports the result to the user. buttonOK_Click
        /// calls the model directly with false and acts on the return value.
        /// </summary>
        private void ValidateFormula( bool showMessage )
        {
            //Call model to Validate
            FormulaFieldEditorFormModel.Validate( textBoxExpression.Text,showMessage );
        }

        #endregion FormulaFieldEditorForm events

        #region Properties

        private FormulaFieldEditorFormModel FormulaFieldEditorFormModel
        {
            // The "as" cast yields null for any other model type, and every member access through
            // this property would then throw.
            get { return FormModel as FormulaFieldEditorFormModel; }
        }

        #endregion Properties

        #region Overridden methods

        /// <summary>
        /// Field position changes and quick-attribute selections call this method, and its body is
        /// empty, so those calls leave the controls as they are.
        /// </summary>
        protected override void RefreshBoundControls( object aoSender, EventArgs aea )
        {
            
        }

        #endregion Overridden methods

        #region Event handlers

        private void toolStripFormula_ItemClicked( object sender, ToolStripItemClickedEventArgs e )
        {
            // Tags are set in InitializeComponent to "Copy", "Paste" and "Validate". A click on
            // any other item, or on an item with a null tag, matches no case and does nothing.
            string clickedItem = (string)e.ClickedItem.Tag;

            switch( clickedItem )
            {
                case "Copy":
                    CopyToClipboard();
                    break;

                case "Paste":
                    PasteFromClipboard();
                    break;
                case "Validate":
                    ValidateFormula( true );
                    break;
            }
        }

        private void listViewControlFields_PositionChanged( object aobject, PositionEventArgs apea )
        {
            RefreshBoundControls( this, apea );
        }

        private void listViewControlFields_MenuRequested( object aobject, Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuEventArgs e )
        {
            // The menu is cleared first so that it ends up empty unless the unit entry is added
            // below.
            e.ContextMenu.MenuItems.Clear();

            // A position of -1 means no field is selected, so no entry is offered.
            if( FormulaFieldEditorFormModel.FieldListViewEditorModel.Position > -1 )
            {
                IField field    = FormulaFieldEditorFormModel.FieldListViewEditorModel.GetFieldAt( FormulaFieldEditorFormModel.FieldListViewEditorModel.Position );
                // The unit entry is offered only for a unitized field whose working unit index is
                // not 252. This check also guarantees the IUnitizedField cast in EditDisplayUnit.
                if( field is IUnitizedField && (int)((IUnitizedField)field).WorkingUnitIndex != 252 )
                {
                    MenuItem mnuEditUnit    = new MenuItem( TextManager.Current["editDisplayUnit"], new EventHandler( EditDisplayUnit ) );
                    e.ContextMenu.MenuItems.Add( mnuEditUnit );
                }
            }
        }

        private void EditDisplayUnit( object sender, EventArgs e )
        {
            // Reads the field at the current position again, so it relies on the selection not
            // changing between building the menu and clicking the entry.
            IField field                            = FormulaFieldEditorFormModel.FieldListViewEditorModel.GetFieldAt( FormulaFieldEditorFormModel.FieldListViewEditorModel.Position );
            NumericFormatterFormModel numFormModel  = FormulaFieldEditorFormModel.NewNumericFormatterFormModel( field );
            FormulaDisplayUnitEditorForm form       = new FormulaDisplayUnitEditorForm( numFormModel );

            // The field's unit changes only on OK. The field's row is then redrawn in place so it
            // shows the new unit.
            if( FormLibrary.ShowDialog( form, this, false ) == DialogResult.OK )
            {
                ((IUnitizedField)field).WorkingUnitIndex    = UnitConversionManager.Current.UnitIndexFor( numFormModel.NumericFormatterEditorModel.NumericFormatter.DisplayUnit );
                listViewControlFields.RefreshListView( FormulaFieldEditorFormModel.FieldListViewEditorModel.Position, 0 );
            }
            // The nested form is disposed whatever the dialog returned.
            form.Dispose();
        }

        private void quickAttributeSelection_SelectionEnded( object sender, Syrofen.Framework.Windows.Forms.Application.QuickAttributeSelectionEventArgs e )
        {
            // move fieldselector to desired item
            int iPosition = this.FormulaFieldEditorFormModel.FieldListViewEditorModel.GetPositionOfField( e.Field );
            // Moves the field list's selection to the field picked in the quick-attribute control.
            // The position comes from the model's lookup of that field.
            this.FormulaFieldEditorFormModel.FieldListViewEditorModel.Position  = iPosition;
            RefreshBoundControls( this, EventArgs.Empty );
        }

        private void buttonPlus_Click( object sender, EventArgs e )
        {
            ControlLibrary.AddString( textBoxExpression, "+" );
        }

        private void buttonMinus_Click( object sender, EventArgs e )
        {
            ControlLibrary.AddString( textBoxExpression, "-" );
        }

        private void buttonMultiply_Click( object sender, EventArgs e )
        {
            ControlLibrary.AddString( textBoxExpression, "*" );
        }

        private void buttonDivide_Click( object sender, EventArgs e )
        {
            ControlLibrary.AddString( textBoxExpression, "/" );
        }

        private void buttonBrackets_Click( object sender, EventArgs e )
        {
            // The boolean returned by AddString sets how far the caret steps back toward the
            // inside of the brackets: two places on true and one on false.
            if( ControlLibrary.AddString( textBoxExpression, "()" ) )
            {
                //Then move the curser inside the parenthesis
                if( textBoxExpression.SelectionStart - 2 > 0 )
                {
                    // The step back happens only when the resulting caret position would stay
                    // above zero, so the caret never goes negative.
                    textBoxExpression.SelectionStart                -= 2;
                }
            }
            else
            {
                //Then move the curser inside the parenthesis
                if( textBoxExpression.SelectionStart - 1 > 0 )
                {
                    textBoxExpression.SelectionStart                -= 1;
                }
            }
        }

        private void buttonPower_Click( object sender, EventArgs e )
        {
            ControlLibrary.AddString( textBoxExpression, "^" );
        }

        private void listViewControlFields_SelectionEdited( object aobject, SelectionEditedEventArgs e )
        {
            // Inserts the model's variable text for the chosen row rather than the text shown in
            // the list.
            ControlLibrary.AddString( textBoxExpression, FormulaFieldEditorFormModel.FieldListViewEditorModel.GetVariableText(  e.Position ) );
        }

        private void listViewControlFunctions_SelectionEdited( object aobject, SelectionEditedEventArgs e )
        {
            IPositioningFieldDefinition methodNameFieldDefinition   = (IPositioningFieldDefinition)FormulaFieldEditorFormModel.MathFunctionListViewEditorModel.FieldDefinitionNamed( Syrofen.UserDataExtensions.Domain.FieldNames.MathFunctionMethodNameFieldName );
            // Reads the name at the function model's Position. The parameter count below reads the
            // control's ListViewModel.Position, which is the same model because InitializeBindings
            // assigned it.
            string functionName                                     = (string)methodNameFieldDefinition.GetValueAt( FormulaFieldEditorFormModel.MathFunctionListViewEditorModel.Position );

            int iParamCount                                         = 0;
            IPositioningFieldDefinition paramCountFieldDefinition   = (IPositioningFieldDefinition)FormulaFieldEditorFormModel.MathFunctionListViewEditorModel.FieldDefinitionNamed( Syrofen.UserDataExtensions.Domain.FieldNames.MathFunctionParameterCountFieldName );
            iParamCount                                             = (int)paramCountFieldDefinition.GetValueAt( listViewControlFunctions.ListViewModel.Position );

            int iMoveBy = 0;
            // Sets how far the caret steps back after the insert. With 3 parameters it is 4 when
            // AddString returns true and 3 otherwise. With 1 parameter it is 2 or 1. With 0
            // parameters it is 0, so the caret stays put.
            if( iParamCount > 1 )
            {
                if( ControlLibrary.AddString( textBoxExpression, functionName ) )
                {
                    iMoveBy = iParamCount + 1;
                }
                else
                {
                    iMoveBy = iParamCount;
                }
            }
            else if( iParamCount == 1 )
            {
                if( ControlLibrary.AddString( textBoxExpression, functionName ) )
                {
                    iMoveBy = 2;
                }
                else
                {
                    iMoveBy = 1;
                }
            }
            else
            {
                ControlLibrary.AddString( textBoxExpression, functionName );
            }

            //Then move the curser inside the parenthesis
            textBoxExpression.SelectionStart            -= iMoveBy;
        }

        private void buttonOK_Click( object sender, EventArgs e )
        {
            // The model's Formula is set before validation, so it holds the typed text even when
            // validation fails and the dialog stays open.
            FormulaFieldEditorFormModel.Formula     = textBoxExpression.Text;
            DialogResult                            = DialogResult.OK;

            //Validate the Expression
            if( !FormulaFieldEditorFormModel.Validate( textBoxExpression.Text,false ) )
            {
                // Abort is the signal SyrofenForm_Closing uses to cancel the close, so an invalid
                // formula keeps the dialog open for correction.
                DialogResult                        = DialogResult.Abort;
            }
            else
            {
                // Ok() runs only when validation passed, so a rejected formula is not committed
                // while the dialog stays open.
                FormModel.Ok();
            }
            this.Close();
        }

        private void buttonCancel_Click( object sender, EventArgs e )
        {
            DialogResult                        = DialogResult.Cancel;
            // The form's CancelButton is this button, so pressing Escape also runs this handler
            // and calls Cancel on the model.
            FormModel.Cancel();
            this.Close();
        }

        protected override void SyrofenForm_Closing( object sender, CancelEventArgs e )
        {
            // Abort is set only by buttonOK_Click when validation fails. Cancelling the close here
            // keeps the dialog open and skips End.
            if( this.DialogResult == DialogResult.Abort )
            {
                e.Cancel                        = true;
            }
            else
            {
                // End is paired with the Begin call in the constructor and runs on every close
                // that is allowed to proceed.
                this.FormModel.End();
            }
            // The base handler runs in both branches, including when the close has been cancelled.
            base.SyrofenForm_Closing( sender, e );
        }

        private void buttonIIf_Click( object sender, EventArgs e )
        {
            int iMoveBy             = 0;
            int iParamCount         = 3;
            // Inserts a template with three empty argument slots. If the caret sits after the
            // inserted text, stepping back 4 places it right after "iif(". The false result of
            // AddString steps back 3 instead.
            if( ControlLibrary.AddString( textBoxExpression, "iif(,,)" ) )
            {
                iMoveBy = iParamCount + 1;
            }
            else
            {
                iMoveBy = iParamCount;
            }
            textBoxExpression.SelectionStart -= iMoveBy;
        }

        private void listViewControlFunctions_MenuRequested( object aobject, Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuEventArgs e )
        {
            // Clears the menu so that right-clicking the function list offers no entries.
            e.ContextMenu.MenuItems.Clear();
        }

        #endregion Event handlers

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container is null only if InitializeComponent has not run. Once it
            // has, disposing the container releases the tooltip along with it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base class is disposed after this form's own components.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormulaFieldEditorForm));
            this.listViewControlFunctions = new Syrofen.Framework.Windows.Forms.Components.ListViewControlEx();
            this.listViewControlFields   = new Syrofen.Framework.Windows.Forms.Components.ListViewControlEx();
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
            this.listViewControlFunctions.ListViewLargeImageList        = null;
            this.listViewControlFunctions.ListViewModel                 = null;
            this.listViewControlFunctions.ListViewSmallImageList        = null;
            this.listViewControlFunctions.Location                      = new System.Drawing.Point( 482, 38 );
            this.listViewControlFunctions.Name                          = "listViewControlFunctions";
            this.listViewControlFunctions.OverrideDoubleClick           = false;
            this.listViewControlFunctions.Size                          = new System.Drawing.Size( 140, 146 );
            this.listViewControlFunctions.TabIndex                      = 11;
            this.listViewControlFunctions.SelectionEdited               += new Syrofen.Framework.Adapting.SelectionEditedEventHandler( this.listViewControlFunctions_SelectionEdited );
            this.listViewControlFunctions.MenuRequested                 += new Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuRequestedHandler( this.listViewControlFunctions_MenuRequested );
            // 
            // listViewControlFields
            // 
            this.listViewControlFields.BackColor = System.Drawing.SystemColors.Window;
            this.listViewControlFields.ListViewLargeImageList = null;
            this.listViewControlFields.ListViewModel = null;
            this.listViewControlFields.ListViewSmallImageList = null;
            this.listViewControlFields.Location = new System.Drawing.Point( 12, 38 );
            this.listViewControlFields.Name = "listViewControlFields";
            this.listViewControlFields.OverrideDoubleClick = false;
            this.listViewControlFields.Size = new System.Drawing.Size( 372, 146 );
            this.listViewControlFields.TabIndex = 2;
            this.listViewControlFields.SelectionEdited += new Syrofen.Framework.Adapting.SelectionEditedEventHandler( this.listViewControlFields_SelectionEdited );
            this.listViewControlFields.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler( this.listViewControlFields_PositionChanged );
            this.listViewControlFields.MenuRequested += new Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuRequestedHandler( this.listViewControlFields_MenuRequested );
            // 
            // quickAttributeSelection
            // 
            this.quickAttributeSelection.SyrofenContainerControlModel = null;
            this.quickAttributeSelection.Location = new System.Drawing.Point( 364, 15 );
            this.quickAttributeSelection.Name = "quickAttributeSelection";
            this.quickAttributeSelection.QuickAttributeButtonText = ">";
            this.quickAttributeSelection.Size = new System.Drawing.Size( 20, 20 );
            this.quickAttributeSelection.TabIndex = 3;
            this.quickAttributeSelection.SelectionEnded += new Syrofen.Framework.Windows.Forms.Application.QuickAttributeSelectionEndedEventHandler( this.quickAttributeSelection_SelectionEnded );
            // 
            // buttonPower
            // 
            this.buttonPower.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonPower.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonPower.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonPower.Location = new System.Drawing.Point( 436, 96 );
            this.buttonPower.Name = "buttonPower";
            this.buttonPower.Size = new System.Drawing.Size( 40, 23 );
            this.buttonPower.TabIndex = 9;
            this.buttonPower.Text = "^";
            this.buttonPower.Click += new System.EventHandler( this.buttonPower_Click );
            // 
            // buttonBrackets
            // 
            this.buttonBrackets.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonBrackets.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonBrackets.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonBrackets.Location = new System.Drawing.Point( 390, 96 );
            this.buttonBrackets.Name = "buttonBrackets";
            this.buttonBrackets.Size = new System.Drawing.Size( 40, 23 );
            this.buttonBrackets.TabIndex = 8;
            this.buttonBrackets.Text = "( )";
            this.buttonBrackets.Click += new System.EventHandler( this.buttonBrackets_Click );
            // 
            // buttonMultiply
            // 
            this.buttonMultiply.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonMultiply.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonMultiply.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonMultiply.Location = new System.Drawing.Point( 390, 67 );
            this.buttonMultiply.Name = "buttonMultiply";
            this.buttonMultiply.Size = new System.Drawing.Size( 40, 23 );
            this.buttonMultiply.TabIndex = 6;
            this.buttonMultiply.Text = "*";
            this.buttonMultiply.Click += new System.EventHandler( this.buttonMultiply_Click );
            // 
            // buttonDivide
            // 
            this.buttonDivide.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonDivide.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonDivide.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonDivide.Location = new System.Drawing.Point( 436, 67 );
            this.buttonDivide.Name = "buttonDivide";
            this.buttonDivide.Size = new System.Drawing.Size( 40, 23 );
            this.buttonDivide.TabIndex = 7;
            this.buttonDivide.Text = "/";
            this.buttonDivide.Click += new System.EventHandler( this.buttonDivide_Click );
            // 
            // buttonMinus
            // 
            this.buttonMinus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonMinus.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonMinus.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonMinus.Location = new System.Drawing.Point( 436, 38 );
            this.buttonMinus.Name = "buttonMinus";
            this.buttonMinus.Size = new System.Drawing.Size( 40, 23 );
            this.buttonMinus.TabIndex = 5;
            this.buttonMinus.Text = "-";
            this.buttonMinus.Click += new System.EventHandler( this.buttonMinus_Click );
            // 
            // buttonPlus
            // 
            this.buttonPlus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonPlus.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonPlus.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonPlus.Location = new System.Drawing.Point( 390, 38 );
            this.buttonPlus.Name = "buttonPlus";
            this.buttonPlus.Size = new System.Drawing.Size( 40, 23 );
            this.buttonPlus.TabIndex = 4;
            this.buttonPlus.Text = "+";
            this.buttonPlus.Click += new System.EventHandler( this.buttonPlus_Click );
            // 
            // labelFunctions
            // 
            this.labelFunctions.AutoSize = true;
            this.labelFunctions.Location = new System.Drawing.Point( 479, 22 );
            this.labelFunctions.Name = "labelFunctions";
            this.labelFunctions.Size = new System.Drawing.Size( 99, 13 );
            this.labelFunctions.TabIndex = 10;
            this.labelFunctions.Text = "Available Functions";
            // 
            // labelFields
            // 
            this.labelFields.AutoSize = true;
            this.labelFields.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelFields.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelFields.Location = new System.Drawing.Point( 12, 9 );
            this.labelFields.Name = "labelFields";
            this.labelFields.Size = new System.Drawing.Size( 34, 13 );
            this.labelFields.TabIndex = 0;
            this.labelFields.Text = "Fields";
            // 
            // textBoxExpression
            // 
            this.textBoxExpression.Location = new System.Drawing.Point( 12, 215 );
            this.textBoxExpression.Multiline = true;
            this.textBoxExpression.Name = "textBoxExpression";
            this.textBoxExpression.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxExpression.Size = new System.Drawing.Size( 610, 194 );
            this.textBoxExpression.TabIndex = 13;
            // 
            // buttonHelp
            // 
            this.buttonHelp.Location = new System.Drawing.Point( 555, 415);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new System.Drawing.Size( 67, 25 );
            this.buttonHelp.TabIndex = 17;
            this.buttonHelp.Text = "&Help";
            this.buttonHelp.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point( 482, 415);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size( 67, 25 );
            this.buttonCancel.TabIndex = 16;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler( this.buttonCancel_Click );
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point( 405, 415);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size( 67, 25 );
            this.buttonOK.TabIndex = 15;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler( this.buttonOK_Click );
            // 
            // toolStripFormula
            // 
            this.toolStripFormula.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripFormula.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripFormula.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonCopy,
            this.toolStripButtonPaste,
            this.toolStripSeparator1,
            this.toolStripButtonValidate} );
            this.toolStripFormula.Location = new System.Drawing.Point( 12, 187 );
            this.toolStripFormula.Name = "toolStripFormula";
            this.toolStripFormula.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStripFormula.Size = new System.Drawing.Size( 78, 25 );
            this.toolStripFormula.TabIndex = 12;
            this.toolStripFormula.Text = "toolStrip1";
            this.toolStripFormula.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler( this.toolStripFormula_ItemClicked );
            // 
            // toolStripButtonCopy
            // 
            this.toolStripButtonCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonCopy.Image                  = ((System.Drawing.Image)(resources.GetObject( "toolStripButtonCopy.Image" )));
            this.toolStripButtonCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonCopy.Name = "toolStripButtonCopy";
            this.toolStripButtonCopy.Size = new System.Drawing.Size( 23, 22 );
            this.toolStripButtonCopy.Tag = "Copy";
            this.toolStripButtonCopy.ToolTipText = "Copy";
            // 
            // toolStripButtonPaste
            // 
            this.toolStripButtonPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonPaste.Image                  = ((System.Drawing.Image)(resources.GetObject( "toolStripButtonPaste.Image" )));
            this.toolStripButtonPaste.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonPaste.Name = "toolStripButtonPaste";
            this.toolStripButtonPaste.Size = new System.Drawing.Size( 23, 22 );
            this.toolStripButtonPaste.Tag = "Paste";
            this.toolStripButtonPaste.ToolTipText = "Paste";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size( 6, 25 );
            // 
            // toolStripButtonValidate
            // 
            this.toolStripButtonValidate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonValidate.Image                  = ((System.Drawing.Image)(resources.GetObject( "toolStripButtonValidate.Image" )));
            this.toolStripButtonValidate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonValidate.Name = "toolStripButtonValidate";
            this.toolStripButtonValidate.Size = new System.Drawing.Size( 23, 22 );
            this.toolStripButtonValidate.Tag = "Validate";
            this.toolStripButtonValidate.ToolTipText = "Validate";
            // 
            // labelUnitsDescription
            // 
            this.labelUnitsDescription.AutoSize = true;
            this.labelUnitsDescription.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelUnitsDescription.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelUnitsDescription.Location = new System.Drawing.Point( 15, 22 );
            this.labelUnitsDescription.Name = "labelUnitsDescription";
            this.labelUnitsDescription.Size = new System.Drawing.Size( 34, 13 );
            this.labelUnitsDescription.TabIndex = 1;
            this.labelUnitsDescription.Text = "Fields";
            // 
            // buttonIIf
            // 
            this.buttonIIf.Location = new System.Drawing.Point( 390, 125 );
            this.buttonIIf.Name = "buttonIIf";
            this.buttonIIf.Size = new System.Drawing.Size( 86, 23 );
            this.buttonIIf.TabIndex = 18;
            this.buttonIIf.Text = "Iif";
            this.toolTip.SetToolTip( this.buttonIIf, "iif(<condition>, <then-return-value>, <else-return-value>" );
            this.buttonIIf.UseVisualStyleBackColor = true;
            this.buttonIIf.Click += new System.EventHandler( this.buttonIIf_Click );
            // 
            // FormulaFieldEditorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton   = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size( 634, 452);
            this.Controls.Add( this.buttonIIf );
            this.Controls.Add( this.labelUnitsDescription );
            this.Controls.Add( this.toolStripFormula );
            this.Controls.Add( this.buttonHelp );
            this.Controls.Add( this.buttonCancel );
            this.Controls.Add( this.buttonOK );
            this.Controls.Add( this.labelFunctions );
            this.Controls.Add( this.labelFields );
            this.Controls.Add( this.buttonPower );
            this.Controls.Add( this.buttonBrackets );
            this.Controls.Add( this.buttonMultiply );
            this.Controls.Add( this.buttonDivide );
            this.Controls.Add( this.buttonMinus );
            this.Controls.Add( this.buttonPlus );
            this.Controls.Add( this.quickAttributeSelection );
            this.Controls.Add( this.listViewControlFunctions );
            this.Controls.Add( this.listViewControlFields );
            this.Controls.Add( this.textBoxExpression );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size( 16, 410 );
            this.Name = "FormulaFieldEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp( this, false );
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "FormulaFieldEditorForm";
            this.toolStripFormula.ResumeLayout( false );
            this.toolStripFormula.PerformLayout();
            this.ResumeLayout( false );
            this.PerformLayout();

        }

        #endregion Windows Form Designer generated code

        #endregion Component Designer generated code
    }

    #endregion Class FormulaFieldEditorForm
}
