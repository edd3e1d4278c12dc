/*
 * Opens the SCADA event log in Notepad through the EventLogger singleton and always returns true.
 */
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.SCADA.Domain;

namespace Syrofen.Water.Forms.Support.Actions.Tools {
    public class OpenSCADALogAction : ActionBase<bool, IQueryGraphicalApplicationState> {
        public OpenSCADALogAction(IQueryGraphicalApplicationState queryApplicationState) : base("OpenSCADALogAction", queryApplicationState) {}

		protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
		{
			EventLogger.Instance.OpenLogInNotePad();
			return true;
		}
	}
}
