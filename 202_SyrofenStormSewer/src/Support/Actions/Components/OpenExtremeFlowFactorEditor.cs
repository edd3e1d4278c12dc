/*
 * Opens the extreme flow factor editor modally for one element id through the generic application
 * model. It marks feature use first, then shows the form over the owner window. It returns the
 * form model's selected element id when the dialog ends with Yes, and -2 otherwise.
 */
using System;
using System.Windows.Forms;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Support.Actions.Components;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer.Application.Support.ExtremeFlowFactors;
using Syrofen.StormSewer.Forms.Support;

namespace Syrofen.StormSewer.Support.Actions.Components
{
    public class OpenExtremeFlowFactorEditor : EditComponentActionBase
    {
        public OpenExtremeFlowFactorEditor(IQueryGraphicalApplicationState queryApplicationState, int id)
            : base("OpenExtremeFlowFactorEditor", queryApplicationState, id)
        {
        }
        protected override int ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            IApplicationModel app = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            // The mark is recorded before the dialog opens, so a cancelled dialog still counts.
            app.LicensedFeatureSet.FeatureTrackingMark(this.FeatureTrackingMark);

            ExtremeFlowFactorEditorFormModel formModel = new ExtremeFlowFactorEditorFormModel(app, ElementId);
            ExtremeFlowFactorEditorForm form = new ExtremeFlowFactorEditorForm(formModel);

            DialogResult r = FormLibrary.ShowDialog(form, app.UserInterface.OwnerWindow);

            // Only Yes yields the selection; an OK close returns -2 just like Cancel.
            return r == DialogResult.Yes ? formModel.SelectedElementId : -2;
        }

        protected override Guid FeatureTrackingMark
        {
            get { return Framework.Application.FeatureTrackingGUIDs.ComponentsExtremeFlows; }
        }
    }
}
