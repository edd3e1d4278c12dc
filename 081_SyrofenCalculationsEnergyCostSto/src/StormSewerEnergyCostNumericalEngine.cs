/*
 * Plugs storm sewer types into the energy-cost engine by overriding its two factory methods, so
 * the base engine builds a storm sewer adapter factory for each scenario and a storm sewer result
 * connection.
 */
using Syrofen.Calculations.EnergyCost.Domain;
using Syrofen.Domain;
using Syrofen.Calculations.EnergyCost.StormSewer.Domain;
 
namespace Syrofen.Calculations.EnergyCost.StormSewer
{
    public class StormSewerEnergyCostNumericalEngine : EnergyCostNumericalEngine
    {
        public StormSewerEnergyCostNumericalEngine(IDomainDataSet domainDataSet, string numericalEngineTypeName) 
            : base(domainDataSet, numericalEngineTypeName )
        {            
        }

        protected override IEnergyCostAdapterFactory NewEnergyCostAdapterFactory(int scenarioID)
        {
            return new EnergyCostAdapterFactoryStormSewer(DomainDataSet, scenarioID);
        }

        protected override IResultDataConnection NewResultDataConnection()
        {
            // The connection gets this engine as its numerical engine.
            return new StormSewerEnergyCostResultDataConnection(DomainDataSet, this);
        }
    }
}
