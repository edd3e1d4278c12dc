/*
 * Designer half of the hydrograph construction dialog. It creates a fixed, non-resizable dialog
 * with a collection grid, an increment field, a collection toolbar, and OK, Cancel and Help
 * buttons, all laid out from resources. OK is the accept button and Cancel the cancel button, so
 * Enter and Escape reach the click handlers that either validate and generate the hydrograph or
 * cancel the edit.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewerProduct.Application.Components.Hydrology;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Forms.Components.Hydrology
{
	public partial class ConstructHydrographEditorForm : SyrofenForm
	{
		#region Designer Code
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Starts with no field definition. Binding assigns it the hydrograph collection, which the
		/// toolbar and the delete handler then use.
		/// </summary>
		private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlHydrograph;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlIncrement;
		private Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl collectionEditorToolbarHydrograph;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonHelp;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Checked for null before it is disposed.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConstructHydrographEditorForm));
			this.collectionFieldDefinitionControlHydrograph = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
			this.fieldDefinitionControlIncrement = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.collectionEditorToolbarHydrograph = new Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// collectionFieldDefinitionControlHydrograph
			// 
			this.collectionFieldDefinitionControlHydrograph.CollectionDomainFieldDefinition = null;
			resources.ApplyResources(this.collectionFieldDefinitionControlHydrograph, "collectionFieldDefinitionControlHydrograph");
			this.collectionFieldDefinitionControlHydrograph.Name = "collectionFieldDefinitionControlHydrograph";
			this.collectionFieldDefinitionControlHydrograph.NoCollectionDisplayText = "<No Collection>";
			// 
			// fieldDefinitionControlIncrement
			// 
			this.fieldDefinitionControlIncrement.FieldDefinition = null;
			this.fieldDefinitionControlIncrement.FieldDefinitionName = null;
			this.fieldDefinitionControlIncrement.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlIncrement, "fieldDefinitionControlIncrement");
			this.fieldDefinitionControlIncrement.Name = "fieldDefinitionControlIncrement";
			this.fieldDefinitionControlIncrement.ReadOnlyDelegate = null;
			this.fieldDefinitionControlIncrement.StandardCheckBox = false;
			// 
			// collectionEditorToolbarHydrograph
			// 
			this.collectionEditorToolbarHydrograph.DeleteStatusDelegate = null;
			this.collectionEditorToolbarHydrograph.SyrofenContainerControlModel = null;
			this.collectionEditorToolbarHydrograph.IsGraphable = false;
			this.collectionEditorToolbarHydrograph.IsReportable = false;
			this.collectionEditorToolbarHydrograph.IsTablable = false;
			resources.ApplyResources(this.collectionEditorToolbarHydrograph, "collectionEditorToolbarHydrograph");
			this.collectionEditorToolbarHydrograph.Name = "collectionEditorToolbarHydrograph";
			this.helpProviderSyrofenForm.SetShowHelp(this.collectionEditorToolbarHydrograph, ((bool)(resources.GetObject("collectionEditorToolbarHydrograph.ShowHelp"))));
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
			this.buttonHelp.UseVisualStyleBackColor = true;
			// 
			// ConstructHydrographEditorForm
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.collectionEditorToolbarHydrograph);
			this.Controls.Add(this.fieldDefinitionControlIncrement);
			this.Controls.Add(this.collectionFieldDefinitionControlHydrograph);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ConstructHydrographEditorForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
		}
		#endregion
		#endregion Designer Code
	}
}
