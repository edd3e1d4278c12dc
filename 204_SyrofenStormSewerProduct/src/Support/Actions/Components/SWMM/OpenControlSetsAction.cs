/*
 * Opens the control set manager as a modal dialog and reports which control set the user picked.
 * ExecuteImpl records the control sets feature-tracking mark, builds the manager form model around
 * the element id from the constructor and shows the form over the owner window.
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
	public class OpenControlSetsAction : EditComponentActionBase
	{
		public OpenControlSetsAction(IQueryGraphicalApplicationState queryApplicationState, int id) : base("OpenControlSetsAction", queryApplicationState, id)
		{ }

		protected override int ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
		{
			IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);
			var viewModel = new ControlSetManagerEditorFormModel(applicationModel, ElementId);
			var form = new ControlSetManagerEditorForm(viewModel);
			DialogResult retVal = FormLibrary.ShowDialog(form, applicationModel.UserInterface.OwnerWindow, true);

			// A Yes result hands back the control set chosen in the form, and every other result,
			// including cancel, gives -2.
			if (retVal == DialogResult.Yes)
			{
				return viewModel.SelectedElementId;
			}
			return -2;
		}

		protected override Guid FeatureTrackingMark => FeatureTrackingGUIDs.ComponentsSWMMExtControlSets;

	}
}
