/*
 * Opens the pollutograph editor modally for one element id through the generic application model.
 * It marks feature use, builds the form model and form, and shows the form over the owner window.
 * The form model's selected element id is returned on Yes, and -2 on any other result.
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
    public class OpenPollutographEditorAction : EditComponentActionBase
    {
        public OpenPollutographEditorAction(IQueryGraphicalApplicationState queryApplicationState, int id)
            : base("OpenPollutographEditorAction", queryApplicationState, id)
        {
        }
        protected override int ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            IApplicationModel app = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            // The mark is recorded before the dialog, so it is tracked regardless of how the
            // dialog closes.
            app.LicensedFeatureSet.FeatureTrackingMark(this.FeatureTrackingMark);

            PollutographEditorFormModel formModel = new PollutographEditorFormModel(app, ElementId);
            PollutographEditorForm form = new PollutographEditorForm(formModel);

            DialogResult r = FormLibrary.ShowDialog(form, app.UserInterface.OwnerWindow);

            // Only Yes returns SelectedElementId; OK and Cancel both yield -2.
            return r == DialogResult.Yes ? formModel.SelectedElementId : -2;
        }

        protected override Guid FeatureTrackingMark
        {
            get { return Framework.Application.FeatureTrackingGUIDs.ComponentsSWMMExtPollutographs; }
        }
    }
}
