/*
 * Opens the pattern setup editor modally for one element id. Like the extreme flow factor setup
 * editor, its form model receives both the application model and the parent form UI adapter. The
 * form model's selected element id is returned on Yes, and -2 otherwise.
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
    public class OpenPatternSetupEditorAction : EditComponentActionBase
    {
        public OpenPatternSetupEditorAction(IQueryGraphicalApplicationState queryApplicationState, int id)
            : base("OpenPatternSetupEditorAction", queryApplicationState, id)
        {
        }
        protected override int ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            IApplicationModel app = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            // The UI adapter comes from the application state and is passed to the form model.
            // This action needs the state to supply a SyrofenParentFormUIModelBase.
            SyrofenParentFormUIModelBase uiModel = queryApplicationState.QueryUIAdapter<SyrofenParentFormUIModelBase>();

            app.LicensedFeatureSet.FeatureTrackingMark(this.FeatureTrackingMark);
            // Constructor arguments: the application model, the UI adapter, then the element id.
            PatternSetupEditorFormModel formModel = new PatternSetupEditorFormModel(app, uiModel, ElementId);
            PatternSetupEditorForm form = new PatternSetupEditorForm(formModel);

            DialogResult r = FormLibrary.ShowDialog(form, app.UserInterface.OwnerWindow);

            // Yes returns formModel.SelectedElementId; OK, Cancel or any other result returns -2.
            return r == DialogResult.Yes ? formModel.SelectedElementId : -2;
        }

        protected override Guid FeatureTrackingMark
        {
            get { return Framework.Application.FeatureTrackingGUIDs.ComponentsPatternSetups; }
        }
    }
}
