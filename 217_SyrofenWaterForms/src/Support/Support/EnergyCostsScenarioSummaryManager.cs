/*
 * Builds a summary table of energy-cost results for one scenario, with one row per result
 * category, a pumps column, and turbine and net columns only when the metadata supports turbine
 * elements. The field set, the row models and the table are each built on first access and then
 * cached. Reading DataTable or Count runs InitializeDataTable, which walks RowMetaData and asks
 * each row model for its RowResult for the stored scenario id. The add, delete, commit and requery
 * members change nothing.
 */
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Water.Forms.Application.Analysis.EnergyCosts;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace Syrofen.Water.Forms.Support.Support
{
    public class EnergyCostsScenarioSummaryManager : IDataTableManager, IDisconnectedElementManager, IListManager
    {
        private IDomainDataSet _DataSet;
        /// <summary>
        /// Row models in table order; each one becomes one row of the table.
        /// </summary>
        private List<EnergyCostsScenarioTabRowModelBase> _RowData;
        private NumericPresentationManager m_NumericPresentationManager;
        private int m_ScenarioID;

        /// <summary>
        /// Null until InitializeFields runs; Fields and FieldDictionary return these without a null
        /// check, so ApplyAttributeDefinitionForElementType works only after InitializeFields has
        /// created them.
        /// </summary>
        private FieldCollection m_fields;
        private IDictionary m_fieldDictionary;
        private EnergyCostFormMetaData m_EnergyCostMetaData;
        /// <summary>
        /// Null until the first DataTable read; nothing shown resets it, so later reads return the
        /// same table.
        /// </summary>
        private DataTable m_dataTable;
        
        public EnergyCostsScenarioSummaryManager(int scenarioID, IDomainDataSet dataSet, NumericPresentationManager presentationManager,
            EnergyCostFormMetaData energyCostMetaData)
        {
            m_ScenarioID = scenarioID;
            _DataSet = dataSet;
            m_NumericPresentationManager = presentationManager;
            m_EnergyCostMetaData = energyCostMetaData;
        }

        #region IListManager Members

        /// <summary>
        /// Adds nothing and returns -1; the array overload returns null and Delete ignores its id.
        /// </summary>
        public int Add() => -1;

        public object Add(object[] aarrayArgs) => default(object);

        public void Delete(int id) { }        

        #endregion

        #region IListManager Members


        /// <summary>
        /// Writes nothing and returns -1.
        /// </summary>
        public int Commit() => -1;

        #endregion

        #region IListManager Members

        /// <summary>
        /// Does nothing, so a table that is already built is not reloaded.
        /// </summary>
        public void ReQuery() { }

        public FieldCollection SupportedFields()
        {
            // Fields are built on first request. Field() reads the dictionary that this step
            // fills, so Field() calls SupportedFields() first.
            if(m_fields == null)
            {
                InitializeFields();
            }
            return m_fields;
        }

        /// <summary>
        /// Hashtable returns null for a missing key, so Field("Turbines") gives null when turbines
        /// are not supported and no field was added under that name.
        /// </summary>
        public IField Field(String name)
        {
            SupportedFields();
            return (IField)FieldDictionary[name];
        }

        #endregion

        #region IElementManager Members

        /// <summary>
        /// Gets the type of the element that is managed by this
        /// list manager.
        /// </summary>
        /// <value>The type of the element.</value>
        public Type ElementType { get { return typeof(DataRow); } }

        #endregion

        public DataTable DataTable
        {
            get
            {
                if(m_dataTable == null)
                {
                    InitializeDataTable();
                }

                return m_dataTable;
            }
        }

        /// <summary>
        /// Count
        /// </summary>
        public int Count
        {
            // The first read builds the whole table, computing every row's results.
            get { return DataTable.Rows.Count; }
        }

        private IAttributeDefinition NewPumpsAttributeDefinition()
        {
            // The column name is passed in two places, so the field's name matches the DataTable
            // column it describes; the value is an untyped string with Unit.None and no choice
            // validation.
            return new DisconnectedAttributeDefinition(Pumps, typeof(String),
                                         String.Empty, Unit.None,
                                         ChoiceValidaterFactory.Current.None(), Pumps, String.Empty, String.Empty, String.Empty);
        }

        private IAttributeDefinition NewTurbinesAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition(Turbines, typeof(String),
                                         String.Empty, Unit.None,
                                         ChoiceValidaterFactory.Current.None(), Turbines, String.Empty, String.Empty, String.Empty);
        }

        private IAttributeDefinition NewNetAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition(Net, typeof(String),
                                        String.Empty, Unit.None,
                                        ChoiceValidaterFactory.Current.None(), Net, String.Empty, String.Empty, String.Empty);
        }

        

        /// <summary>
        /// These three strings are both the DataTable column names and the field dictionary keys,
        /// so changing one changes both.
        /// </summary>
        public static string Pumps
        {
            get { return "pumps"; }
        }

        public static string Turbines
        {
            get { return "Turbines"; }
        }

        public static string Net
        {
            get { return "Net"; }
        }

        public IList<EnergyCostsScenarioTabRowModelBase> RowMetaData
        {
            get
            {
                if(_RowData == null)
                {
                    InitializeRowData();
                }
                return _RowData;
            }
        }

        private void InitializeFields()
        {
            m_fields = new FieldCollection();
            // A capacity of three fits the most fields added here: pumps, turbines and net.
            m_fieldDictionary = new Hashtable(3);

            ApplyAttributeDefinitionForElementType(NewPumpsAttributeDefinition(), EnergyCostsScenarioSummaryManager.Pumps);
            // The same check decides the table columns, so fields and columns stay matched.
            if(this.SupportsTurbines)
            {
                ApplyAttributeDefinitionForElementType(NewTurbinesAttributeDefinition(), EnergyCostsScenarioSummaryManager.Turbines);
                ApplyAttributeDefinitionForElementType(NewNetAttributeDefinition(), EnergyCostsScenarioSummaryManager.Net);
            }
        }

        private void ApplyAttributeDefinitionForElementType(IAttributeDefinition attDef, string elementType)
        {
            // The model is tied to this manager and to the column named by elementType.
            DataTableAttributeModel model = new DataTableAttributeModel(attDef, this, elementType);
            Fields.Add(model);
            FieldDictionary.Add(model.Name, model);
        }


        /// <summary>
        /// Eight rows are always added; the storage cost row needs tank support and the carbon
        /// emission row needs carbon support, so the table has from 8 up to 10 rows, in the order
        /// added here.
        /// </summary>
        private void InitializeRowData()
        {

            _RowData = new List<EnergyCostsScenarioTabRowModelBase>();

            _RowData.Add(new EnergyRowModel(_DataSet, m_NumericPresentationManager));
            _RowData.Add(new EnergyCostRowModel(_DataSet, m_NumericPresentationManager));
            if (m_EnergyCostMetaData.isSupported(DomainElementType.IdahoTankElementManager))
            {
                _RowData.Add(new StorageCostRowModel(_DataSet, m_NumericPresentationManager));
            }
            _RowData.Add(new DailyEnergyCostRowModel(_DataSet, m_NumericPresentationManager));
            _RowData.Add(new VolumeRowModel(_DataSet, m_NumericPresentationManager));
            _RowData.Add(new UnitEnergyUseRowModel(_DataSet, m_NumericPresentationManager));
            _RowData.Add(new UnitEnergyCostRowModel(_DataSet, m_NumericPresentationManager));
            _RowData.Add(new PeakDemandCostRowModel(_DataSet, m_NumericPresentationManager));
            if (m_EnergyCostMetaData.SupportsCarbonEmmisions)
            {
                _RowData.Add(new CarbonEmissionRowModel(_DataSet, m_NumericPresentationManager));
            }
            _RowData.Add(new RunDurationRowModel(_DataSet, m_NumericPresentationManager));
        }

        private void InitializeDataTable()
        {
            // The columns must exist before rows are filled, because rows are created from this
            // table's schema.
            this.InitializeEmptyDataTable();

            try
            {
                // BeginLoadData turns off notifications, index upkeep and constraints while rows
                // load; EndLoadData sits in finally so they are turned back on even if a row model
                // throws.
                this.m_dataTable.BeginLoadData();

                foreach(EnergyCostsScenarioTabRowModelBase metaInfo in this.RowMetaData)
                {
                    DataRow row = this.m_dataTable.NewRow();

                    // Each row model works out its pump, turbine and net values for the stored
                    // scenario.
                    RowResult result = metaInfo.GetRowResultForScenarioID(this.m_ScenarioID);

                    row[Pumps] = result.PumpResult;
                    // Turbine and net columns exist only under this same check; writing to a
                    // column that is missing would throw.
                    if(this.SupportsTurbines)
                    {
                        row[Turbines] = result.TurbineResult;
                        row[Net] = result.NetResult;
                    }
                    this.m_dataTable.Rows.Add(row);
                }
            }
            finally
            {
                this.m_dataTable.EndLoadData();
            }
        }


        private void InitializeEmptyDataTable()
        {
            this.m_dataTable = new DataTable();
            // The invariant culture keeps string comparison and formatting in the table the same
            // on every machine.
            this.m_dataTable.Locale = CultureInfo.InvariantCulture;
            this.m_dataTable.Columns.Add(Pumps, typeof(String));
            if(this.SupportsTurbines)
            {
                this.m_dataTable.Columns.Add(Turbines, typeof(String));
                this.m_dataTable.Columns.Add(Net, typeof(String));
            }
        }

        /// <summary>
        /// The metadata is asked again on each use; the field set, the columns and the row writes
        /// match only while it gives the same answer.
        /// </summary>
        private bool SupportsTurbines
        {
            get
            {
                return m_EnergyCostMetaData.isSupported(DomainElementType.TurbineElementManager);
            }
        }

        #region Properties

        private FieldCollection Fields
        {
            get { return m_fields; }
        }

        private IDictionary FieldDictionary
        {
            get { return m_fieldDictionary; }
        }        

        #endregion

    }
}
