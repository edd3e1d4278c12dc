/*
 * Opens a modal minor loss coefficient editor for a component element and returns the element ID
 * to use. The result is the model's selected ID when the dialog returns Yes, and NEW_ELEMENT_ID
 * for any other result.
 */
using System.Windows.Forms;
using Syrofen.Drawing.Control.Support;
using Syrofen.Domain.ModelingObjects.Water.Support;
using Syrofen.Framework.Application;
using Syrofen.Water.Forms.Application.Components;
using Syrofen.Water.Forms.Forms.Components;
using Syrofen.Drawing.Control.Support.Actions.Components;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.Water.Forms.Support.Actions.Components
{
    public class OpenMinorLossCoefficientsEditor : EditComponentActionBase
    {
        public OpenMinorLossCoefficientsEditor(IQueryGraphicalApplicationState queryApplicationState, int id)
            : base("OpenMinorLossCoefficientsEditor", queryApplicationState, id)
        {
        }

        protected override int ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            // Feature use is marked once, before the dialog is shown, rather than being started
            // and stopped around it.
            applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

            MinorLossCoefficientEditorFormModel formModel = new MinorLossCoefficientEditorFormModel(applicationModel, ElementId);
            MinorLossCoefficientEditorForm pce = new MinorLossCoefficientEditorForm(formModel);

            DialogResult dlg = FormLibrary.ShowDialog(pce, applicationModel.UserInterface.OwnerWindow, true);
            // Only DialogResult.Yes counts as a selection; OK, Cancel and closing the window all
            // fall through to NEW_ELEMENT_ID.
            if (dlg == DialogResult.Yes)
            {
                return formModel.SelectedElementId;
            }

            return NEW_ELEMENT_ID;
        }

        /// <summary>
        /// Returns the minor loss coefficient GUID, which is the mark recorded by ExecuteImpl.
        /// </summary>
        protected override System.Guid FeatureTrackingMark
        {
            get { return FeatureTrackingGUIDs.ComponentsMinorLossCoefficients; }
        }
    }
}
