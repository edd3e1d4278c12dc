/*
 * Shows the unit carbon emission elements in a list control bound to the form model, with a Close
 * button. Edits go to the editor model's Commit on three paths: a list toolbar click, the Close
 * button and the form closing. Before the toolbar and closing commits, focus moves on so that a
 * cell edit still open is written first.
 */
using System;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Water.Forms.Application.Components;

namespace Syrofen.Water.Forms.Components
{
	/// <summary>
	/// The unit carbon emissions editor that the energy costs form and the energy cost tables open:
	/// the list of unit carbon emission elements (UnitCarbonEmissionsListViewControlModel) with a
	/// Close button; edits are committed when the list's toolbar is used and when the form closes.
	/// It follows the zone editor form.
	/// </summary>
	public class UnitCarbonEmissionsEditorForm : SyrofenForm
	{
		private SupportElementListViewControl supportElementListViewControlUnitCarbonEmissions;
		private Button buttonClose;

		public UnitCarbonEmissionsEditorForm(UnitCarbonEmissionsEditorFormModel formModel)
			: base(formModel)
		{
			InitializeComponent();
		}

		private UnitCarbonEmissionsEditorFormModel UnitCarbonEmissionsEditorFormModel
		{
			get { return (UnitCarbonEmissionsEditorFormModel)FormModel; }
		}

		/// <summary>
		/// The list control takes its rows from the form model's list view control model.
		/// </summary>
		protected override void InitializeBindings()
		{
			supportElementListViewControlUnitCarbonEmissions.LoadUserControl(UnitCarbonEmissionsEditorFormModel.UnitCarbonEmissionsListViewControlModel);
		}

		protected override void InitializeText()
		{
			Text = Syrofen.Support.Support.TextManager.Current["UnitCarbonEmissionsEditorForm"];
			buttonClose.Text = Syrofen.Support.Support.TextManager.Current[buttonClose.Name];
		}

		protected override void InitializeEvents()
		{
			supportElementListViewControlUnitCarbonEmissions.ToolbarClicked += supportElementListViewControlUnitCarbonEmissions_ToolbarClicked;
		}

		/// <summary>
		/// Detaches the handler that InitializeEvents attached, so the list no longer calls Commit
		/// once the form is torn down.
		/// </summary>
		protected override void DisposeEvents()
		{
			supportElementListViewControlUnitCarbonEmissions.ToolbarClicked -= supportElementListViewControlUnitCarbonEmissions_ToolbarClicked;
		}

		/// <summary>
		/// Commit runs before Close; Close then raises SyrofenForm_Closing, which commits a second
		/// time.
		/// </summary>
		private void buttonClose_Click(object sender, EventArgs e)
		{
			UnitCarbonEmissionsEditorFormModel.UnitCarbonEmissionsEditorModel.Commit();
			Close();
		}

		private void supportElementListViewControlUnitCarbonEmissions_ToolbarClicked(object sender, EventArgs e)
		{
			// Ends an edit still open in a control before the toolbar action takes effect.
			SelectNextControl(this, true, true, false, true);
			UnitCarbonEmissionsEditorFormModel.UnitCarbonEmissionsEditorModel.Commit();
		}

		/// <summary>
		/// Focus moves first so an open cell edit is stored before Commit; the base handler runs
		/// last.
		/// </summary>
		protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SelectNextControl(this, true, true, false, true);
			UnitCarbonEmissionsEditorFormModel.UnitCarbonEmissionsEditorModel.Commit();
			base.SyrofenForm_Closing(sender, e);
		}

		/// <summary>
		/// The sizes leave an 8 pixel margin: 8 + 376 + 8 = 392 is the client width, and 309 + 75 =
		/// 384 puts the button's right edge 8 pixels in from the side.
		/// </summary>
		private void InitializeComponent()
		{
			supportElementListViewControlUnitCarbonEmissions = new SupportElementListViewControl();
			buttonClose = new Button();
			SuspendLayout();

			supportElementListViewControlUnitCarbonEmissions.Name = "supportElementListViewControlUnitCarbonEmissions";
			supportElementListViewControlUnitCarbonEmissions.Location = new System.Drawing.Point(8, 8);
			supportElementListViewControlUnitCarbonEmissions.Size = new System.Drawing.Size(376, 260);
			supportElementListViewControlUnitCarbonEmissions.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			supportElementListViewControlUnitCarbonEmissions.IsDuplicable = true;
			supportElementListViewControlUnitCarbonEmissions.IsEditable = true;
			supportElementListViewControlUnitCarbonEmissions.IsGraphable = false;
			supportElementListViewControlUnitCarbonEmissions.IsReportable = false;
			supportElementListViewControlUnitCarbonEmissions.IsSynchronizableObject = false;

			buttonClose.Name = "buttonClose";
			buttonClose.Location = new System.Drawing.Point(309, 276);
			buttonClose.Size = new System.Drawing.Size(75, 23);
			buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			buttonClose.Click += buttonClose_Click;

			ClientSize = new System.Drawing.Size(392, 307);
			Controls.Add(supportElementListViewControlUnitCarbonEmissions);
			Controls.Add(buttonClose);
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			Name = "UnitCarbonEmissionsEditorForm";
			ResumeLayout(false);
		}
	}
}
