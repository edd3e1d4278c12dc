/*
 * Opens the global IDF storm events editor for the current application model and reports whether
 * the user accepted it. ExecuteImpl first records the feature-tracking mark. It then builds the
 * editor model from the application model and the parent UI adapter, wraps that model in the form,
 * and shows the form owned by the main window. During a unit-test run the form is shown
 * modelessly, so no dialog blocks the test.
 */
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Support.User;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using System;
using System.Windows.Forms;
using Syrofen.StormSewer.Forms.StormEvents;
using Syrofen.StormSewer.Application.StormEvents;

namespace Syrofen.StormSewer.Support.Actions.Analysis.Alternatives
{
    public class OpenGlobalRainfallAction : FeatureTrackingActionBase<bool, IQueryGraphicalApplicationState>
    {
        public OpenGlobalRainfallAction(IQueryGraphicalApplicationState queryApplicationState) : base("OpenGlobalRainfallAction", queryApplicationState)
        {
        }

        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            SyrofenParentFormUIModelBase syrofenParent = queryApplicationState.QueryUIAdapter<SyrofenParentFormUIModelBase>();
            bool retVal;

            // This is recorded before the form opens, so usage is marked even if the user cancels.
            applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

            GlobalIDFStormEventsEditorFormModel model = new GlobalIDFStormEventsEditorFormModel(applicationModel, syrofenParent);
            GlobalIDFStormEventsEditorForm globalIDFForm = new GlobalIDFStormEventsEditorForm(model);

            //BYPASS FORM WHEN RUNNING UNIT TESTS
            if (!Syrofen.Support.Support.TestUnitPermission.IsTestUnitRunning())
            {
                // The result is true only for DialogResult.OK; Cancel or closing the window gives
                // false.
                retVal = Framework.Windows.Forms.Library.FormLibrary.ShowDialog(globalIDFForm, applicationModel.UserInterface.OwnerWindow, true) == DialogResult.OK;
            }
            else
            {
                Framework.Windows.Forms.Library.FormLibrary.Show(globalIDFForm, applicationModel.UserInterface.OwnerWindow);
                // A modeless show returns no dialog result, so test runs always count as accepted.
                retVal = true;
            }
            return retVal;

        }

        protected override Guid FeatureTrackingMark
        {
            // Identifies this action in feature tracking; ExecuteImpl passes it to
            // FeatureTrackingMark.
            get { return FeatureTrackingGUIDs.ComponentsGlobalStormEvents; }
        }

    }
}
