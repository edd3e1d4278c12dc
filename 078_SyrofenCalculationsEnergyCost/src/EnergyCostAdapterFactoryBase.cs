/*
 * Builds energy-cost element adapters for one scenario. The constructor stores the data set and
 * scenario ID, then reads two alternative IDs from that scenario, which the field lookups need
 * later. Subclasses call GetElementAdaptersForDomainElementType with a creator delegate. It keeps
 * only the elements whose two alternative fields both equal true and creates one adapter per kept
 * element.
 */
namespace Syrofen.Calculations.EnergyCost {
	using Syrofen.Calculations.Support;
	using Syrofen.Domain;
	using Syrofen.Support.Support;
	using Syrofen.Support.NumericalMethods;

	public abstract class EnergyCostAdapterFactoryBase : IEnergyCostAdapterFactory {
		protected IDomainDataSet DomainDataSet { get; set; }
		protected int SelectedScenarioID { get; private set; }
		int _ActiveTopologyAltID;
		int _EnergyPricingAltID;

		public EnergyCostAdapterFactoryBase(IDomainDataSet dataSet, int scenarioID){
			DomainDataSet = dataSet;
			SelectedScenarioID = scenarioID;
			// Must run after both properties are assigned, because it reads them to look up the
			// scenario.
			InitializeAlternativeIDs();
		}

		void InitializeAlternativeIDs(){
			IScenario scenario= DomainDataSet.ScenarioManager.Element(SelectedScenarioID) as IScenario;
			// The same numbers 3 and 28 are passed to AlternativeField below, so each field is
			// read under its matching alternative ID.
			_ActiveTopologyAltID = scenario.AlternativeID(3);
			_EnergyPricingAltID = scenario.AlternativeID(28);
		}

		protected delegate T AdapterCreator<T>(IDomainElementManager manager, int elementID, int scenarioID);

		protected 
		T[] GetElementAdaptersForDomainElementType<T>(DomainElementType elType, AdapterCreator<T> adapterCreator) {
			IDomainElementManager elementManager= DomainDataSet.DomainElementManager((int)elType);
			int length= elementManager.Count;
			// An empty manager returns an empty array without running the filter query.
			if (length==0)	return new T[]{};
			// The manager count is only an upper bound for capacity, since filtering can drop
			// elements.
			var	adapters = new System.Collections.Generic.List<T>(length);
			// Disposes the selected ID collection once the adapters are built.
			using (IHmIDDelayedCollection elementIDs = GetActiveElementsIncludedInEnergyCalc(elType, elementManager)) {
				for (int i = 0; i < elementIDs.Count; i++) {
					adapters.Add(adapterCreator(elementManager, elementIDs[i], SelectedScenarioID));
				}
			}
			return adapters.ToArray();
		}

		IHmIDDelayedCollection GetActiveElementsIncludedInEnergyCalc(DomainElementType domType, IDomainElementManager elementManager){
			IField activeTopoField= DomainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", 3, (int)domType, _ActiveTopologyAltID);
			IField includedInCalcField= DomainDataSet.FieldManager.AlternativeField("EnergyCost_InlcudeInEnergyCalculation", 28, (int)domType, _EnergyPricingAltID);
			// Both filters must match, so an element is kept only when both fields are true.
			var filterContexts= new FilterContextCollection(2);
				filterContexts.Add(activeTopoField, ComparisonOperator.EqualTo, true);
				filterContexts.Add(includedInCalcField, ComparisonOperator.EqualTo, true);
			// An empty sort collection applies no sorting.
			return elementManager.SelectElementIDs(new SortContextCollection(0), filterContexts);
		}

		public abstract Support.EnergyPricePatternCalculator GetEnergyPricePatternCalculator();

		public abstract IEnergyCostVSPBElementAdapter[] CreateEnergyCostVspbAdapters();
		public abstract IEnergyCostTurbineElementAdapter[] CreateEnergyCostTurbineAdapters();
		public abstract IEnergyCostPumpElementAdapter[] CreateEnergyCostPumpAdapters();
		public abstract IEnergyCostTankElementAdapter[] CreateEnergyCostTankAdapters();
		public abstract IEPSNumericalEngineAdapter CreateEPSNumericalEngineAdapter();
		public abstract double GetLiquidSpecificGravityCalcOption();
	}
}
