/*
 * Builds and caches the table editor models and graph models behind an energy-cost analysis view,
 * and turns the table chosen in a tree into a printable report. Storage, peak-demand, time-detail
 * and turbine-detail tables are created lazily by property getters. Per-element pump,
 * variable-speed pump battery, pump-station and turbine tables are rebuilt on each call to their
 * New... methods, which dispose the previous instance first. Each model is bound to ScenarioId:
 * setting it pushes the id into the filtered tables and drops the two time-step tables so they are
 * rebuilt with that scenario's time steps. ShowTabularReport needs ScenarioId set first, and for
 * per-element node types it needs the matching New... method called first.
 */
#region Using Directives

using System;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Water.Forms.Support;
using Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts;
using Syrofen.Water.Forms.Support.Support;
using Syrofen.Domain.ModelingObjects;

#endregion

namespace Syrofen.Water.Forms.Application.Analysis.EnergyCosts
{
    /// <summary>
    /// Owns the editor models it creates and releases them in Dispose. Element managers, the
    /// scenario manager and presentation settings are never cached here; they are re-read from the
    /// current project on every access.
    /// </summary>
    public class EnergyCostsGraphableTabularUserControlModel : SyrofenUserControlModel
    {
        #region Fields (10)

        /// <summary>
        /// Lazily built by the EnergyCostsStorageTableEditorModel getter, and cleared by
        /// ResetEditorModels.
        /// </summary>
        private EnergyCostsStorageTableEditorModel m_energyCostsStorageTableEditorModel;
        private EnergyCostsPeakDemandsTableEditorModel m_energyCostsPeakDemandsTableEditorModel;
        private EnergyCostsTimeDetailsTableEditorModel m_energyCostsTimeDetailsTableEditorModel;
        private EnergyCostsTurbineDetailsTableEditorModel m_energyCostsTurbineDetailsTableEditorModel;
        /// <summary>
        /// Replaced, with the previous instance disposed, on each
        /// NewEnergyCostsPumpTimeDetailsTableEditorModel call. ShowTabularReport reads it for Pump
        /// nodes.
        /// </summary>
        private EnergyCostsPumpTimeDetailTableEditorModel m_energyCostsPumpTimeDetailsTableEditorModel;
        /// <summary>
        /// Set only by NewEnergyCostsVspbTimeDetailTableEditorModel. ShowTabularReport reads this
        /// field directly for Vspb nodes.
        /// </summary>
        private EnergyCostsVspbTimeDetailTableEditorModel m_energyCostsVspbTimeDetailsTableEditorModel;
        private EnergyCostsPumpStationTimeDetailTableEditorModel m_energyCostsPumpStationTimeDetailsTableEditorModel;
        private EnergyCostsTurbineTimeDetailTableEditorModel m_energyCostsTurbineTimeDetailsTableEditorModel;

        /// <summary>
        /// Starts at 0, which ShowTabularReport rejects until a scenario is assigned.
        /// </summary>
        private int m_scenarioId;
        /// <summary>
        /// Stored by ShowTabularReport and written onto the chart header by Graph_GraphRefreshed
        /// whenever the report graph refreshes.
        /// </summary>
        private string m_stringGraphTitle;

        #endregion Fields

        #region Constructors (1)

        #region Constructors

        public EnergyCostsGraphableTabularUserControlModel(string aname, IApplicationModel amodel) : base(aname, amodel)
        {
            
        }
        #endregion

        #endregion Constructors

        #region Public Methods (6)

        /// <summary>
        /// Chooses a graph model for one column of a time-variant table. When the table is bound to
        /// a single element (DomainElementId &gt; 0), the model plots that element's data, with two
        /// fields given their own models. Otherwise it plots group time details through a freshly
        /// built element list manager.
        /// </summary>
        public GraphModelBase NewEnergyCostsGraphModel(string fieldLabel, EnergyCostsTimeVariantTableEditorModelBase atableEditorModel)
        {
            // Time axis shared by every graph model returned below.
            IField timeField = atableEditorModel.FieldNamed("TimeField");

            IField dataField = null;
            if (atableEditorModel.FieldLabelToFieldMap.ContainsKey(fieldLabel))
            {
                dataField = (IField)atableEditorModel.FieldLabelToFieldMap[fieldLabel];
            }
            else // the graph model key is the internal name rather than the label.
            {
                // When the label is not a key, the second entry of GraphableFieldNames is used as
                // the key instead, so that list needs at least two entries. For example, a key
                // "Flow" missing from the map makes entry [1] the plotted field, and entry [1]
                // must itself be a key of FieldLabelToFieldMap.
                fieldLabel = (string)atableEditorModel.GraphableFieldNames()[1];
                dataField = (IField)atableEditorModel.FieldLabelToFieldMap[fieldLabel];
            }

            int domainElementId = atableEditorModel.DomainElementId;
           
            // Zero or a negative id means the table covers a group, so control falls through to
            // the group graphs after this block.
            if (domainElementId > 0)
            {
               // The element's type id, read from the domain data set, selects the graph model
               // class.
               int domainElementType = ScenarioManager.DomainDataSet.DomainElementTypeID(domainElementId);

               // Element type 700 plotting the discharge result is drawn from a new pump-station
               // time-detail list manager rather than from the field itself; its graph model takes
               // only the field's name.
               if((domainElementType == 700) && (dataField.Name == "IdahoPumpResults_ResultDischarge"))
               {
                   return new EnergyCostsPumpStationDischargeFieldGraphModel(ScenarioManager.DomainDataSet, NumericPresentationManager, timeField, dataField.Name, (EnergyCostsPumpStationTimeDetailsElementListManager) NewEnergyCostsPumpStationTimeDetailsElementListManager(), ScenarioId, domainElementId);

               }
               else if (domainElementType == (int)DomainElementType.VariableSpeedPumpBatteryElementManager && (dataField.Name == "IdahoBatteryResults_NumberOfRunningLagPumps"))
               {
                   // A variable-speed pump battery plotting its running lag pump count gets a
                   // dedicated graph model.
                   return new EnergyCostsNumberOfLagPumpsGraphModel(NumericPresentationManager, timeField, dataField, domainElementId, ScenarioId);
               }
               else
               {
                   // Any other field of a single element.
                   return new EnergyCostsGraphModel(NumericPresentationManager, timeField, dataField, domainElementId, ScenarioId);
               }
            }

            // Group tables: the turbine group draws from a turbines-details list manager. Every
            // other group table uses the general time-details list manager.
            if (atableEditorModel is EnergyCostsTurbineDetailsTableEditorModel)
            {
                return new EnergyCostsTimeDetailsGraphModel(NumericPresentationManager, timeField, dataField.Name, (EnergyCostsTurbinesDetailsElementListManager)NewEnergyCostsTurbinesDetailsElementListManager(), ScenarioId);
            }
           return new EnergyCostsTimeDetailsGraphModel(NumericPresentationManager, timeField, dataField.Name, (EnergyCostsTimeDetailsElementListManager)NewEnergyCostsTimeDetailsElementListManager(), ScenarioId);
        }

        /// <summary>
        /// The element list manager captures the current ScenarioId and its time steps when it is
        /// built, so call this only after ScenarioId is set. Disposing the old model first keeps a
        /// single pump table alive at a time.
        /// </summary>
        public EnergyCostsPumpTimeDetailTableEditorModel NewEnergyCostsPumpTimeDetailsTableEditorModel(int pumpElementId)
        {
            if (m_energyCostsPumpTimeDetailsTableEditorModel != null)
            {
                m_energyCostsPumpTimeDetailsTableEditorModel.Dispose();
            }
            m_energyCostsPumpTimeDetailsTableEditorModel = new EnergyCostsPumpTimeDetailTableEditorModel(NewEnergyCostsPumpTimeDetailsElementListManager(), "energyCostsPumpTimeDetails", NumericPresentationManager, (ScenarioManagerBase)ScenarioManager, StandardPumpElementManager, pumpElementId);
            return m_energyCostsPumpTimeDetailsTableEditorModel;
        }

        /// <summary>
        /// Follows the same pattern as the pump table, for one variable-speed pump battery element.
        /// </summary>
        public EnergyCostsVspbTimeDetailTableEditorModel NewEnergyCostsVspbTimeDetailTableEditorModel(int vspbElementId)
        {
            if (m_energyCostsVspbTimeDetailsTableEditorModel != null)
            {
                m_energyCostsVspbTimeDetailsTableEditorModel.Dispose();
            }
            m_energyCostsVspbTimeDetailsTableEditorModel = new EnergyCostsVspbTimeDetailTableEditorModel(NewEnergyCostsVspbTimeDetailsElementListManager(), "energyCostsVspbTimeDetails", NumericPresentationManager, (ScenarioManagerBase)ScenarioManager, VspbElementManager, vspbElementId);
            return m_energyCostsVspbTimeDetailsTableEditorModel;
        }

        /// <summary>
        /// Follows the same pattern, for one pump-station element, using the pump-station element
        /// manager.
        /// </summary>
        public EnergyCostsPumpStationTimeDetailTableEditorModel NewEnergyCostsPumpStationTimeDetailsTableEditorModel(int pumpStationElementId)
        {
            if (m_energyCostsPumpStationTimeDetailsTableEditorModel != null)
            {
                m_energyCostsPumpStationTimeDetailsTableEditorModel.Dispose();
            }
            m_energyCostsPumpStationTimeDetailsTableEditorModel = new EnergyCostsPumpStationTimeDetailTableEditorModel(NewEnergyCostsPumpStationTimeDetailsElementListManager(), "energyCostsPumpStationTimeDetails", NumericPresentationManager, (ScenarioManagerBase)ScenarioManager, IdahoPumpStationElementManager, pumpStationElementId);
            return m_energyCostsPumpStationTimeDetailsTableEditorModel;
        }

        /// <summary>
        /// pumpElementId is passed on as the id of the turbine element shown by the new table.
        /// </summary>
        public EnergyCostsTurbineTimeDetailTableEditorModel NewEnergyCostsTurbineTimeDetailsTableEditorModel(int pumpElementId)
        {
            if (m_energyCostsTurbineTimeDetailsTableEditorModel != null)
            {
                m_energyCostsTurbineTimeDetailsTableEditorModel.Dispose();
            }
            m_energyCostsTurbineTimeDetailsTableEditorModel = new EnergyCostsTurbineTimeDetailTableEditorModel(NewEnergyCostsTurbineTimeDetailsElementListManager(), "energyCostsTurbineTimeDetails", NumericPresentationManager, (ScenarioManagerBase)ScenarioManager, TurbineElementManager, pumpElementId);
            return m_energyCostsTurbineTimeDetailsTableEditorModel;
        }

        /// <summary>
        /// Disposes and nulls the storage, peak-demand, time-detail, turbine-detail, pump,
        /// pump-station and turbine tables. The four lazy getters recreate their tables on the next
        /// read. The per-element tables stay null until their New... method runs again.
        /// </summary>
        public void ResetEditorModels()
        {
            if (m_energyCostsStorageTableEditorModel != null)
            {
                m_energyCostsStorageTableEditorModel.Dispose();
            }
            m_energyCostsStorageTableEditorModel = null;

            if (m_energyCostsPeakDemandsTableEditorModel != null)
            {
                m_energyCostsPeakDemandsTableEditorModel.Dispose();
            }
            m_energyCostsPeakDemandsTableEditorModel = null;

            if (m_energyCostsTimeDetailsTableEditorModel != null)
            {
                m_energyCostsTimeDetailsTableEditorModel.Dispose();
            }
            m_energyCostsTimeDetailsTableEditorModel = null;

            if (m_energyCostsTurbineDetailsTableEditorModel != null)
            {
                m_energyCostsTurbineDetailsTableEditorModel.Dispose();
            }
            m_energyCostsTurbineDetailsTableEditorModel = null;

            if (m_energyCostsPumpTimeDetailsTableEditorModel != null)
            {
                m_energyCostsPumpTimeDetailsTableEditorModel.Dispose();
            }
            m_energyCostsPumpTimeDetailsTableEditorModel = null;

            if (m_energyCostsPumpStationTimeDetailsTableEditorModel != null)
            {
                m_energyCostsPumpStationTimeDetailsTableEditorModel.Dispose();
            }
            m_energyCostsPumpStationTimeDetailsTableEditorModel = null;

            if (m_energyCostsTurbineTimeDetailsTableEditorModel != null)
            {
                m_energyCostsTurbineTimeDetailsTableEditorModel.Dispose();
            }
            m_energyCostsTurbineTimeDetailsTableEditorModel = null;
        }
        #endregion Public Methods

        #region Properties (5)

        /// <summary>
        /// Setting the property reruns the model update even when the value is unchanged. Because
        /// the update reads the peak-demand getter, the setter can construct that table as a side
        /// effect.
        /// </summary>
        public int ScenarioId
        {
            get { return m_scenarioId; }
            set 
            { 
                m_scenarioId = value;
                UpdateEditorModelsWithNewScenarioId();
            }
        }

        /// <summary>
        /// On first read, selects only the tank element ids whose include-in-energy-calculation
        /// field equals true. The id set is fixed at that moment and is not refreshed until
        /// ResetEditorModels clears the table.
        /// </summary>
        public EnergyCostsStorageTableEditorModel EnergyCostsStorageTableEditorModel
        {
            get
            {
                if (m_energyCostsStorageTableEditorModel == null)
                {
                    var tableSelectableManager = (ISelectableManager)IdahoTankElementManager;
                    // The field is looked up by name within the "EnergyCost" category.
                    IField includedInEnergyCalculationField = ((IDomainElementManager)IdahoTankElementManager).DomainElementField("EnergyCost_InlcudeInEnergyCalculation", "EnergyCost");
                    var context = new FilterContext(includedInEnergyCalculationField, ComparisonOperator.EqualTo, true);
                    // Capacity 1 matches the single equality filter added next.
                    var contextCollection = new FilterContextCollection(1);
                    contextCollection.Add(context);
                    // An empty sort collection requests no ordering of the selected ids.
                    var hmIds = (HmIDCollection)tableSelectableManager.SelectElementIDs(new SortContextCollection(), contextCollection);
                    m_energyCostsStorageTableEditorModel = new EnergyCostsStorageTableEditorModel("energyCostsStorage", (int)DomainElementType.IdahoTankElementManager, IdahoTankElementManager, NumericPresentationManager, DomainElementEventChannel, UndoManager, (IDomainProject)CurrentProject, DomainApplicationModel, hmIds);
                    // Of the lazy getters, only this one pushes ScenarioId at creation. The
                    // peak-demand table receives its id from the setter or from ShowTabularReport.
                    m_energyCostsStorageTableEditorModel.ScenarioId = ScenarioId;
                }
                return m_energyCostsStorageTableEditorModel;
            }
        }

        /// <summary>
        /// Uses the same include-in-energy-calculation filter, applied to the base pump manager.
        /// The table is tagged with the standard pump element type id while its rows come from the
        /// base pump selection.
        /// </summary>
        public EnergyCostsPeakDemandsTableEditorModel EnergyCostsPeakDemandsTableEditorModel
        {
            get
            {
                if (m_energyCostsPeakDemandsTableEditorModel == null)
                {
                    var tableSelectableManager = (ISelectableManager)BasePumpElementManager;
                    IField includedInEnergyCalculationField = ((IDomainElementManager)BasePumpElementManager).DomainElementField("EnergyCost_InlcudeInEnergyCalculation", "EnergyCost");
                    var context = new FilterContext(includedInEnergyCalculationField, ComparisonOperator.EqualTo, true);
                    var contextCollection = new FilterContextCollection(1);
                    contextCollection.Add(context);
                    var hmIds = (HmIDCollection)tableSelectableManager.SelectElementIDs(new SortContextCollection(), contextCollection);
                    m_energyCostsPeakDemandsTableEditorModel = new EnergyCostsPeakDemandsTableEditorModel("energyCostsPeakDemands", (int) DomainElementType.StandardPumpElementManager, BasePumpElementManager, NumericPresentationManager, DomainElementEventChannel, UndoManager, (IDomainProject)CurrentProject, DomainApplicationModel, hmIds);
                }
                return m_energyCostsPeakDemandsTableEditorModel;
            }
        }

        /// <summary>
        /// The list manager built here captures ScenarioId and its time steps. That is why
        /// UpdateEditorModelsWithNewScenarioId discards this table instead of updating it.
        /// </summary>
        public EnergyCostsTimeDetailsTableEditorModel EnergyCostsTimeDetailsTableEditorModel
        {
            get
            {
                if (m_energyCostsTimeDetailsTableEditorModel == null)
                {
                    m_energyCostsTimeDetailsTableEditorModel = new EnergyCostsTimeDetailsTableEditorModel(NewEnergyCostsTimeDetailsElementListManager(), "energyCostsTimeDetails", NumericPresentationManager, (ScenarioManagerBase)ScenarioManager);
                }
                return m_energyCostsTimeDetailsTableEditorModel;
            }
        }

        /// <summary>
        /// Built lazily like the time-details table, and dropped on a scenario change for the same
        /// reason.
        /// </summary>
        public EnergyCostsTurbineDetailsTableEditorModel EnergyCostsTurbineDetailsTableEditorModel
        {
            get
            {
                if (m_energyCostsTurbineDetailsTableEditorModel == null)
                {
                    m_energyCostsTurbineDetailsTableEditorModel = new EnergyCostsTurbineDetailsTableEditorModel(NewEnergyCostsTurbinesDetailsElementListManager(), "energyCostsTurbineDetails", NumericPresentationManager, (ScenarioManagerBase)ScenarioManager);
                }
                return m_energyCostsTurbineDetailsTableEditorModel;
            }
        }
        #endregion Properties

        #region Methods (10)

        // Public Methods (2) 

        public void ShowTabularReport(object aobjectParent, EnergyCostsTreeNodeType nodeType, MeasureStringDelegate measureStringDelegate, ITableEditorModel activeTableEditorModel, IGraphModel graphModel, string graphTitle)
        {
            // Ensure ScenarioId set before this method is called. 
            if (ScenarioId < 1)
            {
                // Zero, the initial value, and negative ids fail here, before any report object is
                // created.
                throw new IndexOutOfRangeException("ScenarioID < 1");
            }

            // Each case below picks a table, its localized title and a collection report section.
            // The title is then reused as the report label.
            ITableEditorModel tableEditorModel = null;
            string tableTitle = string.Empty;
            m_stringGraphTitle = graphTitle;

            // ScenarioId is passed twice to the generator, as both of its id arguments.
            IReportGenerator reportGenerator = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportGenerator("EnergyCostReport", string.Empty, ScenarioId, ScenarioId);

            ITableReportSection tableReportSection = null;
            switch (nodeType)
            {
                case EnergyCostsTreeNodeType.PeakDemands:
                    {
                        // The cached table receives the current id before its section is built.
                        EnergyCostsPeakDemandsTableEditorModel.ScenarioId = ScenarioId;
                        tableEditorModel = EnergyCostsPeakDemandsTableEditorModel;
                        tableTitle = TextManager.Current["energyCostsReportPeakDemands"];
                        tableReportSection = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection(EnergyCostsPeakDemandsTableEditorModel.Name, tableTitle, reportGenerator, tableEditorModel);
                        break;
                    }

                case EnergyCostsTreeNodeType.Pump:
                    {
                        // Uses the table built by the last
                        // NewEnergyCostsPumpTimeDetailsTableEditorModel call. The localized title
                        // is formatted with that element's label.
                        tableEditorModel = EnergyCostsPumpTimeDetailTableEditorModel;
                        EnergyCostsPumpTimeDetailTableEditorModel.ScenarioId = ScenarioId;
                        tableTitle = TextManager.Current["energyCostsReportPump", EnergyCostsPumpTimeDetailTableEditorModel.ElementLabel];
                        tableReportSection = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection(EnergyCostsPumpTimeDetailTableEditorModel.Name, tableTitle, reportGenerator, tableEditorModel);
                        break;
                    }

                case EnergyCostsTreeNodeType.Vspb:
                    {
                        // Reads the field directly instead of going through a property, and titles
                        // the report with the battery element's label.
                        m_energyCostsVspbTimeDetailsTableEditorModel.ScenarioId = ScenarioId;
                        tableEditorModel = m_energyCostsVspbTimeDetailsTableEditorModel;
                        tableTitle = TextManager.Current["energyCostsReportVspb", m_energyCostsVspbTimeDetailsTableEditorModel.ElementLabel];
                        tableReportSection = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection(m_energyCostsVspbTimeDetailsTableEditorModel.Name, tableTitle, reportGenerator, tableEditorModel);
                        break;
                    }

                case EnergyCostsTreeNodeType.Storage:
                    {
                        EnergyCostsStorageTableEditorModel.ScenarioId = ScenarioId;
                        tableEditorModel = EnergyCostsStorageTableEditorModel;
                        tableTitle = TextManager.Current["energyCostsReportStorage"];
                        tableReportSection = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection(EnergyCostsStorageTableEditorModel.Name, tableTitle, reportGenerator, tableEditorModel);
                        break;
                    }

                case EnergyCostsTreeNodeType.Turbine:
                    {
                        EnergyCostsTurbineTimeDetailTableEditorModel.ScenarioId = ScenarioId;
                        tableEditorModel = EnergyCostsTurbineTimeDetailTableEditorModel;
                        tableTitle = TextManager.Current["energyCostsReportTurbine", EnergyCostsTurbineTimeDetailTableEditorModel.ElementLabel];
                        // When activeTableEditorModel is supplied, the section prints that model,
                        // yet Commit below still applies to the turbine table chosen here.
                        tableReportSection = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection(EnergyCostsTurbineTimeDetailTableEditorModel.Name, tableTitle, reportGenerator, (activeTableEditorModel != null) ? activeTableEditorModel : tableEditorModel);
                        break;
                    }

                // Four node types share the general time-details table. The caller's active model
                // takes precedence in the printed section.
                case EnergyCostsTreeNodeType.TimeDetails:
                case EnergyCostsTreeNodeType.PumpsGroup:
                case EnergyCostsTreeNodeType.VspbsGroup:
                case EnergyCostsTreeNodeType.PumpStation:
                    {
                        EnergyCostsTimeDetailsTableEditorModel.ScenarioId = ScenarioId;
                        tableEditorModel = EnergyCostsTimeDetailsTableEditorModel;
                        tableTitle = TextManager.Current["energyCostsReportTimeDetails"];
                        tableReportSection = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection(EnergyCostsTimeDetailsTableEditorModel.Name, tableTitle, reportGenerator, (activeTableEditorModel != null) ? activeTableEditorModel : tableEditorModel);
                        break;
                    }

                case EnergyCostsTreeNodeType.TurbinesGroup:
                    {
                        EnergyCostsTurbineDetailsTableEditorModel.ScenarioId = ScenarioId;
                        tableEditorModel = EnergyCostsTurbineDetailsTableEditorModel;
                        tableTitle = TextManager.Current["energyCostsReportTurbineDetails"];
                        // Turbine group node: the section prints the caller's active model when
                        // one is given, otherwise the turbine-details table.
                        tableReportSection = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection(EnergyCostsTurbineDetailsTableEditorModel.Name, tableTitle, reportGenerator, activeTableEditorModel != null ? activeTableEditorModel : tableEditorModel);
                        break;
                    }
            }

            // Commits the table chosen by the switch, which may differ from the model actually
            // printed.
            tableEditorModel.Commit();

            if (tableReportSection != null)
            {
                // Lays out a single bordered table with no page break and no group header,
                // wrapping rows and sizing columns in characters.
                tableReportSection.AddPageBreak = false;
                tableReportSection.DisplayGroupHeader = false;
                tableReportSection.UseBorders = true;
                tableReportSection.UseColumnWidthInCharacters = true;
                tableReportSection.UseGroupHeader = false;
                tableReportSection.WrapTable = true;
                reportGenerator.ReportSections.Add(tableReportSection);

                reportGenerator.Label = tableTitle;

                IGraphReportSection graphReportSection = null;
                // The graph section is optional. When present, it is a time chart scaled to a
                // fixed width of 640.
                if (graphModel != null)
                {
                    graphReportSection = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportGraphSection("Graph", TextManager.Current["Graph"], reportGenerator, ChartType.Time, graphModel, false);
                    graphReportSection.AddPageBreak = false;
                    graphReportSection.GraphWidth = 640;
                    graphReportSection.Scale = true;
                    // Subscribed so the chart header shows the caller's title. The finally block
                    // unsubscribes it, so no handler outlives this report.
                    graphReportSection.GraphRefreshed += new GraphRefreshedEventHandler(Graph_GraphRefreshed);
                    reportGenerator.ReportSections.Add(graphReportSection);
                }

                ReportGeneratorCollection reportGeneratorCollection = new ReportGeneratorCollection();
                reportGeneratorCollection.Add(reportGenerator);

                // The report model is disposed when the using block ends, even if running the
                // report throws.
                using (var reportModel = new Syrofen.Framework.Windows.Forms.XtraReports.EditorModel.XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, reportGeneratorCollection))
                {
                    reportModel.MeasureStringDelegate = measureStringDelegate;
                    try
                    {
                        var eyeCandyProgressForm = new Syrofen.Framework.Windows.Forms.Forms.EyeCandyProgressForm(reportModel, ApplicationModel.UserInterface.OwnerWindow);
                        // The report is opened only when RunReport returns true.
                        if (reportModel.RunReport())
                        {
                            reportModel.OpenReport();
                        }
                    }
                    finally
                    {
                        if (graphReportSection != null)
                        {
                            graphReportSection.GraphRefreshed -= new GraphRefreshedEventHandler(Graph_GraphRefreshed);
                        }

                        // Runs whether or not the report succeeded, closing every form tracked by
                        // the form manager.
                        Syrofen.Framework.Windows.Forms.Forms.FormManager.Current.CloseAll();
                    }
                }
            }
        }

        /// <summary>
        /// Releases the cached editor models before the base class disposes its own state.
        /// </summary>
        public override void Dispose()
        {
            ResetEditorModels();

            base.Dispose();
        }

        // Private Methods (8) 

        private TimeStepElementListManager NewEnergyCostsTimeDetailsElementListManager()
        {
            // Time steps are recomputed for the current ScenarioId each time a list manager is
            // built.
            return new EnergyCostsTimeDetailsElementListManager(TimeStepsInSeconds, ScenarioId, ScenarioManager);
        }

        private TimeStepElementListManager NewEnergyCostsTurbinesDetailsElementListManager()
        {
            return new EnergyCostsTurbinesDetailsElementListManager(TimeStepsInSeconds, ScenarioId, ScenarioManager);
        }

        private TimeStepElementListManager NewEnergyCostsPumpTimeDetailsElementListManager()
        {
            // The pump list manager also takes the standard pump element manager and the
            // energy-cost metadata.
            return new EnergyCostsPumpTimeDetailsElementListManager(TimeStepsInSeconds, ScenarioId, ScenarioManager, StandardPumpElementManager, EnergyCostsMetaData);
        }

        private TimeStepElementListManager NewEnergyCostsVspbTimeDetailsElementListManager()
        {
            return new EnergyCostsVspbTimeDetailsElementListManager(TimeStepsInSeconds, ScenarioId, ScenarioManager, VspbElementManager, EnergyCostsMetaData);
        }

        private TimeStepElementListManager NewEnergyCostsPumpStationTimeDetailsElementListManager()
        {
            return new EnergyCostsPumpStationTimeDetailsElementListManager(TimeStepsInSeconds, ScenarioId, ScenarioManager, IdahoPumpStationElementManager);
        }

        private TimeStepElementListManager NewEnergyCostsTurbineTimeDetailsElementListManager()
        {
            return new EnergyCostsTurbineTimeDetailsElementListManager(TimeStepsInSeconds, ScenarioId, ScenarioManager, TurbineElementManager);
        }

        /// <summary>
        /// Recomputed on every read, with no caching. A scenario change is therefore reflected in
        /// any list manager built afterwards.
        /// </summary>
        private double[] TimeStepsInSeconds
        {
            get
            {
                return EnergyCostsMetaData.ComputeTimeStepsInSecondsFunction(ScenarioId, ScenarioManager.DomainDataSet);
            }
        }

        /// <summary>
        /// The storage table is touched only when the metadata reports tank elements as supported;
        /// otherwise its getter, which would build it, is never read. The peak-demand getter runs
        /// unconditionally, so it creates that table if none exists.
        /// </summary>
        private void UpdateEditorModelsWithNewScenarioId()
        {
            if (EnergyCostsMetaData.isSupported(DomainElementType.IdahoTankElementManager))
            {
                EnergyCostsStorageTableEditorModel.ScenarioId = ScenarioId;
            }

            EnergyCostsPeakDemandsTableEditorModel.ScenarioId = ScenarioId;

            // The time-details table cannot take a new id in place, because its list manager
            // captured the old scenario. It is disposed and rebuilt on the next read instead.
            if (m_energyCostsTimeDetailsTableEditorModel != null)
            {
                m_energyCostsTimeDetailsTableEditorModel.Dispose();
            }
            m_energyCostsTimeDetailsTableEditorModel = null;

            if (m_energyCostsTurbineDetailsTableEditorModel != null)
            {
                // The turbines-group model is dropped for the same reason and rebuilt on the next read.
                m_energyCostsTurbineDetailsTableEditorModel.Dispose();
            }
            m_energyCostsTurbineDetailsTableEditorModel = null;
        }

        #endregion Methods

        #region Private Properties (14)

        /// <summary>
        /// Read from the application model on each access. The cast requires that model to
        /// implement IWaterApplicationModel.
        /// </summary>
        EnergyCostFormMetaData EnergyCostsMetaData
        {
            get 
            {
                IWaterApplicationModel waterAppModel = (IWaterApplicationModel)ApplicationModel;
                return waterAppModel.EnergyCostMetaData;
            }
        }

        private NumericPresentationManager NumericPresentationManager
        {
            get { return CurrentProject.NumericPresentationManager; }
        }

        /// <summary>
        /// Each element manager property looks up its manager by element type id in the current
        /// project's data set on every read.
        /// </summary>
        private IModelingElementManager StandardPumpElementManager
        {
            get { return ((IDomainProject)CurrentProject).DomainDataSet.DomainElementManager((int)DomainElementType.StandardPumpElementManager); }
        }

        /// <summary>
        /// Supplies the rows of the peak-demand table.
        /// </summary>
        private IModelingElementManager BasePumpElementManager
        {
            get { return ((IDomainProject)CurrentProject).DomainDataSet.DomainElementManager((int)DomainElementType.BasePump); }
        }

        private IModelingElementManager VspbElementManager
        {
            get { return ((IDomainProject)CurrentProject).DomainDataSet.DomainElementManager((int)DomainElementType.VariableSpeedPumpBatteryElementManager); }
        }

        private IModelingElementManager IdahoTankElementManager
        {
            get { return ((IDomainProject)CurrentProject).DomainDataSet.DomainElementManager((int)DomainElementType.IdahoTankElementManager); }
        }

        private IModelingElementManager TurbineElementManager
        {
            get { return ((IDomainProject)CurrentProject).DomainDataSet.DomainElementManager((int)DomainElementType.TurbineElementManager); }
        }

        private DomainElementEventChannel DomainElementEventChannel
        {
            get { return DomainApplicationModel.DomainElementEventChannel; }
        }

        private UndoManager UndoManager
        {
            get { return CurrentProject.UndoManager; }
        }

        /// <summary>
        /// Every project-dependent property goes through this getter, so switching projects changes
        /// what they return.
        /// </summary>
        private IProject CurrentProject
        {
            get { return DomainApplicationModel.ProjectManager.CurrentProject; }
        }

        /// <summary>
        /// Requires the current project to implement IDomainProject, as the casts in the other
        /// properties do.
        /// </summary>
        private IScenarioManager ScenarioManager
        {
            get { return ((IDomainProject)CurrentProject).ScenarioManager; }
        }

        /// <summary>
        /// Null until NewEnergyCostsPumpTimeDetailsTableEditorModel has run.
        /// </summary>
        private Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts.EnergyCostsPumpTimeDetailTableEditorModel EnergyCostsPumpTimeDetailTableEditorModel
        {
            get { return m_energyCostsPumpTimeDetailsTableEditorModel; }
        }

        /// <summary>
        /// Null until NewEnergyCostsTurbineTimeDetailsTableEditorModel has run. ShowTabularReport
        /// reads it for Turbine nodes.
        /// </summary>
        private Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts.EnergyCostsTurbineTimeDetailTableEditorModel EnergyCostsTurbineTimeDetailTableEditorModel
        {
            get { return m_energyCostsTurbineTimeDetailsTableEditorModel; }
        }

        private IModelingElementManager IdahoPumpStationElementManager
        {
            get
            {
                return ((IDomainProject)CurrentProject).DomainDataSet.DomainElementManager((int)DomainElementType.IdahoPumpStation);
            }
        }

        #endregion Private Properties

        #region EventHandling (1)

        /// <summary>
        /// The report graph section passes the chart control as an object, which is cast to set its
        /// header text to the title stored by ShowTabularReport.
        /// </summary>
        private void Graph_GraphRefreshed(object chartControl)
        {
            ((Syrofen.Framework.Windows.Forms.Steema.Components.ChartControl)chartControl).Chart.Header.Text = m_stringGraphTitle;
        }

        #endregion EventHandling
    }
}
