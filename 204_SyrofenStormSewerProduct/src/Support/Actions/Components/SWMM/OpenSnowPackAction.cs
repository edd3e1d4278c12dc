/*
 * Opens the snow pack manager as a modeless form through the shared modeless form registry and
 * returns without waiting for it. ExecuteImpl records the snow pack feature-tracking mark and
 * builds the form model around the constructor's element id. It then passes the registry a factory
 * for the form, the owner window, and the form-opened and form-closed change types.
 */
#region Imports

using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.Support.Actions.Components;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.StormSewerProduct.Application.Components.SWMM;
using Syrofen.StormSewerProduct.Forms.Components.SWMM;

#endregion

namespace Syrofen.StormSewerProduct.Support.Actions.Components.SWMM
{
	public class OpenSnowPackAction : EditComponentActionBase
	{
		public OpenSnowPackAction(IQueryGraphicalApplicationState queryApplicationState, int id) : base("OpenSnowPackAction", queryApplicationState, id)
		{ }

		protected override int ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
		{
			IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);
			var formModel = new SnowPackManagerEditorFormModel(applicationModel, ElementId);

			// The lambda leaves creating the form to the registry, which also receives the current
			// project and the form type.
			ModelessFormRegistry.Current.ShowForm(
				queryApplicationState.QueryCurrentProject<IProject>(),
				typeof(SnowPackManagerEditorForm),
				() => new SnowPackManagerEditorForm(formModel),
				applicationModel.UserInterface.OwnerWindow,
				true,
				ApplicationChangeType.FormOpened,
				ApplicationChangeType.FormClosed);
			// The form is modeless, so no selection is known here and -2 is always returned.
			return -2;
		}

		private IBindingFieldDefinition FieldDefinition
		{
			get;
			set;
		}

		protected override System.Guid FeatureTrackingMark => FeatureTrackingGUIDs.ComponentsSWMMExtSnowPack;

		private int ElementID
		{
			get;
			set;
		}
	}
}
