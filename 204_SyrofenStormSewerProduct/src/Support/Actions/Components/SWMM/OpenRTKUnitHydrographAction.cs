/*
 * Opens the RTK unit hydrograph editor as a modal dialog and reports which unit hydrograph the
 * user picked. ExecuteImpl records the unit hydrographs feature-tracking mark, builds the editor
 * form model and shows the form over the owner window.
 */
#region Imports

using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.Support.Actions.Components;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewerProduct.Application.Components.SWMM;
using Syrofen.StormSewerProduct.Forms.Components.SWMM;
using System;
using System.Windows.Forms;

#endregion

namespace Syrofen.StormSewerProduct.Support.Actions.Components.SWMM
{
	public class OpenRTKUnitHydrographAction : EditComponentActionBase
	{
		public OpenRTKUnitHydrographAction(IQueryGraphicalApplicationState queryApplicationState, int id) : base("OpenRTKUnitHydrographAction", queryApplicationState, id)
		{ }

		protected override int ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
		{
			IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);
			// The element id given to the constructor is passed to the form model.
			var viewModel = new RTKUnitHydrographEditorFormModel(applicationModel, ElementId);
			var form = new RTKUnitHydrographEditorForm(viewModel);
			DialogResult retVal = FormLibrary.ShowDialog(form, applicationModel.UserInterface.OwnerWindow, true);

			// Only a Yes result returns the id selected in the form model, and any other result
			// returns -2.
			if (retVal == DialogResult.Yes)
			{
				return viewModel.SelectedElementId;
			}
			return -2;
		}

		protected override Guid FeatureTrackingMark => FeatureTrackingGUIDs.ComponentsSWMMUnitHydrographs;
	}
}
