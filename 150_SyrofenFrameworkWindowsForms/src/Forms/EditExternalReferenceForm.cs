/*
 * Dialog for editing one external reference record: a file field and a description field, each
 * bound to a named field definition of the form model's editor model. Browse lets the user pick a
 * file and writes its proxy into the record at the editor model's current position. View asks the
 * form model to show the current reference, and OK or Cancel only set the dialog result and close.
 * Button handlers are attached in InitializeEvents and detached in DisposeEvents, which Dispose
 * calls before it disposes the form model.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

using Syrofen.ProjectWiseFacade;


namespace Syrofen.Framework.Windows.Forms.Forms
{
	/// <summary>
	/// The EditExternalReferenceForm is used to edit external reference attributes.
	/// </summary>
	public class EditExternalReferenceForm : SyrofenForm
	{
		private System.Windows.Forms.Button	buttonBrowse;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl	fdcExternalReference;
		private System.Windows.Forms.Button	buttonCancel;
		private System.Windows.Forms.Button	buttonHelp;
		private System.Windows.Forms.Button	buttonView;
		private Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl	fdcDescription;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.ToolTip toolTip;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Title from the two-argument constructor; InitializeText uses it instead of the localized
		/// default whenever it is not null.
		/// </summary>
		private string m_formTitle;

		/// <summary>
		/// Builds only the designer controls. Unlike the other two constructors, it passes no model
		/// and does not wire the help button.
		/// </summary>
		public EditExternalReferenceForm()
		{
			InitializeComponent();
		}

		public EditExternalReferenceForm( SyrofenFormModel amodel ) : base( amodel )
		{
			InitializeComponent();
			InitializeHelpEx( this.buttonHelp, "35097" );
		}

		public EditExternalReferenceForm( SyrofenFormModel amodel, string formTitle ) : base( amodel )
		{
			InitializeComponent();
			InitializeHelpEx( this.buttonHelp, "35097" );
			m_formTitle = formTitle;
		}
		
		/// <summary>
		/// Detaches the button handlers first, then disposes the form model read through
		/// EditExternalReferenceFormModel, then the designer components, and only then runs the
		/// base cleanup.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				DisposeEvents();

				if( EditExternalReferenceFormModel != null )
				{
					EditExternalReferenceFormModel.Dispose();
				}
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		
		}

		/// <summary>
		/// Field definitions are looked up by name. If a name is not found or is not an
		/// IBindingFieldDefinition, the as-cast hands null to the control.
		/// </summary>
		protected override void InitializeBindings()
		{
			// Set the bindings for the controls
			fdcExternalReference.FieldDefinition = EditExternalReferenceFormModel.EditExternalReferenceEditorModel.FieldDefinitionNamed( "EditExternalReferenceData.FileString" ) as IBindingFieldDefinition;
			fdcDescription.FieldDefinition = EditExternalReferenceFormModel.EditExternalReferenceEditorModel.FieldDefinitionNamed( "EditExternalReferenceData.Description" )as IBindingFieldDefinition;
		}

		protected override void InitializeEvents()
		{
			this.buttonOk.Click += new System.EventHandler( this.buttonOK_Click );
			this.buttonCancel.Click += new System.EventHandler( this.buttonCancel_Click );
			this.buttonBrowse.Click += new System.EventHandler( this.buttonBrowse_Click );
			this.buttonView.Click += new System.EventHandler( this.buttonView_Click );
		}

		protected override void InitializeText()
		{
			if( m_formTitle != null )
			{
				Text = m_formTitle;
			}
			else
			{
				Text = Syrofen.Support.Support.TextManager.Current[ "editExternalReferenceFormTitle" ];
			}

			// Button captions are looked up by each button's Name, so renaming a button changes
			// which text resource it shows.
			this.buttonOk.Text = Syrofen.Support.Support.TextManager.Current[ buttonOk.Name ];
			this.buttonCancel.Text = Syrofen.Support.Support.TextManager.Current[ buttonCancel.Name ];
			this.buttonHelp.Text = Syrofen.Support.Support.TextManager.Current[ buttonHelp.Name ];

			// tool tips
			toolTip.SetToolTip( this.buttonBrowse, Syrofen.Support.Support.TextManager.Current[ "BrowseTooltip" ] );
			toolTip.SetToolTip( this.buttonView, Syrofen.Support.Support.TextManager.Current[ "ViewTooltip" ] );
			toolTip.ShowAlways = true;
		}

		/// <summary>
		/// Each removal matches a subscription in InitializeEvents. A new EventHandler for the same
		/// method removes the earlier one because delegates compare by target and method.
		/// </summary>
		protected override void DisposeEvents()
		{
			base.DisposeEvents();
			this.buttonOk.Click -= new System.EventHandler( this.buttonOK_Click );
			this.buttonCancel.Click -= new System.EventHandler( this.buttonCancel_Click );
			this.buttonBrowse.Click -= new System.EventHandler( this.buttonBrowse_Click );
			this.buttonView.Click -= new System.EventHandler( this.buttonView_Click );
		}

		protected override void RefreshBoundControls( object aoSender, EventArgs aea )
		{
			fdcExternalReference.RefreshControls();
			fdcDescription.RefreshControls();
		}

		/// <summary>
		/// Direct cast of the base FormModel, so a model of any other type throws
		/// InvalidCastException on first use.
		/// </summary>
		private EditExternalReferenceFormModel EditExternalReferenceFormModel
		{
			get { return ( EditExternalReferenceFormModel ) FormModel; }
		}

		#region Event Handlers
		private void buttonBrowse_Click( object sender, EventArgs e )
		{
			OpenFileWrapper ofw = new OpenFileWrapper();
            ofw.AddExtension = true;
            ofw.CheckFileExists = true;
            ofw.CheckPathExists = true;
            ofw.Filter = Syrofen.Support.Support.TextManager.Current["allFiles"] + " (*.*)|*.*";
            ofw.RestoreDirectory = true;
            ofw.Title = Syrofen.Support.Support.TextManager.Current["externalReferenceBrowseDialogTitle"];
				
			// If the user has selected a file using the browser, set the input field to the file name and
			// refresh the file size, modified, and created controls.
			if( ofw.ShowPrompt( this, false ) == DialogResult.OK )
			{
				// The chosen file goes into the record at the editor model's current Position, and
				// only the file control is refreshed afterwards.
				EditExternalReferenceData data = EditExternalReferenceFormModel.EditExternalReferenceEditorModel.GetObjectAt( EditExternalReferenceFormModel.EditExternalReferenceEditorModel.Position );
				data.FileProxy = ofw.FileProxy;
				fdcExternalReference.RefreshControls();
			}
			ofw.Dispose();
			ofw = null;
		}

		private void buttonView_Click( object sender, EventArgs e )
		{
			EditExternalReferenceFormModel.ViewCurrentExternalReference();
		}

		private void buttonOK_Click( object sender, EventArgs e )
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Sets Cancel explicitly, although the designer also gives buttonCancel
		/// DialogResult.Cancel. Because the form's CancelButton is this button, pressing Escape
		/// takes this path too.
		/// </summary>
		private void buttonCancel_Click( object sender, EventArgs e )
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}



		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditExternalReferenceForm));
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.buttonBrowse = new System.Windows.Forms.Button();
			this.buttonView = new System.Windows.Forms.Button();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.fdcDescription = new Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl();
			this.fdcExternalReference = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// toolTip
			// 
			this.toolTip.ShowAlways = true;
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
			// fdcDescription
			// 
			this.fdcDescription.FieldDefinition = null;
			resources.ApplyResources(this.fdcDescription, "fdcDescription");
			this.fdcDescription.Name = "fdcDescription";
			this.fdcDescription.NotesLabel = "<label>";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcDescription, ((bool)(resources.GetObject("fdcDescription.ShowHelp"))));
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
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
			// 
			// EditExternalReferenceForm
			// 
			this.AcceptButton = this.buttonOk;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.fdcDescription);
			this.Controls.Add(this.buttonBrowse);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.fdcExternalReference);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonView);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EditExternalReferenceForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.ResumeLayout(false);

		}
		#endregion
	}
}
