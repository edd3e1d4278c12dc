/*
 * Computes a catchment's composite time of concentration in minutes, the only field this broker
 * serves; any other name gives double.NaN. It loads the catchment's rainfall curve, runs
 * TcDataListReader on the domain data set, and raises the result to the minimum Tc from the
 * StormDerivedEngine's calculation options. It never consults the gravity output reader, so it
 * works without open results and ignores timeStep.
 */
using System;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Rainfall;
using Syrofen.Calculations.StormDerivedEngine;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using Syrofen.Support.Support;
using SyrofenSupport = Syrofen.Support;
using Math = System.Math;

namespace Syrofen.Calculations.Melrevik.Domain
{
    public class StormStandardCatchmentResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
    {
        public StormStandardCatchmentResultsRecordDataBroker(MelrevikResultDataConnection resultDataConnection)
            : base(resultDataConnection, "StandardCatchmentResults")
        {
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            switch (fieldTypeName)
            {
                case "StandardCatchmentResults_CompositeTc":
                    return GetCompositeTc(elementID, scenarioID);
                default:
                    return double.NaN;
            }
        }

        private double GetCompositeTc(int elementID,int scenarioID)
        {
            INumericalEngine tcEngine = base.ResultDataConnection.DomainDataSet.NumericalEngine("StormDerivedEngine");
            // The engine's result connection must be a StormDerivedResultDataConnection, otherwise
            // the explicit cast throws InvalidCastException.
            StormDerivedResultDataConnection tcResultDataConnection = (StormDerivedResultDataConnection)tcEngine.ResultDataConnection;

            double minimumTc = 0.0;
            // Without an options retriever the floor stays 0.0, so the computed value passes
            // through unchanged.
            if (tcResultDataConnection.CalculationOptionsRetriever != null)
            {
                minimumTc = tcResultDataConnection.CalculationOptionsRetriever.MinimumTc(
                    SyrofenSupport.Units.UnitConversionManager.UnitIndex.Minutes,scenarioID);
            }

            double calculatedTc = TcDataListReader.Compute(elementID, 
                base.ResultDataConnection.DomainDataSet, 
                GetRainfallCurve(elementID,scenarioID), 
                SyrofenSupport.Units.UnitConversionManager.UnitIndex.Minutes);
            
            // Example: a 5-minute minimum and a computed 3.2 give 5, while a computed 12.0 stays
            // 12.0.
            return Math.Max(minimumTc, calculatedTc);
        }

        /// <summary>
        /// Builds a new loader on each call and returns the loaded object as
        /// IIntensityRainfallCurve, or null when it is some other type.
        /// </summary>
        private Syrofen.Calculations.HHSolver.Domain.IIntensityRainfallCurve GetRainfallCurve(int elementID, int scenarioID)
        {
            RainfallDataLoader rainfallLoader = new RainfallDataLoader(base.ResultDataConnection.DomainDataSet, new Calculations.Support.GenericNumericalEngineInput(base.ResultDataConnection.DomainDataSet,false));
            object rainfall = rainfallLoader.LoadRainfall(elementID, scenarioID);
            return rainfall as IIntensityRainfallCurve;
        }
    }
}
