using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Calculations.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Library;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.Support.Actions.Analysis.Calculations
{
    /// <summary>
    /// Action Item to calculate the current Storm Sewer Scenario.
    /// </summary>
    public abstract class ComputeStormSewerScenarioActionBase : ActionBase<KeyValuePair<bool, bool>, IQueryApplicationState>
    {
        #region Fields (1) 

        private const int MaxNotificationsInManager = 1000;

        IDTMSurfaceReader m_dtmReader;

        #endregion Fields 

        #region Constructors (1) 

        public ComputeStormSewerScenarioActionBase(string name, IQueryApplicationState applicationState, int activeScenarioID, IMessageHandler messageHeandler, bool isBatchRun, IQueryComputeApplicationState queryComputeApplicationState)
            : base(name, applicationState)
        {
            MessageHandler = messageHeandler;
            ActiveScenarioID = activeScenarioID;
            IsBatchRun = isBatchRun;
            QueryComputeApplicationState = queryComputeApplicationState;
        }

        #endregion Constructors 

        #region Properties (6) 

        /// <summary>
        /// Gets the active scenario ID.
        /// </summary>
        /// <value>The active scenario ID.</value>
        protected int ActiveScenarioID { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the user request to cancel the calculation.
        /// </summary>
        /// <value><c>true</c> if cancelled; otherwise, <c>false</c>.</value>
        public bool Cancelled { get; set; }

        /// <summary>
        /// Gets or sets the DTM surface reader.
        /// </summary>
        /// <value>The DTM surface reader.</value>
        public IDTMSurfaceReader DTMSurfaceReader
        {
            get { return m_dtmReader; }
            set { m_dtmReader = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="ComputeStormSewerScenarioActionBase"/> was completed.
        /// </summary>
        /// <value><c>true</c> if completed; otherwise, <c>false</c>.</value>
        bool Completed { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is a batch run.
        /// A batch run is a special case where user intervention is not an acceptable thing.
        /// If a batch run is taking place this will be set to "true".
        /// </summary>
        /// <value><c>true</c> if this instance is batch run; otherwise, <c>false</c>.</value>
        protected bool IsBatchRun { get; private set; }

        /// <summary>
        /// Gets the message handler.
        /// </summary>
        /// <value>The message handeler.</value>
        protected IMessageHandler MessageHandler { get; private set; }

        /// <summary>
        /// Gets the query compute application state.
        /// </summary>
        protected IQueryComputeApplicationState QueryComputeApplicationState { get; private set; }

        /// <summary>
        /// Gets the solver feature tracking GUID.
        /// </summary>
        /// <value>The solver feature tracking GUID.</value>
        protected abstract Guid SolverFeatureTrackingGUID { get; }

        #endregion Properties 

        #region Methods (14) 

        // Protected Methods (13) 

        /// <summary>
        /// Adds the no license user notification.
        /// </summary>
        /// <param name="project">The project.</param>
        protected void AddNoLicenseUserNotification(IDomainProject project)
        {
            string noLicenseMessage = null;
            switch ((HmiProductBeta)project.ProjectManager.ApplicationModel.Description.HmiProduct)
            {
                case HmiProductBeta.HmiSWMM4:
                case HmiProductBeta.SWMM:
                    noLicenseMessage = "ExceededNumberOfInletsInLicense";
                    break;
                case HmiProductBeta.Garvivik:
                case HmiProductBeta.Zendadex:
                case HmiProductBeta.HmiSewerCADGP:
                    noLicenseMessage = "ExceededNumberOfLinksInLicense";
                    break;
                default:
                    noLicenseMessage = "ExceededNumberOfPipesInLicense";
                    break;
            }

            // The notification is tied to the active scenario as both its scenario and element id,
            // and carries no format arguments.
            IUserNotification noLicenseNotification = new CalculationUserNotification(2, NotificationLevel.Error, noLicenseMessage, SourceKeys.PreCalculation.ToString(), ActiveScenarioID, string.Empty, ActiveScenarioID, new object[0], new Unit[0], new string[0], -1);

            IList list = new ArrayList(1);
            list.Add(noLicenseNotification);

            UserNotificationManager notificationManager = (UserNotificationManager)project.UserNotificationManager;
            // Duplicate filtering and deferred refresh apply only to this single insert. Both are
            // then set back to fixed values, not to their earlier values, and one Refresh is
            // forced.
            notificationManager.IgnoreDuplicates = true;
            notificationManager.AutoRefresh = false;
            notificationManager.AddRange(list);
            notificationManager.AutoRefresh = true;
            notificationManager.IgnoreDuplicates = false;
            notificationManager.Refresh();
        }

        /// <summary>
        /// Applys the sanitary loads user notification if needed.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="scenarios">The scenarios.</param>
        /// <param name="sourceKey">The source key.</param>
        protected void ApplySanitaryLoadsUserNotificationIfNeeded(IDomainProject project, ModelingElementCollection scenarios, string sourceKey)
        {
            // The sanitary-load notice applies only to StormCAD projects. All other products
            // return with no notifications added.
            if (project.ProjectManager.ApplicationModel.Description.HmiProduct != (int)HmiProductBeta.Garvivik)
            {
                return;
            }

            foreach (IModelingElement scenario in scenarios)
            {
                HmIDCollection activeExtModelID = StormSewerHelperLibrary.GetElementsWithSanitaryLoads(project.DomainDataSet, scenario.Id);
                if (activeExtModelID.Count <= 0)
                {
                    continue;
                }
                IUserNotification un = new CalculationUserNotification(2, NotificationLevel.Information, MessageKeys.SanitaryLoadsNotCalculated.ToString(), sourceKey, scenario.Id, "-1", scenario.Id);
                ((UserNotificationManager)project.UserNotificationManager).Insert(0, new object[] { un });
            }
        }

        /// <summary>
        /// Computes the implementation pattern for the current Scenario.
        /// Classical Template Pattern.
        /// Defers to classes that implement this base class for engine specific code.
        /// </summary>
        /// <param name="queryApplicationState">State of the query application.</param>
        protected abstract void ComputeImpl(IQueryApplicationState queryApplicationState);

        /// <summary>
        /// Sets the scenario status.
        /// </summary>
        /// <param name="queryApplicationState">State of the query application.</param>
        /// <param name="scenarioID">The scenario ID.</param>
        protected abstract void SetScenarioStatus(IQueryApplicationState queryApplicationState, int scenarioID);


        /// <summary>
        /// Allows the compute.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <returns></returns>
        protected abstract bool AllowCompute(IDomainProject project);

        /// <summary>
        /// Executes the impl pattern. For details on the pattern.
        /// Classical Template Pattern.
        /// Defers to classes that implement this base class for engine specific
        /// code on how to actually run the compute.
        /// </summary>
        /// <param name="queryApplicationState">State of the query application.</param>
        /// <returns></returns>
        protected override KeyValuePair<bool, bool> ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            IDomainApplicationModel domainApplicationModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();

            // Feature usage is recorded before the permission check, so it is recorded even for
            // runs that AllowCompute refuses.
            domainApplicationModel.LicensedFeatureSet.FeatureTrackingMark(SolverFeatureTrackingGUID, GetSolverFeatureTrackingUserData(queryApplicationState.QueryCurrentProject<IDomainProject>()));

            if (!AllowCompute(queryApplicationState.QueryCurrentProject<IDomainProject>()))
            {
                // When compute is refused and notifications explain why, the result is (false,
                // true) and the output manager is shown. When compute is refused with no
                // notifications, the result is (true, true): a silent cancel that counts as
                // completed.
                if (domainApplicationModel.ProjectManager.CurrentProject.UserNotificationManager.Count > 0)
                {
                    Completed = false;
                    Cancelled = true;

                    domainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ShowUserNotifications);
                    return new KeyValuePair<bool, bool>(Completed, Cancelled);
                }
                return new KeyValuePair<bool, bool>(true, true);
            }

            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();

            if (!IsBatchRun)
            {
                // Batch runs keep the earlier output and notifications, so messages from several
                // scenarios can build up. Interactive runs clear them first.
                domainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.OutputManagerClear, null);
            }

            if (!IsBatchRun)
            {
                bool prevState = ((UserNotificationManager)project.UserNotificationManager).AutoRefresh;
                try
                {
                    ((UserNotificationManager)project.UserNotificationManager).AutoRefresh = true;
                    project.UserNotificationManager.Clear();
                }
                finally
                {
                    ((UserNotificationManager)project.UserNotificationManager).AutoRefresh = prevState;
                }
            }

            if (!IsBatchRun)
            {
                IDomainProject currentProject = queryApplicationState.QueryCurrentProject<IDomainProject>();
                IScenario currentScenario = currentProject.DomainDataSet.ScenarioManager.Element(ActiveScenarioID) as IScenario;
                // Interactive runs reset the scenario to time step 0 before computing. This
                // matches the NotifyTimeStepChanged(…, 0) sent after the run.
                currentScenario.ActiveTimeStep = 0;
            }

            // The flags are set before the try, so the finally block sees valid values even if
            // tracking or compute throws an exception that is not caught here.
            Completed = true;
            Cancelled = false;

            try
            {
                FeatureTrackCalculationOptions(project);
                ComputeImpl(queryApplicationState);

                SetScenarioStatus(queryApplicationState, ActiveScenarioID);
                Completed = true;
                Cancelled = false;
            }
            catch (EngineCancelException x)
            {
                // The message text "PROMPTCANCEL" marks a cancel the user was prompted about. The
                // run then counts as completed but cancelled, and the scenario status is left
                // unchanged. Any other cancel counts as not completed and marks the scenario
                // Abrupt.
                if (x.Message != "PROMPTCANCEL")
                {
                    Completed = false;
                    Cancelled = true;
                    SetScenarioStatus(queryApplicationState, ActiveScenarioID, ScenarioComputeStatus.Error, false);
                }
                else
                {
                    Completed = true;
                    Cancelled = true;
                }
            }
            catch (EngineFatalErrorException x)
            {
                // A fatal error.  Add notifications but since the fatal flag was not set don't
                // indicate that the calculation was not completed.  
                AddUserNotifications(queryApplicationState, x.UserNotifications);
                // The run starts as completed, and any Error-level notification carried by the
                // exception marks it as not completed.
                Completed = true;
                
                //loop through notifications to determine if a fatal error was found
                for(int index = 0; index < x.UserNotifications.Length; index++)
                {
                    if (x.UserNotifications[index].Level == NotificationLevel.Error)
                    {
                        Completed  = false;
                        break;
                    }
                }
                // This check runs only when the exception carried no notifications of its own.
                // Errors already in the manager, such as those from earlier processing, then
                // decide whether the run failed.
                if (Completed && x.UserNotifications.Length == 0)
                {
                    for (int index = 0; index < project.UserNotificationManager.Count; index++)
                    {
                        IUserNotification notification = project.UserNotificationManager.Elements()[index] as IUserNotification;
                        if (notification.Level == NotificationLevel.Error)
                        {
                            Completed = false;
                            break;
                        }
                    }
                }
                Cancelled = false;
                // Only a run that ended in error is marked Abrupt. When a fatal exception carries
                // only warnings or information, the status set by the engine path stays in place.
                if (!Completed)
                {
                    SetScenarioStatus(queryApplicationState, ActiveScenarioID, ScenarioComputeStatus.Error, false);
                }
            }
            catch (EngineWarningsException x)
            {
                AddUserNotifications(queryApplicationState, x.UserNotifications);
                Completed = true;
                Cancelled = false;
                SetScenarioStatus(queryApplicationState, ActiveScenarioID, ScenarioComputeStatus.Warning, false);
            }
            finally
            {
                // This runs on every outcome, including exceptions not caught above. Notifications
                // are loaded only when Completed is true and Cancelled is false, which
                // LoadUserNotifications checks using the flags set before this point.
                LoadUserNotifications(queryApplicationState, domainApplicationModel);

                // Post-processing is skipped for any cancel, including the prompted cancel that
                // still counts as completed.
                if (!Cancelled && Completed)
                {
                    PostProcessingSolve(queryApplicationState);
                }

                if (!IsBatchRun)
                {
                    domainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.OutputManagerQueryVisibileState, null);
                }

                if (!IsBatchRun)
                {
                    // The ShouldAnimate setting is saved and restored around the refresh, so the
                    // animation started here does not change the caller's setting.
                    bool shouldAnimate = AnimationFormManager.Current.ShouldAnimate;
                    try
                    {
                        // When unit tests are running, the animation form is never started or
                        // stopped, but the scenario notifications are still sent.
                        if (!TestUnitPermission.IsTestUnitRunning())
                        {
                            if (!AnimationFormManager.Current.IsAnimating)
                            {
                                AnimationFormManager.Current.StartAnimation(TextManager.Current["Animate_Refreshing"], domainApplicationModel.UserInterface.OwnerWindow);
                            }
                        }

                        domainApplicationModel.ScenarioEventChannel.NotifyScenarioChanged(this, ScenarioChangeType.ScenariosDataChanged, ActiveScenarioID);
                        domainApplicationModel.ScenarioEventChannel.NotifyTimeStepChanged(this, ActiveScenarioID, 0);
                    }
                    finally
                    {
                        if (!TestUnitPermission.IsTestUnitRunning())
                        {
                            if (AnimationFormManager.Current.IsAnimating)
                            {
                                AnimationFormManager.Current.StopAnimation();
                            }
                        }

                        AnimationFormManager.Current.ShouldAnimate = shouldAnimate;
                    }
                }
            }

            // This runs after the finally block, so it never runs when an uncaught exception
            // escapes the try.
            if (Completed && !Cancelled)
            {
                ComputeCompleted(queryApplicationState);                    
            }

            return new KeyValuePair<bool, bool>(Completed, Cancelled);
        }

        /// <summary>
        /// Apply needed changes to the model after the solve.
        /// </summary>
        /// <param name="queryApplicationState">State of the query application.</param>
        protected virtual void PostProcessingSolve(IQueryApplicationState queryApplicationState)
        {
        }

        /// <summary>
        /// Loads the user notifications.
        /// </summary>
        /// <param name="queryApplicationState">State of the query application.</param>
        /// <param name="domainApplicationModel">The domain application model.</param>
        protected virtual void LoadUserNotifications(IQueryApplicationState queryApplicationState, IDomainApplicationModel domainApplicationModel)
        {
            if (Completed && !Cancelled)
            {
                IProgressIndicator progressIndicator = NewProgressIndicator(queryApplicationState);

                try
                {
                    LoadEngineUserNotificationsAction action = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>().GetActionFactory<StormSewerProductActionFactory>().GetLoadUserNotificationAction(ActiveScenarioID, progressIndicator, IsBatchRun);

                    // The output manager action is requested only when loading succeeded, and
                    // never for batch runs.
                    if (action.Execute())
                    {
                        if (!IsBatchRun)
                        {
                        domainApplicationModel.GetActionFactory<ActionFactory>().GetShowDockingManagerAction(Guid.Empty, DockingManagerType.UserNotifications);
                        }
                    }
                }
                finally
                {
                    // The progress indicator is always closed, even when the load action throws.
                    progressIndicator.Done();
                }
            }
        }

        /// <summary>
        /// Sets the scenario status.
        /// To dirty the project, tell the application state now about which scenario
        /// was computed.
        /// </summary>
        /// <param name="queryApplicationState">State of the query application.</param>
        /// <param name="scenarioID">The scenario ID.</param>
        /// <param name="computeStatus">The compute status.</param>
        /// <param name="wasModified">if set to <c>true</c> [was modified].</param>
        protected void SetScenarioStatus(IQueryApplicationState queryApplicationState, int scenarioID, ScenarioComputeStatus computeStatus, bool wasModified)
        {
            // The current project must be a MultiFileDomainProjectBase. The cast is unchecked, so
            // any other project type throws here.
            MultiFileDomainProjectBase domainProject = queryApplicationState.QueryCurrentProject<MultiFileDomainProjectBase>();

            domainProject.SetScenarioStatus(scenarioID, computeStatus, wasModified);

            // Marking the project dirty makes the new compute status count as an unsaved change.
            domainProject.MakeDirty();
        }

        /// <summary>
        /// Create a new progress indicator.
        /// </summary>
        /// <returns></returns>
        protected virtual IProgressIndicator NewProgressIndicator(IQueryApplicationState queryApplicationState)
        {
            // When unit tests are running, a NullProgressIndicator is used so no form is created.
            if (!TestUnitPermission.IsTestUnitRunning())
            {
                return new ProgressIndicatorForm(true, queryApplicationState.QueryApplicationModel<IDomainApplicationModel>().UserInterface.OwnerWindow);
            }
            else
            {
                return new NullProgressIndicator();
            }
        }

        protected double GetCalculationDurationInHours(IDomainDataSet domainDataSet, string fieldName)
        {
            //Get the calculation option field
            IScenario scen = domainDataSet.ScenarioManager.Element(ActiveScenarioID) as IScenario;
            int solverID = scen.CalculationOptionsID(domainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName());
            ICalculationOptionsManager calcOptManager = domainDataSet.ScenarioManager.CalculationOptionsManager(domainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName());
            IUnitizedField field = calcOptManager.CalculationOptionsField(fieldName) as IUnitizedField;

            // Reading in the default unit index returns the value in default units rather than the
            // user's display units, which the method name says are hours.
            field.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
            double durationHours = field.GetDoubleValue(solverID);
            return durationHours;
        }

        protected void FeatureTrackDurationField(IDomainDataSet domainDataSet, HmiProductBeta product, ILicensedFeatureSet licensedFeatureSet, string fieldName)
        {
            if (TestUnitPermission.IsTestUnitRunning())
            {
                return;
            }
            //Get the calculation option field
            IScenario scen = domainDataSet.ScenarioManager.Element(ActiveScenarioID) as IScenario;
            int solverID = scen.CalculationOptionsID(domainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName());
            ICalculationOptionsManager calcOptManager = domainDataSet.ScenarioManager.CalculationOptionsManager(domainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName());
            IUnitizedField field = calcOptManager.CalculationOptionsField(fieldName) as IUnitizedField;
            Guid guid = FeatureTrackingLibrary.GetDurationFeatureTrackingGUID(field, solverID, product);
            // Guid.Empty means no duration bucket applies, so nothing is recorded.
            if (guid != Guid.Empty)
            {
                licensedFeatureSet.FeatureTrackingMark(guid);
            }
        }

        protected void FeatureTrackGravityFrictionMethod(IDomainProject project)
        {
            if (TestUnitPermission.IsTestUnitRunning()) return;
            IDomainDataSet domainDataSet = project.DomainDataSet;
            IScenario scen = domainDataSet.ScenarioManager.Element(ActiveScenarioID) as IScenario;
            int solverID = scen.CalculationOptionsID(domainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName());
            ICalculationOptionsManager calcOptManager = domainDataSet.ScenarioManager.CalculationOptionsManager(domainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName());
            IField gravityFlowMethodField = calcOptManager.CalculationOptionsField("HmFrictionMethod");
            CivilStormDynamicEngine_PressureFrictionMethodEnum gravityMethod = (CivilStormDynamicEngine_PressureFrictionMethodEnum)gravityFlowMethodField.GetValue(solverID);

            Guid guid = Guid.Empty;
            switch (gravityMethod)
            {
                case CivilStormDynamicEngine_PressureFrictionMethodEnum.ManningsType:
                    guid = FeatureTrackingGUIDs.GravityFrictionMethod_Mannings;
                    break;
                case CivilStormDynamicEngine_PressureFrictionMethodEnum.DarcyWeisbachType:
                    guid = FeatureTrackingGUIDs.GravityFrictionMethod_DarcyWeisbach;
                    break;
                case CivilStormDynamicEngine_PressureFrictionMethodEnum.HazenWilliamsType:
                    guid = FeatureTrackingGUIDs.GravityFrictionMethod_HazenWilliams;
                    break;
                case CivilStormDynamicEngine_PressureFrictionMethodEnum.KuttersType:
                    guid = FeatureTrackingGUIDs.GravityFrictionMethod_Kutters;
                    break;
            }

            // Friction methods other than the four listed leave the guid empty and are not
            // recorded.
            if (guid != Guid.Empty)
            {
                project.ProjectManager.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(guid);
            }
        }

        protected void FeatureTrackPressureFrictionMethod(IDomainProject project)
        {
            if (TestUnitPermission.IsTestUnitRunning()) return;
            CivilStormDynamicEngine_PressureFrictionMethodEnum presMethod = GetPressureFricationMethod(project);
            Guid guid = Guid.Empty;
            switch (presMethod)
            {
                case CivilStormDynamicEngine_PressureFrictionMethodEnum.ManningsType:
                    guid = FeatureTrackingGUIDs.PressureFrictionMethod_Mannings;
                    break;
                case CivilStormDynamicEngine_PressureFrictionMethodEnum.DarcyWeisbachType:
                    guid = FeatureTrackingGUIDs.PressureFrictionMethod_DarcyWeisbach;
                    break;
                case CivilStormDynamicEngine_PressureFrictionMethodEnum.HazenWilliamsType:
                    guid = FeatureTrackingGUIDs.PressureFrictionMethod_HazenWilliams;
                    break;
                case CivilStormDynamicEngine_PressureFrictionMethodEnum.KuttersType:
                    guid = FeatureTrackingGUIDs.PressureFrictionMethod_Kutters;
                    break;
            }

            // Friction methods other than the four listed leave the guid empty and are not
            // recorded.
            if (guid != Guid.Empty)
            {
                project.ProjectManager.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(guid);
            }
        }

        protected virtual IDictionary<string,string> GetSolverFeatureTrackingUserData(IDomainProject project)
        {            
            IDictionary<string, string> userData = DictionaryLibrary.NewDictionary<string, string>(1);
            Syrofen.LicensingFacade.License license = project.ProjectManager.ApplicationModel.LicensedFeatureSet.GetActiveLicense();
            int[] licenseIDCheckFor = Syrofen.Calculations.StormSewer.Domain.Library.LicenseLibrary.GetElementTypeIDCheckFor(project.ProjectManager.ApplicationModel.LicensedFeatureSet.GetActiveLicense());
            int activeCount = 0;
            foreach (int id in licenseIDCheckFor)
            {
                // The count adds up active elements across every element type the active license
                // checks, so it can be compared with the licensed limit.
                activeCount += Syrofen.Calculations.StormSewer.Domain.Library.LicenseLibrary.GetActiveElementCount(project.DomainDataSet, id);
            }
            // The count is formatted with the invariant culture, so the tracking value does not
            // depend on the machine's locale.
            userData.Add(string.Format("Active {0}s Count", Syrofen.Calculations.StormSewer.Domain.Library.LicenseLibrary.GetLicensedElementTypeStringFor(license)), activeCount.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // Enum.GetName returns null for a value with no named member.
            userData.Add("Pressure Friction Method", Enum.GetName(typeof(CivilStormDynamicEngine_PressureFrictionMethodEnum), GetPressureFricationMethod(project)));

            return userData;
        }


        /// <summary>
        /// Compute the actually completed event.
        /// </summary>
        /// <param name="queryApplicationState">State of the query application.</param>
        protected abstract void ComputeCompleted(IQueryApplicationState queryApplicationState);

                /// <summary>
        /// Feature Track the calculation options.
        /// </summary>
        /// <param name="project">The project.</param>
        protected abstract void FeatureTrackCalculationOptions(IDomainProject project);  

        #endregion Methods 

        #region Private Methods

        /// <summary>
        /// Add user notifications.
        /// </summary>
        /// <param name="queryApplicationState">The query application state.</param>
        /// <param name="userNotifications">The user notifications.</param>
        void AddUserNotifications(IQueryApplicationState queryApplicationState, IUserNotification[] userNotifications)
        {
            IDomainApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();

            // The animation started here is always stopped in the finally block below, except when
            // unit tests are running.
            if (!TestUnitPermission.IsTestUnitRunning())
            {
                AnimationFormManager.Current.StartAnimation(TextManager.Current["LoadingUserNotifications"], applicationModel.UserInterface.OwnerWindow);
            }

            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();

            // Special Case.  The user notification manager manages a scrolling list.
            // We'll limit the list to a certain number of entries.
            UserNotificationManager userNotificationManager = (UserNotificationManager)project.UserNotificationManager;
            // Both manager flags are saved and then restored in the finally block, so changes made
            // during the add never outlast this call.
            bool oldIgnoreDuplicates = userNotificationManager.IgnoreDuplicates;
            bool prevAutoRefreshMode = userNotificationManager.AutoRefresh;

            try
            {
                if (userNotifications != null)
                {
                    // Special Case #2: we detect cases where the engine-generated too many messages for us to handle.
                    // If we have more than 1,000 messages, then the messages generated by the engine are just overkill.
                    if (userNotificationManager.Count < MaxNotificationsInManager)
                    {
                        // We need to decide if we're about to exceed the limit, or have already exceeded the limit but the UI
                        // has been updated to reflect the limit.  This is determined by:
                        // userNotificationManager.Count < MaxNotificationsInManager
                        // Basically if the count of the notifications is less than the maximum we've
                        // already notified the UI of the limit being exceeded.

                        int numSlots = ((MaxNotificationsInManager - 1) - userNotificationManager.Count);

                        // When numSlots is zero or negative, nothing is trimmed and no limit
                        // warning is added. A batch that already fits within numSlots is added
                        // unchanged.
                        if (numSlots > 0 && userNotifications.Length > numSlots)
                        {
                            // Keeps numSlots entries plus one extra slot for the limit warning.
                            // Example: with 990 already in the manager, numSlots is 1000 - 1 - 990
                            // = 9, so a batch of 50 is cut to 10, nine engine messages followed by
                            // the warning, bringing the manager to exactly 1000.
                            Array.Resize(ref userNotifications, numSlots + 1);

                            IUserNotification userNotificationFull = new CalculationUserNotification(-1, NotificationLevel.Warning, MessageKeys.LimitOfUserMessages.ToString(), SourceKeys.HydraulicsValidation.ToString(), -1, string.Empty, -1, new object[] { MaxNotificationsInManager }, new Unit[] { Unit.None }, new string[] { string.Empty }, -1);

                            userNotifications[userNotifications.Length - 1] = userNotificationFull;
                        }
                    }

                    // Applies to every batch, trimmed or not. A batch that would push the count
                    // past 1000 is dropped whole with no warning. This happens once the manager
                    // already holds 999 or more, because numSlots is then zero or below and
                    // nothing was trimmed.
                    if (userNotificationManager.Count + userNotifications.Length <= MaxNotificationsInManager)
                    {
                        // If AutoRefresh is set, we will call Refresh() after each notification.
                        // This creates a lot of extra overhead in the projects refresh queue, when we're
                        // trying to quickly fill the user notification manager.
                        userNotificationManager.AutoRefresh = !IsBatchRun;
                        userNotificationManager.AddRange(userNotifications);
                    }
                }

                if (!IsBatchRun)
                {
                    userNotificationManager.AutoRefresh = prevAutoRefreshMode;
                    userNotificationManager.Refresh();
                    // For interactive runs, the output manager is shown even when the batch was
                    // null or dropped.
                    applicationModel.ShowDockingManagerRequestedEventChannel.NotifyShowDockingManagerRequested(project, DockingManagerType.UserNotifications, 0);
                }
            }
            finally
            {
                userNotificationManager.IgnoreDuplicates = oldIgnoreDuplicates;
                userNotificationManager.AutoRefresh = prevAutoRefreshMode;

                if (!TestUnitPermission.IsTestUnitRunning())
                {
                    AnimationFormManager.Current.StopAnimation();
                }
            }
        }

        private CivilStormDynamicEngine_PressureFrictionMethodEnum GetPressureFricationMethod(IDomainProject project)
        {
            IDomainDataSet domainDataSet = project.DomainDataSet;
            IScenario scen = domainDataSet.ScenarioManager.Element(ActiveScenarioID) as IScenario;
            int solverID = scen.CalculationOptionsID(domainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName());
            ICalculationOptionsManager calcOptManager = domainDataSet.ScenarioManager.CalculationOptionsManager(domainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName());
            IField pressureFlowMethodField = calcOptManager.CalculationOptionsField("PressureFrictionMethod");

            return (CivilStormDynamicEngine_PressureFrictionMethodEnum)pressureFlowMethodField.GetValue(solverID);
        }

        #endregion
    }
}
