/*
 * Adapts the generic collection editor so the first row of the reporting time-step collection is
 * always kept. Binding adds a row to an empty collection and installs a delete check that refuses
 * position 0. The first toolbar flag is set from whether the position is past 0, both at binding
 * and on each position change.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Grid.Forms;
using Syrofen.Drawing.Control.Forms;

namespace Syrofen.Water.Forms.Forms.Scenarios {
	public partial class ReportingTimeStepsCollectionEditorForm : GenericCollectionEditorForm {
		public ReportingTimeStepsCollectionEditorForm(Syrofen.Framework.Application.SyrofenFormModel formmodel,
			bool isReportable, bool isGraphable)
			: base(formmodel, isReportable, isGraphable) {

			InitializeComponent();
		}

		#region Methods
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.Size = new System.Drawing.Size(300, 300);
            this.Text = "ReportingTimeStepsCollectionEditorForm";
        }

		protected override void InitializeBindings() {
			base.InitializeBindings();

			// An empty collection gets one new row here, so the guarded first row exists before
			// the toolbar state is computed.
			if (collectionFieldDefinitionControl.CollectionTableModel.Count == 0) {
				collectionFieldDefinitionControl.AddNew();
			}

			collectionEditorToolbarUserControl.DeleteStatusDelegate = HandleDeleteStatus;

			// The first flag is false at position 0, matching HandleDeleteStatus, and graphing
			// keeps its current setting.
			collectionEditorToolbarUserControl.SetEnable(collectionFieldDefinitionControl.CollectionTableModel.Position > 0,
				collectionEditorToolbarUserControl.IsGraphable);
		}

		protected override void collectionFieldDefinitionControl_PositionChanged(object aobject, PositionEventArgs apea) {
			collectionEditorToolbarUserControl.SetEnable(collectionFieldDefinitionControl.CollectionTableModel.Position > 0,
				collectionEditorToolbarUserControl.IsGraphable);
		}

		/// <summary>
		/// Determines if the row at the given position can be deleted.
		/// </summary>
		/// <param name="position">The position being checked</param>
		/// <returns>True if the selected position can be deleted, False if delete is not allowed.</returns>
		private bool HandleDeleteStatus(int position) {
			// Position 0 gives false, so delete is refused there, while positions 1 and up may be
			// deleted.
			return position > 0;
		}

		#endregion
	}
}
