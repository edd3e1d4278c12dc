/*
 * Opens the storage chamber editor as a modal dialog for a component action. ExecuteImpl records
 * the storage chambers feature-tracking mark, builds the editor form model from the application
 * model and shows the form over the owner window.
 */
#region Imports

using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.Support.Actions.Components;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewerProduct.Application.Components.Hydraulics;
using Syrofen.StormSewerProduct.Forms.Components.Hydraulics;
using System;

#endregion

namespace Syrofen.StormSewerProduct.Support.Actions.Components.Hydraulics
{
	public class OpenStorageChambersAction : EditComponentActionBase
	{
		public OpenStorageChambersAction(IQueryGraphicalApplicationState queryApplicationState, int id)
			: base("OpenStorageChambersAction", queryApplicationState, id)
		{ }

		protected override int ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
		{
			IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			// The mark is recorded before the dialog opens, so it is counted even if the user
			// cancels.
			applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);
			var viewModel = new StorageChamberEditorFormModel(applicationModel);
			var form = new StorageChamberEditorForm(viewModel);
			FormLibrary.ShowDialog(form, applicationModel.UserInterface.OwnerWindow, true);

			// Returns the element id given to the constructor unchanged, and the dialog result is
			// not used.
			return ElementId;
		}

		protected override Guid FeatureTrackingMark => FeatureTrackingGUIDs.ComponentsStorageChambers;
	}
}
