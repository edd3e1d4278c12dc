using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.Support.Actions.Components;
using Syrofen.Framework.Application;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.SCADA.Forms.Application;
using Syrofen.SCADA.Forms.Forms;

namespace Syrofen.Water.Forms.Support.Actions.Components
{
	/// <summary>
	/// Opens the SCADA signals editor (part 190's ScadaForm) as a dialog and returns the id it
	/// was opened with. Warnings the editor raises are shown titled with the product's label.
	/// </summary>
	public class OpenScadaSignalAction : EditComponentActionBase, IMessageHandler
	{
		public OpenScadaSignalAction(IQueryGraphicalApplicationState queryApplicationState, int id)
			: base("OpenScadaSignalAction", queryApplicationState, id)
		{
		}

		protected override int ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
		{
			IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);
			m_productLabel = applicationModel.Description.Label;

			ScadaForm form = new ScadaForm(new ScadaFormModel(applicationModel, this));
			FormLibrary.ShowDialog(form, applicationModel.UserInterface.OwnerWindow, true);
			return ElementId;
		}

		protected override System.Guid FeatureTrackingMark
		{
			get { return FeatureTrackingGUIDs.ComponentsSCADASignals; }
		}

		public void ShowWarning(string astringMessage)
		{
			MessageBoxLibrary.ShowWarning(astringMessage, m_productLabel);
		}

		private string m_productLabel;
	}
}
