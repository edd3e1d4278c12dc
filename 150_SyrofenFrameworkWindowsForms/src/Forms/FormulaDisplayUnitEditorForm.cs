/*
 * Dialog that edits a numeric formatter's display unit while showing a preview, using two
 * field-definition controls bound to named fields of the editor model reached through the form
 * model. Loading the form starts an edit on the editor model. OK or Cancel sets the dialog result,
 * forwards the choice to the form model's Ok or Cancel, and closes; closing ends the form model.
 * The editor model's item, format and position events all lead to RefreshBoundControls, which
 * redraws the preview and, for a modeless form only, the display unit control.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;


namespace Syrofen.Framework.Windows.Forms.Forms
{
	public class FormulaDisplayUnitEditorForm : SyrofenForm
	{
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.GroupBox		groupBox1;
		protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl	 fieldDefinitionControlPreview;
		protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl	 fieldDefinitionControlDisplayUnit;
		protected System.Windows.Forms.Button		buttonCancel;
		private System.Windows.Forms.Button buttonHelp;
		protected System.Windows.Forms.Button		buttonOk;


		/// <summary>
		/// When the editor model reports the field as unitless, the display unit control is hidden
		/// here; nothing in this class shows it again.
		/// </summary>
		public FormulaDisplayUnitEditorForm( SyrofenFormModel formModel ) : base( formModel )
		{
			InitializeComponent();

			AdjustUnitlessVisibility();
			InitializeHelp( this.buttonHelp );
			helpProviderSyrofenForm.SetHelpKeyword( this, ( 89999 ).ToString( CultureInfo.InvariantCulture ) );
		}

		protected override void DisposeEvents()
		{
			NumericFormatterEditorModel.PositionChanged -= new PositionChangeHandler( HandlePositionChanged );
			NumericFormatterEditorModel.FormatChanged -= new Syrofen.Framework.Support.FormatChangeHandler( HandleFormatChanged );
			NumericFormatterEditorModel.ItemsChanged -= new ItemsChangedEventHandler( this.HandleItemsChanged );
		}

		protected override void InitializeBindings()
		{
			// Processes pending window messages before the wait cursor is set for the binding
			// lookups.
			System.Windows.Forms.Application.DoEvents();
			Cursor.Current = Cursors.WaitCursor;

			// Set the preview field
			IBindingFieldDefinition ibdf = NumericFormatterEditorModel.FieldDefinitionNamed( "NumericFormatter.Preview" ) as IBindingFieldDefinition;
			fieldDefinitionControlPreview.FieldDefinition = ibdf;

			// Set the display units field
			IBindingFieldDefinition ibdfDisplayUnit = NumericFormatterEditorModel.FieldDefinitionNamed( "NumericFormatter.DisplayUnit" ) as IBindingFieldDefinition;
			fieldDefinitionControlDisplayUnit.FieldDefinition = ibdfDisplayUnit;
			// Treats the display unit input as a ComboBox and widens its drop-down by half. For
			// example, 120 pixels becomes 180, and because Convert.ToInt32 rounds halves to even,
			// 201 gives 301.5 and then 302.
			ComboBox cb = this.fieldDefinitionControlDisplayUnit.ActiveInputControl as ComboBox;
			cb.DropDownWidth = Convert.ToInt32(cb.DropDownWidth * 1.5);

			Cursor.Current = Cursors.Default;
		}

		protected override void InitializeText()
		{
			// The title comes from a text resource keyed by the form's Name, with the formatter's
			// Label passed as a second argument.
			this.Text = Syrofen.Support.Support.TextManager.Current[ this.Name, NumericFormatterEditorModel.NumericFormatter.Label ];
		}

		protected override void InitializeEvents()
		{
			NumericFormatterEditorModel.ItemsChanged += new ItemsChangedEventHandler( this.HandleItemsChanged );
			NumericFormatterEditorModel.FormatChanged += new Syrofen.Framework.Support.FormatChangeHandler( HandleFormatChanged );
			NumericFormatterEditorModel.PositionChanged += new PositionChangeHandler( HandlePositionChanged );
		}

		///<summary>
		/// Hides the display unit control is the field definition is unitless.
		///</summary>
		private void AdjustUnitlessVisibility()
		{
			if( NumericFormatterEditorModel.IsUnitless )
			{
				fieldDefinitionControlDisplayUnit.Visible = false;
			}
		}

		/// <summary>
		/// Uses as, so a form model of another type yields null, and NumericFormatterEditorModel
		/// then throws NullReferenceException.
		/// </summary>
		private NumericFormatterFormModel NumericFormatterFormModel
		{
			get { return FormModel as NumericFormatterFormModel; }
		}

		private NumericFormatterEditorModel NumericFormatterEditorModel
		{
			get { return NumericFormatterFormModel.NumericFormatterEditorModel; }
		}

		protected override void SyrofenForm_Load( object sender, EventArgs e )
		{
			base.SyrofenForm_Load( sender, e );

			// The edit begins only once the form loads, after the base load handler has run.
			NumericFormatterEditorModel.BeginEdit();
		}

		protected override void SyrofenForm_Closed( object sender, EventArgs e )
		{
			// The form model is ended before the base closed handling, however the dialog was
			// closed.
			FormModel.End();

			base.SyrofenForm_Closed( sender, e );
		}

		/// <summary>
		/// Refreshes all controls on this form that are bound to whatever is necessary.
		/// </summary>
		protected override void RefreshBoundControls( object aoSender, EventArgs aea )
		{
			fieldDefinitionControlPreview.RefreshControls();
			// The display unit control is refreshed only when the form is not shown modally; the
			// preview is always refreshed.
			if( !this.Modal )
			{
				fieldDefinitionControlDisplayUnit.RefreshControls();
			}

		}

		private void HandleItemsChanged( object sender, ItemsChangedEventArgs e )
		{
			// A refresh happens only for modifications that include the item at the current
			// position. Other change types and edits to other items are ignored.
			if( ( e.ItemChangeType == ItemChangeType.ItemsModified ) && ( e.ItemIndices.Contains( NumericFormatterEditorModel.Position ) ) )
			{
				RefreshBoundControls( sender, e );
			}
		}

		private void HandlePositionChanged( object sender, PositionEventArgs e )
		{
			RefreshBoundControls( sender, e );
		}

		private void HandleFormatChanged( object aobject, Syrofen.Framework.Support.FormatChangeEventArgs e )
		{
			RefreshBoundControls( aobject, e );
		}


		private void buttonCancel_Click( object sender, System.EventArgs e )
		{
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
			NumericFormatterFormModel.Cancel();
			Close();
		}

		private void buttonOk_Click( object sender, System.EventArgs e )
		{
			// DialogResult is set before the model is told and Close follows. The designer also
			// gives buttonOk DialogResult.OK.
			DialogResult = System.Windows.Forms.DialogResult.OK;
			NumericFormatterFormModel.Ok();
			Close();
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.fieldDefinitionControlDisplayUnit = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlPreview = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.fieldDefinitionControlPreview);
			this.groupBox1.Location = new System.Drawing.Point(7, 7);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(346, 48);
			this.groupBox1.TabIndex = 18;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Preview";
            // 
            // fieldDefinitionControlPreview
            // 
            this.fieldDefinitionControlPreview.FieldDefinition = null;
            this.fieldDefinitionControlPreview.FieldDefinitionName = null;
            this.fieldDefinitionControlPreview.HighReadOnlyColor = true;
            this.fieldDefinitionControlPreview.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlPreview.Location = new System.Drawing.Point(10, 17);
            this.fieldDefinitionControlPreview.Name = "fieldDefinitionControlPreview";
            this.fieldDefinitionControlPreview.ReadOnlyDelegate = null;
            this.fieldDefinitionControlPreview.Size = new System.Drawing.Size(330, 22);
            this.fieldDefinitionControlPreview.StandardCheckBox = false;
            this.fieldDefinitionControlPreview.TabIndex = 6;
            this.fieldDefinitionControlPreview.TabStop = false;
            this.fieldDefinitionControlPreview.UnitsContextMenu = false;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonCancel.Location = new System.Drawing.Point(365, 44);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(83, 23);
            this.buttonCancel.TabIndex = 16;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonHelp
            // 
            this.buttonHelp.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonHelp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonHelp.Location = new System.Drawing.Point(365, 74);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new System.Drawing.Size(83, 24);
            this.buttonHelp.TabIndex = 17;
            this.buttonHelp.Text = "&Help";
            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonOk.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonOk.Location = new System.Drawing.Point(365, 14);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(83, 23);
            this.buttonOk.TabIndex = 14;
            this.buttonOk.Text = "OK";
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // fieldDefinitionControlDisplayUnit
            // 
            this.fieldDefinitionControlDisplayUnit.FieldDefinition = null;
            this.fieldDefinitionControlDisplayUnit.FieldDefinitionName = null;
            this.fieldDefinitionControlDisplayUnit.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlDisplayUnit.Location = new System.Drawing.Point(17, 64);
            this.fieldDefinitionControlDisplayUnit.Name = "fieldDefinitionControlDisplayUnit";
            this.fieldDefinitionControlDisplayUnit.ReadOnlyDelegate = null;
            this.fieldDefinitionControlDisplayUnit.Size = new System.Drawing.Size(330, 22);
            this.fieldDefinitionControlDisplayUnit.StandardCheckBox = false;
            this.fieldDefinitionControlDisplayUnit.TabIndex = 11;
            // 
            // FormulaDisplayUnitEditorForm
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(458, 110);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.fieldDefinitionControlDisplayUnit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormulaDisplayUnitEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, false);
            this.Text = "FormulaDisplayUnitEditorForm";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

		 }
		#endregion
	}
}
