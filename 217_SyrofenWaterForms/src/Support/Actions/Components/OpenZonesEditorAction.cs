using System.Windows.Forms;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Water.Forms.Application.Components;
using Syrofen.Water.Forms.Forms.Components;

namespace Syrofen.Water.Forms.Support.Actions.Components
{
	/// <summary>
	/// Opens the zone editor (ZoneEditorForm over ZoneEditorFormModel) on the current project
	/// (its caller is the water action factory). Returns whether the editor was closed
	/// with OK.
	/// </summary>
	public class OpenZonesEditorAction : ActionBase<bool, IQueryGraphicalApplicationState>
	{
		public OpenZonesEditorAction(IQueryGraphicalApplicationState queryApplicationState)
			: base("OpenZonesEditorAction", queryApplicationState)
		{
		}

		protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
		{
			IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ComponentsZones);
			ZoneEditorForm form = new ZoneEditorForm(new ZoneEditorFormModel(applicationModel));
			return FormLibrary.ShowDialog(form, applicationModel.UserInterface.OwnerWindow, true) == DialogResult.OK;
		}
	}
}
