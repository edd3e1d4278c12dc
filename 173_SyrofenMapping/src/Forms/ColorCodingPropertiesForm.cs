/*
 * Shows the colour coding control in a fixed-size dialog, centred on its parent. The control's
 * model is a private subclass that takes its definition editor model from the dialog's form model
 * instead of its own. InitializeComponent must create the control before LoadUserControl is given
 * that model. The title depends on the edit type, and OK closes through its DialogResult after
 * committing.
 */
using System;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Forms.Components;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Forms
{
	/// <summary>
	/// The colour coding dialog: the colour coding control over the form model's colour coding
	/// definition, with OK, Cancel, Apply and Help. OK and Apply commit the definition and redraw
	/// the colour coding; Apply keeps the dialog open, marks it as previewed and raises
	/// ApplyClicked.
	/// </summary>
	public class ColorCodingPropertiesForm : SyrofenForm
	{
		private ColorCodingUserControl colorCodingUserControl;
		private Button buttonOK;
		private Button buttonCancel;
		private Button buttonApply;
		private Button buttonHelp;

		/// <summary>
		/// Read only to choose the window title.
		/// </summary>
		private readonly ElementSymbologyEditType m_editType;
		private readonly string m_helpID;

		public event EventHandler ApplyClicked;

		public ColorCodingPropertiesForm(ColorCodingPropertiesFormModel formModel, IDomainApplicationModel domainApplicationModel, ElementSymbologyEditType editType, string helpID)
			: base(formModel)
		{
			m_editType = editType;
			m_helpID = helpID;
			// The control exists only after InitializeComponent, so loading its model before this
			// would fail on a null control.
			InitializeComponent();
			colorCodingUserControl.LoadUserControl(new ColorCodingPropertiesUserControlModel(formModel, domainApplicationModel));
		}

		/// <summary>
		/// Whether the colour coding has been drawn by Apply while the dialog was open.
		/// </summary>
		public bool Previewed { get; private set; }

		protected override void InitializeBindings()
		{
			InitializeHelpEx(buttonHelp, m_helpID);
		}

		protected override void InitializeText()
		{
			// Create gets the new colour coding title; every other edit type gets the properties
			// title.
			Text = TextManager.Current[m_editType == ElementSymbologyEditType.Create ? "NewColorCodingFormTitle" : "ColorCodingPropertiesFormTitle"];
			buttonOK.Text = TextManager.Current["OK"];
			buttonCancel.Text = TextManager.Current["Cancel"];
			buttonApply.Text = TextManager.Current["Apply"];
			buttonHelp.Text = TextManager.Current["Help"];
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// Because the button's DialogResult is OK, the dialog closes after this handler
			// returns, so the commit happens first.
			colorCodingUserControl.Commit(true);
		}

		private void buttonApply_Click(object sender, EventArgs e)
		{
			colorCodingUserControl.Commit(true);
			Previewed = true;
			// Apply still works when nothing has subscribed to ApplyClicked.
			if (ApplyClicked != null)
			{
				ApplyClicked(this, EventArgs.Empty);
			}
		}

		private void InitializeComponent()
		{
			this.colorCodingUserControl = new Syrofen.Mapping.Forms.Components.ColorCodingUserControl();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonApply = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// colorCodingUserControl
			// 
			this.colorCodingUserControl.Location = new System.Drawing.Point(8, 8);
			this.colorCodingUserControl.Name = "colorCodingUserControl";
			this.colorCodingUserControl.Size = new System.Drawing.Size(600, 295);
			this.colorCodingUserControl.TabIndex = 0;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(290, 312);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(371, 312);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 2;
			// 
			// buttonApply
			// 
			this.buttonApply.Location = new System.Drawing.Point(452, 312);
			this.buttonApply.Name = "buttonApply";
			this.buttonApply.Size = new System.Drawing.Size(75, 23);
			this.buttonApply.TabIndex = 3;
			this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
			// 
			// buttonHelp
			// 
			this.buttonHelp.Location = new System.Drawing.Point(533, 312);
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.Size = new System.Drawing.Size(75, 23);
			this.buttonHelp.TabIndex = 4;
			// 
			// ColorCodingPropertiesForm
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(616, 343);
			this.Controls.Add(this.colorCodingUserControl);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonApply);
			this.Controls.Add(this.buttonHelp);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ColorCodingPropertiesForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The colour coding control's model over the definition that the dialog's form model
		/// edits; the form model owns that definition's editor model and disposes it.
		/// </summary>
		private class ColorCodingPropertiesUserControlModel : ColorCodingUserControlModel
		{
			public ColorCodingPropertiesUserControlModel(ColorCodingPropertiesFormModel formModel, IDomainApplicationModel domainApplicationModel)
				: base(domainApplicationModel, ((IMappingApplicationModel)domainApplicationModel).FeatureManager as IFeatureAnnotationManager,
					((IMappingProject)domainApplicationModel.ProjectManager.CurrentProject).ElementSymbologyManagerCollection,
					domainApplicationModel.ProjectManager.CurrentProject as IDomainProject)
			{
				m_formModel = formModel;
			}

			public override ElementSymbologyColorCodingDefinitionEditorModel ElementSymbologyColorCodingDefinitionEditorModel
			{
				// Returning the form model's editor model makes the control edit the same
				// definition that the dialog holds.
				get { return m_formModel.ElementSymbologyColorCodingDefinitionEditorModel; }
			}

			private readonly ColorCodingPropertiesFormModel m_formModel;
		}
	}
}
