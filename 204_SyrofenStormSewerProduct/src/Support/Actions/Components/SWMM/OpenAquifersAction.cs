/*
 * Opens the aquifer manager as a modal dialog and reports which aquifer the user picked.
 * ExecuteImpl records the aquifer feature-tracking mark, builds the manager form model around the
 * element id from the constructor and shows the form over the owner window.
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
	public class OpenAquifersAction : EditComponentActionBase
	{
		public OpenAquifersAction(IQueryGraphicalApplicationState queryApplicationState, int id) : base("OpenAquiferAction", queryApplicationState, id)
		{ }

		protected override int ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
		{
			IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);
			var viewModel = new AquiferManagerEditorFormModel(applicationModel, ElementId);
			var form = new AquiferManagerEditorForm(viewModel);
			DialogResult retVal = FormLibrary.ShowDialog(form, applicationModel.UserInterface.OwnerWindow, true);

			// Only a Yes result returns the id selected in the form model, and any other result
			// returns -2.
			if (retVal == DialogResult.Yes)
			{
				return viewModel.SelectedElementId;
			}
			return -2;
		}

		protected override Guid FeatureTrackingMark => FeatureTrackingGUIDs.ComponentsSWMMExtAquifers;

	}
}
