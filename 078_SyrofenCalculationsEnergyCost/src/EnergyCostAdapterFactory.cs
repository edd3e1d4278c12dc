/*
 * Declares the contracts between the energy cost calculation and the model. A factory hands out
 * one engine adapter for the scenario and arrays of element adapters for pumps, turbines, tanks
 * and VSPB elements, plus the liquid specific gravity option and an energy price pattern
 * calculator. Element adapters expose per-time-step result arrays together with the pricing, peak
 * demand and carbon emission settings of their element. The VSPB contract extends the pump
 * contract with a lag pump count per step.
 */
namespace Syrofen.Calculations.EnergyCost
{
    public interface IEnergyCostAdapterFactory
    {

        IEPSNumericalEngineAdapter CreateEPSNumericalEngineAdapter();

        IEnergyCostPumpElementAdapter[] CreateEnergyCostPumpAdapters();

        IEnergyCostTurbineElementAdapter[] CreateEnergyCostTurbineAdapters();
        

        IEnergyCostTankElementAdapter[] CreateEnergyCostTankAdapters();

        IEnergyCostVSPBElementAdapter[] CreateEnergyCostVspbAdapters();

        double GetLiquidSpecificGravityCalcOption();

        Syrofen.Calculations.Support.EnergyPricePatternCalculator GetEnergyPricePatternCalculator();
    }

    /// <summary>
    /// Implemented by EPSNumericalEngineAdapterBase, which leaves CalcEngineName and StartTime to
    /// its subclasses.
    /// </summary>
    public interface IEPSNumericalEngineAdapter
    {
        string CalcEngineName { get; }

        int ScenarioId { get; }

        string GetProjectFileName();

        double[] TimeStepsInSeconds { get; }

        double StartTime { get;  }

        bool HasResults { get; }

    }

    public interface IEnergyCostPumpElementAdapter
    {
        int Id { get; }

        double[] FlowsForAllTimeSteps { get; }

        double[] HeadlossForAllTimeSteps { get; }

        int[] StatusForAllTimeSteps { get; }

        double[] SettingsForAllTimeSteps { get;  }

        double[] PumpEfficiencyForAllTimeSteps { get; }

        double MotorAndDriveEfficiencyAtSpeed(double aspeed);

        double[] EnergyPricePatternCurveTimes { get; }

        double[] EnergyPricePatternCurvePrices { get; }

        double EnergyPriceAtTime(double atime);

        double PeakDemandCharge { get; }

        double BillingPeriod { get; }

        double StartTime { get; }

        bool IncludePeakDemandCharge {get;}

        int EnergyPriceId { get; }

        bool HasEnergyPricing { get; }

        bool HasPeakDemandPricing { get; }

        bool IncludeInCarbonEmissionsCalc { get; }

        double CarbonEmission { get; }

        TariffType TariffType { get; }

    }

    /// <summary>
    /// Adds a lag pump count per time step to the pump contract; EnergyCostVspbElementAdapter uses
    /// it to split each step's flow among the running pumps.
    /// </summary>
    public interface IEnergyCostVSPBElementAdapter : IEnergyCostPumpElementAdapter
    {

        double[] NumberOfRunningLagPumpsForAllTimeSteps { get;  }
    }

    public interface IEnergyCostTankElementAdapter
    {
        int Id
        {
            get;
        }

        double BeginningRENDATIA
        {
            get;
        }

        double EndRENDATIA
        {
            get;
        }

        double BeginningVolume
        {
            get;
        }

        double EndVolume
        {
            get;
        }

        bool IncludeInCarbonEmissionsCalc
        {
            get;
        }

    }

    public interface IEnergyCostTurbineElementAdapter
    {
        int Id
        {
            get;
        }

        /// <summary>
        /// The turbine implementation reads these in MGD, and its settings, status and efficiency
        /// arrays are sized from this array, one entry per step.
        /// </summary>
        double[] FlowsForAllTimeSteps
        {
            get;
        }

        double[] HeadlossForAllTimeSteps
        {
            get;
        }

        /// <summary>
        /// In the turbine implementation each entry is derived from the flow at that step: 0 where
        /// flow exceeds 0.001 and 1 elsewhere.
        /// </summary>
        int[] StatusForAllTimeSteps
        {
            get;
        }

        double[] SettingsForAllTimeSteps
        {
            get;
        }

        double[] TurbineEfficiencyForAllTimeSteps
        {
            get;
        }

        /// <summary>
        /// The turbine implementation returns 0.9 for any speed.
        /// </summary>
        double MotorAndDriveEfficiencyAtSpeed(double aspeed);

        double[] EnergyPricePatternCurveTimes
        {
            get;
        }

        double[] EnergyPricePatternCurvePrices
        {
            get;
        }

        /// <summary>
        /// The turbine implementation looks atime up as an exact key among
        /// EnergyPricePatternCurveTimes, so it must be one of those times.
        /// </summary>
        double EnergyPriceAtTime(double atime);

        double BillingPeriod
        {
            get;
        }

        double StartTime
        {
            get;
        }

        bool IncludePeakDemandCharge
        {
            get;
        }

        int EnergyPriceId
        {
            get;
        }

        bool HasEnergyPricing
        {
            get;
        }

        bool HasPeakDemandPricing
        {
            get;
        }


        bool IncludeInCarbonEmissionsCalc
        {
            get;
        }

        double CarbonEmission
        {
            get;
        }

        TariffType TariffType
        {
            get;
        }
    }
}
