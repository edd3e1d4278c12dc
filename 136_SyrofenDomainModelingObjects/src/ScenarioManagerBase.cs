/*
 * Manager for the scenario elements of one domain data set. It reads and writes the active
 * scenario id through the domain data set broker and looks up scenario result fields, either for a
 * named engine or for the engine currently active on the active scenario. Calculation options
 * managers are cached per engine type name, built by the abstract NewCalculationOptionsManager,
 * and the whole cache is dropped when the data source reports that schema editing has finished, so
 * later requests rebuild managers against the edited schema.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
	public abstract class ScenarioManagerBase : TreeElementManagerBase, IScenarioManager
	{
		/// <summary>
		/// Per-engine cache of calculation options managers; reset to null by
		/// HandleSchemaEditChanged.
		/// </summary>
		private IDictionary calculationOptionsManagers;

		// Constructor(s)
		public ScenarioManagerBase(IDomainDataSet domainDataSet, Syrofen.Domain.DataObjects.IModelingElementManagerDataBroker modelingElementManagerDataBroker) :
			base(domainDataSet, ModelingElementType.Scenario, modelingElementManagerDataBroker)
		{
			// The schema-edit subscription is made only for data sources deriving from
			// DataSourceBase; with any other source the cache is never reset.
			if (domainDataSet.DomainDataSetManager.DataSource is DataSourceBase)
			{
				((DataSourceBase)domainDataSet.DomainDataSetManager.DataSource).SchemaEditChanged += new EventHandler(HandleSchemaEditChanged);
			}
		}

		
		// Public properties

		// NOTE: CIRCULAR DEPENDENCY (SOL-237). This property is better suited for the Domain Data set.
		public virtual int ActiveScenarioID
		{
			get { return DataConnection.DomainDataSetDataBroker.GetActiveScenarioID(this.DomainDataSetID); }
			set { DataConnection.DomainDataSetDataBroker.SetActiveScenarioID(this.DomainDataSetID, value); }
		}

		public ICalculationOptionsManager CalculationOptionsManager(string numericalEngineTypeName)
		{
			if (CalculationOptionsManagers[numericalEngineTypeName] == null)
			{
				// A null entry means no manager yet, so one is built and stored; the same instance
				// is returned until the cache is reset.
				CalculationOptionsManagers[numericalEngineTypeName] = NewCalculationOptionsManager(numericalEngineTypeName);
			}
			return ((ICalculationOptionsManager)(CalculationOptionsManagers[numericalEngineTypeName]));
		}
		protected abstract ICalculationOptionsManager NewCalculationOptionsManager(string numericalEngineTypeName);
		
		public IField ResultField(string fieldName)
		{
			// Uses the engine active on the active scenario for the scenario result record type;
			// Element must yield an IScenario for that id or the cast throws.
			int activeScenarioId = ActiveScenarioID;
			IScenario activeScenario = (IScenario)Element(activeScenarioId);
			string activeNumericalEngineTypeName = activeScenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
			return ResultField(fieldName, activeNumericalEngineTypeName);

		}
		
		public IField ResultField(string fieldName, string numericalEngineTypeName)
		{
			return DomainDataSet.FieldManager.ResultField(fieldName, numericalEngineTypeName, "HmiScenarioResultRecord");

		}

		public FieldCollection SupportedResultFields()
		{
			int activeScenarioId = ActiveScenarioID;
			IScenario activeScenario = (IScenario)Element(activeScenarioId);
			string activeEngine = activeScenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
			// Same active-engine lookup as ResultField, returning every scenario result field of
			// that engine.
			return DomainDataSet.FieldManager.ScenarioResultFields(activeEngine);
		}
		
		public FieldCollection SupportedResultFields(string numericalEngineTypeName)
		{
			return DomainDataSet.FieldManager.ScenarioResultFields(numericalEngineTypeName);
		}
		

		// Protected properties (build these up, migrating them from derived classes as needed)

		protected override int ElementTypeID
		{
			get { return 0; }
		}

		protected Syrofen.Domain.DataObjects.IScenarioManagerDataBroker ScenarioManagerDataBroker
		{
			get { return (Syrofen.Domain.DataObjects.IScenarioManagerDataBroker)ModelingElementManagerDataBroker; }
		}

		protected IDictionary CalculationOptionsManagers
		{
			get
			{
				if(calculationOptionsManagers == null)
					calculationOptionsManagers = new HybridDictionary();
				return calculationOptionsManagers;
			}
		}

		#region Event Handling

		private void HandleSchemaEditChanged(object sender, EventArgs e)
		{
			IDataSourceConnection dataSource = (IDataSourceConnection)DomainDataSet.DomainDataSetManager.DataSource;
			// Checks the editing state instead of assuming it; the cache is dropped only once
			// editing is no longer in progress and is rebuilt lazily on the next request.
			if(!dataSource.IsSchemaEditing)
			{
				calculationOptionsManagers = null;
			}
		}

		#endregion

	}
}
