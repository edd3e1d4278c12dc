/*
 * Base action that opens the custom report editor as a modeless form and keeps the project's
 * active report definition in step with how the form closes. Before showing the form it makes a
 * detached copy of the active definition by writing it to a temporary file and reading it back.
 * Subclasses supply the per-form query state and the section factories, and may supply a choice
 * list factory. These are created inside the form factory delegate. The owner window is disabled
 * on load and re-enabled on close. Cancel restores the copy and OK stores the edited definition.
 */
using Syrofen.Drawing;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Reporting;
using Syrofen.Reporting.Presentation.Forms.Application;
using Syrofen.Reporting.Presentation.Forms.Forms;
using Syrofen.Reporting.Presentation.Forms.Manager;
using Syrofen.Reporting.Presentation.Forms.Support;
using Syrofen.Reporting.Presentation.XtraReports;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Water.Forms.Application;
using System;
using System.IO;
using System.Windows.Forms;
namespace Syrofen.Water.Forms.Support.Actions.Reports
{
    /// <summary>
    /// Abstract base for report actions. Subclasses implement the three factory methods, and all of
    /// them share the XML generated report tracking mark.
    /// </summary>
    public abstract class CustomReportActionBase : FeatureTrackingActionBase<bool, IQueryApplicationState>
    {
        /// <summary>
        /// The callback and the element type ID collection are kept for subclasses. The collection
        /// is also passed to the editor form model.
        /// </summary>
        public CustomReportActionBase(
            IQueryApplicationState queryApplicationState,
            GetMetafileFromBoundsCallback getMetaFileFromBoundsCallback,
            HmIDCollection graphableElementTypeIDs)
            : base("CustomReportActionBase", queryApplicationState)
        {
            GetMetafileFromBoundsCallback = getMetaFileFromBoundsCallback;
            GraphableElementTypeIDs = graphableElementTypeIDs;
        }

        /// <summary>
        /// Stored only for subclasses; ExecuteImpl does not read it.
        /// </summary>
        protected GetMetafileFromBoundsCallback GetMetafileFromBoundsCallback { get; private set; }

        protected HmIDCollection GraphableElementTypeIDs { get; private set; }

        /// <summary>
        /// Always returns true. The form's result is applied later, in the FormClosed handler, not
        /// here.
        /// </summary>
        protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            //======================================================
            // Get references to useful objects
            //------------------------------------------------------

            IDomainApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();
            // Throws InvalidCastException if the current project is not a WaterProjectBase.
            WaterProjectBase project = queryApplicationState.QueryCurrentProject<WaterProjectBase>();

            //==================================================
            // Keep track of the fact that someone is launching 
            // this feature
            //--------------------------------------------------
            applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

            //==================================================
            // Display the form
            //--------------------------------------------------
            IReportDefinitionElement memento = CreateReportDefinitionMemento(project, project.ActiveReportDefinition);

            ModelessFormRegistry.Current.ShowForm(
                typeof(CustomReportEditorForm),
                delegate
                {
                    // Create a new instance of the query application state for exclusive use by this form.
                    var queryApplicationStateForForm = NewQueryReportApplicationState(applicationModel);

                    // The section factories get the new per-form query state. The choice list
                    // factory gets the query state that was passed to the action.
                    var formModel = new CustomReportEditorFormModel(
                        applicationModel,
                        queryApplicationStateForForm,
                        NewReportDefinitionSectionFactory(project, queryApplicationStateForForm),
                        NewReportSectionFactory(applicationModel),
                        GraphableElementTypeIDs,
                        project.ActiveReportDefinition,
                        NewChoiceListFactory(queryApplicationState));

                    var customReportForm = new CustomReportEditorForm(formModel);

                    // Disables the owner window while the editor is open, so the modeless form
                    // behaves like a modal one. The FormClosed handler undoes this.
                    customReportForm.Load += delegate { FormLibrary.DisableOwnerWindow(applicationModel.UserInterface.OwnerWindow); };

                    customReportForm.FormClosed += delegate
                    {
                        // Cancel restores the copy when there is one. OK stores the form model's
                        // definition. Any other DialogResult leaves the active definition as it
                        // is.
                        if (customReportForm.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                        {

                            //revert to old
                            if (memento != null)
                            {
                                project.SetActiveReportDefinition(memento);
                            }

                        }
                        else if (customReportForm.DialogResult == System.Windows.Forms.DialogResult.OK)
                        {
                            project.SetActiveReportDefinition(formModel.ReportDefinition);
                        }
                        // Runs on every close whatever the DialogResult, so the owner window never
                        // stays disabled.
                        FormLibrary.EnableOwnerWindow(applicationModel.UserInterface.OwnerWindow);
                    };

                    return customReportForm;
                },
        applicationModel.UserInterface.OwnerWindow);

            return true;
        }

        /// <summary>
        /// Hook for subclasses. The base returns null, so the form model gets no choice list
        /// factory unless it is overridden.
        /// </summary>
        protected virtual IChoiceListFactory NewChoiceListFactory(IQueryApplicationState queryApplicationState)
        {
            return null;
        }

        protected override Guid FeatureTrackingMark
        {
            get { return FeatureTrackingGUIDs.XMLGeneratedReport; }
        }

        /// <summary>
        /// Called once for each form creation, so each editor gets its own query state.
        /// </summary>
        protected abstract IQueryReportApplicationState NewQueryReportApplicationState(IDomainApplicationModel domainApplicationModel);

        protected abstract IReportDefinitionSectionFactory NewReportDefinitionSectionFactory(IDomainProject project, IQueryReportApplicationState queryReportApplicationState);

        protected abstract IReportSectionFactory NewReportSectionFactory(IApplicationModel applicationModel);

        /// <summary>
        /// Round-trips the definition through a temp file to build an independent copy. It returns
        /// null when the input is null or when Write reports failure.
        /// </summary>
        private IReportDefinitionElement CreateReportDefinitionMemento(IDomainProject project, IReportDefinitionElement reportDefinition)
        {
            if (reportDefinition != null)
            {
                ReportDefinitionWriter writer = new ReportDefinitionWriter();
                // GetTempFileName creates an empty file and returns its path. The finally block
                // deletes it.
                string memento = Path.GetTempFileName();

                try
                {
                    if (writer.Write(memento, reportDefinition))
                    {
                        ReportDefinitionReader reader = new ReportDefinitionReader(project);
                        // The reader is bound to the project, so the copy belongs to the same
                        // project as the original. A result that is not an
                        // IReportDefinitionElement becomes null.
                        return reader.Read(memento) as IReportDefinitionElement;
                    }
                }
                finally
                {
                    // Deletes the temp file whether the write or read succeeded, failed or threw.
                    if (File.Exists(memento))
                    {
                        File.Delete(memento);
                    }
                }
            }

            return null;
        }
    }
}
