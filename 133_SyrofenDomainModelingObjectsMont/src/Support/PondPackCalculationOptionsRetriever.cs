/*
 * Supplies the Montana calculation options, reading the minimum time of concentration from the
 * scenario's PondPackNumericalEngine options record in the caller's unit.
 */
namespace Syrofen.Domain.ModelingObjects.Montana.Support
{
    #region Using Directives

    using Syrofen.Domain.StormSewer.Support;
    using Syrofen.Support.Units;

    #endregion

    public class PondPackCalculationOptionsRetriever : CalculationOptionsRetrieverBase
    {
        #region Constructors and Dispose

        public PondPackCalculationOptionsRetriever(IDomainDataSet domainDataSet)
            : base(domainDataSet)
        {
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Finds the engine's options manager and the scenario, and sets the working unit on the
        /// options field. It then reads the value at the scenario's options ID. The working unit
        /// stays set on that field after return.
        /// </summary>
        public override double MinimumTc(global::Syrofen.Support.Units.UnitConversionManager.UnitIndex workingUnitIndex, int scenarioID)
        {
            ICalculationOptionsManager calcOptionsManager = DomainDataSet.ScenarioManager.CalculationOptionsManager("PondPackNumericalEngine");

            IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioID);

            IUnitizedField minTcField = calcOptionsManager.CalculationOptionsField("PondPackNumericalEngine_MiniumumTc") as IUnitizedField;

            minTcField.WorkingUnitIndex = workingUnitIndex;

            int calcOptionsID = scenario.CalculationOptionsID("PondPackNumericalEngine");
            return minTcField.GetDoubleValue(calcOptionsID);
        }

        #endregion

        #region Properties

        public override Syrofen.Support.Support.HmiProductBeta Product
        {
            get { return Syrofen.Support.Support.HmiProductBeta.Montana; }
        }
        #endregion
    }
}
