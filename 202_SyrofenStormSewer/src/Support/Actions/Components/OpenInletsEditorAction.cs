/*
 * Opens the inlet editor modally for one element id. The design-support flag given at construction
 * is forwarded to the form before it is shown. The form model's selected element id is returned
 * when the dialog closes with Yes, and -2 otherwise.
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
    public class OpenInletsEditorAction : EditComponentActionBase
    {
        public OpenInletsEditorAction(IQueryGraphicalApplicationState queryApplicationState, bool supportsDesign, int id)
            : base("OpenINletsEditorAction", queryApplicationState, id)
        {
            // The flag is stored at construction and read in ExecuteImpl, so it is fixed for the
            // life of the action.
            SupportsDesign = supportsDesign;
        }
        protected override int ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            IApplicationModel app = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            app.LicensedFeatureSet.FeatureTrackingMark(this.FeatureTrackingMark);

            InletEditorFormModel formModel = new InletEditorFormModel(app, ElementId);
            InletEditorForm form = new InletEditorForm(formModel);
            // The flag must be set on the form before ShowDialog, because the form is modal and
            // the flag cannot be changed once it is open.
            form.SupportsDesign = SupportsDesign;

            DialogResult r = FormLibrary.ShowDialog(form, app.UserInterface.OwnerWindow);

            return r == DialogResult.Yes ? formModel.SelectedElementId : -2;
        }

        /// <summary>
        /// The private setter means only the constructor assigns this value.
        /// </summary>
        protected bool SupportsDesign { get; private set; }

        protected override Guid FeatureTrackingMark
        {
            get { return Framework.Application.FeatureTrackingGUIDs.ComponentsInletCatalog; }
        }
    }
}
