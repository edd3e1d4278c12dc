/*
 * Opens the vortex valve editor modally for one element id through the generic application model.
 * It records the feature tracking mark and then shows the form over the owner window. The form
 * model's selected element id is returned on a Yes result, and -2 on any other.
 */
using System;
using System.Windows.Forms;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Support.Actions.Components;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer.Application.Support;
using Syrofen.StormSewer.Forms.Support;

namespace Syrofen.StormSewer.Support.Actions.Components
{
    public class OpenVortexEditorAction : EditComponentActionBase
    {
        public OpenVortexEditorAction(IQueryGraphicalApplicationState queryApplicationState, int id)
            : base("OpenVortexEditorAction", queryApplicationState, id)
        {
        }
        protected override int ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            IApplicationModel app = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            // Tracking precedes the dialog, so it is recorded whether or not the user accepts.
            app.LicensedFeatureSet.FeatureTrackingMark(this.FeatureTrackingMark);

            VortexValveEditorFormModel formModel = new VortexValveEditorFormModel(app, ElementId);
            VortexValveEditorForm form = new VortexValveEditorForm(formModel);

            DialogResult r = FormLibrary.ShowDialog(form, app.UserInterface.OwnerWindow);

            // Only Yes returns SelectedElementId; OK and Cancel both give -2.
            return r == DialogResult.Yes ? formModel.SelectedElementId : -2;
        }

        protected override Guid FeatureTrackingMark
        {
            get { return Framework.Application.FeatureTrackingGUIDs.ComponentsVortexValves; }
        }
    }
}
