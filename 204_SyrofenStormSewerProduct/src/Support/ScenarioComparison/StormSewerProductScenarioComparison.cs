#region Using Directives

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.ScenarioComparison.Domain;
using Syrofen.ScenarioComparison.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.StormSewer.Application.Scenarios;
using StormSewer = Syrofen.StormSewer;

#endregion

namespace Syrofen.StormSewerProduct.Support.ScenarioComparison
{
	/// <summary>
	/// Storm and sewer product specialisation of the scenario comparison, fixing which element
	/// types take inflow and sanitary loads and which roughness fields get compared.
	/// </summary>
	public class StormSewerProductScenarioComparison : StormSewerScenarioComparisonBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="StormSewerProductScenarioComparison"/> class.
		/// </summary>
		/// <param name="id">Id of scenario</param>
		/// <param name="scenarioComparisonDataBroker">Scenario comparison data broker</param>
		/// <param name="domainDataSet">Domain data set</param>
		public StormSewerProductScenarioComparison( int id, IScenarioComparisonDataBroker scenarioComparisonDataBroker, IDomainDataSet domainDataSet) : base( id, scenarioComparisonDataBroker, domainDataSet) {}

		/// <summary>
		/// Gets the id's of the element types that support inflow
		/// </summary>
		/// <returns>Aggregate element collection of inflow element types</returns>
		protected override HmIDCollection GetElementTypesThatSupportInflow()
		{
			// Declare local variable(s).
			HmIDCollection idCollection = new HmIDCollection();

			// Aggregate pipes, interconnections, manholes, inlets and catch basins to the element select collection
			idCollection.Add( (int) DomainElementType.ConduitElementManager );
			idCollection.Add( (int) DomainElementType.Interconnection );
			idCollection.Add( (int) DomainElementType.ManholeElementManager );
			idCollection.Add( (int) DomainElementType.StormInlet );
			idCollection.Add( (int) DomainElementType.AuxiliaryInlet );
			idCollection.Add( (int) DomainElementType.WeirDroppedGrateInlet );
			idCollection.Add( (int) DomainElementType.CatchBasinElementManager );
						
			// Aggregate composite external inflow element types.
			idCollection.Add( (int) DomainElementType.CompositeExternalInflowNode );

			// Return the inflow element type collection
			return idCollection;
		}

		/// <summary>
		/// Returns true only when both scenarios use the same pressure friction method and it
		/// matches the method being compared; any mismatch between the scenarios gives false.
		/// </summary>
		protected override bool CheckIfPressureRoughnessFieldShouldBeChecked( FrictionMethodTypeEnum frictionMethodToBeCompared)
		{
			// Get the calculation options manager
			ICalculationOptionsManager calcOptionsManager = DomainDataSet.ScenarioManager.CalculationOptionsManager( "IxsalioProductEngine");
			// Both scenarios are read through this one calculation options field, so the two
			// friction methods come from the same engine's options.
			IField fieldDynamicEngineFrictionMethodCO = calcOptionsManager.CalculationOptionsField( "PressureFrictionMethod");
			
			// Get the option values stored in the calculation options for two scenarios.
			IScenario scenario1 = (IScenario) DomainDataSet.ScenarioManager.Element( ScenarioID1);
			IScenario scenario2 = (IScenario) DomainDataSet.ScenarioManager.Element( ScenarioID2);
			CivilStormDynamicEngine_PressureFrictionMethodEnum frictionMethod1 = (CivilStormDynamicEngine_PressureFrictionMethodEnum) fieldDynamicEngineFrictionMethodCO.GetValue( scenario1.CalculationOptionsID( "IxsalioProductEngine"));
			CivilStormDynamicEngine_PressureFrictionMethodEnum frictionMethod2 = (CivilStormDynamicEngine_PressureFrictionMethodEnum) fieldDynamicEngineFrictionMethodCO.GetValue( scenario2.CalculationOptionsID( "IxsalioProductEngine"));

			// if the friction methods of the two scenarios don't match we just return false:
			if( frictionMethod1 != frictionMethod2)
			{
				// When the scenarios differ in method, the pressure roughness values are not
				// compared at all, because they would not describe the same quantity.
				return false;
			}

			// Now we know FM1 and FM2 are the same, so we just focus on one of them
			switch( frictionMethod1)
			{
				case CivilStormDynamicEngine_PressureFrictionMethodEnum.HazenWilliamsType:
					return (frictionMethodToBeCompared == FrictionMethodTypeEnum.HazenWilliams);
				case CivilStormDynamicEngine_PressureFrictionMethodEnum.KozenyCarman:
					return (frictionMethodToBeCompared == FrictionMethodTypeEnum.KozenyCarman);
				case CivilStormDynamicEngine_PressureFrictionMethodEnum.ColebrookWhite:
					return (frictionMethodToBeCompared == FrictionMethodTypeEnum.ColebrookWhite);
				case CivilStormDynamicEngine_PressureFrictionMethodEnum.DarcyWeisbachType:
					return (frictionMethodToBeCompared == FrictionMethodTypeEnum.DarcyWeisbach );
				// Any pressure method not listed above never asks for a roughness comparison.
				default:
					return false;
			}

		}

		/// <summary>
		/// Get the Element Types that supports Sanitary Loads 
		/// </summary>
		/// <returns>ID collection of element that supports sanitary loads</returns>
		protected override HmIDCollection GetElementTypesThatSupportSanitaryLoads()
		{
			// This starts from the inflow list, so an element type added there also takes sanitary
			// loads unless it is removed below.
			HmIDCollection elementIDCollection = GetElementTypesThatSupportInflow();
			
			// Remove inlets from the element select collection
			elementIDCollection.Remove( (int) DomainElementType.StormInlet);
			// Weir dropped grate inlets and catch basins stay in the list; only these two inlet
			// types are taken out.
			elementIDCollection.Remove( (int) DomainElementType.AuxiliaryInlet);

			// Return the Sanitary load element type collection
			return elementIDCollection;
		}

		/// <summary>
		/// Gravity roughness is compared only for the Colebrook-White method, and the scenarios'
		/// own options are not consulted here.
		/// </summary>
		protected override bool CheckIfGravityRoughnessFieldShouldBeChecked( FrictionMethodTypeEnum frictionMethodToBeCompared)
		{
			if( frictionMethodToBeCompared == FrictionMethodTypeEnum.ColebrookWhite)
				return true;

			return false;
		}
	}
}
