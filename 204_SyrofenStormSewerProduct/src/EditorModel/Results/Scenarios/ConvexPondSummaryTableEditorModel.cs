/*
 * Backs a read-only results table of pond elements, with a label column and two columns for the
 * StandardStatistics time-to-maximum and maximum values from GVFPressureEngine. UpdateEditorModel
 * binds the model to a project's pond element manager and rebuilds field definitions ahead of
 * column definitions, because columns look their fields up by name. Filter narrows the rows to one
 * subnetwork id and to elements whose active-topology flag is true. When that id is -1 and results
 * exist, Filter also reorders the rows by walking the gravity subnetworks' node lists. Project and
 * scenario handlers raise ItemsReset so the view reloads.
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
    public class ConvexPondSummaryTableEditorModel : SelectableDomainElementTableEditorModelBase, ITableEditorModel
        {
        #region Fields

        /// <summary>
        /// Created on the first read of ColumnDefinitions and reused afterwards; UpdateEditorModel
        /// clears and refills it in place.
        /// </summary>
        private IList m_listColumnDefinitions;
        /// <summary>
        /// Subnetwork id the rows are filtered on. It is written only by Filter and is zero before
        /// the first call.
        /// </summary>
        private int m_intFilterID;
	    /// <summary>
	    /// Cache behind FieldIDToFieldMap; UpdateEditorModel sets it to null so the map is rebuilt
	    /// on the next read.
	    /// </summary>
	    private IDictionary m_fieldMap;     // of String to Field

        #endregion

        #region Constructors

        /// <summary>
        /// The UndoManager built here is replaced by the project's own in UpdateEditorModel.
        /// Columns are defined during construction, so FieldDefinitionNamed runs here. The empty
        /// filter array means no user filter is active yet.
        /// </summary>
        public ConvexPondSummaryTableEditorModel(IModelingElementManager manager, NumericPresentationManager npm, DomainElementEventChannel channel, IDomainProject project) :
            base("ConvexPondSummaryTableEditorModel",
            7,
            manager, npm, channel, new UndoManager(10) , project)
            {
            InitializeColumnDefinitions();
            FilterContext = new TableEditorFilterContext[0];			
            }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the element id as text rather than the Label field. The invariant culture keeps
        /// id 1042 as "1042" in any locale.
        /// </summary>
        public string GetRowLabelAt(int aindex)
            {
            return ElementIdAt(aindex).ToString(CultureInfo.InvariantCulture);
            }

        /// <summary>
        /// Binds the model to the opened project. UpdateEditorModel already raises a reset, and
        /// this raises one more.
        /// </summary>
        public void HandleProjectOpened(ProjectEventArgs apea)
            {
            UpdateEditorModel(apea.Project);
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
            }

        public void HandleProjectChanged(ProjectEventArgs apea)
            {
            // Acts only on an open, non-null project that differs from the active one, so repeated
            // notices for the same project don't trigger a rebuild.
            if (apea.Project != null && apea.Project.IsOpen && ActiveProject() != apea.Project)
                {
                UpdateEditorModel(apea.Project);
                }
            }

        /// <summary>
        /// Releases the manager and empties the rows and field definitions, then resets the view to
        /// an empty table. Column definitions are kept until the next UpdateEditorModel clears
        /// them.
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
            // A new current scenario and newly created results are the only change types that
            // reset the table. All other types are ignored.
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
        /// Contexts are emptied and the selection is cleared before the ids are reloaded and the
        /// sort filter runs. This keeps a selection from an earlier call from feeding the node
        /// reordering. For example, Filter(-1) filters and then reorders, while Filter(5) only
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
        /// All three Allow* overrides return false, so the table can only be viewed.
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
        /// Created lazily, so the constructor's InitializeColumnDefinitions has a list to add to.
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
        /// Defines three fields in column order: the read-only Label field, then the
        /// StandardStatistics time-to-maximum and maximum result fields. Each result field uses the
        /// formatter named by its field type, with double.NaN in the place where the label gets its
        /// default value.
        /// </summary>
        protected override void InitializeFieldDefinitions()
            {
            //Get the Label Field
            IField labelField = null;
            IResultField rField = null;

            labelField = Manager.ModelingElementField("Label");
            // ReadOnly is set on the last item in the list, which is correct only while the next
            // statement directly follows this Add.
            FieldDefinitions.Add(new DomainFieldDefinition(this, labelField,
                labelField.Name, (labelField as IEditField).DefaultValue));

            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            //Time to Max WS Elev, Max WS Elev
            rField = ResultField("StandardStatistics_TimeToMaximumRENDATIA",
                    "StandardStatistics", "GVFPressureEngine");
            FieldDefinitions.Add(
                FieldDefinitionFactory.NewResultsFieldDefinition(rField, 
                NumericPresentationManager[(rField as IDomainField).FieldType.NumericFormatterName],
                double.NaN, 
                this,
                Manager.DomainDataSet.ScenarioManager));    
            
            rField = ResultField("StandardStatistics_MaximumRENDATIA",
                    "StandardStatistics", "GVFPressureEngine");
            FieldDefinitions.Add(
                FieldDefinitionFactory.NewResultsFieldDefinition(rField,
                NumericPresentationManager[(rField as IDomainField).FieldType.NumericFormatterName],
                double.NaN, 
                this,
                Manager.DomainDataSet.ScenarioManager));    
            }

        /// <summary>
        /// Starts from the base filters and notes whether there were any. It then adds a match of
        /// the subnetwork id result field against FilterID and a requirement that the
        /// active-topology flag be true.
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

            // The current ElementIds become the candidate set only when the base had filters or a
            // sort is active. Otherwise IdsToFilter is not set.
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
        /// Built once and cached. The names added here include the StandardStatistics fields the
        /// columns use.
        /// </summary>
        public override System.Collections.IDictionary FieldIDToFieldMap
            {
            get
                {
                // Besides the Label field and the two column fields, four more node result fields
                // are registered by name: two from NodeStatisticsResults, one from
                // GravityNodeStatisticResults and one from PressureNodeStatisticResults. Each is
                // added only when its name is absent, so no key is added twice.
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

                    rField = ResultField("StandardStatistics_TimeToMaximumRENDATIA",
                        "StandardStatistics", "GVFPressureEngine");
                    if (!m_fieldMap.Contains(rField.Name))
                        {
                        m_fieldMap.Add(rField.Name, rField);
                        }
                    rField = ResultField("StandardStatistics_MaximumRENDATIA",
                        "StandardStatistics", "GVFPressureEngine");
                    if (!m_fieldMap.Contains(rField.Name))
                        {
                        m_fieldMap.Add(rField.Name, rField);
                        }
                    rField = ResultField("NodeStatisticsResults_TimeToMaxRendatia",
                        "NodeStatisticsResults", "GVFPressureEngine");
                    if (!m_fieldMap.Contains(rField.Name))
                        {
                        m_fieldMap.Add(rField.Name, rField);
                        }
                    rField = ResultField("NodeStatisticsResults_MaximumRendatia",
                        "NodeStatisticsResults", "GVFPressureEngine");
                    if (!m_fieldMap.Contains(rField.Name))
                        {
                        m_fieldMap.Add(rField.Name, rField);
                        }
                    rField = ResultField("GravityNodeStatisticResults_MaximumDepthOut",
                        "GravityNodeStatisticResults", "GVFPressureEngine");
                    if (!m_fieldMap.Contains(rField.Name))
                        {
                        m_fieldMap.Add(rField.Name, rField);
                        }
                    rField = ResultField("PressureNodeStatisticResults_MaximumPressure",
                        "PressureNodeStatisticResults", "GVFPressureEngine");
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
        /// Runs only when the filter id is -1 and the active scenario has results. It collects the
        /// current ids (the selection, if any) into a hash set. It then walks each gravity
        /// subnetwork's node list from the last entry to the first, keeping only the nodes found in
        /// that set.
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

                        newIDCollection = new HmIDCollection(idCollection.Count);
                        IHmIDToObjectDictionary idDictionary = new HmIDToObjectHashtable(idCollection.Count);

                        for (int i= 0; i < idCollection.Count; i++)
                            {
                            // Ids of zero or below never enter the set, so they can't survive the
                            // reordering. Example: ids {-1, 4, 8} with gravity nodes [8, 2, 4]
                            // give [4, 8].
                            if(idCollection[i] > 0)
                                {
                                idDictionary.Add(idCollection[i], true);
                                }
                            }

                        for (int i = 0; i < subNetworks.NumberOfSubNetworks; i++)
                            {
                            HmiZendadexSubNetwork subNetwork = subNetworks.GetSubNetwork(i);

                            if (subNetwork.SubNetworkType == HmiZendadexSubNetworkTypes.GravitySubNetwork)
                                {
                                for (int j = subNetwork.SubNetworkNodes.Count -1; j > -1 ; --j)
                                    {
                                    int nodeId = subNetwork.SubNetworkNodes[j];
                                    if (idDictionary.Contains(nodeId))
                                        {
                                        newIDCollection.Add(nodeId);
                                        }

                                    }
                                }
                            }

                        // The new order replaces both the selection and the row ids, and the reset
                        // redraws the view.
                        SelectedIds = newIDCollection;
                        ElementIds = newIDCollection;

                        OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
                        }
                    }
                }
            }
		
        /// <summary>
        /// The names passed to FieldDefinitionNamed must equal the field names set up in
        /// InitializeFieldDefinitions. Each column starts 15 wide.
        /// </summary>
        private void InitializeColumnDefinitions()
            {
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 15));

            ColumnDefinitions.Add(new ColumnDefinition(
                FieldDefinitionNamed("StandardStatistics_TimeToMaximumRENDATIA"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(
                FieldDefinitionNamed("StandardStatistics_MaximumRENDATIA"), 15));
            }

        /// <summary>
        /// Rebinds the model to the project's pond element manager and clears the field map cache
        /// first, then picks up the undo and presentation managers and reloads the ids and
        /// position. Field definitions are rebuilt before columns, because columns look them up by
        /// name.
        /// </summary>
        private void UpdateEditorModel(IProject project)
            {
            Project = project as IDomainProject;
            m_manager = (project as IDomainProject).DomainDataSet.DomainElementManager((int)DomainElementType.PondElementManager);
            m_fieldMap = null;
            ResetFieldMap();
            m_undomanager = project.UndoManager;

            SetNumericPresentationManager(project.NumericPresentationManager);

            InitializeElementIds();
            InitializePosition();

            FieldDefinitions.Clear();
            ColumnDefinitions.Clear();
            InitializeFieldDefinitions();
            InitializeColumnDefinitions();

            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
            }

        /// <summary>
        /// Callers pass the record type before the engine; this forwards the engine first to match
        /// the manager's parameter order.
        /// </summary>
        private IResultField ResultField(string fieldName, string resultRecordTypeName, string engineTypeName)
            {
            return (IResultField)((IDomainElementManager)Manager).ResultField(fieldName, engineTypeName, resultRecordTypeName);
            }

        #endregion

        #region Private properties

        /// <summary>
        /// Read by the filter and by the reordering; set only through Filter.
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
