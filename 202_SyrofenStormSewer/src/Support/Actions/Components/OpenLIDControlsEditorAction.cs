/*
 * Opens the LID controls editor modally for one element id through the generic application model.
 * Feature use is marked first, and then the form is shown over the owner window. The form model's
 * selected element id is returned on a Yes result, and -2 on any other.
 */
using System;
using System.Windows.Forms;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Support.Actions.Components;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer.Application.Support.SWMM;
using Syrofen.StormSewer.Forms.SWMM;

namespace Syrofen.StormSewer.Support.Actions.Components
{
    public class OpenLIDControlsEditorAction : EditComponentActionBase
    {
        public OpenLIDControlsEditorAction(IQueryGraphicalApplicationState queryApplicationState, int id)
            : base("OpenLIDControlsEditorAction", queryApplicationState, id)
        {
        }
        protected override int ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            IApplicationModel app = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            // The mark is recorded before the dialog, so it is tracked even when the user cancels.
            app.LicensedFeatureSet.FeatureTrackingMark(this.FeatureTrackingMark);

            LIDControlEditorFormModel formModel = new LIDControlEditorFormModel(app, ElementId);
            LIDControlEditorForm form = new LIDControlEditorForm(formModel);

            DialogResult r = FormLibrary.ShowDialog(form, app.UserInterface.OwnerWindow);

            // Only Yes returns SelectedElementId; OK and Cancel both return -2.
            return r == DialogResult.Yes ? formModel.SelectedElementId : -2;
        }

        protected override Guid FeatureTrackingMark
        {
            get { return Framework.Application.FeatureTrackingGUIDs.ComponentsLIDControls; }
        }
    }
}
