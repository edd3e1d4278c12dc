/*
 * Opens the unit sanitary load editor modally for one element id through the generic application
 * model. Feature use is marked before the form model and form are built. The form model's selected
 * element id is returned when the dialog closes with Yes, and -2 for OK, Cancel or any other
 * result.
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
    public class OpenUnitSanitaryLoadEditorAction : EditComponentActionBase
    {
        public OpenUnitSanitaryLoadEditorAction(IQueryGraphicalApplicationState queryApplicationState, int id)
            : base("OpenUnitSanitaryLoadEditorAction", queryApplicationState, id)
        {
        }
        protected override int ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            IApplicationModel app = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            // The mark is recorded before the dialog, so it is tracked even when nothing is
            // selected.
            app.LicensedFeatureSet.FeatureTrackingMark(this.FeatureTrackingMark);

            UnitSanitaryLoadEditorFormModel formModel = new UnitSanitaryLoadEditorFormModel(app, ElementId);
            UnitSanitaryLoadEditorForm form = new UnitSanitaryLoadEditorForm(formModel);

            DialogResult r = FormLibrary.ShowDialog(form, app.UserInterface.OwnerWindow);

            // For example, Yes returns formModel.SelectedElementId, while closing with OK still
            // returns -2.
            return r == DialogResult.Yes ? formModel.SelectedElementId : -2;
        }

        protected override Guid FeatureTrackingMark
        {
            get { return Framework.Application.FeatureTrackingGUIDs.ComponentsUnitSanitaryLoads; }
        }
    }
}
