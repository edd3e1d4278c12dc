using System;
using System.Windows.Forms;

using Syrofen.Framework.Application;

namespace Syrofen.Framework.Windows.Forms.Forms
{
	/// <summary>
	/// Base of the forms that stay open beside the main window. Subclasses put their controls in
	/// panelTopLevelClientArea, which fills the form. When the form has closed, the model tells the
	/// user interface that one of its modeless forms is gone.
	/// </summary>
	public class SyrofenModelessForm : SyrofenForm
	{
		protected Panel panelTopLevelClientArea;

		/// <summary>
		/// The panel that holds the form's controls.
		/// </summary>
		protected Control TopLevelContainerControl
		{
			get { return panelTopLevelClientArea; }
		}

		public SyrofenModelessForm()
		{
			InitializeComponent();
		}

		public SyrofenModelessForm(SyrofenFormModel aformmodel) : base(aformmodel)
		{
			InitializeComponent();
		}

		protected override void SyrofenForm_Closed(object sender, EventArgs e)
		{
			base.SyrofenForm_Closed(sender, e);

			if (!DesignMode && FormModel != null)
			{
				FormModel.ModelessFormClosing(Owner);
			}
		}

		private void InitializeComponent()
		{
			this.panelTopLevelClientArea = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// panelTopLevelClientArea
			// 
			this.panelTopLevelClientArea.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelTopLevelClientArea.Name = "panelTopLevelClientArea";
			// 
			// SyrofenModelessForm
			// 
			this.Controls.Add(this.panelTopLevelClientArea);
			this.Name = "SyrofenModelessForm";
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
		}
	}
}
