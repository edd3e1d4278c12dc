/*
 * Opens the dimensionless unit hydrograph editor modally for one element id, using the generic
 * IApplicationModel rather than the graphical model. The selected element id from the form model
 * is returned only when the dialog closes with Yes. OK, Cancel and any other result give -2.
 */
using System;
using System.Windows.Forms;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Support.Actions.Components;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer.Application.Components.Hydrology;

namespace Syrofen.StormSewer.Support.Actions.Components
{
    public class OpenDimensionlessUnitHydrographAction : EditComponentActionBase
    {
        public OpenDimensionlessUnitHydrographAction(IQueryGraphicalApplicationState queryApplicationState, int id)
            : base("OpenDimensionlessUnitHydrographAction", queryApplicationState, id)
        {
        }
        protected override int ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            IApplicationModel app = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            // Tracking is marked before the dialog, whatever the user then does in it.
            app.LicensedFeatureSet.FeatureTrackingMark(this.FeatureTrackingMark);

            DimensionlessUnitHydrographEditorFormModel formModel = new DimensionlessUnitHydrographEditorFormModel(app, ElementId);
            StormSewer.Forms.Support.DimensionlessUnitHydrographEditorForm form =
               new StormSewer.Forms.Support.DimensionlessUnitHydrographEditorForm(formModel);

            DialogResult r = FormLibrary.ShowDialog(form, app.UserInterface.OwnerWindow);

            // SelectedElementId is read after ShowDialog returns, and only when the result is Yes.
            return r == DialogResult.Yes ? formModel.SelectedElementId : -2;
        }

        protected override Guid FeatureTrackingMark
        {
            get { return Framework.Application.FeatureTrackingGUIDs.ComponentsDimensionlessUnitHydrographs; }
        }
    }
}
