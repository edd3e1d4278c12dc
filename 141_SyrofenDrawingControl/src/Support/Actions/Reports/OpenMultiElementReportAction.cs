/*
 * Opens a generic report over a caller-supplied set of element identifiers, and asks the user to
 * confirm first when the set is large. ExecuteImpl records the feature-tracking mark, builds an
 * XtraGenericReportFormModel around the elements, runs and opens the report, then disposes the
 * model. Its outer finally restores the animation setting captured at the start and raises a
 * current-project change notification. That finally runs on every exit path, including when the
 * user declines and when the element array is null.
 */
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Application;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Support.Actions.Reports
{
    /// <summary>
    /// An action for opening a <see cref="MultiElementReport"/>.
    /// </summary>
    public class OpenMultiElementReportAction : FeatureTrackingActionBase<bool, IQueryGraphicalApplicationState>
    {
        /// <summary>
        /// Selections larger than this prompt a confirmation, so exactly 100 elements opens without
        /// asking and 101 asks first.
        /// </summary>
        private const int REPORT_MAXSELECTIONSIZEBEFOREWARNING = 100;

        /// <summary>
        /// Constructs a new <see cref="OpenMultiElementReportAction"/>.
        /// </summary>
        /// <param name="queryApplicationState">The query application state.</param>
        public OpenMultiElementReportAction(IQueryGraphicalApplicationState queryApplicationState, Graphics graphics, ElementIdentifier[] elementsToReport)
            : base("OpenMultiElementReportAction", queryApplicationState)
        {
            Graphics = graphics;
            ElementsToReport = elementsToReport;
        }

        /// <summary>
        /// See <see cref="ActionBase.ExecuteImpl(object)"/>.
        /// </summary>
        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

            IFeatureManager featureManager = queryApplicationState.QueryFeatureManager<IFeatureManager>();
            
            IGraphicalProject currentProject = queryApplicationState.QueryCurrentProject<IGraphicalProject>();
            // Captured before the report runs so the outer finally can put back whatever the
            // report run leaves in AnimationFormManager.Current.ShouldAnimate.
            bool originalShouldAnimate = AnimationFormManager.Current.ShouldAnimate;

            try
            {
                ElementIdentifier[] elementsToReport = ElementsToReport;
                // A null array opens no report, yet the method still returns true and the finally
                // block still sends the notification.
                if (elementsToReport != null)
                {
                    if (elementsToReport.Length > REPORT_MAXSELECTIONSIZEBEFOREWARNING)
                    {
                        // The message gets the element count as its format argument, and the
                        // second button is the default. Answering No returns false without
                        // building the report, and the outer finally still runs.
                        DialogResult result = MessageBoxLibrary.ShowQuestion(applicationModel.UserInterface.OwnerWindow, string.Format(TextManager.Current["reportMaxWarning"], elementsToReport.Length), applicationModel.Description.Label, MessageBoxDefaultButton.Button2);
                        if (result == DialogResult.No)
                            return false;
                    }

                    XtraGenericReportFormModel reportFormModel = new XtraGenericReportFormModel("XtraGenericReportFormModel",
                        applicationModel, elementsToReport,TextManager.Current["MultipleElementReport"]);

                    // Text measurement for the report layout uses the Graphics passed to the
                    // constructor.
                    reportFormModel.MeasureStringDelegate = Graphics.MeasureString;
                    // The inner finally disposes the form model even when running or opening the
                    // report throws.
                    try
                    {
                        reportFormModel.RunAndOpenReport();
                    }
                    finally
                    {
                        reportFormModel.Dispose();
                    }
                }                 
            }
            finally
            {
                AnimationFormManager.Current.ShouldAnimate = originalShouldAnimate;

                // This call is necessary as sometimes when the report is closed, selection is lost.
                applicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.CurrentProject);
            }
            
            return true;
        }

        /// <summary>
        /// Gets feature tracking mark for the action.
        /// </summary>
        protected override System.Guid FeatureTrackingMark
        {
            get { return FeatureTrackingGUIDs.ReportElementDetails; }
        }

        private Graphics Graphics { get; set; }
        private ElementIdentifier[] ElementsToReport { get; set; }
    }
}
