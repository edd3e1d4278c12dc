/*
 * Opens the extreme flow factor setup editor modally for one element id. Unlike the plain extreme
 * flow factor editor, its form model also receives the parent form UI adapter obtained from the
 * application state. The form model's selected element id is returned on Yes, and -2 on any other
 * result.
 */
using System;
using System.Windows.Forms;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Support.Actions.Components;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.StormSewer.Application.Support;
using Syrofen.StormSewer.Forms.Support;

namespace Syrofen.StormSewer.Support.Actions.Components
{
    public class OpenExtremeFlowFactorSetupEditor : EditComponentActionBase
    {
        public OpenExtremeFlowFactorSetupEditor(IQueryGraphicalApplicationState queryApplicationState, int id)
            : base("OpenExtremeFlowFactorSetupEditor", queryApplicationState, id)
        {
        }
        protected override int ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            // The UI adapter is queried before anything else and handed to the form model. This
            // action depends on the application state supplying a SyrofenParentFormUIModelBase.
            SyrofenParentFormUIModelBase uiModel = queryApplicationState.QueryUIAdapter<SyrofenParentFormUIModelBase>();

            IApplicationModel app = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            app.LicensedFeatureSet.FeatureTrackingMark(this.FeatureTrackingMark);

            // The form model takes the application model, the UI adapter and the element id, in
            // that order.
            ExtremeFlowFactorSetupEditorFormModel formModel = new ExtremeFlowFactorSetupEditorFormModel(app, uiModel, ElementId);
            ExtremeFlowFactorSetupEditorForm form = new ExtremeFlowFactorSetupEditorForm(formModel);

            DialogResult r = FormLibrary.ShowDialog(form, app.UserInterface.OwnerWindow);

            // For example, Yes returns formModel.SelectedElementId, while OK or Cancel returns -2.
            return r == DialogResult.Yes ? formModel.SelectedElementId : -2;
        }

        protected override Guid FeatureTrackingMark
        {
            get { return Framework.Application.FeatureTrackingGUIDs.ComponentsExtremeFlowSetups; }
        }
    }
}
