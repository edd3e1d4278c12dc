/*
 * Exports the current scenario of the open project to a SWMM 5 .inp file. ExecuteImpl records
 * feature use, stores the application model and project in private properties, and shows a save
 * dialog whose save callback is ExportSwmm5Prompt. The callback builds three temporary file names,
 * makes sure tap data exists for the active scenario, runs the SWMM input builder, and passes its
 * messages to the user notification manager. Its finally block sends project and scenario change
 * events and deletes the temporary files, whether the build worked or not.
 */
using System;
using System.Globalization;
using Syrofen.Calculations.GravityDerived;
using Syrofen.Calculations.HydrologyHydraulics.Calculations;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Garvivik.Tools.SwmmInputBuilder;
using Syrofen.ProjectWiseFacade;
using Syrofen.StormSewer.Library;
using Syrofen.StormSewerProduct.Application;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.Actions.File.Export
{
    #region ExportSwmm5Action

    public class ExportSwmm5Action : FeatureTrackingActionBase<bool, IQueryApplicationState>
    {
        #region Constructors

        public ExportSwmm5Action(IQueryApplicationState queryApplicationState)
            : base("ExportSwmm5Action", queryApplicationState)
        {

        }

        #endregion

        #region Public Methods

        protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            // Get the Default Application file path for Save

            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
            // ExportSwmm5Prompt runs as the dialog's callback and reads both values from these
            // properties, so they must be set before ShowPrompt.
            ApplicationModel = applicationModel;
            Project = project;

            SaveFileWrapper dlg = new SaveFileWrapper();

            dlg.AddExtension = true;
            dlg.CheckFileExists = false;
            dlg.CheckPathExists = true;
            dlg.CreatePrompt = false;
            dlg.OverwritePrompt = true;
            dlg.DefaultExt = "inp";
            dlg.Filter = TextManager.Current["SwmmV5"] + " (*.inp)|*.inp";
            dlg.RestoreDirectory = true;
            dlg.ValidateNames = true;
            dlg.ShowHelp = false;
            dlg.Title = TextManager.Current["SWMM5ExportDialogTitle"];
            dlg.HasAProjectAssociated = false;

            // For a project at "C:\Work\Storm.stsw" with extension "inp", the suggested name is
            // "Storm.inp".
            dlg.FileName = GetDefaultSaveFileName(project, dlg.DefaultExt);
            // True only when the dialog ends with OK; the export itself runs in ExportSwmm5Prompt.
            return (dlg.ShowPrompt((System.Windows.Forms.IWin32Window)applicationModel.UserInterface.OwnerWindow,
                    new SaveDelegate(ExportSwmm5Prompt), null) == System.Windows.Forms.DialogResult.OK);
        }

        #endregion

        #region Protected Helper Methods

        protected override Guid FeatureTrackingMark
        {
            get { return FeatureTrackingGUIDs.FileExportSWMM5; }
        }

        /// <summary>
        /// Takes the project file name without folder or extension and appends ext after a dot.
        /// </summary>
        protected string GetDefaultSaveFileName(IProject project, string ext)
        {
            string defaultName = System.IO.Path.GetFileNameWithoutExtension(project.FullPath);
            return defaultName + '.' + ext;
        }

        #endregion

        #region Private Helpers

        private bool ExportSwmm5Prompt(ref string strFileName, object param, SaveOptions options)
        {
            // Old notifications are cleared so the list shows only this export's messages.
            Project.UserNotificationManager.Clear();

            ////get names for temporary files that will be created during builder run
            string hygFile = string.Empty;
            // Left empty until the names are built, so the finally block can call DeleteFile on
            // them; File.Exists is false for an empty path.
            string eqtFile = string.Empty;
            string culFile = string.Empty;

            try
            {
                #region Get Taps imported

                // Both the tap check and the temporary file names use the active scenario.
                int tapsScenID = Project.ScenarioManager.ActiveScenarioID;
                string mdbFilePath = Project.FullPath;

                string localDirectory = ApplicationModel.Description.LocalUserTemporaryDirectory;

                string mdbFileName = System.IO.Path.GetFileNameWithoutExtension(mdbFilePath);
                // With temp folder "C:\Temp", project "Storm.stsw", data set Id 3 and scenario 7,
                // the hydrology file becomes "C:\Temp\StormSwmm_3_7.hyg", and likewise for .eqt
                // and .cul.
                mdbFileName += "Swmm";

                // Use the current scenario of the current project.
                hygFile = string.Format(CultureInfo.InvariantCulture, @"{0}\{1}_{2}_{3}.hyg", localDirectory, mdbFileName, this.Project.ScenarioManager.DomainDataSet.Id.ToString(CultureInfo.InvariantCulture), this.Project.ScenarioManager.ActiveScenarioID.ToString(CultureInfo.InvariantCulture));
                eqtFile = string.Format(CultureInfo.InvariantCulture, @"{0}\{1}_{2}_{3}.eqt", localDirectory, mdbFileName, this.Project.ScenarioManager.DomainDataSet.Id.ToString(CultureInfo.InvariantCulture), this.Project.ScenarioManager.ActiveScenarioID.ToString(CultureInfo.InvariantCulture));
                culFile = string.Format(CultureInfo.InvariantCulture, @"{0}\{1}_{2}_{3}.cul", localDirectory, mdbFileName, this.Project.ScenarioManager.DomainDataSet.Id.ToString(CultureInfo.InvariantCulture), this.Project.ScenarioManager.ActiveScenarioID.ToString(CultureInfo.InvariantCulture));

                GarvivikSwmmInputBuilder builderInterface = GetNewSwmmBuilder(Project, hygFile, eqtFile, culFile, UnitLibrary.DetermineUnitSystemIndex(Project));

                string projectFileName = Project.FullPath;

                // Runs before BuildFile, so the gravity engine computes tap data first when the
                // scenario has none persisted.
                UpdateTaps(Project.DomainDataSet, tapsScenID);

                string outFileName = strFileName;
                // Writes the .inp file at the chosen path and returns the notifications it
                // produced.
                System.Collections.IList swmmResults = builderInterface.BuildFile(outFileName);

                Project.UserNotificationManager.AddRange(swmmResults);
                Project.UserNotificationManager.Refresh();
                // The warning box appears only when the builder reports messages.
                DisplayMessage(builderInterface.HasMessages);

                //If swmmResults collection is empty MDev#478725 tells us there was an error
                //with the Export to SWMM5 calculation. We will make sure the user knows to check
                //their input data for errors. If swmmResults returns items then we have a read 
                //that could be any number of issues such as the builder building the weir list 
                //with cross sections but all cross sections are invalid
                if (swmmResults.Count == 0)
                {
                    // An empty result list gets one warning notification with id -1, so the user
                    // is told to check the input data.
                    IUserNotification userNotification = new StandardUserNotification(-1, NotificationLevel.Warning,
                            "SWMMExportComplete", "EmptySourceKey");
                    swmmResults.Add(userNotification);

                    Project.UserNotificationManager.AddRange(swmmResults);
                    Project.UserNotificationManager.Refresh();
                }

                #endregion
            }
            catch (EngineFatalErrorException fatalError)
            {
                // Duplicates are allowed only while the engine's notifications are added, and then
                // the earlier setting is restored.
                bool allowDuplicateNotifies = ((UserNotificationManager)Project.UserNotificationManager).IgnoreDuplicates;
                //allow duplicated messages from the engine
                ((UserNotificationManager)Project.UserNotificationManager).IgnoreDuplicates = false;
                Project.UserNotificationManager.AddRange(fatalError.UserNotifications);
                ((UserNotificationManager)Project.UserNotificationManager).IgnoreDuplicates = allowDuplicateNotifies;
                Project.UserNotificationManager.Refresh();
                DisplayMessage(true);
                // Only EngineFatalErrorException is caught here; other exceptions leave the method
                // after the finally block runs.
                return false;
            }
            finally
            {
                // Change events are raised on every exit, because the export may have run the
                // engine and changed scenario data.
                ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ProjectDataChanged);
                ((StormSewerProductApplicationModel)ApplicationModel).ScenarioEventChannel.NotifyScenarioChanged(this, ScenarioChangeType.SetCurrent, Project.ScenarioManager.ActiveScenarioID);

                #region Delete interface input files

                // Any exception thrown by a delete here replaces the result of the method.
                DeleteFile(hygFile);
                DeleteFile(culFile);
                DeleteFile(eqtFile);

                #endregion
            }

            return true;
        }

        [Obsolete("This method is going to be moved to the FlowScenario object when userdata goes away.")]
        private GarvivikSwmmInputBuilder GetNewSwmmBuilder(IDomainProject project, string hygFile, string eqtFile, string culFile)
        {
            return new IxsalioSwmmInputBuilder(
                ApplicationModel.Description.AppFilesDirectory,
                (DynamicDomainDataSet)project.DomainDataSet,
                hygFile,
                eqtFile,
                culFile,
                true,
                project.UserNotificationManager,
                ((StormSewerProductApplicationModel)ApplicationModel).NumericFormatterMap,
                ApplicationModel.UserInterface.OwnerWindow,
                new HydrologyHydraulicsRunner(project.DomainDataSet, null, ApplicationModel.LicensedFeatureSet.GetActiveLicense()),
                UnitLibrary.DetermineUnitSystemIndex(Project),
                UnitLibrary.DetermineFlowReportingUnit(Project));
        }

        /// <summary>
        /// The overload in use: the unit system comes from the caller, and the flow reporting unit
        /// is still read from Project.
        /// </summary>
        private GarvivikSwmmInputBuilder GetNewSwmmBuilder(IDomainProject project, string hygFile, string eqtFile, string culFile, UnitConversionManager.UnitSystemIndex unitSystem)
        {
            return new IxsalioSwmmInputBuilder(
                ApplicationModel.Description.AppFilesDirectory,
                (DynamicDomainDataSet)project.DomainDataSet,
                hygFile,
                eqtFile,
                culFile,
                true,
                project.UserNotificationManager,
                ((StormSewerProductApplicationModel)ApplicationModel).NumericFormatterMap,
                ApplicationModel.UserInterface.OwnerWindow,
                new HydrologyHydraulicsRunner(project.DomainDataSet, null, ApplicationModel.LicensedFeatureSet.GetActiveLicense()),
                unitSystem,
                UnitLibrary.DetermineFlowReportingUnit(Project));
        }

        /// <summary>
        /// Missing files are skipped; exceptions from File.Delete are not caught.
        /// </summary>
        private void DeleteFile(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                System.IO.File.Delete(fileName);
            }
        }

        private void DisplayMessage(bool aboolDisplayMessage)
        {
            // The warning box is suppressed while unit tests run, so it can't block them.
            if (aboolDisplayMessage && (!TestUnitPermission.IsTestUnitRunning()))
            {
                Syrofen.Framework.Windows.Forms.Library.MessageBoxLibrary.ShowWarning(ApplicationModel.UserInterface.OwnerWindow, TextManager.Current["validationcomplete_witherrors"], ApplicationModel.Description.Label);
            }
        }

        /// <summary>
        /// Looks up the engine named "GravityDerivedEngine" and runs it only for a scenario with no
        /// persisted tap data.
        /// </summary>
        private void UpdateTaps(IDomainDataSet dataSet, int scenarioID)
        {
            var engine = (GravityDerivedNumericalEngine)dataSet.NumericalEngine("GravityDerivedEngine");
            if (!engine.HasPersistedTapDataForScenario(scenarioID))
            {
                var scenario = (IScenario)dataSet.ScenarioManager.Element(scenarioID);

                // The engine takes a collection, so the single scenario is wrapped in one of
                // capacity one.
                var enumerableReadOnlyCollectionBase = new ModelingElementCollection(1) { scenario };
                engine.Run(enumerableReadOnlyCollectionBase);
            }
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Set in ExecuteImpl and read by ExportSwmm5Prompt and the builder factories; unset before
        /// ExecuteImpl runs.
        /// </summary>
        private IApplicationModel ApplicationModel { get; set; }
        private IDomainProject Project { get; set; }

        #endregion
    }

    #endregion
}
