/*
 * Builds its one control in the constructor: a list view that fills the window, with reporting,
 * duplication and computations turned on. InitializeBindings loads the form model's list view
 * control model into it. Closing first moves focus to the list and then calls the form model's Ok,
 * and there is no Cancel path.
 */
namespace Syrofen.StormSewerProduct.Forms.Components.Calculators
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;

	using Syrofen.Framework.Windows.Forms.Components;
	using Syrofen.Framework.Windows.Forms.Forms;
	using Syrofen.StormSewerProduct.Application.Components.Calculators;

	/// <summary>
	/// The peak flow estimated storage calculator's window (its caller is
	/// OpenPeakFlowEstimatedStorageAction): the calculator list on the form model's list view control
	/// model, whose rows are reported and computed from the list's toolbar; edits are committed when
	/// the window closes.
	/// </summary>
	public class PeakFlowEstimatedStorageEditorForm : SyrofenForm
	{
		private SupportElementListViewControl peakFlowEstimatedStorageListViewControl;

		public PeakFlowEstimatedStorageEditorForm(PeakFlowEstimatedStorageEditorFormModel aformModel)
			: base(aformModel)
		{
			this.peakFlowEstimatedStorageListViewControl = new SupportElementListViewControl();
			this.SuspendLayout();
			this.peakFlowEstimatedStorageListViewControl.Dock = DockStyle.Fill;
			this.peakFlowEstimatedStorageListViewControl.IsReportable = true;
			this.peakFlowEstimatedStorageListViewControl.IsDuplicable = true;
			this.peakFlowEstimatedStorageListViewControl.SupportsComputations = true;
			this.peakFlowEstimatedStorageListViewControl.Name = "peakFlowEstimatedStorageListViewControl";
			this.Controls.Add(this.peakFlowEstimatedStorageListViewControl);
			this.ClientSize = new System.Drawing.Size(300, 400);
			this.Name = "PeakFlowEstimatedStorageEditorForm";
			this.ResumeLayout(false);
		}

		private PeakFlowEstimatedStorageEditorFormModel EstimatedStorageFormModel
		{
			get { return (PeakFlowEstimatedStorageEditorFormModel)this.FormModel; }
		}

		protected override void InitializeBindings()
		{
			this.peakFlowEstimatedStorageListViewControl.LoadUserControl(EstimatedStorageFormModel.PeakFlowEstimatedStorageListViewControlModel);
		}

		protected override void InitializeText()
		{
			// The title is looked up by the form's Name, set in the constructor, so renaming the
			// form changes the text key.
			this.Text = Syrofen.Support.Support.TextManager.Current[this.Name];
		}

		protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
		{
			this.peakFlowEstimatedStorageListViewControl.Select();
			// Ok runs on every close, so edits made in the list are always kept.
			EstimatedStorageFormModel.Ok();
			base.SyrofenForm_Closing(sender, e);
		}
	}
}
