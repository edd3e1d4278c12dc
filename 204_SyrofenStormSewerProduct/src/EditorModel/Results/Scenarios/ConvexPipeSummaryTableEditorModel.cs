/*
 * Backs a read-only results table of conduit elements with one label column and four result
 * columns read from GVFPressureEngine result records. UpdateEditorModel binds the model to a
 * project's conduit element manager and rebuilds field definitions ahead of column definitions,
 * because columns look their fields up by name. Filter narrows the rows to one subnetwork id and
 * to elements whose active-topology flag is true. When that id is -1 and the active scenario has
 * results, Filter also reorders the rows by walking the gravity subnetworks' edge lists. Project
 * and scenario handlers raise ItemsReset so the bound view reloads.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Syrofen.Calculations.Zendadex.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Network;
using Syrofen.Support.Support;
using Syrofen.Support.User;


namespace Syrofen.StormSewerProduct.EditorModel.Results.Scenarios
    {      
    public class ConvexPipeSummaryTableEditorModel : SelectableDomainElementTableEditorModelBase, ITableEditorModel
        {
        #region Fields

        /// <summary>
        /// Created on the first read of ColumnDefinitions and kept for the model's life;
        /// UpdateEditorModel clears and refills this same list rather than replacing it.
        /// </summary>
        private IList m_listColumnDefinitions;
        /// <summary>
        /// Subnetwork id the rows are filtered on. It is set only by Filter and stays zero until
        /// Filter is first called.
        /// </summary>
        private int m_intFilterID;
	    /// <summary>
	    /// Cache behind FieldIDToFieldMap; null means the map is rebuilt on the next read, and
	    /// UpdateEditorModel sets it to null to force that.
	    /// </summary>
	    private IDictionary m_fieldMap;     // of String to Field

        #endregion

        #region Constructors

        /// <summary>
        /// The UndoManager built here serves only until UpdateEditorModel swaps in the project's
        /// own. Column definitions are built right away, so the field definitions they name are
        /// looked up during construction. The empty filter array means no user filter is active
        /// yet.
        /// </summary>
        public ConvexPipeSummaryTableEditorModel(IModelingElementManager manager, NumericPresentationManager npm, DomainElementEventChannel channel, IDomainProject project) :
            base("ZendadexPipeSummaryTableEditorModel",
            21,
            manager, npm, channel, new UndoManager(10) , project)
            {
            InitializeColumnDefinitions();
            FilterContext = new TableEditorFilterContext[0];			
            }

        #endregion

        #region Methods


        /// <summary>
        /// Rows are labelled by element id, not by the Label field. The id at the index is
        /// formatted with the invariant culture, so id 1042 reads "1042" in any locale.
        /// </summary>
        public string GetRowLabelAt(int aindex)
            {
            return ElementIdAt(aindex).ToString(CultureInfo.InvariantCulture);
            }

        /// <summary>
        /// Rebuilds everything for the newly opened project. UpdateEditorModel ends with its own
        /// reset, and a second ItemsReset follows here.
        /// </summary>
        public void HandleProjectOpened(ProjectEventArgs apea)
            {
            UpdateEditorModel(apea.Project);
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
            }

        public void HandleProjectChanged(ProjectEventArgs apea)
            {
            // Skips null or closed projects and the project that is already active, so repeated
            // change notices for the same project don't rebuild the model.
            if (apea.Project != null && apea.Project.IsOpen && ActiveProject() != apea.Project)
                {
                UpdateEditorModel(apea.Project);
                }
            }

        /// <summary>
        /// Drops the manager and empties the rows and field definitions so nothing points into the
        /// closing project; the reset then makes the view show an empty table. Column definitions
        /// stay until the next UpdateEditorModel clears them.
        /// </summary>
        public void HandleProjectClosing(ProjectEventArgs apea)
            {
            m_manager = null;
            ElementIds = new HmIDCollection();
            FieldDefinitions.Clear();
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
            }

        public void HandleScenarioChanged(ScenarioChangedEventArgs e)
            {
            // Only a new current scenario or newly created results change the values shown, so
            // only those two change types reset the view; any other type leaves the table as it
            // is.
            switch (e.ScenarioChangeType)
                {
                case ScenarioChangeType.SetCurrent:
                case ScenarioChangeType.ResultsCreated:
                    OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
                    break;

                default:
                    //do nothing
                    break;
                }
            }

        /// <summary>
        /// Order matters here: the filter and sort contexts are emptied and the selection is
        /// dropped before the ids are reloaded and the sort filter is applied. That way the
        /// reordering that follows starts from freshly loaded ids, not from a selection left by an
        /// earlier call. Filter(-1) filters and then reorders by gravity subnetwork; Filter(3) only
        /// filters.
        /// </summary>
        public void Filter(int id)
            {
            m_intFilterID = id;

            FilterContext = new TableEditorFilterContext[0];
            SortContext = new TableEditorSortContext[0];

            SelectedIds = null;

            InitializeElementIds();
            ApplySortFilter();

            SortIDsUpstreamToDownstream();
            }   

        #endregion

        #region ITableEditorModel Members

        /// <summary>
        /// Rows can't be added, edited or removed, because the table only shows results.
        /// </summary>
        override public bool AllowNew
            {
            get
                {
                return false;
                }
            }

        override public bool AllowEdit
            {
            get
                {
                return false;
                }
            }

        override public bool AllowRemove
            {
            get
                {
                return false;    
                }
            }

        /// <summary>
        /// Among the Supports* flags, only sorting and column width resizing are turned on.
        /// </summary>
        public bool SupportsRowReordering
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

        public bool SupportsSorting
            {
            get
                {
                return true;
                }
            }

        /// <summary>
        /// Creates the list lazily so that InitializeColumnDefinitions can add to it from the
        /// constructor.
        /// </summary>
        public IList ColumnDefinitions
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

        public bool SupportsColumnWidthResizing
            {
            get
                {
                return true;
                }
            }

        public bool SupportsColumnLabelEditing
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
        #endregion

        #region protected methods

        /// <summary>
        /// Defines five fields in column order: the Label field, made read-only, then four result
        /// fields from GVFPressureEngine records. Each result field is formatted with the formatter
        /// named by its field type. Each gets double.NaN in the place where the label field gets
        /// its default value.
        /// </summary>
        protected override void InitializeFieldDefinitions()
            {
            //Get the Label Field
            IField labelField = null;
            IResultField rField = null;

            labelField = Manager.ModelingElementField("Label");
            // The definition just added is the last one in the list, and that is how the next
            // statement reaches it to set ReadOnly. That statement must therefore follow this Add
            // directly.
            FieldDefinitions.Add(new DomainFieldDefinition(this, labelField,
                labelField.Name, (labelField as IEditField).DefaultValue));

            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            //Time to Max Flow, Max Flow
            rField = ResultField("FlowStatisticsResults_TimeToMaxFlow",
                    "FlowStatisticsResults", "GVFPressureEngine");
            FieldDefinitions.Add(
                FieldDefinitionFactory.NewResultsFieldDefinition(rField, 
                NumericPresentationManager[(rField as IDomainField).FieldType.NumericFormatterName],
                double.NaN, 
                this,
                Manager.DomainDataSet.ScenarioManager));    

            rField = ResultField("FlowStatisticsResults_MaxFlow",
                    "FlowStatisticsResults", "GVFPressureEngine");
            FieldDefinitions.Add(
                FieldDefinitionFactory.NewResultsFieldDefinition(rField,
                NumericPresentationManager[(rField as IDomainField).FieldType.NumericFormatterName],
                double.NaN, 
                this,
                Manager.DomainDataSet.ScenarioManager));    

            //Max Velocity
            rField = ResultField("VelocityStatistics_MaxVelocity",
                    "VelocityStatistics", "GVFPressureEngine");
            FieldDefinitions.Add(
                FieldDefinitionFactory.NewResultsFieldDefinition(rField,
                NumericPresentationManager[(rField as IDomainField).FieldType.NumericFormatterName],
                double.NaN, 
                this,
                Manager.DomainDataSet.ScenarioManager));   

            //Max Depth Rise Ratio
            rField = ResultField("DepthRatioResults_MaxDepthRiseRatio",
                    "DepthRatioResults", "GVFPressureEngine");
            FieldDefinitions.Add(
                FieldDefinitionFactory.NewResultsFieldDefinition(rField,
                NumericPresentationManager[(rField as IDomainField).FieldType.NumericFormatterName],
                double.NaN, 
                this,
                Manager.DomainDataSet.ScenarioManager));   
            }

        /// <summary>
        /// Builds on the base filter set. It first records whether the base already had filters. It
        /// then adds an equality filter that matches the subnetwork id result field against
        /// FilterID, and a second filter that requires the active-topology flag to be true.
        /// </summary>
        protected override FilterContextCollection NewFilterContextCollection()
            {
            FilterContextCollection fcc = base.NewFilterContextCollection();
            bool bFiltered = (fcc.Count > 0);

            object filterValue = FilterID;
            FilterContext filter = new FilterContext(ResultField("ElementResults_SubnetworkID", "ElementResults", "GVFPressureEngine"),
                ComparisonOperator.EqualTo, filterValue);

            fcc.Add(filter);

            //add a filter for active
            fcc.Add(((IDomainElementManager)Manager).DomainElementField("HMIActiveTopologyIsActive", 
                                         "HMIActiveTopology"), 
            ComparisonOperator.EqualTo, true);

            // The candidates are limited to the current ElementIds only when the base already had
            // filters or a sort is active. Otherwise IdsToFilter is left unset.
            if (bFiltered || (SortContext != null && SortContext.Length != 0))
                {
                fcc.IdsToFilter = ElementIds;
                }

            return fcc;
            }

        protected override void InitializeElementIds()
            {
            base.InitializeElementIds();
            }


        #endregion

        #region Public Properties

        /// <summary>
        /// Built once and cached in m_fieldMap. Starting from the base map, it adds the Label field
        /// and the four result fields under their names, skipping any name already present so that
        /// no key is added twice.
        /// </summary>
        public override System.Collections.IDictionary FieldIDToFieldMap
            {
            get
                {
                if (m_fieldMap == null)
                    {
                    m_fieldMap = base.FieldIDToFieldMap;

                    IField labelField = null;
                    IResultField rField = null;

                    labelField = Manager.ModelingElementField("Label");
                    if (!m_fieldMap.Contains(labelField.Name))
                        {
                        m_fieldMap.Add(labelField.Name, labelField);
                        }
                    rField = ResultField("FlowStatisticsResults_TimeToMaxFlow",
                        "FlowStatisticsResults", "GVFPressureEngine");
                    if (!m_fieldMap.Contains(rField.Name))
                        {
                        m_fieldMap.Add(rField.Name, rField);
                        }
                    rField = ResultField("FlowStatisticsResults_MaxFlow",
                        "FlowStatisticsResults", "GVFPressureEngine");
                    if (!m_fieldMap.Contains(rField.Name))
                        {
                        m_fieldMap.Add(rField.Name, rField);
                        }
                    rField = ResultField("VelocityStatistics_MaxVelocity",
                        "VelocityStatistics", "GVFPressureEngine");
                    if (!m_fieldMap.Contains(rField.Name))
                        {
                        m_fieldMap.Add(rField.Name, rField);
                        }
                    rField = ResultField("DepthRatioResults_MaxDepthRiseRatio",
                        "DepthRatioResults", "GVFPressureEngine");
                    if (!m_fieldMap.Contains(rField.Name))
                        {
                        m_fieldMap.Add(rField.Name, rField);
                        }
                    }
                return m_fieldMap;
                }
            }
        #endregion

        #region Utility 

        /// <summary>
        /// Rewrites the rows only when the filter id is -1 and the active scenario has results. It
        /// puts the current ids (the selection, if there is one) into a hash set. It then walks
        /// each gravity subnetwork's edge list from the last entry to the first, keeping only edges
        /// found in that set. Example: ids {5, 9, 12} and one gravity subnetwork with edges [12, 7,
        /// 5] give [5, 12]; 9 is dropped because no gravity subnetwork lists it.
        /// </summary>
        private void SortIDsUpstreamToDownstream()
            {
            if (FilterID == -1)
                {
                ZendadexNumericEngine ane = (ZendadexNumericEngine)Manager.DomainDataSet.NumericalEngine("GVFPressureEngine");
                if (ane.ResultDataConnection.HasResults(Manager.DomainDataSet.ScenarioManager.ActiveScenarioID))
                    {
                    HmiZendadexSubNetworks subNetworks = ane.SubNetworks;
                    if (subNetworks != null)
                        {
                        HmIDCollection newIDCollection;
                        HmIDCollection idCollection = ElementIds;
                        
                        if (SelectedIds != null)
                            {
                            idCollection = SelectedIds;
                            }

                        // Both collections start with the current id count as their capacity.
                        newIDCollection = new HmIDCollection(idCollection.Count);
                        IHmIDToObjectDictionary idDictionary = new HmIDToObjectHashtable(idCollection.Count);

                        for (int i= 0; i < idCollection.Count; i++)
                            {
                            idDictionary.Add(idCollection[i], true);
                            }

                        for (int i = 0; i < subNetworks.NumberOfSubNetworks; i++)
                            {
                            HmiZendadexSubNetwork subNetwork = subNetworks.GetSubNetwork(i);

                            if (subNetwork.SubNetworkType == HmiZendadexSubNetworkTypes.GravitySubNetwork)
                                {
                                for (int j = subNetwork.SubNetworkEdges.Count -1; j > -1 ; --j)
                                    {
                                    int edgeId = subNetwork.SubNetworkEdges[j];
                                    if (idDictionary.Contains(edgeId))
                                        {
                                        newIDCollection.Add(edgeId);
                                        }
                                    }
                                }
                            }

                        // The reordered list replaces both the selection and the row ids, and the
                        // reset makes the view redraw the rows in the new order.
                        SelectedIds = newIDCollection;
                        ElementIds = newIDCollection;

                        OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
                        }
                    }
                }
            }
		
        /// <summary>
        /// Each name passed to FieldDefinitionNamed matches a field name used in
        /// InitializeFieldDefinitions, and every column starts 15 wide.
        /// </summary>
        private void InitializeColumnDefinitions()
            {
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 15));

            ColumnDefinitions.Add(new ColumnDefinition(
                FieldDefinitionNamed("FlowStatisticsResults_TimeToMaxFlow"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(
                FieldDefinitionNamed("FlowStatisticsResults_MaxFlow"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(
                FieldDefinitionNamed("VelocityStatistics_MaxVelocity"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(
                FieldDefinitionNamed("DepthRatioResults_MaxDepthRiseRatio"), 15));
            }

        /// <summary>
        /// Rebinds the model to the project's conduit element manager, undo manager and
        /// presentation manager, then reloads the ids and position. Field definitions, column
        /// definitions and the field map are cleared next. Fields are rebuilt before columns,
        /// because columns find their field definitions by name.
        /// </summary>
        private void UpdateEditorModel(IProject project)
            {
            Project = project as IDomainProject;
            m_manager = (project as IDomainProject).DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
            m_undomanager = project.UndoManager;

            SetNumericPresentationManager(project.NumericPresentationManager);

            InitializeElementIds();
            InitializePosition();

            FieldDefinitions.Clear();
            ColumnDefinitions.Clear();
            m_fieldMap = null;
            ResetFieldMap();
            InitializeFieldDefinitions();
            InitializeColumnDefinitions();

            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
            }

        /// <summary>
        /// The argument order differs from the manager's: callers pass the record type before the
        /// engine, and this forwards the engine before the record type. Every caller names
        /// GVFPressureEngine.
        /// </summary>
        private IResultField ResultField(string fieldName, string resultRecordTypeName, string engineTypeName)
            {
            return (IResultField)((IDomainElementManager)Manager).ResultField(fieldName, engineTypeName, resultRecordTypeName);
            }

        #endregion

        #region Private properties

        /// <summary>
        /// Read by the filter and by the reordering; it is written only through Filter.
        /// </summary>
        private int FilterID
            {
            get
                {
                return m_intFilterID;
                }
	        }
        #endregion
        }
    }
