/*
 * Shows the extended-period results table for one element in a modal dialog. The element comes
 * from an ElementIdentifier array passed to the constructor, or for any other argument from the
 * current selection in the layout controller's feature manager. ExecuteImpl records the EPS
 * results feature-tracking mark, picks the element and builds the results form model from its id
 * and element type.
 */
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewerProduct.Application.Components;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Forms.Components;
using System;


namespace Syrofen.StormSewerProduct.Support.Actions.Components
{
	public class OpenStormSewerEPSResultTable : FeatureTrackingActionBase<bool, IQueryGraphicalApplicationState>
	{
		/// <summary>
		/// Any object can be passed here, but only an ElementIdentifier array is used directly, and
		/// anything else, null included, falls back to the selection.
		/// </summary>
		private object m_args;

		public OpenStormSewerEPSResultTable(IQueryGraphicalApplicationState queryApplicationState, object args)
			: base("OpenStormSewerEPSResultTable", queryApplicationState)
		{
			m_args = args;
		}

		protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
		{
			IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			// The mark is recorded before the element check, so it is counted even when nothing is
			// shown.
			applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EPSResultsTable);
			var domainProject = queryApplicationState.QueryCurrentProject<IDomainProject>();
			var layoutController = queryApplicationState.QueryLayoutController<Syrofen.Drawing.Domain.LayoutControllerBase>();
			ElementIdentifier[] elementIds;

			if (m_args is ElementIdentifier[])
			{
				elementIds = (ElementIdentifier[])m_args;
			}
			else
			{
				layoutController.FeatureManager.GetSelectedElementIdentifiers(domainProject, out elementIds);
			}

			// Only the first element is shown. An empty array or an empty selection returns false.
			if (elementIds == null || elementIds.Length == 0)
				return false;
			int elementTypeId = elementIds[0].ElementTypeID;
			int id = elementIds[0].ID;

			var viewModel = new StormSewerEPSResultsFormModel(applicationModel, id, elementTypeId);
			var form = new EPSResultsForm(viewModel);
			FormLibrary.ShowDialog(form, applicationModel.UserInterface.OwnerWindow, true);
			// Returns true once the dialog has been shown, whatever the user chose.
			return true;
		}

		protected override Guid FeatureTrackingMark => FeatureTrackingGUIDs.EPSResultsTable;
	}
}
