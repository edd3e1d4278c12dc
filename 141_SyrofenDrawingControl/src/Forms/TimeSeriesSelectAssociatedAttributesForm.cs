using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Forms
{
	/// <summary>
	/// This form lets you choose an associated attribute for a time series attribute.  
	/// </summary>

	public class TimeSeriesSelectAssociatedAttributesForm : SyrofenForm
	{
		private Button buttonOK;
		private Button buttonCancel;
		private Button buttonHelp;
		private Framework.Windows.Forms.Components.FieldDefinitionControl fdcAttributeSelection;

		/// <summary>	
		/// Required designer variable.	
		/// </summary>	
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="TimeSeriesSelectAssociatedAttributesForm"/> class.
		/// </summary>
		public TimeSeriesSelectAssociatedAttributesForm(Application.TimeSeriesSelectAssociatedAttributesFormModel formModel) : base(formModel)
		{
			InitializeComponent();
			// Help is wired after InitializeComponent because buttonHelp does not exist before it.
			InitializeHelpEx(buttonHelp, FormModel.HelpId);
		}

		/// <summary>	
		/// Clean up any resources being used.	
		/// </summary>	
		protected override void Dispose(bool aoDisposing)
		{
			// Managed components are released only on an explicit Dispose, not from a finalizer.
			if (aoDisposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(aoDisposing);

		}

		#region Windows Form Designer generated code

		/// <summary>	
		/// This method is required for Windows Forms designer support.	
		/// Do not change the contents of this method with the code editor.	
		/// </summary>	
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimeSeriesSelectAssociatedAttributesForm));
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.fdcAttributeSelection = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Name = "buttonOK";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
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
			// fdcAttributeSelection
			// 
			resources.ApplyResources(this.fdcAttributeSelection, "fdcAttributeSelection");
			this.fdcAttributeSelection.BackColor = System.Drawing.SystemColors.Control;
			this.fdcAttributeSelection.ExpandInputControlOverUnitLabel = true;
			this.fdcAttributeSelection.FieldDefinition = null;
			this.fdcAttributeSelection.FieldDefinitionName = null;
			this.fdcAttributeSelection.InputBackColor = System.Drawing.Color.Empty;
			this.fdcAttributeSelection.Name = "fdcAttributeSelection";
			this.fdcAttributeSelection.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcAttributeSelection, ((bool)(resources.GetObject("fdcAttributeSelection.ShowHelp"))));
			// 
			// TimeSeriesSelectAssociatedAttributesForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.fdcAttributeSelection);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "TimeSeriesSelectAssociatedAttributesForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Initializes the bindings.
		/// </summary>
		protected override void InitializeBindings()
		{
            // The editor shows nothing until a field definition is assigned here; the designer
            // leaves it null. The name must match a field on the editor model.
            fdcAttributeSelection.FieldDefinition = SelectAttributesFormModel.TimeSeriesSelectAssociatedAttributesEditorModel.BindingFieldDefinitionNamed("AssociatedFieldName");
		}

		/// <summary>
		/// Refreshes the bound controls.
		/// </summary>
		/// <param name="aoSender">The object that raised the event.</param>
		/// <param name="aea">The event data.</param>
		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
            // Redraws the field editor from the model whenever the base form signals that the
            // bound data changed.
            fdcAttributeSelection.RefreshControls();
		}

		/// <summary>
		/// Initializes the text.
		/// </summary>
		protected override void InitializeText()
		{
			// The title is set before the base call so that any text handling in the base form
			// sees the localized title.
			this.Text = TextManager.Current["TimeSeriesSelectAssociatedAttributesFormTitle"];
			base.InitializeText();
		}

		#region Private methods

		/// <summary>
		/// Handles the Click event of the buttonOK control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void buttonOK_Click(object sender, EventArgs e)
		{
			// The OK button's DialogResult closes the dialog after this handler runs, so the model
			// commits the choice before the caller sees OK.
			FormModel.Ok();
		}
		#endregion

		#region Private properties

		/// <summary>
		/// Gets the form's model.
		/// </summary>
		/// <value>
		/// The form's model.
		/// </value>
		private Application.TimeSeriesSelectAssociatedAttributesFormModel SelectAttributesFormModel
		{
			get
			{
                // The cast always succeeds because the only constructor takes a
                // TimeSeriesSelectAssociatedAttributesFormModel and passes it to the base form.
                return (Application.TimeSeriesSelectAssociatedAttributesFormModel)FormModel;
			}
		}
		#endregion

	}
}
