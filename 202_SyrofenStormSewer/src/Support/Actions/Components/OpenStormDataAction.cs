/*
 * Opens the IDF storm events editor modally for one element id through the generic application
 * model. The feature tracking mark is recorded first, then the form is shown over the owner
 * window. The form model's selected element id is returned when the dialog closes with Yes, and -2
 * otherwise.
 */
using System;
using System.Windows.Forms;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Support.Actions.Components;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer.Application.StormEvents;
using Syrofen.StormSewer.Forms.StormEvents;

namespace Syrofen.StormSewer.Support.Actions.Components
{
    public class OpenStormDataAction : EditComponentActionBase
    {
        public OpenStormDataAction(IQueryGraphicalApplicationState queryApplicationState, int id)
            : base("OpenStormDataction", queryApplicationState, id)
        {
        }
        protected override int ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            IApplicationModel app = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            // Tracking happens before the dialog, so a cancelled edit is still marked.
            app.LicensedFeatureSet.FeatureTrackingMark(this.FeatureTrackingMark);

            IDFStormEventsEditorFormModel formModel = new IDFStormEventsEditorFormModel(app, ElementId);
            IDFStormEventsEditorForm form = new IDFStormEventsEditorForm(formModel);

            DialogResult r = FormLibrary.ShowDialog(form, app.UserInterface.OwnerWindow);

            // Only Yes passes the selection back; OK is treated like Cancel and gives -2.
            return r == DialogResult.Yes ? formModel.SelectedElementId : -2;
        }

        protected override Guid FeatureTrackingMark
        {
            get { return Framework.Application.FeatureTrackingGUIDs.ComponentsStormData; }
        }
    }
}
