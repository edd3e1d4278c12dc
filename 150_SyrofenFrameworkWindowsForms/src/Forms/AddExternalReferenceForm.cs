/*
 * Shows a dialog for attaching an external file reference to a chosen element, bound to the
 * current AddExternalReferenceData record of the form model's editor model. The four field
 * controls get their field definitions from that editor model by name; the Browse button writes a
 * picked file into the record, and the OK button checks the record before closing. A change of
 * owner type rebinds the element control, and Dispose releases the designer container. The Syrofen
 * override hooks set up bindings, handlers and localized text and refresh the controls, with
 * DisposeEvents undoing the handlers InitializeEvents adds.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;

using Syrofen.ProjectWiseFacade;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Adapting;
                                                                  
using H=Syrofen.Framework.Application;
using S=Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Forms
{
	public class AddExternalReferenceForm : SyrofenForm
	{
        #region Fields

        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonHelp;
        private FieldDefinitionControl fdcElementType;
        private FieldDefinitionControl fdcElement;
        private FieldDefinitionControl fdcExternalReference;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.Button buttonView;
        private NotesFieldDefinitionControl fdcDescription;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.ToolTip toolTip;
        private System.ComponentModel.IContainer components;

        #endregion //Fields

        #region Public methods

        /// <summary>
        /// Runs only the designer setup: no form model is passed and the help button is not wired.
        /// </summary>
        public AddExternalReferenceForm()
		{
            InitializeComponent();
		}

        public AddExternalReferenceForm( SyrofenFormModel amodel )
            : base( amodel )
        {
            InitializeComponent();
            // Runs after InitializeComponent, because buttonHelp must already exist before it can
            // be handed to the help setup.
            base.InitializeHelpEx(this.buttonHelp, "35096");
        }
        
        public void RefreshControls()
		{
            // Passes this form and empty event arguments so that every bound field control redraws
            // from the current record.
            this.RefreshBoundControls( this, EventArgs.Empty );
		}

		protected override void Dispose( bool disposing )       
		{
			if( disposing )
			{
				// Only components the designer put into the container, here the tooltip, are
				// released this way.
				if( this.components != null )
				{
					this.components.Dispose();
				}
			}
            
			base.Dispose(disposing);
		}
        
        #endregion //Public methods
        
        #region Syrofen methods

        protected override void InitializeBindings()
        {
            // Each 'as' cast leaves the control with a null definition if the named entry is
            // missing or is not an IBindingFieldDefinition.
            this.fdcElementType.FieldDefinition = this.AddExternalReferenceFormModel.AddExternalReferenceEditorModel.FieldDefinitionNamed( "AddExternalReferenceData.OwnerType" ) as IBindingFieldDefinition;
            this.fdcElement.FieldDefinition = this.AddExternalReferenceFormModel.AddExternalReferenceEditorModel.FieldDefinitionNamed( "AddExternalReferenceData.Owner" ) as IBindingFieldDefinition;
            this.fdcExternalReference.FieldDefinition = this.AddExternalReferenceFormModel.AddExternalReferenceEditorModel.FieldDefinitionNamed( "AddExternalReferenceData.FileString" ) as IBindingFieldDefinition;
            this.fdcDescription.FieldDefinition = this.AddExternalReferenceFormModel.AddExternalReferenceEditorModel.FieldDefinitionNamed( "AddExternalReferenceData.Description" ) as IBindingFieldDefinition;
        }

        protected override void InitializeEvents()
        {
            // The owner-type subscription below uses a direct cast, so it throws if that
            // definition is not a FieldDefinitionBase.
            this.Closing += AddExternalReferenceForm_Closing;
            this.buttonOk.Click += buttonOK_Click;
            this.buttonCancel.Click += buttonCancel_Click;
            this.buttonBrowse.Click += buttonBrowse_Click;
            this.buttonView.Click += buttonView_Click;
            ((FieldDefinitionBase)this.AddExternalReferenceFormModel.AddExternalReferenceEditorModel.FieldDefinitionNamed("AddExternalReferenceData.OwnerType")).ValueSet += this.OwnerTypeFieldDefinition_ValueSet;
        }

        protected override void InitializeText()
        {
            this.Text = S.TextManager.Current[ "addExternalReferenceFormTitle" ];
            // Button captions are looked up with each button's Name as the text key, so renaming a
            // button also changes which text it shows.
            this.buttonOk.Text = S.TextManager.Current[ this.buttonOk.Name ];
            this.buttonCancel.Text = S.TextManager.Current[ this.buttonCancel.Name ];
            this.buttonHelp.Text = S.TextManager.Current[ this.buttonHelp.Name ];
            this.toolTip.SetToolTip( this.buttonBrowse, S.TextManager.Current[ "BrowseTooltip" ] );
            this.toolTip.SetToolTip( this.buttonView, S.TextManager.Current[ "ViewTooltip" ] );
            this.toolTip.ShowAlways = true;
        }

        protected override void DisposeEvents()
        {
            // Every handler removed here has to match one added in InitializeEvents. Otherwise the
            // field definition keeps a reference to this form after it is gone.
            base.DisposeEvents();
            this.buttonOk.Click -= buttonOK_Click;
            this.buttonCancel.Click -= buttonCancel_Click;
            this.buttonBrowse.Click -= buttonBrowse_Click;
            this.buttonView.Click -= buttonView_Click;
            ((FieldDefinitionBase)this.AddExternalReferenceFormModel.AddExternalReferenceEditorModel.FieldDefinitionNamed("AddExternalReferenceData.OwnerType")).ValueSet -= this.OwnerTypeFieldDefinition_ValueSet;
        }

        protected override void RefreshBoundControls( object aoSender, EventArgs aea )
        {
            this.fdcElementType.RefreshControls();
            this.fdcElement.RefreshControls();
            this.fdcExternalReference.RefreshControls();
            this.fdcDescription.RefreshControls();
        }
        #endregion //Syrofen methods

        #region Properties

        private AddExternalReferenceFormModel AddExternalReferenceFormModel
        {
            // Throws InvalidCastException if the form was built with a model of another type.
            get { return (AddExternalReferenceFormModel)this.FormModel; }
        }

        #endregion //Properties

        #region Event handlers

        private void OwnerTypeFieldDefinition_ValueSet(object sender, EventArgs e)
        {
            // Clearing first means the control gets a new value on the next assignment, even when
            // the lookup returns the same definition object. This makes the element field rebind
            // after the owner type changes.
            fdcElement.FieldDefinition = null;
            fdcElement.FieldDefinition = this.AddExternalReferenceFormModel.AddExternalReferenceEditorModel.FieldDefinitionNamed("AddExternalReferenceData.Owner") as IBindingFieldDefinition;
        }

        private void buttonBrowse_Click( object sender, System.EventArgs e )
        {
            OpenFileWrapper oOpenFileWrapper = new OpenFileWrapper();
            oOpenFileWrapper.AddExtension = true;
            oOpenFileWrapper.CheckFileExists = true;
            oOpenFileWrapper.CheckPathExists = true;
            oOpenFileWrapper.Filter = S.TextManager.Current["allFiles"] + " (*.*)|*.*";
            oOpenFileWrapper.RestoreDirectory = true;
            oOpenFileWrapper.Title = S.TextManager.Current["externalReferenceBrowseDialogTitle"];
            // Nothing in the record changes unless the user confirms a file. The filter lists all
            // files, and CheckFileExists rejects names that do not exist.
            if(DialogResult.OK == oOpenFileWrapper.ShowPrompt(this, false))
            {
                // The file goes into the record at the editor model's current Position, the same
                // record the bound controls show.
                AddExternalReferenceData currentObject = 
                    this.AddExternalReferenceFormModel.AddExternalReferenceEditorModel.GetObjectAt( 
                    this.AddExternalReferenceFormModel.AddExternalReferenceEditorModel.Position );

                currentObject.FileProxy = oOpenFileWrapper.FileProxy;

                // Only the reference control is refreshed, because the file is the only field this
                // handler changes.
                this.fdcExternalReference.RefreshControls();
            }

            // Runs on both the OK and cancel paths of the prompt.
            oOpenFileWrapper.Dispose();
            oOpenFileWrapper = null;
        }

        private void buttonView_Click(object sender, System.EventArgs e)
        {
            this.AddExternalReferenceFormModel.ViewCurrentExternalReference();
        }

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            // DialogResult is set before the check, so a rejected record still carries OK.
            this.DialogResult = DialogResult.OK;
            bool boolInvalid = false;
            AddExternalReferenceData currentObject =
                AddExternalReferenceFormModel.AddExternalReferenceEditorModel.GetObjectAt(
                AddExternalReferenceFormModel.AddExternalReferenceEditorModel.Position);

            // A zero in either OwnerType or Owner counts as "not chosen". For example, OwnerType 3
            // with Owner 0 still triggers the warning.
            if (currentObject.OwnerType == 0 /* no owner type chosen */ || currentObject.Owner == 0)
            {
                MessageBoxLibrary.ShowWarning(
                    this,
                    S.TextManager.Current["AddExternalReferenceForm.NoElementSpecified"],
                    AddExternalReferenceFormModel.ApplicationDescription.Label);
                boolInvalid = true;
            }

            // After a warning, Close is not called by this handler.
            if (!boolInvalid)
                this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // buttonCancel is also the form's CancelButton, so pressing Escape takes the same
            // route.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void AddExternalReferenceForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void fdcElement_ExtraEditCommandExecuted(object sender, EventArgs e)
        {
            // While a pick does not block, the owner window is enabled again. A blocking pick
            // unlocks the model and keeps the owner window disabled.
            if (!this.AddExternalReferenceFormModel.BlockingPickOperation)
            {
                FormLibrary.EnableOwnerWindow(this.AddExternalReferenceFormModel.OwnerWindow);
            }
            else
            {
                this.AddExternalReferenceFormModel.Unlock();
                FormLibrary.DisableOwnerWindow(this.AddExternalReferenceFormModel.OwnerWindow);
            }
        }

        #endregion //Event handlers

        #region Designer

        /// <summary>
        /// Layout and the ShowHelp flags come from the form's resources. The captions and tooltips
        /// set here are replaced later by the localized texts in InitializeText.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddExternalReferenceForm));
            this.fdcElementType = new FieldDefinitionControl();
            this.fdcElement = new FieldDefinitionControl();
            this.fdcExternalReference = new FieldDefinitionControl();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.buttonView = new System.Windows.Forms.Button();
            this.fdcDescription = new NotesFieldDefinitionControl();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // fdcElementType
            // 
            this.fdcElementType.ControlWidthPercent = 65;
            this.fdcElementType.FieldDefinition = null;
            this.fdcElementType.FieldDefinitionName = null;
            this.fdcElementType.InputBackColor = System.Drawing.Color.Empty;
            this.fdcElementType.LabelWidthPercent = 35;
            resources.ApplyResources(this.fdcElementType, "fdcElementType");
            this.fdcElementType.ManualSizing = true;
            this.fdcElementType.Name = "fdcElementType";
            this.fdcElementType.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcElementType, ((bool)(resources.GetObject("fdcElementType.ShowHelp"))));
            this.fdcElementType.SupportsTooltips = false;
            this.fdcElementType.TooltipAutoPopDelay = 0;
            this.fdcElementType.UnitWidth = 0;
            this.fdcElementType.UseDropdownButton = false;
            this.fdcElementType.UseExtraEditButton2 = false;
            // 
            // fdcElement
            // 
            this.fdcElement.ControlWidthPercent = 65;
            this.fdcElement.FieldDefinition = null;
            this.fdcElement.FieldDefinitionName = null;
            this.fdcElement.InputBackColor = System.Drawing.Color.Empty;
            this.fdcElement.LabelWidthPercent = 35;
            resources.ApplyResources(this.fdcElement, "fdcElement");
            this.fdcElement.ManualSizing = true;
            this.fdcElement.Name = "fdcElement";
            this.fdcElement.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcElement, ((bool)(resources.GetObject("fdcElement.ShowHelp"))));
            this.fdcElement.SupportsTooltips = false;
            this.fdcElement.TooltipAutoPopDelay = 0;
            this.fdcElement.UnitWidth = 0;
            this.fdcElement.UseDropdownButton = false;
            this.fdcElement.UseExtraEditButton2 = false;
            this.fdcElement.ExtraEditCommandExecuted += new System.EventHandler(this.fdcElement_ExtraEditCommandExecuted);
            // 
            // fdcExternalReference
            // 
            this.fdcExternalReference.ControlWidthPercent = 65;
            this.fdcExternalReference.FieldDefinition = null;
            this.fdcExternalReference.FieldDefinitionName = null;
            this.fdcExternalReference.InputBackColor = System.Drawing.Color.Empty;
            this.fdcExternalReference.LabelWidthPercent = 35;
            resources.ApplyResources(this.fdcExternalReference, "fdcExternalReference");
            this.fdcExternalReference.ManualSizing = true;
            this.fdcExternalReference.Name = "fdcExternalReference";
            this.fdcExternalReference.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcExternalReference, ((bool)(resources.GetObject("fdcExternalReference.ShowHelp"))));
            this.fdcExternalReference.SupportsTooltips = false;
            this.fdcExternalReference.TooltipAutoPopDelay = 0;
            this.fdcExternalReference.UnitWidth = 0;
            this.fdcExternalReference.UseDropdownButton = false;
            this.fdcExternalReference.UseExtraEditButton2 = false;
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonOk, ((bool)(resources.GetObject("buttonOk.ShowHelp"))));
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
            // 
            // buttonBrowse
            // 
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.Name = "buttonBrowse";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonBrowse, ((bool)(resources.GetObject("buttonBrowse.ShowHelp"))));
            this.toolTip.SetToolTip(this.buttonBrowse, resources.GetString("buttonBrowse.ToolTip"));
            // 
            // buttonView
            // 
            resources.ApplyResources(this.buttonView, "buttonView");
            this.buttonView.Name = "buttonView";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonView, ((bool)(resources.GetObject("buttonView.ShowHelp"))));
            this.toolTip.SetToolTip(this.buttonView, resources.GetString("buttonView.ToolTip"));
            // 
            // fdcDescription
            // 
            this.fdcDescription.FieldDefinition = null;
            resources.ApplyResources(this.fdcDescription, "fdcDescription");
            this.fdcDescription.Name = "fdcDescription";
            this.fdcDescription.NotesLabel = "<label>";
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcDescription, ((bool)(resources.GetObject("fdcDescription.ShowHelp"))));
            // 
            // AddExternalReferenceForm
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.fdcDescription);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.fdcElementType);
            this.Controls.Add(this.fdcElement);
            this.Controls.Add(this.fdcExternalReference);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddExternalReferenceForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.ResumeLayout(false);
        }

        #endregion //Designer
    }
}
