/*
 * Shows a fixed dialog where the user picks an export type through a field definition control
 * bound to the form model's ExportType field. Export marks the dialog OK, commits the form model
 * and closes; Cancel closes without committing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Reporting.Application;

namespace Syrofen.Framework.Windows.Forms.Reporting.Forms
{
	/// <summary>
	/// Class: ReportExportForm
	/// 
	/// Description:
	///		Deals with presentation and editting of output from projects
	/// 
	/// Collaborates with: 
	///		Syrofen.Framework.Windows.Forms.Forms.SyrofenForm
	/// 
	/// </summary>
	public class ReportExportForm : Syrofen.Framework.Windows.Forms.Forms.SyrofenForm
	{

		#region Constructors
		public ReportExportForm(SyrofenFormModel formModel) : base(formModel)
		{
			InitializeComponent();
		}

		#endregion	
		
		#region Dispose
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion
		
		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources= new System.ComponentModel.ComponentResourceManager(typeof(ReportExportForm));
			this.fieldDefinitionControlExportType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.buttonExport = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// fieldDefinitionControlExportType
			// 
			this.fieldDefinitionControlExportType.FieldDefinition = null;
			this.fieldDefinitionControlExportType.FieldDefinitionName = null;
			this.fieldDefinitionControlExportType.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlExportType, "fieldDefinitionControlExportType");
			this.fieldDefinitionControlExportType.Name = "fieldDefinitionControlExportType";
			this.fieldDefinitionControlExportType.ReadOnlyDelegate = null;
			this.fieldDefinitionControlExportType.StandardCheckBox = false;
			// 
			// buttonExport
			// 
			resources.ApplyResources(this.buttonExport, "buttonExport");
			this.buttonExport.Name = "buttonExport";
			this.buttonExport.Click += new System.EventHandler(this.buttonExport_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			// 
			// ReportExportForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.fieldDefinitionControlExportType);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonExport);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ReportExportForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);

		}
		#endregion
		protected override void InitializeBindings()
		{
			// Binding happens here rather than in the constructor, because the designer code
			// leaves the control with a null FieldDefinition.
			fieldDefinitionControlExportType.FieldDefinition= ReportExportFormModel.ReportExportEditorModel.BindingFieldDefinitionNamed("ExportType");
		}
		#region Properties and Private Methods
		private ReportExportFormModel ReportExportFormModel
		{
			// Casts the base form model, so the form must be built with a ReportExportFormModel or
			// binding fails with InvalidCastException.
			get{return (ReportExportFormModel)(FormModel);}
		}
		#endregion
		#region Button Handlers
		private void buttonExport_Click(object sender, System.EventArgs e)
		{
			// The result is set before the model commits, and Close runs only if Ok() returns
			// without throwing.
			DialogResult = DialogResult.OK;
			FormModel.Ok();
			Close();

		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// Cancel never calls FormModel.Ok(), so no edits are committed.
			DialogResult = DialogResult.Cancel;
			Close();
		}
		#endregion
		private System.Windows.Forms.Button buttonExport;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonHelp;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlExportType;
		private System.ComponentModel.Container components= null;
	}
}
