/*
 * Opens the pollutant manager editor modally for one element id through the generic application
 * model. The feature tracking mark is recorded before the form model and form are created. The
 * action returns the form model's selected element id only when the dialog closes with Yes, and -2
 * otherwise.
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
    public class OpenPollutantEditorAction : EditComponentActionBase
    {
        public OpenPollutantEditorAction(IQueryGraphicalApplicationState queryApplicationState, int id)
            : base("OpenPollutantEditorAction", queryApplicationState, id)
        {
        }
        protected override int ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            IApplicationModel app = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            // Tracking precedes the dialog, so cancelled sessions are recorded as well.
            app.LicensedFeatureSet.FeatureTrackingMark(this.FeatureTrackingMark);

            PollutantManagerEditorFormModel formModel = new PollutantManagerEditorFormModel(app, ElementId);
            PollutantManagerEditorForm form = new PollutantManagerEditorForm(formModel);

            DialogResult r = FormLibrary.ShowDialog(form, app.UserInterface.OwnerWindow);

            // An OK close gives -2, the same as Cancel; only Yes passes the selection back.
            return r == DialogResult.Yes ? formModel.SelectedElementId : -2;
        }

        protected override Guid FeatureTrackingMark
        {
            get { return Framework.Application.FeatureTrackingGUIDs.ComponentsSWMMExtPollutants; }
        }
    }
}
