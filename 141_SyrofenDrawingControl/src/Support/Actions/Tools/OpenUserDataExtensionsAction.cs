using System;
using System.Windows.Forms;
using System.IO;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Components;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Support.Support;
using Syrofen.UserDataExtensions.Application;
using Syrofen.UserDataExtensions.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Application;
using Syrofen.Mapping;
using Syrofen.Mapping.Support;
using Syrofen.Framework.Windows.Forms;

namespace Syrofen.Drawing.Control.Support.Actions.Tools
{
    /// <summary>
    /// Class to handle running User Data Extensions when the user clicks the matching Tools menu item
    /// </summary>
    public class OpenUserDataExtensionsAction : FeatureTrackingActionBase<bool, IQueryGraphicalApplicationState>
    {
        #region Constructor

        /// <summary>
        /// Instantiates the OpenUserDataExtensionsAction class.
        /// </summary>
        public OpenUserDataExtensionsAction(IQueryGraphicalApplicationState queryApplicationState)
            : base("OpenUserDataExtensionsAction", queryApplicationState)
        {
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Executes running UserDataExtensions from their shortcut. Ensure FlexTables are closed.
        /// </summary>
        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            // Needed for UserDataExtensions
            GraphicalParentFormUIModelBase parentFormUIModel = queryApplicationState.QueryUIAdapter<GraphicalParentFormUIModelBase>();
            IFeatureManager featureManager = queryApplicationState.QueryFeatureManager<IFeatureManager>();
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            IDomainProject currentProject = queryApplicationState.QueryCurrentProject<IDomainProject>();

            //Perform Enterprise Feature Tracking
            applicationModel.LicensedFeatureSet.FeatureTrackingMark(this.FeatureTrackingMark);

            // These are assigned inside the try block and are only used there. Only the form needs
            // a value up front.
            UDXApplicationModel udxApplicationModel;
            UDXParentFormModel udxParentFormModel;
            UDXParentForm udxParentForm = null; //in case the try fails

            //Check if UDX can be run (may have open flextables)
            if (CheckForOpenFlexTables(parentFormUIModel.FlexTableProxy.WrappedControl as FlexTableManagerUserControl) == MessageHandlerResult.Accepted)
            {
                // UDX may change the shared default icon while it runs, so the old value is saved
                // here and restored in the finally block.
                string oldDefaultIcon = ProcessAnimationForm.DefaultIconResourceName;
                try
                {
                    //Clear properties grid and set FeatureManager's selected items to none
                    ((IDomainApplicationModel)applicationModel).DomainSelectionEventChannel.NotifySelectionChanged(new SelectionSetItemCollection());
                    // Selection is cleared in both the event channel and the feature manager, and
                    // the property grid editor is dropped. Otherwise they would keep element
                    // references that UDX may delete or replace.
                    featureManager.SelectElements(currentProject, new SelectionSetItemCollection(), true);
                    parentFormUIModel.PropertyGridControl.ElementEditorModel = null;

                    IDomainDataSet dataSet = currentProject.DomainDataSet;
                    // The cast assumes the data set's data source derives from DataSourceBase. Any
                    // other type throws before UDX starts, and the finally block still runs.
                    DataSourceBase dataSource = (DataSourceBase)(dataSet.DomainDataSetType().DataSource);

                    //Get Datasource
                    string dataSourceStr = (string)dataSource.GetConnectionProperty(ConnectionProperty.DataSourcePath);

                    //Construct the UDX model from the Syrofen Band's application model
                    udxApplicationModel = new UDXApplicationModel(new object[]{
                        dataSourceStr,
                        Path.GetFileName(currentProject.FullPath),
                        applicationModel.Description.HelpFile,
                        ((ApplicationDescriptionBase)applicationModel.Description).ApplicationName,
                        applicationModel.Description.ShippingVersion,
                        applicationModel.SyrofenLog.Path},
                    currentProject.DomainDataSet,
                    currentProject.NumericPresentationManager
                    );

                    // UDXApplicationModel receives host details as a positional object array.
                    // Their order (data source, project file name, help file, application name,
                    // version, log path) must match what the UDX model expects.
                    udxParentFormModel = new UDXParentFormModel(udxApplicationModel);
                    udxParentForm = new UDXParentForm(udxParentFormModel);

                    //Close DS BANDs log to prevent file locking exceptions when UDM and UDE attempt to write to it
                    applicationModel.SyrofenLog.Close();

                    // The log must already be closed at this point. StartApplication runs UDX in
                    // batch console mode, and the exit code is read only after it returns.
                    udxParentForm.StartApplication(new ApplicationContextBase(ApplicationMode.BatchConsole, false));
                    int exitCode = udxApplicationModel.ExitCode;
                    // The form is disposed and set to null once the run completes.
                    udxParentForm.Dispose();
                    udxParentForm = null;

                    //Make the drawing dirty if exiting cleanly.
                    if (exitCode == 0)
                    {
                        ((ProjectBase)currentProject).MakeDirty();
                        // Only a zero exit code marks the project dirty and returns true. Any
                        // other exit code falls through to return false, but the cleanup in
                        // finally still runs.
                        return (true);
                    }
                }
                finally
                {
                    //Reopen connection so the progress is displayed when closing the window.
                    applicationModel.SyrofenLog.Reopen();

                    //Reset icons so the Drawing's icon is displayed in place of UDX's icon
                    ProcessAnimationForm.DefaultIconResourceName = oldDefaultIcon;

                    //Restore this application's model as the session application model
                    PreInitializedSyrofenFormModel.SessionApplicationModel = null;
                    // Setting the session model to null first and then back makes the assignment a
                    // real change, even if UDX left the same reference in place.
                    PreInitializedSyrofenFormModel.SessionApplicationModel = applicationModel;
                    
                    //Reset the prototype in case features were deleted or replaced
                    if (parentFormUIModel.PrototypeProxy != null && parentFormUIModel.PrototypeProxy.WrappedControl != null)
                        ((PrototypeControl)(object)parentFormUIModel.PrototypeProxy.WrappedControl).Reset();

                    //Refresh the project tree in case the contents of the scenario utilities or labels folders changed
                    ((ProjectManagerBase)currentProject.ProjectManager).NotifyCurrentProjectChanged();
                }
            }
            // Reached when the user declines to close open tables, or when UDX exits with a
            // non-zero code.
            return (false);
        }

        /// <summary>
        /// The GUID to use for custom feature tracking, used to track the specific execution of UDX
        /// </summary>
        protected override Guid FeatureTrackingMark
        {
            get
            {
                // This GUID is what ties the FeatureTrackingMark call in ExecuteImpl to this tool.
                // Changing it moves usage tracking to a different feature.
                return FeatureTrackingGUIDs.ToolsUDX;
            }
        }

        /// <summary>
        /// Method to check open flextables before running UDX.
        /// If there are open flextables asks to close them.
        /// </summary>
        /// <param name="aflexTableUserControl">FlexTableManagerUserControl</param>
        /// <returns></returns>
        private MessageHandlerResult CheckForOpenFlexTables(FlexTableManagerUserControl aflexTableUserControl)
        {
            // The control comes from an "as" cast. If the flex table proxy wraps some other
            // control type, this call throws a NullReferenceException.
            if (aflexTableUserControl.HasOpenFlexTables())
            {
                // you have open tables msg
                if (ShowQuestion(TextManager.Current["CloseOpenFlexTablesUDX"], TextManager.Current["CloseOpenFlexTableCaptionUDX"], false) ==
                    MessageHandlerResult.Accepted)
                {
                    // close all open flex tables
                    aflexTableUserControl.CloseFlexTables();
                    // The tables are closed before Accepted is returned, so UDX never runs while a
                    // flex table still holds data open.
                    return MessageHandlerResult.Accepted;
                }
                else
                {
                    // The question is shown with allowCancel false, so any answer other than
                    // Accepted is treated as a refusal.
                    return MessageHandlerResult.Cancel;
                }
            }
            else
            {
                // When no tables are open, the check passes without prompting the user.
                return MessageHandlerResult.Accepted; // no open tables
            }
        }

        /// <summary>
        /// Shows the Question of the MessageQuestionMessageHandler
        /// </summary>
        /// <param name="aquestion">The question (message) to ask.</param>
        /// <param name="acaption">The caption (message) to ask.</param>
        /// <param name="allowCancel">If true allows the user to select Cancel, otherwise no cancel option is available.</param>
        /// <returns> The option the user chooses. Options are OK and Cancel.</returns>
        private MessageHandlerResult ShowQuestion(string aquestion, string acaption, bool allowCancel)
        {
            // A new WinForms handler is created for each question; no handler state is kept
            // between calls.
            IMessageQuestionHandler cmh = new WinFormMessageHandler();
            return cmh.ShowQuestion(aquestion, acaption, allowCancel);
        }
        #endregion Methods
    }
}
