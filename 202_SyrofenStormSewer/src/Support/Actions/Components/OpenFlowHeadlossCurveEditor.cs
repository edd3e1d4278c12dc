/*
 * Opens the flow headloss curve editor modally for one element id through the generic application
 * model. The feature tracking mark is recorded before the form is built. The form model's selected
 * element id is returned when the dialog closes with Yes, and -2 otherwise.
 */
using System;
using System.Windows.Forms;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Support.Actions.Components;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.Forms;

namespace Syrofen.StormSewer.Support.Actions.Components
{
    public class OpenFlowHeadlossCurveEditor : EditComponentActionBase
    {
        public OpenFlowHeadlossCurveEditor(IQueryGraphicalApplicationState queryApplicationState, int id)
            : base("OpenFlowHeadlossCurve", queryApplicationState, id)
        {
        }
        protected override int ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            IApplicationModel app = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            // Tracking happens before the dialog, so it is recorded even if the user cancels.
            app.LicensedFeatureSet.FeatureTrackingMark(this.FeatureTrackingMark);

            FlowHeadlossCurveEditorFormModel formModel = new FlowHeadlossCurveEditorFormModel(app, ElementId);
            FlowHeadlossCurveEditorForm form = new FlowHeadlossCurveEditorForm(formModel);

            DialogResult r = FormLibrary.ShowDialog(form, app.UserInterface.OwnerWindow);

            // Only a Yes result returns the selection; OK is treated the same as Cancel.
            return r == DialogResult.Yes ? formModel.SelectedElementId : -2;
        }

        protected override Guid FeatureTrackingMark
        {
            get { return FeatureTrackingGUIDs.ComponentsFlowHeadlossCurves; }
        }
    }
}
