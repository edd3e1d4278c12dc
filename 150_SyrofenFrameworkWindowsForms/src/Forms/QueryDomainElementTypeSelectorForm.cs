/*
 * A modal dialog for picking one domain element type through a bound field control, reporting OK
 * or Cancel to its form model. The constructor builds the controls and then calls FormModel.Begin,
 * and the closing handler calls FormModel.End. The overridden base hooks bind the control, size
 * its combo box and set localized texts.
 */
using System;
using System.Text;
using System.Resources;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;
using Syrofen.Domain;


namespace Syrofen.Framework.Windows.Forms.Forms
{
	public class QueryDomainElementTypeSelectorForm : SyrofenForm
	{
		public QueryDomainElementTypeSelectorForm(SyrofenFormModel aformModel)
			: base(aformModel)
		{
			InitializeComponent();

			FormModel.Begin();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			ResourceManager resources = new ResourceManager(typeof(QueryDomainElementTypeSelectorForm));
			fieldDefinitionControlDomainElementType = new FieldDefinitionControl();
			buttonOk = new Button();
			buttonCancel = new Button();
			this.SuspendLayout();
			// 
			// fieldDefinitionControlDomainElementType
			// 
			fieldDefinitionControlDomainElementType.AccessibleDescription = resources.GetString("fieldDefinitionControlDomainElementType.AccessibleDescription");
			fieldDefinitionControlDomainElementType.AccessibleName = resources.GetString("fieldDefinitionControlDomainElementType.AccessibleName");
			fieldDefinitionControlDomainElementType.Anchor = ((AnchorStyles)(resources.GetObject("fieldDefinitionControlDomainElementType.Anchor")));
			fieldDefinitionControlDomainElementType.AutoScroll = ((bool)(resources.GetObject("fieldDefinitionControlDomainElementType.AutoScroll")));
			fieldDefinitionControlDomainElementType.AutoScrollMargin = ((Size)(resources.GetObject("fieldDefinitionControlDomainElementType.AutoScrollMargin")));
			fieldDefinitionControlDomainElementType.AutoScrollMinSize = ((Size)(resources.GetObject("fieldDefinitionControlDomainElementType.AutoScrollMinSize")));
			fieldDefinitionControlDomainElementType.BackColor = SystemColors.Control;
			fieldDefinitionControlDomainElementType.BackgroundImage = ((Image)(resources.GetObject("fieldDefinitionControlDomainElementType.BackgroundImage")));
			fieldDefinitionControlDomainElementType.Dock = ((DockStyle)(resources.GetObject("fieldDefinitionControlDomainElementType.Dock")));
			fieldDefinitionControlDomainElementType.Enabled = ((bool)(resources.GetObject("fieldDefinitionControlDomainElementType.Enabled")));
			fieldDefinitionControlDomainElementType.FieldDefinition = null;
			fieldDefinitionControlDomainElementType.FieldDefinitionName = null;
			fieldDefinitionControlDomainElementType.Font = ((Font)(resources.GetObject("fieldDefinitionControlDomainElementType.Font")));
			helpProviderSyrofenForm.SetHelpKeyword(fieldDefinitionControlDomainElementType, resources.GetString("fieldDefinitionControlDomainElementType.HelpKeyword"));
			helpProviderSyrofenForm.SetHelpNavigator(fieldDefinitionControlDomainElementType, ((HelpNavigator)(resources.GetObject("fieldDefinitionControlDomainElementType.HelpNavigator"))));
			helpProviderSyrofenForm.SetHelpString(fieldDefinitionControlDomainElementType, resources.GetString("fieldDefinitionControlDomainElementType.HelpString"));
			fieldDefinitionControlDomainElementType.HighReadOnlyColor = false;
			fieldDefinitionControlDomainElementType.ImeMode = ((ImeMode)(resources.GetObject("fieldDefinitionControlDomainElementType.ImeMode")));
			fieldDefinitionControlDomainElementType.InputBackColor = Color.Empty;
			fieldDefinitionControlDomainElementType.Location = ((Point)(resources.GetObject("fieldDefinitionControlDomainElementType.Location")));
			fieldDefinitionControlDomainElementType.Name = "fieldDefinitionControlDomainElementType";
			fieldDefinitionControlDomainElementType.OverrideExtraEditButton = false;
			fieldDefinitionControlDomainElementType.RightToLeft = ((RightToLeft)(resources.GetObject("fieldDefinitionControlDomainElementType.RightToLeft")));
			helpProviderSyrofenForm.SetShowHelp(fieldDefinitionControlDomainElementType, ((bool)(resources.GetObject("fieldDefinitionControlDomainElementType.ShowHelp"))));
			fieldDefinitionControlDomainElementType.Size = ((Size)(resources.GetObject("fieldDefinitionControlDomainElementType.Size")));
			fieldDefinitionControlDomainElementType.StandardCheckBox = false;
			fieldDefinitionControlDomainElementType.TabIndex = ((int)(resources.GetObject("fieldDefinitionControlDomainElementType.TabIndex")));
			fieldDefinitionControlDomainElementType.UnitsContextMenu = true;
			fieldDefinitionControlDomainElementType.Visible = ((bool)(resources.GetObject("fieldDefinitionControlDomainElementType.Visible")));
			// 
			// buttonOk
			// 
			buttonOk.AccessibleDescription = resources.GetString("buttonOk.AccessibleDescription");
			buttonOk.AccessibleName = resources.GetString("buttonOk.AccessibleName");
			buttonOk.Anchor = ((AnchorStyles)(resources.GetObject("buttonOk.Anchor")));
			buttonOk.BackgroundImage = ((Image)(resources.GetObject("buttonOk.BackgroundImage")));
			buttonOk.Dock = ((DockStyle)(resources.GetObject("buttonOk.Dock")));
			buttonOk.Enabled = ((bool)(resources.GetObject("buttonOk.Enabled")));
			buttonOk.FlatStyle = ((FlatStyle)(resources.GetObject("buttonOk.FlatStyle")));
			buttonOk.Font = ((Font)(resources.GetObject("buttonOk.Font")));
			helpProviderSyrofenForm.SetHelpKeyword(buttonOk, resources.GetString("buttonOk.HelpKeyword"));
			helpProviderSyrofenForm.SetHelpNavigator(buttonOk, ((HelpNavigator)(resources.GetObject("buttonOk.HelpNavigator"))));
			helpProviderSyrofenForm.SetHelpString(buttonOk, resources.GetString("buttonOk.HelpString"));
			buttonOk.Image = ((Image)(resources.GetObject("buttonOk.Image")));
			buttonOk.ImageAlign = ((ContentAlignment)(resources.GetObject("buttonOk.ImageAlign")));
			buttonOk.ImageIndex = ((int)(resources.GetObject("buttonOk.ImageIndex")));
			buttonOk.ImeMode = ((ImeMode)(resources.GetObject("buttonOk.ImeMode")));
			buttonOk.Location = ((Point)(resources.GetObject("buttonOk.Location")));
			buttonOk.Name = "buttonOk";
			buttonOk.RightToLeft = ((RightToLeft)(resources.GetObject("buttonOk.RightToLeft")));
			helpProviderSyrofenForm.SetShowHelp(buttonOk, ((bool)(resources.GetObject("buttonOk.ShowHelp"))));
			buttonOk.Size = ((Size)(resources.GetObject("buttonOk.Size")));
			buttonOk.TabIndex = ((int)(resources.GetObject("buttonOk.TabIndex")));
			buttonOk.Text = resources.GetString("buttonOk.Text");
			buttonOk.TextAlign = ((ContentAlignment)(resources.GetObject("buttonOk.TextAlign")));
			buttonOk.Visible = ((bool)(resources.GetObject("buttonOk.Visible")));
			buttonOk.Click += new EventHandler(buttonOk_Click);
			// 
			// buttonCancel
			// 
			buttonCancel.AccessibleDescription = resources.GetString("buttonCancel.AccessibleDescription");
			buttonCancel.AccessibleName = resources.GetString("buttonCancel.AccessibleName");
			buttonCancel.Anchor = ((AnchorStyles)(resources.GetObject("buttonCancel.Anchor")));
			buttonCancel.BackgroundImage = ((Image)(resources.GetObject("buttonCancel.BackgroundImage")));
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Dock = ((DockStyle)(resources.GetObject("buttonCancel.Dock")));
			buttonCancel.Enabled = ((bool)(resources.GetObject("buttonCancel.Enabled")));
			buttonCancel.FlatStyle = ((FlatStyle)(resources.GetObject("buttonCancel.FlatStyle")));
			buttonCancel.Font = ((Font)(resources.GetObject("buttonCancel.Font")));
			helpProviderSyrofenForm.SetHelpKeyword(buttonCancel, resources.GetString("buttonCancel.HelpKeyword"));
			helpProviderSyrofenForm.SetHelpNavigator(buttonCancel, ((HelpNavigator)(resources.GetObject("buttonCancel.HelpNavigator"))));
			helpProviderSyrofenForm.SetHelpString(buttonCancel, resources.GetString("buttonCancel.HelpString"));
			buttonCancel.Image = ((Image)(resources.GetObject("buttonCancel.Image")));
			buttonCancel.ImageAlign = ((ContentAlignment)(resources.GetObject("buttonCancel.ImageAlign")));
			buttonCancel.ImageIndex = ((int)(resources.GetObject("buttonCancel.ImageIndex")));
			buttonCancel.ImeMode = ((ImeMode)(resources.GetObject("buttonCancel.ImeMode")));
			buttonCancel.Location = ((Point)(resources.GetObject("buttonCancel.Location")));
			buttonCancel.Name = "buttonCancel";
			buttonCancel.RightToLeft = ((RightToLeft)(resources.GetObject("buttonCancel.RightToLeft")));
			helpProviderSyrofenForm.SetShowHelp(buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
			buttonCancel.Size = ((Size)(resources.GetObject("buttonCancel.Size")));
			buttonCancel.TabIndex = ((int)(resources.GetObject("buttonCancel.TabIndex")));
			buttonCancel.Text = resources.GetString("buttonCancel.Text");
			buttonCancel.TextAlign = ((ContentAlignment)(resources.GetObject("buttonCancel.TextAlign")));
			buttonCancel.Visible = ((bool)(resources.GetObject("buttonCancel.Visible")));
			buttonCancel.Click += new EventHandler(buttonCancel_Click);
			// 
			// QueryDomainElementTypeSelectorForm
			// 
			this.AcceptButton = buttonOk;
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((Image)(resources.GetObject("$this.BackgroundImage")));
			this.CancelButton = buttonCancel;
			this.ClientSize = (Size)(resources.GetObject("$this.ClientSize"));
			this.Controls.Add(buttonCancel);
			this.Controls.Add(buttonOk);
			this.Controls.Add(fieldDefinitionControlDomainElementType);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			helpProviderSyrofenForm.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			helpProviderSyrofenForm.SetHelpNavigator(this, ((HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			helpProviderSyrofenForm.SetHelpString(this, resources.GetString("$this.HelpString"));
			this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "QueryDomainElementTypeSelectorForm";
			this.RightToLeft = ((RightToLeft)(resources.GetObject("$this.RightToLeft")));
			helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.StartPosition = ((FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.ResumeLayout(false);
		}

		public void SetTitle(string title)
		{
			_titleString = title;
		}

        protected override void InitializeBindings()
        {	
			// The cast in QueryEditorFormModel assumes FormModel is a
			// QueryDomainElementTypeSelectorEditorFormModel, and the control is bound to its
			// "DomainElementTypeId" field.
			fieldDefinitionControlDomainElementType.FieldDefinition = (Syrofen.Framework.Adapting.IBindingFieldDefinition)QueryEditorFormModel.QueryDomainElementTypeSelectorEditorModel.FieldDefinitionNamed(
				 "DomainElementTypeId");

            SizeF factor = AutoScaleBaseSize;
			// Scales the drop-down with font scaling: a base width of 6 gives 1.2, so the
			// drop-down is round(160 × 1.2) = 192 px.
			double scale = factor.Width / (double)5;
			((ComboBox)fieldDefinitionControlDomainElementType.ActiveInputControl).DropDownWidth = (int)Math.Round(160 * scale);
			// Stretches the combo box so it ends 12 px short of Cancel's right edge: Cancel at
			// left 200, width 75, input left 80 gives 275 − 80 − 12 = 183.
			int leftAndWidth = buttonCancel.Left + buttonCancel.Width;
			int inputLeft = ((ComboBox)fieldDefinitionControlDomainElementType.ActiveInputControl).Left;
			int correctWidth = leftAndWidth - inputLeft;
			((ComboBox)fieldDefinitionControlDomainElementType.ActiveInputControl).Width = correctWidth - 12;

			// Setting SelectedIndex to 0 on an empty list would throw, so the first item is chosen
			// only when one exists.
			if( ((ComboBox)fieldDefinitionControlDomainElementType.ActiveInputControl).Items.Count > 0 )
			{
				((ComboBox)fieldDefinitionControlDomainElementType.ActiveInputControl).SelectedIndex = 0;
			}
        }
		
		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			fieldDefinitionControlDomainElementType.RefreshControls();
		}
		
		protected override void InitializeText()
		{
			// A title given through SetTitle replaces the text looked up by the form name.
			if( _titleString == null )
			{
				this.Text = TextManager.Current[this.Name, new string[0]];
			}
			else
			{
				this.Text = _titleString;
			}
			buttonOk.Text = TextManager.Current[buttonOk.Name, new string[0]];
			buttonCancel.Text = TextManager.Current[buttonCancel.Name, new string[0]];
		}

		protected override void InitializeVisually()
		{
		}

		protected override void InitializeEvents()
		{
		}
		
		protected override void DisposeEvents()
		{
		}

		private QueryDomainElementTypeSelectorEditorFormModel QueryEditorFormModel
		{
			get
			{
				return (QueryDomainElementTypeSelectorEditorFormModel)FormModel;
			}
		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			// The result is set before the model is told and the form closed.
			DialogResult = DialogResult.OK;
			FormModel.Ok();
			Close();
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			FormModel.Cancel();
			Close();
		}

		protected override void SyrofenForm_Closed( object sender, EventArgs e )
		{
			// Pairs with the Begin call in the constructor.
			FormModel.End();
			base.SyrofenForm_Closed( sender, e );
		}

		private Container components;
		private Button buttonOk;
		private FieldDefinitionControl fieldDefinitionControlDomainElementType;
		private Button buttonCancel;
		private string _titleString;
	}
}
