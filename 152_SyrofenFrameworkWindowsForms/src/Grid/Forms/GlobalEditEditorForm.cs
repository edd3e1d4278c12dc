/*
 * Shows a fixed-size dialog with two field definition controls and OK and Cancel buttons. One
 * control is bound to the operation field of the global edit model passed in, and the other to its
 * new value field. InitializeBindings looks both field definitions up by name in that model and
 * then refreshes the controls. The form and button texts come from TextManager.Current, keyed by
 * control name. OK moves the focus to itself before closing with DialogResult.OK; Cancel, or
 * Escape through CancelButton, closes with DialogResult.Cancel.
 */
using System;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Grid.Forms
{
	/// <summary>
	/// Dialog of a global edit: the operation (set, add, multiply, ...) and the value to apply to
	/// one column of the selected rows. The caller commits the global edit model when the dialog
	/// returns OK.
	/// </summary>
	public class GlobalEditEditorForm : SyrofenForm
	{
		private System.ComponentModel.IContainer components = null;
		private FieldDefinitionControl fieldDefinitionControlOperation;
		private FieldDefinitionControl fieldDefinitionControlValue;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// Set once in the constructor and read only through the private GlobalEditEditorModel
		/// property when the bindings are made.
		/// </summary>
		private GlobalEditEditorModel m_globalEditEditorModel;

		public GlobalEditEditorForm(GlobalEditEditorModel globalEditEditorModel)
			: base(new PreInitializedSyrofenFormModel("GlobalEditEditorForm"))
		{
			m_globalEditEditorModel = globalEditEditorModel;
			InitializeComponent();
		}

		#region SyrofenForm Implementation

		protected override void InitializeBindings()
		{
			// The cast throws InvalidCastException if the definition found under this name is not
			// an IBindingFieldDefinition.
			fieldDefinitionControlOperation.FieldDefinition = (IBindingFieldDefinition)GlobalEditEditorModel.FieldDefinitionNamed("GlobalEditOperationFieldDefinition");
			fieldDefinitionControlValue.FieldDefinition = (IBindingFieldDefinition)GlobalEditEditorModel.FieldDefinitionNamed("GlobalEditNewValueFieldDefinition");
			// Refreshing right after binding makes the controls show the model's current operation
			// and value at once.
			RefreshBoundControls(this, EventArgs.Empty);
		}

		protected override void InitializeEvents()
		{
		}

		protected override void DisposeEvents()
		{
		}

		protected override void InitializeText()
		{
			// The keys are the designer Name values, so renaming a control changes which text is
			// looked up; the designer's own texts are replaced here.
			Text = TextManager.Current[Name];
			buttonOk.Text = TextManager.Current[buttonOk.Name];
			buttonCancel.Text = TextManager.Current[buttonCancel.Name];
		}

		protected override void InitializeVisually()
		{
		}

		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			fieldDefinitionControlOperation.RefreshControls();
			fieldDefinitionControlValue.RefreshControls();
		}

		#endregion

		private GlobalEditEditorModel GlobalEditEditorModel
		{
			get { return m_globalEditEditorModel; }
		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			// Moving the focus off the value control stores the text typed in it.
			buttonOk.Focus();
			DialogResult = DialogResult.OK;
			Close();
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			// The designer also gives buttonCancel the Cancel result and makes it the form's
			// CancelButton, so Escape ends the dialog the same way.
			DialogResult = DialogResult.Cancel;
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.fieldDefinitionControlOperation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlValue = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// fieldDefinitionControlOperation
			// 
			this.fieldDefinitionControlOperation.FieldDefinition = null;
			this.fieldDefinitionControlOperation.FieldDefinitionName = null;
			this.fieldDefinitionControlOperation.Location = new System.Drawing.Point(8, 12);
			this.fieldDefinitionControlOperation.Name = "fieldDefinitionControlOperation";
			this.fieldDefinitionControlOperation.Size = new System.Drawing.Size(330, 22);
			this.fieldDefinitionControlOperation.TabIndex = 0;
			// 
			// fieldDefinitionControlValue
			// 
			this.fieldDefinitionControlValue.FieldDefinition = null;
			this.fieldDefinitionControlValue.FieldDefinitionName = null;
			this.fieldDefinitionControlValue.Location = new System.Drawing.Point(8, 42);
			this.fieldDefinitionControlValue.Name = "fieldDefinitionControlValue";
			this.fieldDefinitionControlValue.Size = new System.Drawing.Size(330, 22);
			this.fieldDefinitionControlValue.TabIndex = 1;
			// 
			// buttonOk
			// 
			this.buttonOk.Location = new System.Drawing.Point(350, 12);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(80, 23);
			this.buttonOk.TabIndex = 2;
			this.buttonOk.Text = "OK";
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(350, 42);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(80, 23);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// GlobalEditEditorForm
			// 
			this.AcceptButton = this.buttonOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(438, 76);
			this.Controls.Add(this.fieldDefinitionControlOperation);
			this.Controls.Add(this.fieldDefinitionControlValue);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GlobalEditEditorForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Global Edit";
			this.ResumeLayout(false);
		}

		#endregion
	}
}
