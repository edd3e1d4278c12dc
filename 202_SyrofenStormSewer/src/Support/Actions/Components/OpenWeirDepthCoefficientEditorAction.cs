/*
 * Records use of the weir depth coefficient table feature, then opens its editor as a modal dialog
 * for the component ID given to the constructor. It returns the component the user selected, or -2
 * if the dialog does not end with Yes.
 */
using System;
using System.Windows.Forms;

using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.Support.Actions.Components;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Framework.Support.Actions;
using Syrofen.StormSewer.Application.Support;
using Syrofen.StormSewer.Forms.Support;

namespace Syrofen.StormSewer.Support.Actions.Components
{
    public class OpenWeirDepthCoefficientEditorAction : EditComponentActionBase
    {
        #region Constructors

        public OpenWeirDepthCoefficientEditorAction(IQueryGraphicalApplicationState queryApplicationState, int id)
            : base("OpenWeirDepthCoefficientEditorAction", queryApplicationState, id)
        {
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// The returned int is a component ID chosen in the dialog, or -2 when nothing was
        /// selected.
        /// </summary>
        protected override int ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            // Feature use is recorded before the dialog opens, so it is counted even when the user
            // cancels.
            applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);
            
            WeirDepthCoefficientEditorFormModel weirDepthCoefficientEditorFormModel 
                = new WeirDepthCoefficientEditorFormModel(applicationModel, ElementId);
            WeirDepthCoefficientEditorForm weirDepthCoefficientEditorForm 
                = new WeirDepthCoefficientEditorForm(weirDepthCoefficientEditorFormModel);
            DialogResult dialogResult = FormLibrary.ShowDialog(weirDepthCoefficientEditorForm, applicationModel.UserInterface.OwnerWindow, true);

            // Only DialogResult.Yes returns the selection. OK, Cancel and closing the window all
            // fall through to -2.
            if (dialogResult == DialogResult.Yes)
            {
                return weirDepthCoefficientEditorFormModel.SelectedElementId;
            }

            return -2;
        }

        /// <summary>
        /// This mark identifies the weir depth coefficient table feature in the usage call above.
        /// </summary>
        protected override Guid FeatureTrackingMark
        {
            get
            {
                return FeatureTrackingGUIDs.ComponentsWeirDepthCoefficientTable;
            }
        }

        #endregion
    }
}
