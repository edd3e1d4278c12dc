/*
 * Presents the time steps of a scenario's calculated results as a read-only list with Time and
 * DateTime columns, and lets the caller thin that list by a time-increment factor. Project open
 * and change events rebuild the field and column definitions and then reload the list. Each reload
 * picks the scenario (CurrentScenarioID when above zero, else the active one), reads its time
 * steps in seconds from the engine's result data connection, recomputes the factor table and loads
 * the steps into the time-step element manager. Filter reloads with a chosen factor, while
 * SelectTime and GetTimeStepIndex translate between list positions and result time-step indices.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Library;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Framework.EditorModel
{
    public class ScenarioAnimationTimeListViewEditorModel : DisconnectedObjectEditorModelBase, IListViewEditorModel
    {
        #region Fields

        /// <summary>
        /// Created on first access by ColumnDefinitions, then cleared and refilled whenever a
        /// project is opened or changed.
        /// </summary>
        private IList m_listColumnDefinitions;

        private IDomainProject m_project;
        /// <summary>
        /// Time-increment factors for the loaded scenario. The array is null until the first
        /// reload, and it is reset to empty when a reload recomputes it or the scenario has no
        /// results. Filter treats its argument as an index into this array.
        /// </summary>
        protected double[] m_doubleFactors;
        /// <summary>
        /// Scenario to load instead of the active one. Only values above zero override, so the
        /// default 0 and the -1 that ScenarioChanged sets both mean the active scenario.
        /// </summary>
        private int m_intCurrentScenarioID;
        /// <summary>
        /// Filled from the project's manager on open or change, but only while it is still null, so
        /// the first project's model is kept afterwards.
        /// </summary>
        private IDomainApplicationModel m_ApplicationModel;
        /// <summary>
        /// Backs NumberOfCustomIncrements and starts at 1.
        /// </summary>
        private int m_NumberOfCustomIncrements = 1;

        #endregion
        #region Construction

        public ScenarioAnimationTimeListViewEditorModel(
            IObjectListManager amanager,
            NumericPresentationManager anpm)
            : base("ScenarioAnimationTimeListViewEditorModel", amanager, anpm)

        {
            // Columns are added only when a numeric presentation manager is already present;
            // otherwise ColumnDefinitions stays empty until ProjectOpened or ProjectChanged
            // rebuilds it.
            InitializeColumnDefinitions();
        }

        #endregion
        #region Methods

        /// <summary>
        /// Raises ItemsReset with an empty item list so views reread every row; the time steps
        /// themselves are not reloaded.
        /// </summary>
        public void FullRefresh()
        {
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }

        /// <summary>
        /// Takes the project from the event when one is given and keeps it for later reloads; a
        /// null argument reuses the stored Project.
        /// </summary>
        public void RefreshEditorModel(ProjectEventArgs apea)
        {
            IDomainProject projectl = null;
            if (apea != null)
            {
                projectl = apea.Project as IDomainProject;
                Project = projectl;
            }
            else
            {
                projectl = Project;
            }

            // This overload passes factor -1 and recomputes factors, so every time step of the
            // scenario is loaded.
            FilterImpl(true);
        }

        public virtual string GetRowLabelAt(int aindex)
        {
            return string.Empty;
        }

        public bool SetRowLabelAt(int aposition, string alabel)
        {
            return false;
        }

        public int GetIndexOfImageAt(int aposition)
        {
            return 0;
        }

        public virtual bool GetCheckedAt(int aposition)
        {
            return false;
        }

        public virtual bool SetCheckedAt(int aposition, bool aboolchecked)
        {
            return false;
        }

        public double[] GetTimes()
        {
            return TimeStepElementManager.GetTimes();
        }

        /// <summary>
        /// Reloads the time steps thinned by Factors[factorIndex] and keeps the existing factor
        /// table. An index outside the array is passed on as the factor itself, so -1 reaches the
        /// factor &lt;= 0 case and loads every step. Afterwards the list position returns to the
        /// first row.
        /// </summary>
        public void Filter(int factorIndex)
        {
            if (factorIndex >= 0 && factorIndex < Factors.Length)
            {
                FilterImpl(false, Factors[factorIndex]);
            }
            else
            {
                FilterImpl(false, factorIndex);
            }

            Position = 0;
        }

        /// <summary>
        /// Order matters here. The presentation manager must be set before
        /// InitializeFieldDefinitions, which adds nothing without it, and field definitions must
        /// exist before InitializeColumnDefinitions looks them up by name. Clearing first keeps
        /// definitions from being added twice.
        /// </summary>
        public void ProjectOpened(ProjectEventArgs apea)
        {
            if(ApplicationModel == null)
            {
                m_ApplicationModel = (IDomainApplicationModel) apea.Project.ProjectManager.ApplicationModel;
            }
            SetNumericPresentationManager(apea.Project.NumericPresentationManager);
            FieldDefinitions.Clear();
            ColumnDefinitions.Clear();
            InitializeFieldDefinitions();
            InitializeColumnDefinitions();
            RefreshEditorModel(apea);
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }

        /// <summary>
        /// Performs the same rebuild as ProjectOpened, but only for an open project. A closed or
        /// missing project still gets the reset, so views redraw whatever is loaded.
        /// </summary>
        public void ProjectChanged(ProjectEventArgs apea)
        {
            if (apea.Project != null && apea.Project.IsOpen)
            {
                if(ApplicationModel == null)
                {
                    m_ApplicationModel = (IDomainApplicationModel)apea.Project.ProjectManager.ApplicationModel;
                }
                SetNumericPresentationManager(apea.Project.NumericPresentationManager);
                FieldDefinitions.Clear();
                ColumnDefinitions.Clear();
                InitializeFieldDefinitions();
                InitializeColumnDefinitions();
                RefreshEditorModel(apea);
            }
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }

        /// <summary>
        /// Swaps in a new, empty time-step element manager and drops the presentation manager. The
        /// list then shows no rows, and later field rebuilds add nothing until a project supplies a
        /// manager again.
        /// </summary>
        public void ProjectClosed(ProjectEventArgs apea)
        {
            m_ielementmanager = new ScenarioAnimationTimeStepElementManager();
            SetNumericPresentationManager(null);
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }

        /// <summary>
        /// Loads the given scenario by setting CurrentScenarioID only for this reload, then sets it
        /// to -1 so later reloads follow the active scenario again.
        /// </summary>
        public void ScenarioChanged(ScenarioChangedEventArgs e)
        {
            CurrentScenarioID = e.ScenarioId;
            RefreshEditorModel();
            CurrentScenarioID = -1;
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }

        /// <summary>
        /// Moves Position to the row whose TimeStepIndex equals the argument. The candidate ids are
        /// every row position from 0 to Count-1, and they are run through an equality filter on the
        /// selectable manager.
        /// </summary>
        public void SelectTime(int timeStepIndex)
        {
            int oldPostion = Position;

            IDictionary lidictionaryAttributeMap = SupportedAttributeMap();
            IField field = (IField)lidictionaryAttributeMap["TimeStepIndex"];

            IFilterContext filterContext = new FilterContext(field, ComparisonOperator.EqualTo, timeStepIndex);
            FilterContextCollection filterContextCollection = new FilterContextCollection(new IFilterContext[] { filterContext });

            HmIDCollection idsToFilter = new HmIDCollection(TimeStepElementManager.Count);
            for (int i = 0; i < TimeStepElementManager.Count; i++)
            {
                idsToFilter.Add(i);
            }
            filterContextCollection.IdsToFilter = idsToFilter;

            HmIDCollection couldBeSelected = (HmIDCollection)((ISelectableManager)TimeStepElementManager).SelectElementIDs(new SortContextCollection(), filterContextCollection);

            //Mark all as visible again.
            ((ISelectableManager)TimeStepElementManager).SelectElementIDs(null, null);

            // With no matching row, the old position is kept if it is below the scenario's result
            // time-step count, otherwise Position becomes -1. For example, old position 5 with 10
            // result steps stays 5. Position is also -1 without results or without a project.
            if (couldBeSelected.Count > 0)
            {
                Position = couldBeSelected[0];
            }
            else if (Project != null)
            {
                // Uses the same scenario choice as the reload: CurrentScenarioID when above zero,
                // else the data set's active scenario.
                int scenarioId = CurrentScenarioID > 0 ? CurrentScenarioID : Project.DomainDataSet.ScenarioManager.ActiveScenarioID;
                IResultDataConnection resultDataConnection = GetResultDataConnection(scenarioId);
                if (resultDataConnection.HasResults(scenarioId))
                {
                    double[] timeSteps = resultDataConnection.TimeStepsInSeconds(scenarioId);
                    if(oldPostion < timeSteps.Length)
                    {
                        Position = oldPostion;
                    }
                    else
                    {
                        Position = -1;
                    }
                }
                else
                {
                    Position = -1;
                }
            }
            else
            {
                Position = -1;
            }
        }

        /// <summary>
        /// Translates a list position into the result time-step index stored on that row; after a
        /// factor filter the two can differ. Positions outside 0..Count-1, such as -1, are returned
        /// unchanged.
        /// </summary>
        public int GetTimeStepIndex(int position)
        {
            if (position > -1 && position < TimeStepElementManager.Count)
            {
                return ((ScenarioAnimationTimeStepElement)TimeStepElementManager.Elements()[position]).TimeStepIndex;
            }
            return position;
        }

        #endregion
        #region Properties

        /// <summary>
        /// Reports no rows while there is no project or the project is closed, whatever the element
        /// manager still holds.
        /// </summary>
        public override int Count
        {
            get
            {
                if (Project == null)
                {
                    return 0;
                }

                if (!Project.IsOpen)
                {
                    return 0;
                }

                return base.Count;
            }
        }

        /// <summary>
        /// Callers always see the list as not editable, yet the setter still forwards the value to
        /// the base.
        /// </summary>
        public override bool AllowEdit
        {
            get
            {
                return false;
            }

            set
            {
                base.AllowEdit = value;
            }
        }

        public virtual int NumberOfCustomIncrements
        {
            get { return m_NumberOfCustomIncrements;  }
            set { m_NumberOfCustomIncrements = value;  }
        }

        public bool SupportsSorting
        {
            get
            {
                return false;
            }
        }

        public bool SupportsColumnReordering
        {
            get
            {
                return false;
            }
        }

        public bool SupportsRowReordering
        {
            get
            {
                return false;
            }
        }

        public bool SupportsRowHeightResizing
        {
            get
            {
                return false;
            }
        }

        public bool SupportsColumnLabelEditing
        {
            get
            {
                return false;
            }
        }

        public bool SupportsColumnWidthResizing
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Created on first access, so callers never get null.
        /// </summary>
        public IList ColumnDefinitions
        {
            get
            {
                if (m_listColumnDefinitions == null)
                {
                    m_listColumnDefinitions = new ArrayList(1);
                }

                return m_listColumnDefinitions;
            }
        }

        public virtual bool SupportsCheckBoxes
        {
            get
            {
                return false;
            }
        }

        public bool SupportsRowLabelEditing
        {
            get
            {
                return false;
            }
        }

        public int RowHeaderColumnWidthInCharacters
        {
            get
            {
                return 0;
            }
        }
        #endregion
        #region Protected Members

        /// <summary>
        /// Adds the read-only unitized Time and DateTime fields, looked up in the supported
        /// attribute map, only when a numeric presentation manager exists; otherwise
        /// FieldDefinitions stays empty.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            IDictionary lidictionaryAttributeMap = SupportedAttributeMap();

            if (NumericPresentationManager != null)
            {
                FieldDefinitionBase fd = new UnitizedFieldDefinitionWithNumericFormatterFormModelProvider(
                    this,
                    (IField)lidictionaryAttributeMap["Time"],
                    ((IField)lidictionaryAttributeMap["Time"]).Name,
                    ApplicationModel);
                fd.ReadOnly = true;
                FieldDefinitions.Add(fd);

                fd = new UnitizedFieldDefinitionWithNumericFormatterFormModelProvider(
                    this,
                    (IField)lidictionaryAttributeMap["DateTime"],
                    ((IField)lidictionaryAttributeMap["DateTime"]).Name,
                    ApplicationModel);
                fd.ReadOnly = true;
                FieldDefinitions.Add(fd);
            }
        }

        /// <summary>
        /// Asks the scenario for the result manager of the engine type active for the standard
        /// result record.
        /// </summary>
        protected virtual IResultManager GetResultManager(int scenarioID)
        {
            IScenario l_scenario = (IScenario)Project.ScenarioManager.Element(scenarioID);
            return l_scenario.ResultManager(l_scenario.GetActiveNumericalEngineTypeName("HMIStandardResultRecord"));
        }

        /// <summary>
        /// Maps the scenario to the engine type active for the standard result record, then asks
        /// the data set for that engine and returns its result data connection.
        /// </summary>
        protected virtual IResultDataConnection GetResultDataConnection(int scenarioID)
        {
            IScenario l_scenario = (IScenario)Project.ScenarioManager.Element(scenarioID);
            String l_strNumericalEngineTypeName = l_scenario.GetActiveNumericalEngineTypeName("HMIStandardResultRecord");

            INumericalEngine l_engine = Project.DomainDataSet.NumericalEngine(l_strNumericalEngineTypeName);

            return l_engine.ResultDataConnection;
        }

        #endregion
        #region Private Members

        /// <summary>
        /// Column widths are 25 and 15. FieldDefinitionNamed finds the definitions added by
        /// InitializeFieldDefinitions, so that method must run first.
        /// </summary>
        private void InitializeColumnDefinitions()
        {
            if (NumericPresentationManager != null)
            {
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Time"), 25));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("DateTime"), 15));
            }
        }

        private void RefreshEditorModel()
        {
            RefreshEditorModel(null);
        }

        private void FilterImpl(double factor)
        {
            FilterImpl(false, factor);
        }

        /// <summary>
        /// Reloads with factors recomputed and factor -1, so every time step is kept.
        /// </summary>
        private void FilterImpl(bool computeFactors)
        {
            FilterImpl(true, -1);
        }

        /// <summary>
        /// Returns early without a project. Time steps are fetched and factors refreshed before
        /// IsOpen is checked, but they are loaded into the element manager only for an open
        /// project.
        /// </summary>
        private void FilterImpl(bool computeFactors, double factor)
        {
            if (Project == null)
            {
                return;
            }

            var timeSteps = GetApplicableNonFactoredTimeStepsSubsetImpl(computeFactors, factor);

            if (Project != null && Project.IsOpen)
            {
                FilterImpl(
                    CurrentScenarioID > 0 ? CurrentScenarioID : Project.ScenarioManager.ActiveScenarioID,
                    timeSteps,
                    factor);
            }
        }

        /// <summary>
        /// Returns the chosen scenario's full time steps in seconds, or an empty array when it has
        /// no results. When computeFactors is true or no factor table exists yet, the table is
        /// rebuilt from the normalized steps; with no results it stays empty.
        /// </summary>
        protected virtual double[] GetApplicableNonFactoredTimeStepsSubsetImpl(bool computeFactors, double factor)
        {
            double[] l_arrayReturnValue = new double[0];

            int scenarioID = Project.ScenarioManager.ActiveScenarioID;
            if (CurrentScenarioID > 0)
            {
                scenarioID = CurrentScenarioID;
            }

            IResultDataConnection l_connection = GetResultDataConnection(scenarioID);

            if (computeFactors || Factors == null)
            {
                m_doubleFactors = new double[0];
            }

            if (l_connection.HasResults(scenarioID))
            {
                // Opens the result connection for the scenario if it is not already active, so its
                // time steps can be read.
                if (!l_connection.IsActive(scenarioID))
                {
                    l_connection.Open(scenarioID);
                }

                // Connections that translate time steps are given the factor first, truncated to
                // an int: 2.9 becomes 2 and -1 stays -1.
                if(l_connection is ITranslatingTimeStepsResultDataConnection)
                {
                    (l_connection as ITranslatingTimeStepsResultDataConnection).PrepareResultDataConnectionForTimeStepsRequest(
                        (int)factor);
                }

                l_arrayReturnValue = GetTimeStepsInSeconds(scenarioID, l_connection);

                if (computeFactors || Factors == null)
                {
                    double[] normalized = FrameworkHelperLibrary.NormalizeTimestepArray(l_arrayReturnValue);
                    m_doubleFactors = FrameworkHelperLibrary.GetTimeIncrementFactors(normalized);
                }
            }

            return l_arrayReturnValue;
        }

        /// <summary>
        /// Overridable hook for reading the time steps; by default it asks the connection directly.
        /// </summary>
        protected virtual double[] GetTimeStepsInSeconds(int scenarioID, IResultDataConnection resultDataConnection)
        {
            return resultDataConnection.TimeStepsInSeconds(scenarioID);
        }

        /// <summary>
        /// A factor of zero or below loads every step with an empty id array. Otherwise, if the
        /// factor table is non-empty, the steps are normalized and thinned by
        /// MathLibrary.GetFilteredByFactor, which also yields the kept steps' ids, then shifted
        /// back using the first original time. With an empty table the full list loads unchanged.
        /// </summary>
        private void FilterImpl(int activeScenarioID, double[] timeStepsInSeconds, double factor)
        {
            if (factor <= 0)
            {
                TimeStepElementManager.Load(timeStepsInSeconds, new int[] { }, activeScenarioID);
                return;
            }

            var filteredByFactor = timeStepsInSeconds;
            var timeStepIds = new int[] { };

            if(Factors.Length > 0)
            {
                // The first time step is saved before normalizing so DenormalizeTimestepArray can
                // restore absolute times; it is 0 when there are no steps.
                var originalBaseTime = timeStepsInSeconds.Length > 0 ? timeStepsInSeconds[0] : 0;
                var normalized = FrameworkHelperLibrary.NormalizeTimestepArray(timeStepsInSeconds);

                MathLibrary.GetFilteredByFactor(normalized, factor, out filteredByFactor, out timeStepIds);

                filteredByFactor = FrameworkHelperLibrary.DenormalizeTimestepArray(filteredByFactor, originalBaseTime);
            }

            TimeStepElementManager.Load(filteredByFactor, timeStepIds, activeScenarioID);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Typed view of the base ElementManager. The cast throws if any other kind of manager is
        /// installed.
        /// </summary>
        private ScenarioAnimationTimeStepElementManager TimeStepElementManager
        {
            get
            {
                return (ScenarioAnimationTimeStepElementManager)ElementManager;
            }
        }

        protected double[] Factors
        {
            get { return m_doubleFactors; }
        }

        protected int CurrentScenarioID
        {
            get
            {
                return m_intCurrentScenarioID;
            }

            set
            {
                m_intCurrentScenarioID = value;
            }
        }

        protected IDomainProject Project
        {
            get
            {
                return m_project;
            }

            set
            {
                m_project = value;
            }
        }

        private IDomainApplicationModel ApplicationModel
        {
            get
            {
                return m_ApplicationModel;
            }
        }

        #endregion

    }
}
