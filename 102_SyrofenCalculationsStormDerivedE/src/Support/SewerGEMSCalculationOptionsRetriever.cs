/*
 * Reads the minimum time of concentration for a scenario from the calculation options of the
 * composite engine named "IxsalioProductEngine". The sub-engine that is active for the scenario
 * decides which option field is read. "GVFEngine" uses its own field, and every other engine uses
 * the PondPack field.
 */
using Syrofen.Domain.StormSewer.Support;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.StormDerivedEngine.Support
{
    public class SewerGEMSCalculationOptionsRetriever : CalculationOptionsRetrieverBase
    {
        public SewerGEMSCalculationOptionsRetriever( IDomainDataSet domainDataSet ) : base( domainDataSet )
        {
        }

        public override double MinimumTc( UnitConversionManager.UnitIndex workingUnitIndex , int scenarioID )
        {
            IScenario scenario = ( IScenario )DomainDataSet.ScenarioManager.Element( scenarioID );
            ICompositeNumericalEngine engine =
                DomainDataSet.NumericalEngine( "IxsalioProductEngine" ) as ICompositeNumericalEngine;

            var activeNumericalEngine =
                engine.GetActiveNumericalEngine( scenario.Id );
            string engineName = activeNumericalEngine.NumericalEngineTypeName;
            int scenarioOptionsID = scenario.CalculationOptionsID( "IxsalioProductEngine" );
            ICalculationOptionsManager manager =
                DomainDataSet.ScenarioManager.CalculationOptionsManager( "IxsalioProductEngine" );
            IUnitizedField minimumTcField = null;
            // Example: an active engine named "GVFEngine" reads
            // GVFEngine_MinimumTimeOfConcentration, and an engine with any other name reads
            // PondPackNumericalEngine_MiniumumTc.
            if( engineName != "GVFEngine" )
            {
                minimumTcField =
                    manager.CalculationOptionsField( "PondPackNumericalEngine_MiniumumTc" ) as IUnitizedField;
            }
            else
            {
                minimumTcField =
                    manager.CalculationOptionsField( "GVFEngine_MinimumTimeOfConcentration" ) as IUnitizedField;
            }

            // Setting the working unit before the read returns the value in the caller's unit. The
            // setting remains on the shared field afterwards.
            minimumTcField.WorkingUnitIndex = workingUnitIndex;
            return minimumTcField.GetDoubleValue( scenarioOptionsID );
        }

        public override HmiProductBeta Product
        {
            get
            {
                return HmiProductBeta.SewerGEMS;
            }
        }
    }
}
