/*
 * Lets the user edit one freeform annotation text held by a field definition from the form model,
 * with a quick attribute picker that drops field placeholders into the text. InitializeBindings
 * wires the picker and the notes control to the model and makes the definition writable. Each exit
 * path (OK, Cancel, or any close through SyrofenForm_Closing) sets it back to read-only. Only OK
 * copies the text box contents into the definition's Value and reports DialogResult.OK; any other
 * close keeps the Cancel result set in the constructor.
 */
using System;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Forms.Components;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Mapping.Application;
using Syrofen.Domain;

namespace Syrofen.Mapping.Forms
{
	/// <summary>
	/// Form where the user can edit the freeform text of an annotation.
	/// </summary>
	public class FreeFormAnnotationEditorForm : SyrofenForm
	{
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonHelp;
        /// <summary>
        /// InitializeComponent never assigns this, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private Syrofen.Framework.Windows.Forms.Forms.Components.QuickAttributeSelectionUserControl quickAttributeSelectionUserControl;
        private Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl nfdFreeFormText;

		#region Constructors
		public FreeFormAnnotationEditorForm( SyrofenFormModel formModel )
            : base( formModel )
		{
			// Required for Windows Form Designer support
            InitializeComponent();
			// Default result, so a close without pressing OK reports Cancel to the caller.
			DialogResult = DialogResult.Cancel;
		}
		#endregion Constructors

        #region Disposal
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
		#endregion Disposal

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FreeFormAnnotationEditorForm));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.nfdFreeFormText = new Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl();
            this.quickAttributeSelectionUserControl = new Syrofen.Framework.Windows.Forms.Forms.Components.QuickAttributeSelectionUserControl();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
            // 
            // nfdFreeFormText
            // 
            resources.ApplyResources(this.nfdFreeFormText, "nfdFreeFormText");
            this.nfdFreeFormText.FieldDefinition = null;
            this.nfdFreeFormText.Name = "nfdFreeFormText";
            this.nfdFreeFormText.NotesLabel = "";
            this.helpProviderSyrofenForm.SetShowHelp(this.nfdFreeFormText, ((bool)(resources.GetObject("nfdFreeFormText.ShowHelp"))));
            // 
            // quickAttributeSelectionUserControl
            // 
            this.quickAttributeSelectionUserControl.FilterFieldsByActiveSolver = false;
            this.quickAttributeSelectionUserControl.SyrofenContainerControlModel = null;
            resources.ApplyResources(this.quickAttributeSelectionUserControl, "quickAttributeSelectionUserControl");
            this.quickAttributeSelectionUserControl.Name = "quickAttributeSelectionUserControl";
            this.quickAttributeSelectionUserControl.QuickAttributeButtonText = "&Append  >";
            this.helpProviderSyrofenForm.SetShowHelp(this.quickAttributeSelectionUserControl, ((bool)(resources.GetObject("quickAttributeSelectionUserControl.ShowHelp"))));
            this.quickAttributeSelectionUserControl.SelectionEnded += new Syrofen.Framework.Windows.Forms.Application.QuickAttributeSelectionEndedEventHandler(this.quickAttributeSelectionUserControl_SelectionEnded);
            // 
            // FreeFormAnnotationEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.quickAttributeSelectionUserControl);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.nfdFreeFormText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FreeFormAnnotationEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);

		}
		#endregion Windows Form Designer generated code

        #region Properties
        /// <summary>
        /// Write-only pass-through to the picker; a value set here overrides the false that
        /// InitializeComponent sets.
        /// </summary>
        public bool FilterFieldsByActiveSolver
        {
            set
            {
                quickAttributeSelectionUserControl.FilterFieldsByActiveSolver = value;
            }
        }
        #endregion Properties

        #region Methods
        #region Control binding/refreshing and text initialization
        /// <summary>
        /// Order matters: the picker and field definition are bound first, then the definition is
        /// made writable, then RefreshBoundControls fills the control. The TextBox casts assume the
        /// notes control's active input is a TextBox and throw InvalidCastException otherwise.
        /// </summary>
        protected override void InitializeBindings()
        {
            quickAttributeSelectionUserControl.LoadUserControl(FreeFormAnnotationEditorFormModel.QuickAttributeSelectionUserControlModel);

            nfdFreeFormText.FieldDefinition = FreeFormAnnotationEditorFormModel.FreeFormTextFieldDefinition;
            ((TextBox)nfdFreeFormText.ActiveInputControl).ScrollBars = ScrollBars.Both;
            ((TextBox)nfdFreeFormText.ActiveInputControl).WordWrap = false;

            // This is the only editable control
            ((FieldDefinitionBase)nfdFreeFormText.FieldDefinition).ReadOnly = false;

            RefreshBoundControls(this, EventArgs.Empty);

            InitializeHelpEx(buttonHelp, FormModel.HelpId);
        }

        /// <summary>
        /// Scroll bars and wrapping are set again after each refresh so the text box keeps both
        /// scroll bars and no wrapping, whatever RefreshControls does to the control.
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, System.EventArgs aea)
        {
            nfdFreeFormText.RefreshControls();

            ((TextBox)nfdFreeFormText.ActiveInputControl).ScrollBars = ScrollBars.Both;
            ((TextBox)nfdFreeFormText.ActiveInputControl).WordWrap = false;
        }

        /// <summary>
        /// The title is looked up by the form's Name, which InitializeComponent sets, and the
        /// picker's button text replaces the fixed designer label.
        /// </summary>
        protected override void InitializeText()
        {

            this.Text = TextManager.Current[base.Name, new string[0]];
            quickAttributeSelectionUserControl.QuickAttributeButtonText = TextManager.Current["FreeformAnnotation_AppendField", new string[0]];
        }
        #endregion Control binding/refreshing and text initialization

        /// <summary>
        /// Throws InvalidCastException if the form was built with any other model type.
        /// </summary>
        private FreeFormAnnotationEditorFormModel FreeFormAnnotationEditorFormModel
        {
            get
            {
                return (FreeFormAnnotationEditorFormModel)this.FormModel;
            }
        }

        /// <summary>
        /// The text is read from the input control rather than the definition, so edits reach Value
        /// only here; the definition is locked before the copy.
        /// </summary>
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            ((FieldDefinitionBase)this.nfdFreeFormText.FieldDefinition).ReadOnly = true;
            nfdFreeFormText.FieldDefinition.Value = nfdFreeFormText.ActiveInputControl.Text;
            this.Close();
        }

        /// <summary>
        /// Nothing is written to Value, so the edited text is discarded.
        /// </summary>
        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            ((FieldDefinitionBase)this.nfdFreeFormText.FieldDefinition).ReadOnly = true;
            this.Close();
        }

        /// <summary>
        /// Runs on every close, so the definition returns to read-only even when the dialog is
        /// closed from the title bar.
        /// </summary>
        protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ((FieldDefinitionBase)nfdFreeFormText.FieldDefinition).ReadOnly = true;
            base.SyrofenForm_Closing(sender, e);
        }

        /// <summary>
        /// Inserts a placeholder for the chosen field at the caret only when the caret is strictly
        /// inside the text; at position 0, at the end, or on empty text it appends instead. For
        /// example, with text "abc", caret 1 inserts after "a", but caret 0 appends after "c".
        /// Unitized fields use a second text key that also takes the display-label placeholder.
        /// </summary>
        private void quickAttributeSelectionUserControl_SelectionEnded(object sender, Syrofen.Framework.Windows.Forms.Application.QuickAttributeSelectionEventArgs e)
        {
            int loInsertionIdx = ((TextBox)nfdFreeFormText.ActiveInputControl).SelectionStart;

            string lsDisplayLabelPlaceholder = TextManager.Current["hms.AnnotationPropertiesFormatterDisplayUnitLabelSpecialReplacementCharacter", new string[0]];
            
            // Freeform annotations support annotation special characters.
            if (loInsertionIdx > 0 && loInsertionIdx < nfdFreeFormText.ActiveInputControl.Text.Length)
            {
                string lsInsertFormatString = string.Empty;
                if(e.Field is IUnitizedField)
                lsInsertFormatString = nfdFreeFormText.ActiveInputControl.Text.Insert(loInsertionIdx, TextManager.Current["hms.FreeFormAnnotationInsertUnitized", new string[] { e.Field.Name, lsDisplayLabelPlaceholder }]);
                else
                    lsInsertFormatString = nfdFreeFormText.ActiveInputControl.Text.Insert(loInsertionIdx, TextManager.Current["hms.FreeFormAnnotationInsert", new string[] { e.Field.Name }]);

                // Replaces the whole text with the spliced string.
                nfdFreeFormText.ActiveInputControl.Text = lsInsertFormatString;
            }
            else
            {
                if (e.Field is IUnitizedField)
                    nfdFreeFormText.ActiveInputControl.Text += TextManager.Current["hms.FreeFormAnnotationInsertUnitized", new string[] { e.Field.Name, lsDisplayLabelPlaceholder }];
                else
                    nfdFreeFormText.ActiveInputControl.Text += TextManager.Current["hms.FreeFormAnnotationInsert", new string[] { e.Field.Name }];
            }
        }

        #endregion Methods
    }
}
