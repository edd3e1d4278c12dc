using System;
using System.Collections;
using System.Globalization;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Framework.Application;
using System.Collections.Generic;
using Syrofen.Calculations.Pressure.NumericalEngine;
using Syrofen.Water.Forms.Support.Scenarios;

namespace Syrofen.Water.Forms.EditorModel.Scenarios
{
    #region CalculationResultsMessagesListViewEditorModelBase
    /// <summary>
    /// Base for list views that show per-time-step calculation rows. Time steps, scenario and data
    /// set are cached and rebuilt whenever a project opens or changes, then dropped on close.
    /// </summary>
    public abstract class CalculationResultsMessagesListViewEditorModelBase : DisconnectedObjectEditorModelBase,
                                                                              IListViewEditorModel
    {
        #region Private members

        private IList m_listColumnDefinitions;
        private IDomainDataSet m_domainDataSet;
        private double[] m_doubleTimeSteps = null;
        private int m_intActiveScenarioID;
        private IUserNotificationManager m_userNotificationManager;
        private IProject m_lastProject;
        private int m_intSubnetworkID;

        #endregion

        #region Abstract implementations

        /// <summary>
        /// Loads the messages from the engine for the scenario.
        /// </summary>
        /// <param name="selectedIndinces">The selected time steps.</param>
        /// <param name="scenarioID">The scenario ID.</param>
        /// <param name="progressIndicator">The progress indicator</param>
        public abstract void LoadMessages(int[] selectedIndinces, int scenarioID, IProgressIndicator progressIndicator);

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CalculationResultsMessagesListViewEditorModelBase"/> class.
        /// </summary>
        public CalculationResultsMessagesListViewEditorModelBase(IObjectListManager objectListManager, NumericPresentationManager npm,
                                                                 IDomainDataSet domainDataSet,
                                                                 IUserNotificationManager userNotificationManager,
                                                                 int subnetworkID,
                                                                 ZoomToElementHandler zoomToDelegate)
            : base("CalculationResultsMessagesListViewEditorModel", objectListManager, npm)
        {
            ZoomToDelegate = zoomToDelegate;
            m_domainDataSet = domainDataSet;
            m_userNotificationManager = userNotificationManager;
            m_intActiveScenarioID = DomainDataSet.ScenarioManager.ActiveScenarioID;
            m_intSubnetworkID = subnetworkID;
            InitializeColumnDefinitions();
        }

        #endregion

        #region IZoomEditorModel implementation

        /// <summary>
        /// Can zoom.
        /// </summary>
        public bool CanZoom(int position)
        {
            IPositioningFieldDefinition field = FieldDefinitionNamed("ElementID") as IPositioningFieldDefinition;

            if (field != null)
            {
                // Element IDs of 0 or below mark rows with no element to zoom to.
                int elementID = (int)field.GetValueAt(position);

                return elementID > 0;
            }

            return false;
        }

        /// <summary>
        /// Zooms the specified position.
        /// </summary>
        public void ZoomTo(int position)
        {
            IPositioningFieldDefinition field = FieldDefinitionNamed("ElementID") as IPositioningFieldDefinition;

            if (field != null)
            {
                int elementID = (int)field.GetValueAt(position);

                if (ZoomToDelegate != null)
                {
                    ZoomToDelegate(elementID);
                }
            }
        }
        #endregion

        /// <summary>
        /// Determines whether the specifed project is the project which the editor model
        /// is associated with.
        /// </summary>
        /// <returns></returns>
        public bool IsAssociatedProject(IProject project)
        {
            return LastProject == project;
        }

        /// <summary>
        /// Handles the project opened.
        /// </summary>
        /// <param name="apea">The <see cref="ProjectEventArgs"/> instance containing the event data.</param>
        public virtual void HandleProjectOpened(ProjectEventArgs apea)
        {
            UpdateEditorModel(apea.Project);
        }

        /// <summary>
        /// Handles the project changed.
        /// </summary>
        /// <param name="apea">The <see cref="ProjectEventArgs"/> instance containing the event data.</param>
        public virtual void HandleProjectChanged(ProjectEventArgs apea)
        {
            if (apea.Project != null && apea.Project.IsOpen)
            {
                UpdateEditorModel(apea.Project);
            }
        }

        /// <summary>
        /// Handles the project closed.
        /// </summary>
        /// <param name="apea">The <see cref="Syrofen.Framework.Application.ProjectEventArgs"/> instance containing the event data.</param>
        public void HandleProjectClosed(ProjectEventArgs apea)
        {
            // Closing the project leaves the view with no data set. The element manager is
            // emptied, and listeners get an empty Replaced notification so they clear their rows.
            m_domainDataSet = null;
            m_intActiveScenarioID = 0;
            SetNumericPresentationManager(null);
            FieldDefinitions.Clear();
            ColumnDefinitions.Clear();

            if (ElementManager is CalculationResultsMessageElementManager)
            {
                ((CalculationResultsMessageElementManager)ElementManager).Clear();
            }
            else if (ElementManager is FireFlowStatisticsElementManager)
            {
                ((FireFlowStatisticsElementManager)ElementManager).Clear();
            }

            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }

        /// <summary>
        /// Copies this instance.
        /// </summary>
        /// <returns></returns>
        public string Copy(IProgressIndicator progressIndicator)
        {
            // Repeated string concatenation grows the cost with the square of the row count on
            // large result sets. A StringBuilder would keep the output the same.
            string strReturn = string.Empty;

            // The output is tab-separated with CRLF line breaks. It has one header line of column
            // labels and then one line per row, and every cell, including the last, ends with a
            // tab.
            progressIndicator.IncrementTask();
            progressIndicator.BeginTask(Count);

            for (int i = 0; i < ColumnDefinitions.Count; i++)
            {
                strReturn += ((ColumnDefinition)ColumnDefinitions[i]).Label + "\t";
            }

            strReturn += "\r\n";

            for (int i = 0; i < Count; i++)
            {
                for (int j = 0; j < ColumnDefinitions.Count; j++)
                {
                    // Column 0 is written from the row label, the formatted time, rather than from
                    // the stored time-step index. This matches what the list shows.
                    if (j == 0)
                    {
                        strReturn += GetRowLabelAt(i) + "\t";
                    }
                    else
                    {
                        strReturn += ((ColumnDefinition)ColumnDefinitions[j]).GetValueAt(i).ToString() + "\t";
                    }
                }

                strReturn += "\r\n";
                progressIndicator.IncrementStep();
            }

            progressIndicator.EndTask();

            return strReturn;
        }

        #region IListViewEditorModel Members

        /// <summary>
        /// Does nothing.
        /// </summary>
        /// <param name="aposition">The aposition.</param>
        /// <returns></returns>
        public bool GetCheckedAt(int aposition)
        {
            return false;
        }

        /// <summary>
        /// Gets the index of image at.
        /// </summary>
        /// <param name="aposition">The aposition.</param>
        /// <returns></returns>
        public virtual int GetIndexOfImageAt(int aposition)
        {
            return 0;
        }
        #endregion

        #region IListViewEditorModel Members

        /// <summary>
        /// Does nothing.
        /// </summary>
        /// <param name="aposition">The aposition.</param>
        /// <param name="alabel">The alabel.</param>
        /// <returns></returns>
        public bool SetRowLabelAt(int aposition, string alabel)
        {
            return false;
        }

        /// <summary>
        /// Does nothing.
        /// </summary>
        /// <param name="aposition">The aposition.</param>
        /// <param name="aboolchecked">if set to <c>true</c> [aboolchecked].</param>
        /// <returns></returns>
        public bool SetCheckedAt(int aposition, bool aboolchecked)
        {
            return false;
        }

        /// <summary>
        /// Gets the row label at.
        /// </summary>
        /// <param name="aindex">The aindex.</param>
        /// <returns></returns>
        public virtual string GetRowLabelAt(int aindex)
        {
            IField timeStepField = ElementManager.SupportedFields()[0];

            // The first supported field holds the time-step index stored by LoadMessages. The
            // label is that step's time in seconds, truncated to int and formatted as h:m:s. For
            // example, 3600.0 gives the one-hour label.
            return StringLibrary.ConvertSecondsToHourMinuteSecondString((int)TimeSteps[(int)timeStepField.GetValue(aindex)]);
        }

        /// <summary>
        /// Gets a value indicating whether [supports row label editing].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [supports row label editing]; otherwise, <c>false</c>.
        /// </value>
        public bool SupportsRowLabelEditing
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether [supports check boxes].
        /// </summary>
        /// <value><c>true</c> if [supports check boxes]; otherwise, <c>false</c>.</value>
        public bool SupportsCheckBoxes
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether [supports row reordering].
        /// </summary>
        /// <value><c>true</c> if [supports row reordering]; otherwise, <c>false</c>.</value>
        public bool SupportsRowReordering
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether [supports column reordering].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [supports column reordering]; otherwise, <c>false</c>.
        /// </value>
        public bool SupportsColumnReordering
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether [supports sorting].
        /// </summary>
        /// <value><c>true</c> if [supports sorting]; otherwise, <c>false</c>.</value>
        public bool SupportsSorting
        {
            get { return false; }
        }
        #endregion

        #region IObjectListEditorModel Members

        /// <summary>
        /// Indicates whether new <see cref="ModelingObject"/> objects are allowed to be added to the collection.
        /// </summary>
        /// <value>Always returns false</value>
        public override bool AllowNew
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// Indicates whether new <see cref="ModelingObject"/> objects are allowed to be removed to the collection.
        /// </summary>
        /// <value>Always returns false</value>
        public override bool AllowRemove
        {
            get { return false; }
            set { }
        }
        #endregion

        #region ITableEditorModel implementation

        public System.Collections.IList ColumnDefinitions
        {
            get
            {
                if (m_listColumnDefinitions == null)
                {
                    m_listColumnDefinitions = new ArrayList();
                }

                return m_listColumnDefinitions;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [supports column width resizing].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [supports column width resizing]; otherwise, <c>false</c>.
        /// </value>
        public bool SupportsColumnWidthResizing
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether [supports column label editing].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [supports column label editing]; otherwise, <c>false</c>.
        /// </value>
        public bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether [supports row height resizing].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [supports row height resizing]; otherwise, <c>false</c>.
        /// </value>
        public bool SupportsRowHeightResizing
        {
            get { return false; }
        }

        /// <summary>
        /// Initializes the column definitions.
        /// </summary>
        protected virtual void InitializeColumnDefinitions()
        {
            // The TimeStep column is added only when that field exists, so two-field managers get
            // just the ElementID and Message columns.
            if (FieldDefinitionNamed("TimeStep") != null)
            {
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("TimeStep"), 12));
            }

            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElementID"), 10));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Message"), 75));
        }
        #endregion

        /// <summary>
        /// Initializes the field definitions.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            IField f = null;

            int col = 0;
            // Element managers here expose 2 or 3 fields. With 2 fields there is no time-step
            // field, so col = 1 shifts the indices and fields 0 and 1 are used. With 3 fields,
            // fields 0, 1 and 2 are all used.
            if (ElementManager.SupportedFields().Count == 2)
            {
                col = 1;
            }

            if (ElementManager.SupportedFields().Count == 3)
            {
                f = ElementManager.SupportedFields()[0];
                FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, f, f.Name));
            }

            f = ElementManager.SupportedFields()[1 - col];
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, f, f.Name));

            f = ElementManager.SupportedFields()[2 - col];
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, f, f.Name));
        }

        #region Protected properties

        /// <summary>
        /// Gets the last project.
        /// </summary>
        /// <value>The last project.</value>
        protected IProject LastProject
        {
            get { return m_lastProject; }
        }

        /// <summary>
        /// Gets the domain data set.
        /// </summary>
        /// <value>The domain data set.</value>
        protected IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }

        /// <summary>
        /// Gets the zoom to delegate.
        /// </summary>
        /// <value>The zoom to delegate.</value>
        protected ZoomToElementHandler ZoomToDelegate { get; private set; }

        /// <summary>
        /// Gets or sets the time steps.
        /// </summary>
        /// <value>The time steps.</value>
        protected double[] TimeSteps
        {
            get
            {
                if (m_doubleTimeSteps == null)
                {
                    IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(ActiveScenarioID);

                    // With a negative subnetwork ID nothing is fetched, so TimeSteps stays null.
                    // Callers that index it must check SubnetworkID first, as LoadMessages does.
                    if (SubnetworkID > -1)
                    {
                        INumericalEngine engine = scenario.Manager.DomainDataSet.NumericalEngine(scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord"));

                        if (!(engine is ICompositeNumericalEngine))
                        { // legacy
                            m_doubleTimeSteps = ((ITranslatingTimeStepsResultDataConnection)engine.ResultDataConnection).GetTimeStepsForSubnetworkID(ActiveScenarioID, SubnetworkID);
                        }
                        else
                        {
                            // With a composite engine, we just want the base engine results which anticipates the user will not be picking extended period values (for a graph)
                            INumericalEngine execution = ((ICompositeNumericalEngine)engine).GetActiveNumericalEngine(ActiveScenarioID);
                            // The connection's two time-step flags are shared state. They are
                            // saved here and restored in the finally block, so other users of the
                            // connection see the same setting even if the fetch throws.
                            bool previousHydrologicValue = ((ITranslatingTimeStepsResultDataConnection)execution.ResultDataConnection).UseHydrologicTimeSteps;
                            bool previousReportingHydraulicValue = ((ITranslatingTimeStepsResultDataConnection)execution.ResultDataConnection).UseReportingHydraulicTimeSteps;

                            try
                            {
                                ((ITranslatingTimeStepsResultDataConnection)execution.ResultDataConnection).UseHydrologicTimeSteps = false;
                                ((ITranslatingTimeStepsResultDataConnection)execution.ResultDataConnection).UseReportingHydraulicTimeSteps = true;
                                m_doubleTimeSteps = ((ITranslatingTimeStepsResultDataConnection)execution.ResultDataConnection).GetTimeStepsForSubnetworkID(ActiveScenarioID, SubnetworkID);
                            }
                            finally
                            {
                                ((ITranslatingTimeStepsResultDataConnection)execution.ResultDataConnection).UseHydrologicTimeSteps = previousHydrologicValue;
                                ((ITranslatingTimeStepsResultDataConnection)execution.ResultDataConnection).UseReportingHydraulicTimeSteps = previousReportingHydraulicValue;
                            }
                        }
                    }
                }

                return m_doubleTimeSteps;
            }
            set { m_doubleTimeSteps = value; }
        }

        /// <summary>
        /// Gets or sets the active scenario ID.
        /// </summary>
        /// <value>The active scenario ID.</value>
        protected int ActiveScenarioID
        {
            get { return m_intActiveScenarioID; }
            set { m_intActiveScenarioID = value; }
        }

        /// <summary>
        /// Gets the User Notification Manager.
        /// </summary>
        /// <value>The user notification manager.</value>
        protected IUserNotificationManager UserNotificationManager
        {
            get { return m_userNotificationManager; }
        }

        /// <summary>
        /// Gets the subnetwork ID.
        /// </summary>
        /// <value>The subnetwork ID.</value>
        protected int SubnetworkID
        {
            get { return m_intSubnetworkID; }
        }


        #endregion

        #region Private helpers

        /// <summary>
        /// Updates the editor model.
        /// </summary>
        /// <param name="project">The project.</param>
        void UpdateEditorModel(IProject project)
        {
            // Definitions are cleared first because InitializeFieldDefinitions and
            // InitializeColumnDefinitions only append. Fields must be built before columns, since
            // columns look their fields up by name.
            FieldDefinitions.Clear();
            ColumnDefinitions.Clear();

            m_lastProject = project;
            SetNumericPresentationManager(project.NumericPresentationManager);
            m_domainDataSet = (project as IDomainProject).DomainDataSet;
            m_userNotificationManager = project.UserNotificationManager;
            m_intActiveScenarioID = DomainDataSet.ScenarioManager.ActiveScenarioID;
            InitializeFieldDefinitions();
            InitializeColumnDefinitions();
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }

        #endregion
    }

    #endregion

    /// <summary>
    /// CalculationResultsStatusMessagesListViewEditorModel
    /// </summary>
    public class CalculationResultsStatusMessagesListViewEditorModel : CalculationResultsMessagesListViewEditorModelBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CalculationResultsStatusMessagesListViewEditorModel"/> class.
        /// </summary>
        public CalculationResultsStatusMessagesListViewEditorModel(IObjectListManager objectListManager, NumericPresentationManager npm,
                                                                   IDomainDataSet domainDataSet,
                                                                   IUserNotificationManager userNotificationManager,
                                                                   int subnetworkID,
                                                                   ZoomToElementHandler zoomToDelegate)
            : base(objectListManager, npm, domainDataSet, userNotificationManager, subnetworkID, zoomToDelegate)
        {
            AllowEdit = true;
        }

        #region CalculationResultsMessagesListViewEditorModelBase implementations
        protected virtual string NumericalEngineTypeName
        {
            get
            {
                // Unlikely we would ever be presenting status messages for multiple engine types shown at the same time.  Keep it simple.
                IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(ActiveScenarioID);
                return scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
            }
        }

        /// <summary>
        /// Loads the messages from the engine for the scenario.
        /// </summary>
        /// <param name="selectedIndinces">The selected indinces.</param>
        /// <param name="scenarioID">The scenario ID.</param>
        /// <param name="progressIndicator">The progress indicator.</param>
        public override void LoadMessages(int[] selectedIndinces, int scenarioID, IProgressIndicator progressIndicator)
        {
            ((CalculationResultsMessageElementManager)ElementManager).Clear();

            // An empty selection only clears the list and raises the items-changed event.
            if (selectedIndinces.Length < 1)
            {
                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
                return;
            }

            // A negative subnetwork ID leaves TimeSteps unset, so loading stops here after the
            // list has already been cleared.
            if (SubnetworkID < 0)
            {
                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
                return;
            }

            IScenario scenario = DomainDataSet.ScenarioManager.Element(scenarioID) as IScenario;

            // Clearing the cache makes the TimeSteps getter rebuild the list for the new scenario.
            // ActiveScenarioID must be set before TimeSteps is next read, or the old scenario's
            // steps would be fetched.
            TimeSteps = null;

            ActiveScenarioID = scenarioID;

            progressIndicator.IncrementTask();

            // Index 0 in the selection means "all time steps". Any other positive entry n is time
            // step n - 1, so every selected index is shifted down by one before it is used.
            if (selectedIndinces[0] == 0) // all
            {
                progressIndicator.BeginTask(TimeSteps.Length);

                for (int i = 0; i < TimeSteps.Length; i++)
                {
                    IList calcNotifications = CalculationStatusMessagesAt(i, NumericalEngineTypeName);

                    // A null result from the engine is treated as no messages for that step.
                    if (calcNotifications == null)
                    {
                        calcNotifications = new ArrayList();
                    }

                    for (int j = 0; j < calcNotifications.Count; j++)
                    {
                        CalculationUserNotification calcNotification = (CalculationUserNotification)calcNotifications[j];

                        ElementManager.Add(new object[] { i, calcNotification.ElementId,
                                                          UserNotificationManager.GetMessageFor(calcNotification) });
                    }

                    // An abort is checked after each step's messages are added, so the rows
                    // already loaded are kept.
                    if (progressIndicator.IsAborted)
                    {
                        break;
                    }

                    progressIndicator.IncrementStep();
                }
            }
            else if (selectedIndinces[0] > -1)
            {
                progressIndicator.BeginTask(selectedIndinces.Length);

                for (int i = 0; i < selectedIndinces.Length; i++)
                {
                    IList calcNotifications = CalculationStatusMessagesAt(selectedIndinces[i] - 1, NumericalEngineTypeName);

                    if (calcNotifications == null)
                    {
                        calcNotifications = new ArrayList();
                    }

                    for (int j = 0; j < calcNotifications.Count; j++)
                    {
                        CalculationUserNotification calcNotification = (CalculationUserNotification)calcNotifications[j];

                        ElementManager.Add(new object[] { selectedIndinces[i] - 1, calcNotification.ElementId,
                                                          UserNotificationManager.GetMessageFor(calcNotification) });
                    }

                    if (progressIndicator.IsAborted)
                    {
                        break;
                    }

                    progressIndicator.IncrementStep();
                }
            }

            // EndTask is called only when a task was begun, that is, when the first index is 0 or
            // more.
            if (selectedIndinces[0] > -1)
            {
                progressIndicator.EndTask();
            }

            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }

        private IList CalculationStatusMessagesAt(int timeStep, string engineTypeName)
        {
            return ((IUserNotificationsResultDataConnection)DomainDataSet.NumericalEngine(engineTypeName).ResultDataConnection).GetStatusUserNotifications(ActiveScenarioID, SubnetworkID, timeStep);
        }
        #endregion
    }

    /// <summary>
    /// FireFlowStatisticsListViewEditorModel
    /// </summary>
    public class FireFlowStatisticsListViewEditorModel : CalculationResultsMessagesListViewEditorModelBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FireFlowStatisticsListViewEditorModel"/> class.
        /// </summary>
        public FireFlowStatisticsListViewEditorModel(IObjectListManager objectListManager, NumericPresentationManager npm,
                                                     IDomainDataSet domainDataSet,
                                                     IUserNotificationManager userNotificationManager,
                                                     int subnetworkID,
                                                     ZoomToElementHandler zoomToDelegate)
            : base(objectListManager, npm, domainDataSet, userNotificationManager, subnetworkID, zoomToDelegate) { }

        #region CalculationResultsMessagesListViewEditorModelBase implementations

        /// <summary>
        /// Gets a value indicating whether [calculation type of scenario is fire flow].
        /// </summary>
        /// <param name="scenarioID">The scenario ID.</param>
        /// <returns>
        /// 	<c>true</c> if [calculation type of scenario is fire flow] otherwise, <c>false</c>.
        /// </returns>
        public bool GetIsScenarioFireFlow(int scenarioID)
        {
            object calculationType = GetCalculationOptionsValue(scenarioID, "CalculationType");

            if (calculationType == null)
            {
                return false;
            }

            return (int)calculationType == 0;
        }

        /// <summary>
        /// Uses the data set's current active scenario rather than the cached ActiveScenarioID.
        /// </summary>
        public bool GetIsActiveScenarioFireFlow()
        {
            // The fire flow view needs to watch for active scenario changes in the UI, but also its not reporting success for other resulting scenarios (e.g., Compare).
            return GetIsScenarioFireFlow(DomainDataSet.ScenarioManager.ActiveScenarioID);
        }

        /// <summary>
        /// Loads the messages.
        /// </summary>
        /// <param name="selectedIndices">The selected indices.</param>
        /// <param name="scenarioID">The scenario ID.</param>
        public override void LoadMessages(int[] selectedIndices, int scenarioID, IProgressIndicator progressIndicator)
        {
            if (!GetIsScenarioFireFlow(scenarioID))
            {
                return;
            }

            TimeSteps = null;
            ActiveScenarioID = scenarioID;
            m_fieldFireFlowPassed = null;
            m_fieldFireFlowBalanced = null;

            // Get the selection set ids from the system alternative record
            HmIDCollection fireFlowIds = GetFireFlowIds(scenarioID);

            PopulateFireFlowStatisticsElementManager(fireFlowIds);

            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }

        public override string GetRowLabelAt(int aindex)
        {
            IField summaryField = ElementManager.SupportedFields()[0];

            return (string)summaryField.GetValue(aindex);
        }

        public override int GetIndexOfImageAt(int aposition)
        {
            // Row positions map to image indices, with positions 1 to 3 shifted down by one.
            // Position 0 and any position after 3 use image 3.
            switch (aposition)
            {
                case 0:
                    return 3;
                case 1:
                    return 0;
                case 2:
                    return 1;
                case 3:
                    return 2;
                default:
                    return 3;
            }
        }
        #endregion

        #region New protected methods

        protected override void InitializeFieldDefinitions()
        {
            IField f = null;

            f = ElementManager.SupportedFields()[0];
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, f, f.Name));

            f = ElementManager.SupportedFields()[1];
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, f, f.Name));
        }

        protected override void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("FireFlowStatisticsLabel"), 20));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("FireFlowStatisticsNodeCount"), 10));
        }
        #endregion

        #region Private methods

        private object GetSystemRecordValue(int scenarioID, string alternativeTypeName, string fieldName)
        {
            // Scenario ID 0 means there is no scenario, so there is no record to read.
            if (scenarioID == 0)// if scenario id is null there is no values to return.
            {
                return null;
            }

            IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioID);

            int alternativeTypeID = DomainDataSet.DomainDataSetType().AlternativeType(alternativeTypeName).Id;

            int alternativeID = scenario.AlternativeID(alternativeTypeID);

            IField field = DomainDataSet.FieldManager.SystemRecordField(fieldName, alternativeTypeID);

            return field.GetValue(alternativeID);
        }

        private object GetCalculationOptionsValue(int scenarioID, string fieldName)
        {
            if (scenarioID == 0)// if scenario id is null there is no values to return.
            {
                return null;
            }

            IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioID);

            ICalculationOptionsManager calcOptionsManager = DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");

            IField field = calcOptionsManager.CalculationOptionsField(fieldName);
            int calculationOptionsId = scenario.CalculationOptionsID("EpaNetEngine");

            // Calculation options may not exist for the scenario, so null is returned instead of
            // reading a missing record.
            if (!calcOptionsManager.Exists(calculationOptionsId))
            {
                return null;
            }

            return field.GetValue(calculationOptionsId);
        }

        private HmIDCollection GetFireFlowIds(int scenarioId)
        {
            int selectionSetId = 0;
            object selectionSetIdObj = GetSystemRecordValue(scenarioId, "FireFlow", "SystemFireFlowNodesSelectionSet");
            if (selectionSetIdObj != null)
            {
                selectionSetId = (int)selectionSetIdObj;
            }

            HmIDCollection fireFlowIds;
            ISelectionSet fireFlowSelectionSet = (ISelectionSet)DomainDataSet.SelectionSetManager.Element(selectionSetId);
            // When a selection set is configured, only its members of element types 53, 54 or 55
            // are counted. Without one, every element of type 53 is used.
            if (selectionSetId > 0)
            {
                IField selectionSetIDs = DomainDataSet.SelectionSetManager.ModelingElementField("SelectionSetElementIDs");
                HmIDCollection currentNodeIds = (HmIDCollection)selectionSetIDs.GetValue(selectionSetId);
                fireFlowIds = new HmIDCollection(currentNodeIds.Count);
                for (int i = 0; i < currentNodeIds.Count; i++)
                {
                    int domainElementTypeId = DomainDataSet.DomainElementTypeID(currentNodeIds[i]);
                    switch (domainElementTypeId)
                    {
                        case 53:
                        case 54:
                        case 55:
                            {
                                fireFlowIds.Add(currentNodeIds[i]);
                            }
                            break;
                    }
                }
            }
            else
            {
                fireFlowIds = DomainDataSet.DomainElementManager((int)DomainElementType.IdahoFireFlowNodeManager).ElementIDs();
            }

            return fireFlowIds;
        }

        private void PopulateFireFlowStatisticsElementManager(HmIDCollection fireFlowIds)
        {
            int totalNodesCount = 0;
            int succeedCount = 0;
            int balancedCount = 0;
            ((FireFlowStatisticsElementManager)ElementManager).Clear();
            foreach (int ffId in fireFlowIds)
            {
                // Update Counts
                object passedResult = PassedFireFlowField.GetValue(ffId);
                // A result that is null or a double is treated as not computed. Only bool results
                // count toward the totals.
                if ((passedResult != null) && !(passedResult is double))
                {
                    totalNodesCount++;
                    if ((bool)passedResult)
                    {
                        succeedCount++;
                    }
                }

                // Balanced status is counted separately from pass/fail, so a node can fail to
                // converge and still count as computed.
                object balancedResult = FireFlowBalancedField.GetValue(ffId);
                if ((balancedResult != null) && !(balancedResult is double) && (bool)balancedResult)
                {
                    balancedCount++;
                }
            }

            // There are four summary rows in this fixed order. Failed equals computed minus
            // passed, and not converged equals computed minus balanced. For example, 10 computed,
            // 7 passed and 9 balanced give 3 failed and 1 not converged.
            ElementManager.Add(new object[] { TextManager.Current["nodesComputed"], totalNodesCount });
            ElementManager.Add(new object[] { TextManager.Current["satisfiesConstraints"], succeedCount });
            ElementManager.Add(new object[] { TextManager.Current["failedConstraints"], (totalNodesCount - succeedCount) });
            ElementManager.Add(new object[] { TextManager.Current["failedToConverge"], (totalNodesCount - balancedCount) });
        }

        private IField m_fieldFireFlowPassed;
        private IField PassedFireFlowField
        {
            get
            {
                // The result fields are looked up once per load and cached until the next load.
                if (m_fieldFireFlowPassed == null)
                {
                    m_fieldFireFlowPassed = DomainDataSet.FieldManager.ResultField("IdahoFireFlowResults_SatisfiesFireFlowConstraints", "EpaNetEngine", "IdahoFireFlowResults");
                }

                return m_fieldFireFlowPassed;
            }
        }

        private IField m_fieldFireFlowBalanced;
        private IField FireFlowBalancedField
        {
            get
            {
                if (m_fieldFireFlowBalanced == null)
                {
                    m_fieldFireFlowBalanced = DomainDataSet.FieldManager.ResultField("IdahoFireFlowResults_FireFlowBalanced", "EpaNetEngine", "IdahoFireFlowResults");
                }

                return m_fieldFireFlowBalanced;
            }
        }
        #endregion
    }

    #region PressureCalcSummaryTimeStepFieldDefinition

    public class PressureCalcSummaryTimeStepFieldDefinition : UnitizedFieldDefinition
    {
        private int m_intTimeStepsCount;
        public PressureCalcSummaryTimeStepFieldDefinition(IElementEditorModel editorModel, Syrofen.Support.Support.IField field, int timeStepsCount)
            : base(editorModel, field)
        {
            m_intTimeStepsCount = timeStepsCount;
        }

        public override object GetValueAt(int aposition)
        {
            // Position 0 is a synthetic "all time steps" entry that shows the step count. Every
            // later position n reads the underlying value at n - 1.
            if (aposition == 0)
            {
                return TextManager.Current["AllTimeSteps", m_intTimeStepsCount.ToString(CultureInfo.InvariantCulture)];
            }
            else
            {
                return base.GetValueAt(aposition - 1);
            }
        }

        public override void SetValueAt(int aposition, object avalue)
        {
            if (avalue is double[])
            {
                // The stored count excludes one entry of the array. For example, an array of 25
                // values gives a count of 24. Values that are not double[] are ignored.
                m_intTimeStepsCount = ((double[])avalue).Length - 1;
                (base.AttributeModel as IEditField).SetValue(aposition, avalue);
            }
        }
    }

    #endregion
}
