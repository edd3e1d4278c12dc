/*
 * Runs the pond-design worksheet form: it creates its editor models and its step user-control
 * models lazily, drives a calculator through target, storage, water-level, outflow and routing
 * computations, and lets the user pick ponds on the map. Ids picked on the map flow through
 * single-pick handlers into the worksheet editor model. The worksheet editor model's current
 * position decides which worksheet element the calculator and the step models work on. One undo
 * container is shared by all editor and step models, and pond edits are kept or rolled back per
 * pond through it. Scenario ids whose network results the calculator changed are recorded so that
 * Dispose can deactivate those results and notify the active scenario.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.Calculations.GravityDerived;
using Syrofen.Calculations.StormDerivedEngine;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Forms;
using Syrofen.Mapping.Support;
using Syrofen.StormSewer.EditorModel.PondMaker;
using Syrofen.StormSewer.Support.PondMaker;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Framework.Windows.Forms.Reporting;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.XtraReports;
using Syrofen.StormSewer.Application.Components.Hydraulics;
using Syrofen.StormSewer.Components.Hydraulics;

namespace Syrofen.StormSewer.Application.PondMaker
{
    /// <summary>
    /// Form model for the pond-design tool. Its nested editor and user-control models receive it as
    /// a handler, and its events tell the view to refresh grids, show notifications and react to
    /// map selection.
    /// </summary>
    public class PondMakerWorksheetFormModel : SyrofenFormModel, IElementSelection, IPondMakerUserNotficationConsumer,
                                                       IPondMakerHandler
    {

        #region Fields

        /// <summary>
        /// The step user-control models below are null until their property is first read.
        /// ChangeToNewWorksheet repositions only the ones already created.
        /// </summary>
        private PondMakerScenarioSetupUserControlModel m_PondMakerScenarioSetupUserControlModel;
        private PondMakerEstimatedStorageUserControlModel m_PondMakerEstimatedStorageUserControlModel;
        private PondMakerPondDimensionsUserControlModel m_PondMakerPondDimensionsUserControlModel;
        private CompositeOutletStructureUserControlModelBase m_CompositeOutletStructureUserControlModel;
        private PondMakerCompletedUserControlModel m_PondMakerCompletedUserControlModel;
        private PondMakerWorksheetElementUserControlModel m_WorksheetUserControlModel;
        private TextboxMessageUserControlModel m_WelcomeUserControlModel;
        private PondMakerOutletStructureUserControlModel m_PondMakerOutletStructureUserControlModel;
        /// <summary>
        /// Created on first read of PondMakerWorksheetEditorModel. Its position selects the current
        /// worksheet, so most other members depend on it.
        /// </summary>
        private PondMakerWorksheetEditorModel m_PondMakerWorksheetEditorModel;
        private PondMakerWorksheetTreeEditorModel m_PondMakerWorksheetTreeEditorModel;
        /// <summary>
        /// Editor model over a new standalone worksheet element rather than one taken from the data
        /// set.
        /// </summary>
        private PondMakerWorksheetDisconnectedEditorModel m_PondMakerWorksheetDisconnectedEditorModel;

        /// <summary>
        /// Scenarios whose network results were produced by actual routing. On Dispose their engine
        /// result managers are deactivated.
        /// </summary>
        private readonly List<int> m_ScenarioIdsWhereNetworkResultsArePondMakerSpecific = new List<int>();
        /// <summary>
        /// Scenarios whose network results changed while target flow and volume were computed. On
        /// Dispose these only lead to a scenario update notification.
        /// </summary>
        private readonly List<int> m_ScenarioIdsWhereNetworkResultsWereComputed = new List<int>();

        /// <summary>
        /// Worksheet id passed to the constructor. InitialPondMakerId replaces it with the first
        /// worksheet when it is zero or negative.
        /// </summary>
        private int m_InitialPondMakerWorksheetElementId;

        /// <summary>
        /// Cached calculator. ChangeToNewWorksheet clears it, and the next read of
        /// PondMakerCalculator builds a new one for the then-current worksheet.
        /// </summary>
        private IPondMakerCalculator m_PondMakerCalculator;
        private IPondMakerFactory m_PondMakerFactory;
        /// <summary>
        /// One engine wrapper is created lazily and handed to every calculator this class builds.
        /// </summary>
        private IEngineWrapperForPondMaker m_EngineWrapper;
        private IFeatureManager m_FeatureManager;
        private IParentFormUIModel m_ParentFormUIModel;

        /// <summary>
        /// The undo container is shared with the editor model and every step model, so undo history
        /// and pending pond changes are common to the whole form.
        /// </summary>
        private PondMakerUndoContainer m_PondMakerUndoContainer;
        /// <summary>
        /// Capacity passed to the UndoManager held by the undo container.
        /// </summary>
        private const int MaxNumberOfUndos = 200;

        /// <summary>
        /// Element type ids passed to the data set's element managers. Only PondElementTypeId is
        /// accepted by the pond pick, and the type 800 manager is used only when the data set type
        /// defines it.
        /// </summary>
        private const int CompositeOutletStructureElementTypeId = 2;
        private const int PondElementTypeId = 7;
        private const int PondOutletElementTypeId = 8;
        private const int PondMakerElementTypeId = 121;
        private const int GenericLocalLossPondOutletElementTypeId = 800;

        #endregion

        #region Event Handling Methods

        /// <summary>
        /// Raised by the scenario-setup model when a design scenario is added. The id is written
        /// into the worksheet editor's new record before the grids are told to reload.
        /// </summary>
        private void HandleNewDesignScenario(int newDesignScenarioId)
        {
            PondMakerWorksheetEditorModel.AssignDesignScenarioIdToNewRecord(newDesignScenarioId);

            OnForceUpdateGrids();
        }

        /// <summary>
        /// Deleting a design scenario changes only the rows shown, so a grid refresh is all that is
        /// needed.
        /// </summary>
        private void HandleDeleteDesignScenario(int designScenarioId)
        {
            OnForceUpdateGrids();
        }

        /// <summary>
        /// Ends every map pick started by SelectElementId. It is subscribed after the caller's
        /// handler, so that handler has already seen the result when this restores the UI.
        /// </summary>
        private void DrawingSelectionEnded(object sender, SelectionEndedEventArgs e)
        {
            ISinglePick singlePickMgr = (ISinglePick)sender;
            // Each pick manager is used once, so the handler detaches itself to avoid firing
            // again.
            singlePickMgr.SelectionEnded -= DrawingSelectionEnded;

            AppModel.ApplicationEventChannel.NotifyApplicationChanged(null, ApplicationChangeType.HideNonModalMapSelectOrPick);

            // The lockdown owner was hidden in StartDrawingSelection, so it is shown again here
            // once the pick has ended.
            if (LockdownOwner != null)
            {
                AppModel.ApplicationEventChannel.NotifyApplicationChanged(LockdownOwner, ApplicationChangeType.ShowForm);
            }

            // SelectionEnded pairs with the SelectionStarted raised in StartDrawingSelection, and
            // RefreshUI lets the view redraw with whatever the pick changed.
            OnSelectionEnded();

            OnRefreshUI();
        }

        #region SelectPondHandlers

        /// <summary>
        /// Pick handler used by SelectPondIdAndCreateWorksheet. A worksheet is added for the picked
        /// pond only if the pick was not cancelled.
        /// </summary>
        private void PondSelectionEndedNowCreateWorksheet(object sender, SelectionEndedEventArgs e)
        {
            ISinglePick singlePickMgr = (ISinglePick)sender;
            singlePickMgr.SelectionEnded -= PondSelectionEndedNowCreateWorksheet;

            if (!e.Cancelled)
            {
                AddPondMakerWorksheet(e.Id);
            }
        }

        /// <summary>
        /// Pick handler used after the user agreed to clear data. It stores the picked pond on the
        /// current worksheet and commits the change.
        /// </summary>
        private void PondSelectionEndedAssignPondId(object sender, SelectionEndedEventArgs e)
        {
            ISinglePick singlePickMgr = (ISinglePick)sender;
            singlePickMgr.SelectionEnded -= PondSelectionEndedAssignPondId;

            if (!e.Cancelled)
            {
                DomainFieldDefinition pondIdFieldDefinition = (DomainFieldDefinition)PondMakerWorksheetEditorModel.FieldDefinitionNamed("PondMaker_PondID");
                object originalPondIdValue = pondIdFieldDefinition.GetValueAt(PondMakerWorksheetEditorModel.GetPositionFromId(CurrentPondMakerWorksheetElementId));
                // A worksheet with no pond yet holds null, which is treated as 0. Picking any real
                // pond then counts as a change.
                int originalPondId = originalPondIdValue == null ? 0 : (int)originalPondIdValue;
                int currentPondId = e.Id;

                pondIdFieldDefinition.SetValueAt(PondMakerWorksheetEditorModel.GetPositionFromId(CurrentPondMakerWorksheetElementId), e.Id);

                PondMakerWorksheetEditorModel.Commit();
                // Re-picking the same pond keeps the worksheet data. For example, original 12 and
                // picked 12 only commits, while 12 and 15 also clears the worksheet and reloads
                // the grids.
                if (currentPondId != originalPondId)
                {
                    //if this is a new pond id, then go ahead and clear out the data.
                    PondMakerWorksheetEditorModel.ClearWorksheetData();
                    ForceUpdateGrids(this, EventArgs.Empty);
                }
            }
        }

        private void SelectPondHandler(object sender, EventArgs args)
        {
            // A question may have already been asked if the user pressed the Select Pond while a grid was active.
            // if this is the case, the user chooses the button, but doesn't wait for the focus to be lost on the grid.
            // This means that the grid will lose focus while the SelectPond dialog is shown, and raise the data changed event.
            DialogResult result = MessageBoxLibrary.ShowQuestion(OwnerWindow, TextManager.Current["ClearPondMakerDataPrompt"], TextManager.Current["PondMakerCaption"]);
            // Any answer other than Yes leaves the worksheet and its pond untouched, and no pick
            // is started.
            if (result == DialogResult.Yes)
            {
                SelectPond(PondSelectionEndedAssignPondId);
            }
        }

        #endregion
        #endregion

        #region Constructors

        /// <summary>
        /// Only stores the collaborators. Editor models, step models, calculator and engine wrapper
        /// are all built on first use.
        /// </summary>
        public PondMakerWorksheetFormModel(int initialPondMakerId, IPondMakerFactory pondMakerFactory, IFeatureManager featureManager, IParentFormUIModel parentFormUIModel, IDomainApplicationModel aapplicationModel)
            : base("PondMakerFormModel", aapplicationModel)
        {
            m_InitialPondMakerWorksheetElementId = initialPondMakerId;
            m_PondMakerFactory = pondMakerFactory;
            m_FeatureManager = featureManager;
            m_ParentFormUIModel = parentFormUIModel;
        }

        #endregion

        #region Overrides

        public override void Dispose()
        {
            // Runs before the editor models are released, so scenarios changed by this form are
            // deactivated or refreshed while the data set is still reachable.
            ClearPondMakerNetworkReultsAndInformUI();

            if (m_PondMakerWorksheetEditorModel != null)
            {
                // Detached before disposal so the disposed editor can no longer call back into
                // this form.
                m_PondMakerWorksheetEditorModel.SelectPondRequest -= SelectPondHandler;
                m_PondMakerWorksheetEditorModel.Dispose();
                m_PondMakerWorksheetEditorModel = null;
            }

            if (m_PondMakerWorksheetTreeEditorModel != null)
            {
                m_PondMakerWorksheetTreeEditorModel.Dispose();
                m_PondMakerWorksheetTreeEditorModel = null;
            }

            // The base dispose runs last, after this class has released its own models.
            base.Dispose();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Closes open results with false, then recomputes target and design values for each design
        /// scenario. Engine failures become user notifications, and any other exception becomes a
        /// warning box.
        /// </summary>
        public void ComputeTargetFlowAndVolume()
        {
            IPondMakerCalculator pondMakerCalculator = PondMakerCalculator;

            try
            {
                pondMakerCalculator.CloseResults(false);
                pondMakerCalculator.UpdateTargetAndDesignValues();
            }
            catch (EngineFatalErrorException engineFatalErrorException)
            {
                ShowUserNotifications(engineFatalErrorException.UserNotifications);
            }
            catch (Exception e)
            {
                MessageBoxLibrary.ShowWarning(OwnerWindow, e.Message, TextManager.Current["PondMakerCaption"]);
            }
            finally
            {
                // Runs even when the computation throws, so scenarios the calculator touched
                // before failing are still refreshed on Dispose.
                StoreScenarioIdsWhereNetworkResultsChanged(pondMakerCalculator.ScenarioIdsWhereNetworkResultsHaveChanged,
                                                           m_ScenarioIdsWhereNetworkResultsWereComputed);
            }
        }

        /// <summary>
        /// Same close-then-update pattern for the storage estimate. Scenario ids are not recorded
        /// here.
        /// </summary>
        public void ComputeEstimatedPondVolume()
        {
            IPondMakerCalculator pondMakerCalculator = PondMakerCalculator;

            try
            {
                pondMakerCalculator.CloseResults(false);
                pondMakerCalculator.UpdateEstimatedPondStorage();
            }
            catch (EngineFatalErrorException engineEx)
            {
                ShowUserNotifications(engineEx.UserNotifications);
            }
            catch (Exception e)
            {
                MessageBoxLibrary.ShowWarning(OwnerWindow, e.Message, TextManager.Current["PondMakerCaption"]);
            }
        }

        /// <summary>
        /// Close-then-update for the estimated water level, with the same two-level error handling.
        /// </summary>
        public void ComputeEstimatedWaterLevel()
        {
            IPondMakerCalculator pondMakerCalculator = PondMakerCalculator;

            try
            {
                pondMakerCalculator.CloseResults(false);
                pondMakerCalculator.UpdateEstimatedWaterLevel();
            }
            catch (EngineFatalErrorException engineEx)
            {
                ShowUserNotifications(engineEx.UserNotifications);
            }
            catch (Exception e)
            {
                MessageBoxLibrary.ShowWarning(OwnerWindow, e.Message, TextManager.Current["PondMakerCaption"]);
            }
        }

        /// <summary>
        /// Needs a valid composite outlet structure. On 0 the validator has already warned the
        /// user, so the method returns silently.
        /// </summary>
        public void ComputeEstimatedPeakOutflow()
        {
            int designOutletStructureRef = GetSelectedOutletStructure();
            if (designOutletStructureRef == 0)
            {
                return;
            }
            IPondMakerCalculator pondMakerCalculator = PondMakerCalculator;

            try
            {
                pondMakerCalculator.CloseResults(false);
                pondMakerCalculator.UpdateEstimatedPeakOutflow(designOutletStructureRef);
            }
            catch (EngineFatalErrorException engineFatalErrorException)
            {
                ShowUserNotifications(engineFatalErrorException.UserNotifications);
            }
            catch (Exception e)
            {
                MessageBoxLibrary.ShowWarning(OwnerWindow, e.Message, TextManager.Current["PondMakerCaption"]);
            }
        }

        /// <summary>
        /// Runs actual routing through the pond. Returns true only when the routing call completes,
        /// and false when no outlet structure is chosen, no single pond outlet is found, or any
        /// exception is caught.
        /// </summary>
        public bool ComputeActualRoutingResults()
        {
            int designOutletStructureRef = GetSelectedOutletStructure();
            if (designOutletStructureRef == 0)
            {
                return false;
            }

            IPondMakerCalculator pondMakerCalculator = PondMakerCalculator;
            
            // Sets the feature-tracking context for the run. The outer finally resets it on every
            // exit path.
            ContextManager.Context = FeatureTrackingGUIDs.ToolsPondMaker;

            try
            {
                int[] scenarioIds = pondMakerCalculator.DetermineDesignScenarios();

                // Only the first design scenario is used to find the outlet. FindPondOutlet has
                // already shown a warning when it returns 0.
                int pondOutletId = FindPondOutlet(PondId, scenarioIds[0]);
                if (pondOutletId == 0)
                {
                    return false;
                }

                

                // This copier is built from the data set alone, unlike the one in
                // ExportToDesignScenarios, and its changes are undone below.
                IPondMakerToPondDataCopier pondMakerToPondCopier = PondMakerFactory.NewPondMakerToPondDataCopier(DomainDataSet);
                // The pond and its outlet get the worksheet's configuration so that the engine
                // routes the designed pond rather than the pond as modelled.
                pondMakerToPondCopier.CopyPondAndPondOutletConfigurationToDomainElements(PondId, pondOutletId, CurrentPondMakerWorksheetElementId);
                try
                {
                    pondMakerCalculator.CloseResults(false);
                    
                    pondMakerCalculator.UpdateActualRoutingResults(designOutletStructureRef);
                }
                finally
                {
                    // Reverts the domain elements even when routing throws, before the outer catch
                    // blocks show any message. The worksheet design therefore never stays in the
                    // model from this path.
                    pondMakerToPondCopier.RevertChanges();
                }

                // Returning inside the try still runs the outer finally, so scenario ids are
                // recorded and the context is reset on success too.
                return true;
            }
            catch (EngineFatalErrorException engineFatalErrorException)
            {
                ShowUserNotifications(engineFatalErrorException.UserNotifications);
            }
            catch (Exception e)
            {
                MessageBoxLibrary.ShowWarning(OwnerWindow, e.Message, TextManager.Current["PondMakerCaption"]);
            }
            finally
            {
                // These scenarios now hold network results from the worksheet design, which is why
                // Dispose deactivates their engine results.
                StoreScenarioIdsWhereNetworkResultsChanged(pondMakerCalculator.ScenarioIdsWhereNetworkResultsHaveChanged, m_ScenarioIdsWhereNetworkResultsArePondMakerSpecific);

                //Reset the context to the default level.
                ContextManager.ResetContext();
            }

            // Reached only after one of the catch blocks handled an exception.
            return false;
        }

        /// <summary>
        /// Builds a separate calculator each time, so the cached calculator and the values it holds
        /// are not touched. It does share the engine wrapper.
        /// </summary>
        public int[] GetDesignScenarios()
        {
            var pondMakerCalculator = PondMakerFactory.NewPondMakerCalculator(DomainDataSet, CurrentPondMakerWorksheetElementId, EngineWrapper);
            return pondMakerCalculator.DetermineDesignScenarios();
        }

        /// <summary>
        /// The notifications array is passed as the event's sender, so subscribers must cast the
        /// sender back to read it.
        /// </summary>
        public void ShowUserNotifications(IUserNotification[] notifications)
        {
            if (InvokeShowUserNotifications != null)
            {
                InvokeShowUserNotifications(notifications, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The pond id is handed to the editor model first because the new element's label is based
        /// on it. The tree model then adds the element with a null parent and 0.
        /// </summary>
        public void AddPondMakerWorksheet(int designPondId)
        {
            PondMakerWorksheetEditorModel.SetPondIdToUseForPondMakerLabel(designPondId);
            PondMakerWorksheetTreeEditorModel.AddElement(null, 0);
        }

        public SyrofenUserControlModel NewPondMakerManagedUserControlModel(PondMakerTreeNodeModelType type)
        {
            switch (type)
            {
                case PondMakerTreeNodeModelType.Step1_DesignScenarios:
                    return new SyrofenUserControlModel("test", ApplicationModel);
                case PondMakerTreeNodeModelType.Step2_StorageEstimate:
                case PondMakerTreeNodeModelType.Step3_PondDimensions:
                case PondMakerTreeNodeModelType.Step4_OutletDesign:
                case PondMakerTreeNodeModelType.Step5_Routing:
                case PondMakerTreeNodeModelType.Step6_Completed:
                    return new SyrofenUserControlModel("test", ApplicationModel);
            }
            throw new InvalidOperationException("Unexpected PondMakerTreeNodeModelType type>");
        }

        /// <summary>
        /// Moves every already-created model to the new worksheet. Models created later start on it
        /// anyway, because they read CurrentPondMakerWorksheetElementId from the repositioned
        /// editor.
        /// </summary>
        public void ChangeToNewWorksheet(int newWorksheetId, int previousWorksheetId)
        {
            m_PondMakerCalculator = null; //the calculator stores off the calculation values, so it must be re-created
            // This must come before the step models are repositioned and before the calculator is
            // rebuilt, since both take the current element id from this editor's position.
            PondMakerWorksheetEditorModel.Position = PondMakerWorksheetEditorModel.GetPositionFromId(newWorksheetId);

            // The fields are tested rather than the properties, so switching worksheets does not
            // create models the user has not opened.
            if (m_PondMakerScenarioSetupUserControlModel != null)
            {
                PondMakerScenarioSetupEditorModel setupEditorModel = PondMakerScenarioSetupUserControlModel.PondMakerScenarioSetupEditorModel;
                setupEditorModel.Position = setupEditorModel.GetPositionFromId(newWorksheetId);
            }
            if (m_PondMakerEstimatedStorageUserControlModel != null)
            {
                PondMakerEstimatedStorageEditorModel estimatedStorageEditorModel = PondMakerEstimatedStorageUserControlModel.PondMakerEstimatedStorageEditorModel;
                estimatedStorageEditorModel.Position = estimatedStorageEditorModel.GetPositionFromId(newWorksheetId);
            }
            if (m_PondMakerPondDimensionsUserControlModel != null)
            {
                PondMakerPondDimensionsEditorModel pondDimensionsEditorModel = PondMakerPondDimensionsUserControlModel.PondMakerPondDimensionsEditorModel;
                pondDimensionsEditorModel.Position = pondDimensionsEditorModel.GetPositionFromId(newWorksheetId);
            }
        }

        /// <summary>
        /// Starts a pond pick that ends by adding a worksheet. With no pond elements in the model,
        /// the user only gets a warning and no pick starts.
        /// </summary>
        public void SelectPondIdAndCreateWorksheet()
        {
            int pondCount = DomainDataSet.DomainElementManager(PondElementTypeId).Count;
            if (pondCount > 0)
            {
                SelectPond(PondSelectionEndedNowCreateWorksheet);
            }
            else
            {
                MessageBoxLibrary.ShowWarning(OwnerWindow, TextManager.Current["NoPondsExistInModel"],
                    TextManager.Current["PondMakerCaption"]);
            }
        }

        #endregion

        #region IProject Specific Public Methods

        /// <summary>
        /// Generic map pick. It clears the current selection, restricts picking to validTypes with
        /// an optional per-id validation callback, and shows a find form next to the drawing while
        /// the pick runs.
        /// </summary>
        public void SelectElementId(HmIDCollection validTypes, SelectionEndedEventHandler selectionEndedHandler,
            GenericGetOneObjectWithOneParameterEventHandler<int, bool> elementValidationHandler, string title, string text)
        {
            m_FeatureManager.SelectElements(Project, new SelectionSetItemCollection(), true);

            ISinglePick singlePickMgr = new SelectionSinglePickFromElementTypeList(Project.DomainDataSet, validTypes, elementValidationHandler);
            // Hides the lockdown owner and opens the map pick before the form is shown.
            // DrawingSelectionEnded undoes both.
            StartDrawingSelection();

            // Multicast handlers run in subscription order, so the caller's handler gets the
            // picked id before DrawingSelectionEnded restores the UI and raises RefreshUI.
            singlePickMgr.SelectionEnded += selectionEndedHandler;
            singlePickMgr.SelectionEnded += DrawingSelectionEnded;
            SelectFromDrawingWithScenarioSelectionForm selectFromDrawingForm = new SelectFromDrawingWithScenarioSelectionForm(singlePickMgr, m_FeatureManager, title, text, ((IDomainApplicationModel)ApplicationModel).ScenarioEventChannel, Project);
            selectFromDrawingForm.UseFind(validTypes);
            selectFromDrawingForm.Show();
            // Starts the pick itself. SelectionEnded later fires on singlePickMgr, whether the
            // pick finished or was cancelled.
            m_FeatureManager.DoSinglePick(singlePickMgr, false, string.Empty);
        }

        /// <summary>
        /// Raises SelectionStarted, hides the lockdown owner and asks the application to show the
        /// non-modal map pick. DrawingSelectionEnded reverses these steps.
        /// </summary>
        public void StartDrawingSelection()
        {
            OnSelectionStarted();
            if (LockdownOwner != null)
            {
                ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(LockdownOwner, ApplicationChangeType.HideForm);
            }
            ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(null, ApplicationChangeType.ShowNonModalMapSelectOrPick);
        }

        /// <summary>
        /// With commit false, every change recorded for the pond is undone. Either way the pond's
        /// undo history is reset, so the changes can no longer be undone or redone.
        /// </summary>
        public void HandleDomainElementChanges(bool commitDomainElementChanges, int pondId)
        {
            if (!commitDomainElementChanges)
            {
                PondMakerUndoContainer.UndoAllForPond(pondId);
            }

            PondMakerUndoContainer.ResetUndoForPond(pondId);
        }

        /// <summary>
        /// Builds the graph overlay for the outlet-structure step from the worksheet's per-scenario
        /// rows: a target rating curve of elevation against target peak outflow, and labelled
        /// maximum water-surface markers.
        /// </summary>
        public PondMakerOutletStructureAdditionalSeriesData GetAdditionalGraphDataForOutletStructureGraph(PondMakerTreeNodeModelType step)
        {
            ICollectionFieldListManager worksheetCollection = GetWorksheetCollection();
            IField scenarioCollectionField = worksheetCollection.Field("PondMakerWorksheetCollection_DesignScenarioID");
            IUnitizedField targetPeakOutflowCollectionField = (IUnitizedField)worksheetCollection.Field("PondMakerWorksheetCollection_TargetPeakOutflow");

            IUnitizedField maxWaterSurfaceElevationCollectionField;
            // The routing step plots computed maximum elevations. All other steps plot the
            // estimated ones.
            if (step == PondMakerTreeNodeModelType.Step5_Routing)
            {
                maxWaterSurfaceElevationCollectionField = (IUnitizedField)worksheetCollection.Field("PondMakerWorksheetCollection_ComputedMaxWaterElevation");
            }
            else
            {
                //this is the estimated value: (some users have labeled it the "Recommended Natural Water Level")
                maxWaterSurfaceElevationCollectionField = (IUnitizedField)worksheetCollection.Field("PondMakerWorksheetCollection_EstimatedMaxWaterSurfaceElevation");
            }

            IScenarioManager scenarioManager = DomainDataSet.ScenarioManager;
            IField scenarioLabel = scenarioManager.ModelingElementField("Label");

            //Fill in the data:
            double[] targetPeakOutflows = new double[worksheetCollection.Count];
            // One slot per worksheet row, and each row belongs to one design scenario.
            double[] maxWaterSurfaceElevations = new double[worksheetCollection.Count];
            string[] maxWaterSurfaceScenarios = new string[worksheetCollection.Count];

            //Collect the data for each scenario.
            for (int i = 0; i < worksheetCollection.Count; i++)
            {
                targetPeakOutflows[i] = targetPeakOutflowCollectionField.GetDoubleValue(i);
                maxWaterSurfaceElevations[i] = maxWaterSurfaceElevationCollectionField.GetDoubleValue(i);

                object scenarioIdValue = scenarioCollectionField.GetValue(i);
                // A row with no scenario id, or one whose scenario no longer exists, gets an empty
                // label instead of failing.
                if ((scenarioIdValue != null) && scenarioManager.Exists((int)scenarioIdValue))
                {
                    maxWaterSurfaceScenarios[i] = (string)scenarioLabel.GetValue((int)scenarioIdValue);
                }
                else
                {
                    maxWaterSurfaceScenarios[i] = string.Empty;
                }
            }

            //This method of sorting is a bit strange, but it gets the job done.
            //mod.doubleValue is what i want. SortContextCollection will not work
            //specifically because it sorts on the numbers that mod represents, not doubleValue.
            //This is not generic enough for good framework code.
            double[] unsortedTargetPeakOutflows = (double[])targetPeakOutflows.Clone();
            // Array.Sort reorders the elevations along with the outflow keys, and the clone keeps
            // the original outflow order for the label sort. For example, outflows [5,2,9],
            // elevations [101,100,102] and labels [A,B,C] become [2,5,9], [100,101,102] and
            // [B,A,C].
            Array.Sort(targetPeakOutflows, maxWaterSurfaceElevations);
            // The labels are sorted by the same outflows, so the label, elevation and outflow
            // arrays passed to AddMaxWSElevations are ordered alike.
            Array.Sort(unsortedTargetPeakOutflows, maxWaterSurfaceScenarios);

            var additionalGraphData = new PondMakerOutletStructureAdditionalSeriesData();
            // The rating curve and the markers use the same sorted arrays, so each marker sits on
            // the curve at its scenario's outflow.
            additionalGraphData.SetTargetRatingCurve(
                TextManager.Current["PM_TargetRatingCurveLabel"],
                maxWaterSurfaceElevations,
                targetPeakOutflows);
            additionalGraphData.AddMaxWSElevations(maxWaterSurfaceScenarios,
                                                   maxWaterSurfaceElevations,
                                                   targetPeakOutflows);

            return additionalGraphData;
        }

        /// <summary>
        /// Pushes the overlay into the view control and refreshes it. With a null control the data
        /// is still built but nothing is shown.
        /// </summary>
        public void AssignAdditionalGraphsToOutletStructure(CompositeOutletStructureUserControl outletStructUserControl, PondMakerTreeNodeModelType step)
        {
            PondMakerOutletStructureAdditionalSeriesData additionalGraphData = GetAdditionalGraphDataForOutletStructureGraph(step);
            if (outletStructUserControl != null)
            {
                outletStructUserControl.SetTargetRatingCurve(additionalGraphData.TargetRatingCurveLabel, additionalGraphData.MaxWSElevations, additionalGraphData.TargetFlows);
                outletStructUserControl.AddMaxWSElevations(additionalGraphData.MaxWSLabels, additionalGraphData.MaxWSElevations);
                outletStructUserControl.RefreshUserControl();
            }
        }

        /// <summary>
        /// Reads the outlet structure bound on the worksheet. Returns 0, after a warning, when none
        /// is set or the referenced element no longer exists.
        /// </summary>
        public int GetSelectedOutletStructure()
        {
            object structRef = PondMakerWorksheetEditorModel.BindingFieldDefinitionNamed("PondMaker_DesignOutletStructureID").Value;
            return ValidateOutletStructureSelected(structRef);
        }

        /// <summary>
        /// Asks the user about each pond with pending domain changes in turn. Yes keeps that pond's
        /// changes, and any other answer rolls them back.
        /// </summary>
        public void HandlePondChanges()
        {
            HmIDCollection pondsThatHaveChanges = PondMakerUndoContainer.GetPondsThatHaveChanges();
            for (int i = 0; i < pondsThatHaveChanges.Count; i++)
            {
                string pondLabel = PondMakerWorksheetEditorModel.GetPondLabel(pondsThatHaveChanges[i]);
                DialogResult result =
                    MessageBoxLibrary.ShowQuestion(
                        OwnerWindow,
                        TextManager.Current["PondMakerCommitDomainElementChangesPrompt", pondLabel],
                        TextManager.Current["PondMakerCaption"]);

                HandleDomainElementChanges(result == DialogResult.Yes, pondsThatHaveChanges[i]);
            }
        }
        
        /// <summary>
        /// Writes the worksheet's pond and outlet configuration into the model permanently. Unlike
        /// ComputeActualRoutingResults, nothing is reverted, and the copier here also gets the
        /// element event channel.
        /// </summary>
        public void ExportToDesignScenarios()
        {
            ContextManager.Context = FeatureTrackingGUIDs.ToolsPondMaker;

            int[] scenarioIds = PondMakerCalculator.DetermineDesignScenarios();
            int outletId = FindPondOutlet(PondId, scenarioIds[0]);
            // The warning for a missing or ambiguous outlet has already been shown, so the method
            // just stops.
            if (outletId == 0)
            {
                return;
            }

            IPondMakerToPondDataCopier pondMakerToPondCopier = PondMakerFactory.NewPondMakerToPondDataCopier(Project, DomainApplicationModel.DomainElementEventChannel);
            pondMakerToPondCopier.CopyPondAndPondOutletConfigurationToDomainElements(PondId, outletId, CurrentPondMakerWorksheetElementId);

            ContextManager.ResetContext();
        }

        /// <summary>
        /// Returns 0 when the editor's current element id is not in the data set, for example when
        /// no worksheet exists.
        /// </summary>
        public int GetCurrentPondMakerId()
        {
            int id = PondMakerWorksheetEditorModel.ElementId;
            if (!DomainDataSet.Exists(id))
            {
                id = 0;
            }

            return id;
        }

        /// <summary>
        /// Unlike the compute methods, this uses the parameterless CloseResults overload.
        /// </summary>
        public void CloseResults()
        {
            PondMakerCalculator.CloseResults();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Null when no project application model is set. DomainDataSet and the lazy models all go
        /// through this property.
        /// </summary>
        public IDomainProject Project
        {
            get
            {
                if (ProjectApplicationModel == null)
                {
                    return null;
                }

                return (IDomainProject)ProjectApplicationModel.ProjectManager.CurrentProject;
            }
        }

        public IDomainApplicationModel AppModel
        {
            get
            {
                return DomainApplicationModel;
            }
        }

        /// <summary>
        /// Empty when the data set has no pond element with the worksheet's pond id, for example
        /// before a pond is picked.
        /// </summary>
        public string PondLabel
        {
            get
            {
                IDomainElementManager pondManager = DomainDataSet.DomainElementManager(PondElementTypeId);
                if (pondManager.Exists(PondId))
                {
                    IField pondLabelField = pondManager.ModelingElementField("Label");
                    return (string)pondLabelField.GetValue(PondId);
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// On first read the editor is built from the worksheet support elements and the shared
        /// undo manager, initialised to InitialPondMakerId, and hooked to SelectPondRequest.
        /// </summary>
        public PondMakerWorksheetEditorModel PondMakerWorksheetEditorModel
        {
            get
            {
                if (m_PondMakerWorksheetEditorModel == null)
                {
                    // The field is assigned before Initialize runs. InitialPondMakerId reads this
                    // property again, and that nested read must return this instance rather than
                    // build a second one.
                    m_PondMakerWorksheetEditorModel = new PondMakerWorksheetEditorModel(PondMakerFactory, Project.DomainDataSet.SupportElementManager(PondMakerElementTypeId), Project.NumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, PondMakerUndoContainer.PondMakerUndoManager, Project, ApplicationModel);
                    m_PondMakerWorksheetEditorModel.Initialize(InitialPondMakerId);
                    m_PondMakerWorksheetEditorModel.SelectPondRequest += SelectPondHandler;
                }

                return m_PondMakerWorksheetEditorModel;
            }
        }

        /// <summary>
        /// Lazily built tree view of the worksheets over the same editor model.
        /// </summary>
        public PondMakerWorksheetTreeEditorModel PondMakerWorksheetTreeEditorModel
        {
            get
            {
                if (m_PondMakerWorksheetTreeEditorModel == null)
                {
                    m_PondMakerWorksheetTreeEditorModel = NewPondMakerWorksheetTreeEditorModel();
                }

                return m_PondMakerWorksheetTreeEditorModel;
            }
        }

        public PondMakerWorksheetDisconnectedEditorModel PondMakerWorksheetDisconnectedEditorModel
        {
            get
            {
                if (m_PondMakerWorksheetDisconnectedEditorModel == null)
                {
                    PondMakerWorksheetElement pondMakerWorksheetElement = new PondMakerWorksheetElement();
                    m_PondMakerWorksheetDisconnectedEditorModel = new PondMakerWorksheetDisconnectedEditorModel(pondMakerWorksheetElement, Project.NumericPresentationManager, Project);
                }

                return m_PondMakerWorksheetDisconnectedEditorModel;
            }
        }

        /// <summary>
        /// Built for whichever worksheet is current at first read. The new and delete scenario
        /// events are wired so the grids reload.
        /// </summary>
        public PondMakerScenarioSetupUserControlModel PondMakerScenarioSetupUserControlModel
        {
            get
            {
                if (m_PondMakerScenarioSetupUserControlModel == null)
                {
                    m_PondMakerScenarioSetupUserControlModel = new PondMakerScenarioSetupUserControlModel(PondMakerFactory, CurrentPondMakerWorksheetElementId, PondMakerUndoContainer, DomainApplicationModel, m_ParentFormUIModel, this);
                    m_PondMakerScenarioSetupUserControlModel.NewDesignScenario += HandleNewDesignScenario;
                    m_PondMakerScenarioSetupUserControlModel.DeleteDesignScenario += HandleDeleteDesignScenario;
                }

                return m_PondMakerScenarioSetupUserControlModel;
            }
        }

        public PondMakerOutletStructureUserControlModel PondMakerOutletStructureUserControlModel
        {
            get
            {
                if (m_PondMakerOutletStructureUserControlModel == null)
                {
                    m_PondMakerOutletStructureUserControlModel = new PondMakerOutletStructureUserControlModel(DomainApplicationModel, this);
                }

                return m_PondMakerOutletStructureUserControlModel;
            }
        }

        public PondMakerEstimatedStorageUserControlModel PondMakerEstimatedStorageUserControlModel
        {
            get
            {
                if (m_PondMakerEstimatedStorageUserControlModel == null)
                {
                    m_PondMakerEstimatedStorageUserControlModel = new PondMakerEstimatedStorageUserControlModel(PondMakerFactory, CurrentPondMakerWorksheetElementId, PondMakerUndoContainer, DomainApplicationModel);
                }

                return m_PondMakerEstimatedStorageUserControlModel;
            }
        }

        public PondMakerPondDimensionsUserControlModel PondMakerPondDimensionsUserControlModel
        {
            get
            {
                if (m_PondMakerPondDimensionsUserControlModel == null)
                {
                    m_PondMakerPondDimensionsUserControlModel = NewPondMakerPondDimensionsUserControlModel();
                }

                return m_PondMakerPondDimensionsUserControlModel;
            }
        }

        /// <summary>
        /// Built by the factory with the owner window, so the factory decides which
        /// outlet-structure model is used.
        /// </summary>
        public CompositeOutletStructureUserControlModelBase CompositeOutletStructureUserControlModel
        {
            get
            {
                if (m_CompositeOutletStructureUserControlModel == null)
                {
                    m_CompositeOutletStructureUserControlModel = PondMakerFactory.NewCompositeOutletStructureUserControlModel(ApplicationModel.UserInterface.OwnerWindow, this);
                }

                return m_CompositeOutletStructureUserControlModel;
            }
        }

        public PondMakerCompletedUserControlModel PondMakerCompletedUserControlModel
        {
            get
            {
                if (m_PondMakerCompletedUserControlModel == null)
                {
                    m_PondMakerCompletedUserControlModel = new PondMakerCompletedUserControlModel(PondMakerFactory, CurrentPondMakerWorksheetElementId, PondMakerUndoContainer, DomainApplicationModel);
                }

                return m_PondMakerCompletedUserControlModel;
            }
        }

        /// <summary>
        /// Built on the shared worksheet editor model, so it shows the same record as the rest of
        /// the form.
        /// </summary>
        public PondMakerWorksheetElementUserControlModel WorksheetUserControlModel
        {
            get
            {
                if (m_WorksheetUserControlModel == null)
                {
                    //The worksheet is not a dialog, it is a fancy grid.
                    m_WorksheetUserControlModel = new PondMakerWorksheetElementUserControlModel(CurrentPondMakerWorksheetElementId, DomainApplicationModel, PondMakerUndoContainer, PondMakerWorksheetEditorModel);
                }
                return m_WorksheetUserControlModel;
            }
        }

        public TextboxMessageUserControlModel WelcomeUserControlModel
        {
            get
            {
                if (m_WelcomeUserControlModel == null)
                {
                    m_WelcomeUserControlModel = new TextboxMessageUserControlModel("WelcomeUserControlModel", DomainApplicationModel);
                }

                // Assigned on every read, so the welcome text follows the text manager's current
                // strings.
                m_WelcomeUserControlModel.Message = TextManager.Current["PondMakerWelcomePaneMessage"];
                return m_WelcomeUserControlModel;
            }
        }

        /// <summary>
        /// True when the undo container holds changes for the current worksheet's pond.
        /// </summary>
        public bool HasPondChanges
        {
            get
            {
                return PondMakerUndoContainer.HasPondChanges(PondMakerWorksheetEditorModel.GetPondId());
            }
        }

        

        /// <summary>
        /// When no positive id was supplied and worksheets exist, the first worksheet is chosen and
        /// cached. With no worksheets, the supplied value, for example 0, is returned unchanged.
        /// </summary>
        public int InitialPondMakerId
        {
            get
            {
                if (m_InitialPondMakerWorksheetElementId <= 0 && PondMakerWorksheetEditorModel.Count > 0)
                {
                    m_InitialPondMakerWorksheetElementId = PondMakerWorksheetEditorModel.ElementIdAt(0);
                }

                return m_InitialPondMakerWorksheetElementId;
            }
        }

        public override string HelpId
        {
            get
            {
                return "60053";
            }
        }

        /// <summary>
        /// Form hidden while a map pick runs and shown again when it ends. When it is null, only
        /// the map pick window is toggled.
        /// </summary>
        public object LockdownOwner
        {
            get;
            set;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Virtual factory for the pond-dimensions step model, called once by its lazy property.
        /// </summary>
        protected virtual PondMakerPondDimensionsUserControlModel NewPondMakerPondDimensionsUserControlModel()
        {
            return new PondMakerPondDimensionsUserControlModel(CurrentPondMakerWorksheetElementId, PondMakerFactory, this, DomainApplicationModel, PondMakerUndoContainer);
        }

        /// <summary>
        /// The per-scenario rows of the current worksheet are stored as a collection field on the
        /// worksheet support element.
        /// </summary>
        private ICollectionFieldListManager GetWorksheetCollection()
        {
            ISupportElementManager pondMakerWorksheetManager = DomainDataSet.SupportElementManager(PondMakerElementTypeId);
            return (ICollectionFieldListManager)pondMakerWorksheetManager.SupportElementField("PondMakerWorksheetCollection").GetValue(CurrentPondMakerWorksheetElementId);
        }

        /// <summary>
        /// Turns a raw binding value into a usable outlet-structure id. Null, 0 and ids missing
        /// from the composite outlet structure manager all give 0, and a warning is shown in each
        /// case.
        /// </summary>
        private int ValidateOutletStructureSelected(object outletStructureRef)
        {
            int compositeOutletStructureId = 0;
            if (outletStructureRef != null)
            {
                compositeOutletStructureId = (int)outletStructureRef;
            }

            var smpElementManager = Project.DomainDataSet.SupportElementManager(CompositeOutletStructureElementTypeId);
            if (!smpElementManager.Exists(compositeOutletStructureId))
            {
                compositeOutletStructureId = 0;
            }

            if (compositeOutletStructureId == 0)
            {
                MessageBoxLibrary.ShowWarning(TextManager.Current["PondMakerChooseACompositeOutletStructure"], TextManager.Current["PondMakerCaption"]);
            }

            return compositeOutletStructureId;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Finds the single pond outlet downstream of the pond in the given scenario. It looks at
        /// outlet entrances of both element types whose upstream pond is this pond and that are
        /// active, then expands each entrance to the outlets attached to it.
        /// </summary>
        private int FindPondOutlet(int pondId, int scenarioId)
        {
            // A missing pond throws instead of returning 0. Callers that run this inside their
            // catch blocks turn it into a warning.
            if (!DomainDataSet.Exists(pondId))
            {
                throw new PondMakerException(PondMakerExceptionEnum.NoValidPond);
            }

            IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioId);
            // Field values are read per alternative, so the scenario's physical and
            // active-topology alternative ids select the values the filters compare against.
            int physicalAltId = scenario.AlternativeID("Physical");
            int topologyAltId = scenario.AlternativeID("HMIActiveTopology");

            IDomainElementManager pondOutletManager = DomainDataSet.DomainElementManager(PondOutletElementTypeId);
            IField pondOutletUpstreamPondField = pondOutletManager.DomainElementField("Physical_UpstreamPondID", "Physical");
            IField pondOutletIsTopologyActiveField = pondOutletManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");

            IDomainElementManager genericLocalLossPondOutletManager = null;
            IField genericLocalLossPondOutletUpstreamPondField = null;
            IField genericLocalLossPondOutletIsTopologyActiveField = null;
            // The generic local-loss outlet type is optional. When the data set type lacks it, its
            // manager stays null and only type 8 entrances are searched.
            if (DomainDataSet.DomainDataSetType().DomainElementTypeExists(GenericLocalLossPondOutletElementTypeId))
            {
                genericLocalLossPondOutletManager = DomainDataSet.DomainElementManager(GenericLocalLossPondOutletElementTypeId);

                // These fields are read from the type 800 manager.
                genericLocalLossPondOutletUpstreamPondField = genericLocalLossPondOutletManager.DomainElementField("Physical_UpstreamPondID", "Physical");
                genericLocalLossPondOutletIsTopologyActiveField = genericLocalLossPondOutletManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
            }

            // Both filters must match: the upstream pond equals pondId in the physical
            // alternative, and the element is active in the topology alternative.
            FilterContext scenarioIdFilterContextPond = new FilterContext(pondOutletUpstreamPondField, ComparisonOperator.EqualTo, pondId, physicalAltId);
            FilterContext isActiveFilterContextPond = new FilterContext(pondOutletIsTopologyActiveField, ComparisonOperator.EqualTo, true, topologyAltId);

            FilterContextCollection filterContextsPondOutlet = new FilterContextCollection();
            filterContextsPondOutlet.Add(scenarioIdFilterContextPond);
            filterContextsPondOutlet.Add(isActiveFilterContextPond);


       
            // Stays empty when the optional type is absent, and is only used inside the matching
            // null check below.
            FilterContextCollection filterContextsGenericLocalLossPondOutlet = new FilterContextCollection();
            if (genericLocalLossPondOutletManager != null)
            {
                FilterContext scenarioIdFilterContextGenericLocalLossPond = new FilterContext(genericLocalLossPondOutletUpstreamPondField, ComparisonOperator.EqualTo, pondId, physicalAltId);
                FilterContext isActiveFilterContextGenericLocalLossPond = new FilterContext(genericLocalLossPondOutletIsTopologyActiveField, ComparisonOperator.EqualTo, true, topologyAltId);
                filterContextsGenericLocalLossPondOutlet.Add(scenarioIdFilterContextGenericLocalLossPond);
                filterContextsGenericLocalLossPondOutlet.Add(isActiveFilterContextGenericLocalLossPond);
            }

            HmIDCollection pondOutletIds = new HmIDCollection();
            // The delayed id collection is disposed by the using block once its ids have been
            // expanded.
            using (IHmIDDelayedCollection pondOutletsOfType8 = pondOutletManager.SelectElementIDs(new SortContextCollection(), filterContextsPondOutlet))
            {
                for (int i = 0; i < pondOutletsOfType8.Count; i++)
                {
                    // Each entrance may expand to several outlets, and all of them are gathered
                    // before the count check.
                    pondOutletIds.AddRange(PondMakerFactory.FindPondOutletsAttachedToPondOutletEntrance(pondOutletsOfType8[i], DomainDataSet, scenario));
                }
            }


            if (genericLocalLossPondOutletManager != null)
            {
                using (IHmIDDelayedCollection pondOutletsOfType800 = genericLocalLossPondOutletManager.SelectElementIDs(new SortContextCollection(), filterContextsGenericLocalLossPondOutlet))
                {
                    for (int i = 0; i < pondOutletsOfType800.Count; i++)
                    {
                        pondOutletIds.AddRange(PondMakerFactory.FindPondOutletsAttachedToPondOutletEntrance(pondOutletsOfType800[i], DomainDataSet, scenario));
                    }
                }
            }

            // Exactly one outlet is needed. For example, one entrance expanding to two outlets
            // gives a count of 2, which warns and returns 0.
            if (pondOutletIds.Count <= 0)
            {
                MessageBoxLibrary.ShowWarning(TextManager.Current["PondMakerMissingPondOutlet"], TextManager.Current["PondMakerCaption"]);
            }
            else if (pondOutletIds.Count > 1)
            {
                MessageBoxLibrary.ShowWarning(TextManager.Current["PondMakerTooManyPondOutlets"], TextManager.Current["PondMakerCaption"]);
            }
            else
            {
                return pondOutletIds[0];
            }

            return 0;
        }
        
        /// <summary>
        /// Raised with a null sender. PondSelectionEndedAssignPondId raises the same event directly
        /// with this as sender.
        /// </summary>
        private void OnForceUpdateGrids()
        {
            if (ForceUpdateGrids != null)
            {
                ForceUpdateGrids(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The tree model has no parent node and gets a label helper bound to the worksheet support
        /// elements.
        /// </summary>
        private PondMakerWorksheetTreeEditorModel NewPondMakerWorksheetTreeEditorModel()
        {
            return new PondMakerWorksheetTreeEditorModel(null, PondMakerWorksheetEditorModel, NewDomainElementLabelActionHelper());
        }

        private DomainElementLabelActionHelper NewDomainElementLabelActionHelper()
        {
            return new DomainElementLabelActionHelper(DomainDataSet.SupportElementManager(PondMakerElementTypeId), DomainApplicationModel.SupportElementEventChannel, Project);
        }

        private void OnSelectionStarted()
        {
            if (SelectionStarted != null)
            {
                SelectionStarted(this, EventArgs.Empty);
            }
        }

        private void OnSelectionEnded()
        {
            if (SelectionEnded != null)
            {
                SelectionEnded(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Pond pick with no extra validation callback. The given handler decides what happens with
        /// the picked id.
        /// </summary>
        private void SelectPond(SelectionEndedEventHandler eventHandler)
        {
            HmIDCollection validTypes = new HmIDCollection(new int[] { PondElementTypeId });
            SelectElementId(validTypes, eventHandler, null, TextManager.Current["sw.PondMakerSelectPondTitle"],
                                TextManager.Current["sw.PondMakerSelectPondPrompt"]);
        }

        /// <summary>
        /// Adds ids that are not already present, so each list stays free of duplicates. For
        /// example, [3] merged with [3,5] becomes [3,5].
        /// </summary>
        private void StoreScenarioIdsWhereNetworkResultsChanged(IList<int> uniqueScenarioIds, List<int> scenarioIdListToAddTo)
        {
            for (int i = 0; i < uniqueScenarioIds.Count; i++)
            {
                if (!scenarioIdListToAddTo.Contains(uniqueScenarioIds[i]))
                {
                    scenarioIdListToAddTo.Add(uniqueScenarioIds[i]);
                }
            }
        }

        /// <summary>
        /// Deactivates the engine results of every scenario routed by this form. The active
        /// scenario gets at most one update notification, either because its results were
        /// deactivated or because target computation changed them.
        /// </summary>
        private void ClearPondMakerNetworkReultsAndInformUI()
        {
            int activeScenarioId = DomainDataSet.ScenarioManager.ActiveScenarioID;
            bool closedScenariosResults = false;
            for (int i = 0; i < m_ScenarioIdsWhereNetworkResultsArePondMakerSpecific.Count; i++)
            {
                IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(m_ScenarioIdsWhereNetworkResultsArePondMakerSpecific[i]);
                // Result managers are named by engine, so only the named engine's results for that
                // scenario are closed.
                scenario.ResultManager("PondPackNumericalEngine").Deactivate();
                if (scenario.Id == activeScenarioId)
                {
                    DomainApplicationModel.ScenarioEventChannel.NotifyScenarioChanged(this, ScenarioChangeType.Update, activeScenarioId, activeScenarioId);
                    closedScenariosResults = true;
                }
            }

            // The computed list is checked only when no notification was sent above, so the active
            // scenario is never notified twice.
            if (!closedScenariosResults)
            {
                for (int i = 0; i < m_ScenarioIdsWhereNetworkResultsWereComputed.Count; i++)
                {
                    if (m_ScenarioIdsWhereNetworkResultsWereComputed[i] == activeScenarioId)
                    {
                        //the scenario ID is the same as the active scenario (and it was modified, so it could have been invalidated by the pond maker)
                        DomainApplicationModel.ScenarioEventChannel.NotifyScenarioChanged(this, ScenarioChangeType.Update, activeScenarioId, activeScenarioId);
                        return;
                    }
                }
            }
        }

        #region Simple Properties

        /// <summary>
        /// Goes through Project, so it needs a current project.
        /// </summary>
        private IDomainDataSet DomainDataSet
        {
            get
            {
                return Project.DomainDataSet;
            }
        }

        /// <summary>
        /// Read live from the editor's position. Changing the position changes which worksheet the
        /// lazy models and the calculator are built for.
        /// </summary>
        protected int CurrentPondMakerWorksheetElementId
        {
            get
            {
                return PondMakerWorksheetEditorModel.ElementId;
            }
        }

        /// <summary>
        /// The pond id is stored on the current worksheet record.
        /// </summary>
        private int PondId
        {
            get
            {
                return PondMakerWorksheetEditorModel.GetPondId();
            }
        }

        protected IEngineWrapperForPondMaker EngineWrapper
        {
            get
            {
                if (m_EngineWrapper == null)
                {
                    m_EngineWrapper = PondMakerFactory.NewEngineWrapperForPondMaker(Project);
                }

                return m_EngineWrapper;
            }
        }

        /// <summary>
        /// Cached per worksheet. Calculators are built with the current element id and the shared
        /// engine wrapper.
        /// </summary>
        protected IPondMakerCalculator PondMakerCalculator
        {
            get
            {
                if (m_PondMakerCalculator == null)
                {
                    m_PondMakerCalculator = PondMakerFactory.NewPondMakerCalculator(DomainDataSet, CurrentPondMakerWorksheetElementId, EngineWrapper);
                }

                return m_PondMakerCalculator;
            }
        }

        /// <summary>
        /// Created once with a bounded UndoManager. Every model that records pond changes gets this
        /// same instance.
        /// </summary>
        protected PondMakerUndoContainer PondMakerUndoContainer
        {
            get
            {
                if (m_PondMakerUndoContainer == null)
                {
                    m_PondMakerUndoContainer = new PondMakerUndoContainer(new UndoManager(MaxNumberOfUndos));
                }

                return m_PondMakerUndoContainer;
            }
        }

        protected IPondMakerFactory PondMakerFactory
        {
            get
            {
                return m_PondMakerFactory;
            }
        }

        /// <summary>
        /// Owner used for message boxes, so they appear over the application window.
        /// </summary>
        private IWin32Window OwnerWindow
        {
            get
            {
                return (IWin32Window)AppModel.UserInterface.OwnerWindow;
            }
        }

        #endregion

        #endregion

        #region IElementSelection Implementation

        /// <summary>
        /// Raised by ShowUserNotifications and ForceUpdateGrids. The view is expected to subscribe
        /// to both.
        /// </summary>
        public event EventHandler InvokeShowUserNotifications;
        public event EventHandler ForceUpdateGrids;

        /// <summary>
        /// Raised around each map pick, started in StartDrawingSelection and ended in
        /// DrawingSelectionEnded.
        /// </summary>
        public event EventHandler SelectionStarted;
        public event EventHandler SelectionEnded;

        #endregion

        #region IPondMakerHandler

        /// <summary>
        /// Raised after a map pick ends, so the view can refresh.
        /// </summary>
        public event CommandDelegate RefreshUI;

        private void OnRefreshUI()
        {
            if (RefreshUI != null)
            {
                RefreshUI();
            }
        }

        #endregion
    }
}
